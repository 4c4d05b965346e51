	
/// <summary>
/// Holds an index, distance and name, defaulting to 0, 0 and null.
/// </summary>
internal struct casthit {
	public int index;
	public float distance;
	public string name;
}
