/*
 * Turns each zombie every frame to face the object tagged DestinationZ; zombies reaching it count
 * toward a game-over limit, bullets knock them down, and Dead() counts kills toward the level's
 * clear target.
 */
using UnityEngine;

public class ZombieAI : MonoBehaviour
{

    /// <summary>
    /// Static counters are shared by every zombie and never reset here.
    /// </summary>
    public static int totalZombiesToKill;
    public static int restZombies;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        transform.LookAt(GameObject.FindWithTag("DestinationZ").transform);
		
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "DestinationZ")
        {
            restZombies++;
            // With ==, game over fires only on the exact count; with maxRestZombies 3, the third
            // arrival triggers it.
            if(restZombies == GameObject.FindWithTag("CurrentLevel").GetComponent<LevelBaseEnemies>().maxRestZombies)
            {
                UIManager.SharedInstance.ShowGameOver();
            }
            Destroy(this.gameObject, 0.1f);
        }
        else if(col.gameObject.tag == "Bullet")
        {
            print("goli wajji");
            this.gameObject.GetComponent<ZN_ZombieBasicBehavior>().enabled = false;
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            this.gameObject.transform.GetChild(0).GetComponent<Animation>().CrossFade("fallToFace", 0.5f);
            // A bullet hit does not add to totalZombiesToKill; only Dead() does.
            Destroy(this.gameObject, 0.6f);
        }
    }


    public void Dead()
    {
       
        this.gameObject.GetComponent<ZN_ZombieBasicBehavior>().enabled = false;
        this.gameObject.GetComponent<BoxCollider>().enabled = false;

        this.gameObject.transform.GetChild(0).GetComponent<Animation>().CrossFade("fallToFace", 0.5f);

        totalZombiesToKill++;

        // With >=, the clear screen appears on the target kill and again on any later kill.
        if (totalZombiesToKill >= GameObject.FindWithTag("CurrentLevel").GetComponent<LevelBaseEnemies>().maxZombiesToKill)
        {
            UIManager.SharedInstance.ShowGameClear();
        }

        Destroy(this.gameObject, 1f);
    }
}
