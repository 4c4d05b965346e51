using UnityEngine;

public class LevelBaseEnemies : MonoBehaviour {
    /// <summary>
    /// GamePlayManager reads these per-level limits every frame for its progress displays.
    /// </summary>
    public int maxZombiesToKill;
    public int maxRestZombies;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
