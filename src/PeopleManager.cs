using UnityEngine;


public class PeopleManager : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Collisions are received, but nothing happens on contact.
    /// </summary>
    void OnCollisionEnter(Collision col) {
        
    }
}
