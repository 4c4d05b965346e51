using UnityEngine;

public class GameManager : MonoBehaviour {
   

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider col) {
        // Any collider tagged Enemy entering this trigger ends the game.
        if (col.gameObject.tag == "Enemy") {
            UIManager.SharedInstance.ShowGameOver();
        }
    }
}
