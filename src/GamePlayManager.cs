/*
 * Builds a level from the saved LevelNo and keeps its HUD current each frame. Start resets the
 * shared zombie counters and activates the matching LevelParent child. It then picks a spawn
 * point, environment and lighting by level range. Update mirrors the UIManager pause flag into
 * timeScale and HUD visibility. It also fills the bar and counter text from the object tagged
 * CurrentLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour {
    public GameObject[] env;
    public GameObject light;
    public Transform[] playerPos;
     public GameObject player;
    public GameObject LevelParent;

    public Text countDown;
    public GameObject gamePlayUI;
    public Image health;
    public GameObject dest;
    // Use this for initialization
    void Start () {
        // Runs after 0.1 seconds rather than now, so the lookup happens after the level child
        // below has been activated.
        Invoke("FindDest", 0.1f);
        ZombieAI.totalZombiesToKill = 0;
        ZombieAI.restZombies = 0;
            UIManager.SharedInstance.HideLoadingPanel();
        player = GameObject.FindWithTag("Player");
        // The child index equals LevelNo, so LevelParent needs a child for every level number
        // used.
        LevelParent.transform.GetChild(PlayerPrefs.GetInt("LevelNo")).gameObject.SetActive(true);
        // Turns off the first three environments so only the one chosen below stays active; env
        // needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            env[i].SetActive(false);
        }
        // Levels 0-4 use spawn 0, the light and white ambient; 5-9 use spawn 1, no light and grey
        // ambient; 10-15 use spawn 2 and white ambient. Any other value leaves every environment
        // off.
        if (PlayerPrefs.GetInt("LevelNo") >= 0 && PlayerPrefs.GetInt("LevelNo") <= 4)
        {
             
            player.transform.position = playerPos[0].transform.position;
            player.transform.rotation = playerPos[0].transform.rotation;
           
            light.SetActive(true);
            RenderSettings.ambientLight = Color.white;
               env[0].SetActive(true);
           
            
        }
        else if (PlayerPrefs.GetInt("LevelNo") >= 5 && PlayerPrefs.GetInt("LevelNo") <= 9)
        {
             
            player.transform.position = playerPos[1].transform.position;
            player.transform.rotation = playerPos[1].transform.rotation;
            
            light.SetActive(false);
             
                 env[1].SetActive(true);
          
                RenderSettings.ambientLight = Color.grey;
            
        }
        else if (PlayerPrefs.GetInt("LevelNo") >= 10 && PlayerPrefs.GetInt("LevelNo") <= 15)
        {
             
            player.transform.position = playerPos[2].transform.position;
            player.transform.rotation = playerPos[2].transform.rotation;
            light.SetActive(true);
            RenderSettings.ambientLight = Color.white;
                env[2].SetActive(true);
            

        }
        
    }
    public void FindDest()
    {
        dest = GameObject.FindWithTag("DestinationZ");
    }
	// Update is called once per frame
	void Update () {
        // While paused, hides the HUD and sets timeScale to 0, which freezes physics and
        // scaled-time movement.
        if (UIManager.SharedInstance.paused)
        {
            gamePlayUI.SetActive(false);
            Time.timeScale = 0;
        }
        else if (!UIManager.SharedInstance.paused)
        {
            gamePlayUI.SetActive(true);
            Time.timeScale = 1;
        }
        // Shows the fraction of rest zombies left, e.g. 3 of a maximum 6 gives a fill of 0.5.
        health.fillAmount = (float)ZombieAI.restZombies / GameObject.FindWithTag("CurrentLevel").GetComponent<LevelBaseEnemies>().maxRestZombies;
        // Reads the target from the current level each frame; for example, it shows "Zombies To
        // Kill 2 / 10".
        countDown.text = "Zombies To Kill " + ZombieAI.totalZombiesToKill.ToString() + " / " + GameObject.FindWithTag("CurrentLevel").GetComponent<LevelBaseEnemies>().maxZombiesToKill;
    }
}
