/*
 * Runs the game's menus as one persistent object. Awake keeps the first instance across scene
 * loads, Start seeds first-run progress in PlayerPrefs and opens the main menu, and button
 * callbacks switch panels, load the GamePlay or UI_Scene scene, spend coins or set rewarded-video
 * callbacks. Most state lives in PlayerPrefs keys such as Coins, unlockN, ZoomN, levelN, LevelNo
 * and MissionSelected rather than in fields. Update re-reads these keys every frame to refresh
 * coin labels, stat bars, buy and upgrade buttons and level locks, so a value written by any
 * callback appears on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public enum TouchPosition { Top, Middle, Bottom, TopLeft, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomRight }

/// <summary>
/// Manage main User Interface.
/// Attach this script to a gameObject, set all panels/references from this scene and it is prepared
/// to handle all the User Interface for the game, such as the Main menu, Level selection,
/// Pause menu, end game menu, etc...
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// These panels are assigned in the Inspector, and Start and the callbacks call SetActive on
    /// them, so each one must be set.
    /// </summary>
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject vehiclSelectionMenu;
    [SerializeField]
    private GameObject levelsMenu;
    [SerializeField]
    private GameObject gamePausedMenu;
    [SerializeField]
    private GameObject levelClearMenu;
    [SerializeField]
    private GameObject gameOverMenu;
    [SerializeField]
    private GameObject gamePlayScreen;
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private GameObject gameoverBanner;
    [SerializeField]
    private GameObject levelClearBanner;

    public Text lvlNo;
    public Text missionDetail;

    //Upgrade
    public Text WinCoinsText;
    /// <summary>
    /// These are copied from MissionSelected and LevelNo at the end of each Update, so code earlier
    /// in a frame sees last frame's values.
    /// </summary>
    int missionNo;
    int levelNo;

    //unlock
    public GameObject UnlockBtn;

    //LvlSelction
    [SerializeField]
    private int numberOfLevels;
    /// <summary>
    /// Update toggles indices 1 to 14, so this needs at least 15 entries; child 1 of each button is
    /// the overlay shown while that level is locked.
    /// </summary>
    public GameObject[] LevelButtons;
    /// <summary>
    /// One page per mission. MissionSelected runs from 0 to 2, so three entries are used, and only
    /// the current page is active.
    /// </summary>
    public GameObject[] LevelSelectionObjects;
    [SerializeField]
    private GameObject levelPrefab;
    [SerializeField]
    private Transform levelsParent;


    //ProgressBar
    public Image timeBarMain;
    public Image timeBar;
    public Image timeBar2;

    //Images
    //BtnUp_Zoom
    public Image curZoom;
    public Image nxtZoom;

    //BtnUp_Stability
    public Image curStability;
    public Image nxtStability;

    //BtnUp_BulletDamage
    public Image curBulletDamage;
    public Image nxtBulletDamage;

    //BtnUp_Range
    public Image curRange;
    public Image nxtRange;

    //BtnUp_Magazine
    public Image curMagazine;
    public Image nxtMagazine;

    /// <summary>
    /// Copy of _vehicleSelected refreshed in Update; UpgradeClick upgrades the gun it holds.
    /// </summary>
    int curGun = 0;

    public Text coinsMain;
    public Text coins;
    public Text coins2;
    public GameObject shop;
    public bool paused;

    /// <summary>
    /// Upgrade prices, indexed by a gun's stored Upgrade value. The seeded values reach 12, so this
    /// needs at least 13 entries.
    /// </summary>
    public int[] upgrade;
    /// <summary>
    /// Unlock prices indexed by gun number minus one, so entry 0 is the price of gun 1; gun 0 is
    /// seeded as unlocked.
    /// </summary>
    public int[] unlockGun;
    public GameObject upBtn;
    public GameObject unlockBtn;
    public GameObject playbtn;
    public Text price;

    /// <summary>
    /// Coin reward per level, indexed by the stored LevelNo; it is shown in WinCoinsText and paid
    /// out on a level clear.
    /// </summary>
    public int[] winCoins;

    /// <summary>
    /// True while the main menu or gameplay screen is up, false on the gun and level menus.
    /// </summary>
    public static bool checkTimeBar;

    /// <summary>
    /// Static singleton property
    /// </summary>
    public static UIManager SharedInstance
    {
        get { return _instance; }
    }

    public int CurrentSelectedHero
    {
        get
        {
            return PlayerPrefs.GetInt("_selectedUserHero", 0);
        }

        set
        {
            PlayerPrefs.SetInt("_selectedUserHero", value);
        }
    }

    /// <summary>
    /// Uses the _cash key, which is separate from the Coins key that purchases, rewards and labels
    /// in this class use.
    /// </summary>
    public int PlayerCash
    {
        get
        {
            return PlayerPrefs.GetInt("_cash", 0);
        }

        set
        {
            PlayerPrefs.SetInt("_cash", value);
        }
    }

    /// <summary>
    /// Held only in memory, unlike the PlayerPrefs-backed properties above, so it resets on each
    /// launch.
    /// </summary>
    public int CurrentSelectedLevel
    {
        get;
        set;
    }

    static UIManager _instance = null;

    void Awake()
    {
        // When UI_Scene loads again, its new copy finds _instance already set and destroys itself
        // at once. Its Start therefore never runs, and the first instance's panels stay in use.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        AdsManager.SharedInstance.ShowBanner(0);
        paused = false;
        // Runs on first launch only. Gun 0 starts unlocked and guns 1 to 4 locked; gun n gets
        // Upgrade and Zoom of 3n and Ammo of 3n+1. Example: gun 2 starts with Upgrade 6, Zoom 6
        // and Ammo 7.
        if (PlayerPrefs.GetInt("Init", 0) == 0)
        {
            PlayerPrefs.SetInt("unlock" + 0, 1);
            PlayerPrefs.SetInt("unlock" + 1, 0);
            PlayerPrefs.SetInt("unlock" + 2, 0);
            PlayerPrefs.SetInt("unlock" + 3, 0);
            PlayerPrefs.SetInt("unlock" + 4, 0);

            // Because this is written inside the block, later launches skip the seeds and keep
            // bought upgrades.
            PlayerPrefs.SetInt("Init", 1);

            PlayerPrefs.SetInt("Upgrade" + 0, 0);
            PlayerPrefs.SetInt("Upgrade" + 1, 3);
            PlayerPrefs.SetInt("Upgrade" + 2, 6);
            PlayerPrefs.SetInt("Upgrade" + 3, 9);
            PlayerPrefs.SetInt("Upgrade" + 4, 12);

            PlayerPrefs.SetInt("Zoom" + 0, 0);
            PlayerPrefs.SetInt("Zoom" + 1, 3);
            PlayerPrefs.SetInt("Zoom" + 2, 6);
            PlayerPrefs.SetInt("Zoom" + 3, 9);
            PlayerPrefs.SetInt("Zoom" + 4, 12);

            PlayerPrefs.SetInt("Ammo" + 0, 1);
            PlayerPrefs.SetInt("Ammo" + 1, 4);
            PlayerPrefs.SetInt("Ammo" + 2, 7);
            PlayerPrefs.SetInt("Ammo" + 3, 10);
            PlayerPrefs.SetInt("Ammo" + 4, 13);
        }

        // Every launch returns to mission page 0 and level 0, which matches the single page shown
        // below.
        PlayerPrefs.SetInt("MissionSelected", 0);
        PlayerPrefs.SetInt("LevelNo", 0);
        PlayerPrefs.SetInt("level" + levelNo, 0);

        mainMenu.SetActive(true);
        checkTimeBar = true;
        gamePlayScreen.SetActive(false);
        levelsMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(false);
        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        loadingPanel.SetActive(false);

        for (int i = 0; i < LevelSelectionObjects.Length; i++)
        {
            LevelSelectionObjects[i].SetActive(false);
        }

        LevelSelectionObjects[0].SetActive(true);

    }

    /// <summary>
    /// If Coins covers upgrade[stored Upgrade] for curGun, Zoom and Ammo each rise by 1 and the
    /// price is deducted; otherwise the earn-cash popup opens. A missing Coins key reads as 0.
    /// </summary>
    public void UpgradeClick()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        if (PlayerPrefs.GetInt("Coins") >= upgrade[PlayerPrefs.GetInt("Upgrade" + curGun)])
        {
            PlayerPrefs.SetInt("Zoom" + curGun, PlayerPrefs.GetInt("Zoom" + curGun) + 1);
            PlayerPrefs.SetInt("Ammo" + curGun, PlayerPrefs.GetInt("Ammo" + curGun) + 1);
            PlayerPrefs.SetInt("Coins",
               PlayerPrefs.GetInt("Coins") - upgrade[PlayerPrefs.GetInt("Upgrade" + curGun)]);
        }
        else
        {
            OnPlus();
        }

    }

    /// <summary>
    /// Opens a three-button popup (close, pay with coins, pay with money) and keeps its GameObject
    /// in shop.
    /// </summary>
    public void UnlockBtnClicked()
    {
        shop = GenericPopup.SharedInstance.Create("Buy Gun", "Unlock Gun!", "Close", OnCancel2, "By Cash", UnlockClick, "By Dollars", OnDollars).gameObject;
    }

    /// <summary>
    /// Prices the gun in _vehicleSelected at unlockGun[gun - 1]; if coins fall short, the earn-cash
    /// popup opens. On the next frame, Update swaps the buy button for the upgrade and play
    /// buttons.
    /// </summary>
    public void UnlockClick(GameObject popup)
    {
        if (PlayerPrefs.GetInt("Coins") >= unlockGun[PlayerPrefs.GetInt("_vehicleSelected") - 1])
        {
            PlayerPrefs.SetInt("unlock" + PlayerPrefs.GetInt("_vehicleSelected"), 1);
            PlayerPrefs.SetInt("Coins",
               PlayerPrefs.GetInt("Coins") - unlockGun[PlayerPrefs.GetInt("_vehicleSelected") - 1]);
        }
        else
        {
            OnPlus();
        }
    }

    public void OnCancel2(GameObject popup)
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        Destroy(popup);
    }

    /// <summary>
    /// Buys the product whose ID sits at the selected gun's index, with 1 as the default; index 0
    /// is used by the Like Us button.
    /// </summary>
    public void OnDollars(GameObject popup)
    {
        IAPController.SharedController.PurchaseProduct(IAPController.SharedController.GetProductIDs()[PlayerPrefs.GetInt("_vehicleSelected", 1)]);
    }

    /// <summary>
    /// Polls PlayerPrefs every frame instead of reacting to events, and later steps can override
    /// earlier ones, such as the max-upgrade check hiding upBtn.
    /// </summary>
    void Update()
    {
        WinCoinsText.text = "Cash $" + winCoins[levelNo].ToString();

        // An unlocked gun shows the upgrade and play buttons; a locked one shows its price and the
        // buy button. A gun with no unlock key reads 0 and counts as locked.
        if (PlayerPrefs.GetInt("unlock" + PlayerPrefs.GetInt("_vehicleSelected")) == 1)
        {
            upBtn.SetActive(true);
            unlockBtn.SetActive(false);
            playbtn.SetActive(true);
        }
        else
        {
            price.text = "Price" + unlockGun[PlayerPrefs.GetInt("_vehicleSelected") - 1].ToString();
            upBtn.SetActive(false);
            unlockBtn.SetActive(true);
            playbtn.SetActive(false);
        }

        coins.text = PlayerPrefs.GetInt("Coins").ToString();
        coinsMain.text = PlayerPrefs.GetInt("Coins").ToString();
        coins2.text = PlayerPrefs.GetInt("Coins").ToString();


        // Each gun's "Zoom" starts at 3n, so these values are two upgrades past the start. Each
        // check hides the upgrade button only while that gun is the selected one.
        if (PlayerPrefs.GetInt("Zoom" + 0) == 2 && PlayerPrefs.GetInt("_vehicleSelected") == 0)
        {
            upBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Zoom" + 1) == 5 && PlayerPrefs.GetInt("_vehicleSelected") == 1)
        {
            upBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Zoom" + 2) == 8 && PlayerPrefs.GetInt("_vehicleSelected") == 2)
        {
            upBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Zoom" + 3) == 11 && PlayerPrefs.GetInt("_vehicleSelected") == 3)
        {
            upBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Zoom" + 4) == 14 && PlayerPrefs.GetInt("_vehicleSelected") == 4)
        {
            upBtn.SetActive(false);
        }

        // Refreshing curGun here means a gun change reaches the bars in the same frame.
        curGun = PlayerPrefs.GetInt("_vehicleSelected");

        // Every bar pair reads the same Zoom counter and differs only in divisor: current uses
        // Zoom+1, next uses Zoom+2. Example: a fresh gun 1 has Zoom 3, giving zoom 4/14 ≈ 0.29 and
        // 5/14 ≈ 0.36, and bullet damage 4/12 ≈ 0.33 and 5/12 ≈ 0.42.
        curZoom.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 1f) / 14f;
        nxtZoom.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 2f) / 14f;


        curStability.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 1f) / 16f;
        nxtStability.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 2f) / 16f;

        curBulletDamage.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 1f) / 12f;
        nxtBulletDamage.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 2f) / 12f;

        curRange.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 1f) / 14f;
        nxtRange.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 2f) / 14f;

        curMagazine.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 1f) / 14f;
        nxtMagazine.fillAmount = (PlayerPrefs.GetInt("Zoom" + curGun) + 2f) / 14f;

        // A levelN value of 1 makes the button clickable and hides child 1. Any other value,
        // including a missing key, disables the button and shows child 1. Index 0 is not touched.
        for (int i = 1; i < 15; i++)
        {
            if (PlayerPrefs.GetInt("level" + i) == 1)
            {
                LevelButtons[i].GetComponent<Button>().interactable = true;
                LevelButtons[i].transform.GetChild(1).gameObject.SetActive(false);
            }

            else
            {
                LevelButtons[i].GetComponent<Button>().interactable = false;
                LevelButtons[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        missionNo = PlayerPrefs.GetInt("MissionSelected", 0);
        levelNo = PlayerPrefs.GetInt("LevelNo", 0);
    }

    /// <summary>
    /// Opens whenever coins fall short; its Watch Video button leads to OnWatch.
    /// </summary>
    public void OnPlus()
    {
        GenericPopup.SharedInstance.Create("Earn Cash", "Watch Video to earn more cash!", "Close", OnCancel, "Watch Video", OnWatch);
    }

    public void OnCancel(GameObject popup)
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        Destroy(popup);
    }

    /// <summary>
    /// The callback is set before the ad is shown. It ignores the reward amount and adds a fixed
    /// 100 Coins.
    /// </summary>
    public void OnWatch(GameObject popup)//Earn Money
    {
        AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
        };

        AdsManager.SharedInstance.ShowRewardedVideoAds();
    }

    /// <summary>
    /// Unlike OnLevelsButtonClicked, this keeps the stored LevelNo. The loading panel is hidden
    /// along with the other panels and then shown again by the last call, so it ends up visible.
    /// </summary>
    public void OnPlay()
    {
        AudioManager.SharedInstance.PlayRogerThat();
        checkTimeBar = true;
        mainMenu.SetActive(false);
        gamePlayScreen.SetActive(true);
        levelsMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(false);
        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        loadingPanel.SetActive(false);
        SceneManager.LoadScene("GamePlay");
        ShowLoadingPanel();
    }

    /// <summary>
    /// After a completed video, levels 1 to 14 are unlocked and their buttons opened at once,
    /// without waiting for Update.
    /// </summary>
    public void UnlockAll()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
        {
            for (int i = 1; i <= 14; i++)
            {
                PlayerPrefs.SetInt("level" + i, 1);
                LevelButtons[i].GetComponent<Button>().interactable = true;
                LevelButtons[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        };

        AdsManager.SharedInstance.ShowRewardedVideoAds();


    }

    /// <summary>
    /// The callback indexes LevelButtons directly, so LevelNo must be a valid index.
    /// </summary>
    public void OnFreeUnlockLevel(int LevelNo)
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
        {
            PlayerPrefs.SetInt("level" + LevelNo, 1);
            LevelButtons[LevelNo].GetComponent<Button>().interactable = true;
            LevelButtons[LevelNo].transform.GetChild(1).gameObject.SetActive(false);
        };

        AdsManager.SharedInstance.ShowRewardedVideoAds();
    }

    /// <summary>
    /// LevelNo is stored before GamePlay loads; OnLevelRestartClicked passes the stored value back
    /// in here.
    /// </summary>
    public void OnLevelsButtonClicked(int LevelNo)
    {
        PlayerPrefs.SetInt("LevelNo", LevelNo);
        AudioManager.SharedInstance.PlayRogerThat();
        checkTimeBar = true;
        mainMenu.SetActive(false);
        gamePlayScreen.SetActive(true);
        levelsMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(false);
        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        loadingPanel.SetActive(false);
        SceneManager.LoadScene("GamePlay");
        ShowLoadingPanel();
    }

    public void OnVehicleMenuNextClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        checkTimeBar = false;
        levelsMenu.SetActive(true);
        vehiclSelectionMenu.SetActive(false);
    }

    public void ShowLoadingPanel()
    {
        loadingPanel.SetActive(true);
    }

    public void HideLoadingPanel()
    {
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// The active-state guard means repeated calls play the sound and request ads only once. A
    /// timeScale of 0 freezes scaled time until a menu button sets it back to 1.
    /// </summary>
    public void ShowGameOver()
    {
        if (!gameOverMenu.activeSelf)
        {
            Time.timeScale = 0;
            paused = true;

            AudioManager.SharedInstance.PlayGameOverSound();
            gamePlayScreen.SetActive(false);
            gameOverMenu.SetActive(true);
            CrossPromoManager.SharedInstance.LoadBannerAd(gameoverBanner);
            AdsManager.SharedInstance.ShowAds();
        }
    }

    /// <summary>
    /// The same guard pays winCoins only once while the clear panel is up.
    /// </summary>
    public void ShowGameClear()
    {
        if (!levelClearMenu.activeSelf)
        {
            Time.timeScale = 0;
            paused = true;

            AudioManager.SharedInstance.PlayGameCompleteSound();
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + winCoins[levelNo]);
            gamePlayScreen.SetActive(false);
            levelClearMenu.SetActive(true);
            CrossPromoManager.SharedInstance.LoadBannerAd(levelClearBanner);
            // This unlocks the next level. The last level has no next button to open.
            PlayerPrefs.SetInt("level" + (PlayerPrefs.GetInt("LevelNo") + 1), 1);

            // Example: with 15 buttons and LevelNo 14, key level15 is still written, but no button
            // is touched.
            if (PlayerPrefs.GetInt("LevelNo") + 1 < LevelButtons.Length)
            {
                LevelButtons[PlayerPrefs.GetInt("LevelNo") + 1].GetComponent<Button>().interactable = true;
                LevelButtons[PlayerPrefs.GetInt("LevelNo") + 1].transform.GetChild(1).gameObject.SetActive(false);
            }
            AdsManager.SharedInstance.ShowAds();
        }
    }

    #region Main Menu Button Callbacks
    public void OnMainMenuPlayNextClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        mainMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(true);
        checkTimeBar = false;
        AdsManager.SharedInstance.ShowInterstitialAds();
    }

    public void OnMainMenuMoreGamesClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        AdsManager.SharedInstance.ShowMoreGames();
    }
    /// <summary>
    /// Gives the same 100-coin reward as OnWatch, from the main menu.
    /// </summary>
    public void OnMainMenuEarnCashClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        AdsManager.SharedInstance.OnRewardedVideoCompleted = (int reward) =>
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
        };
        AdsManager.SharedInstance.ShowRewardedVideoAds();
    }

    public void OnMainMenuRateUsClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        RateUs.SharedInstance.ShowRateUs(showForced: true);
    }

    public void OnMainMenuLikeUsClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        IAPController.SharedController.PurchaseProduct(IAPController.SharedController.GetProductIDs()[0]);
    }
    #endregion

    #region Levels Menu Button Callbacks
    /// <summary>
    /// MissionSelected stays within 0 to 2. Example: from 1 it becomes 2, page 1 is hidden and page
    /// 2 shown; at 2 nothing changes.
    /// </summary>
    public void OnLevelsMenuNextClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        if (PlayerPrefs.GetInt("MissionSelected") < 2)
        {
            PlayerPrefs.SetInt("MissionSelected", PlayerPrefs.GetInt("MissionSelected") + 1);

            LevelSelectionObjects[PlayerPrefs.GetInt("MissionSelected") - 1].SetActive(false);

            LevelSelectionObjects[PlayerPrefs.GetInt("MissionSelected")].SetActive(true);

        }
    }

    /// <summary>
    /// Mirrors the next button; the interstitial is requested even when already at page 0.
    /// </summary>
    public void OnLevelsMenuBackClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        if (PlayerPrefs.GetInt("MissionSelected") > 0)
        {
            PlayerPrefs.SetInt("MissionSelected", PlayerPrefs.GetInt("MissionSelected") - 1);

            LevelSelectionObjects[PlayerPrefs.GetInt("MissionSelected") + 1].SetActive(false);

            LevelSelectionObjects[PlayerPrefs.GetInt("MissionSelected")].SetActive(true);

        }
        AdsManager.SharedInstance.ShowInterstitialAds();
    }
    #endregion

    #region VehiclesMenu Buttons Callbacks
    public void OnVehiclesMenuBackButton()
    {
        levelsMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(false);
        mainMenu.SetActive(true);
        checkTimeBar = true;
    }

    public void OnLevelsMenuBackButton()
    {
        levelsMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(true);
        checkTimeBar = false;
    }
    #endregion

    #region User Hero Selection Menu Buttons Callbacks

    public void OnUserHeroSelectionNextClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();

        bool isVehicleUnlocked = true;
        if (isVehicleUnlocked)
        {
            checkTimeBar = false;
            vehiclSelectionMenu.SetActive(false);
            levelsMenu.SetActive(true);
        }
    }

    public void OnUserHeroSelectionBackClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        mainMenu.SetActive(true);
        vehiclSelectionMenu.SetActive(false);
        checkTimeBar = true;
        AdsManager.SharedInstance.ShowInterstitialAds();
    }

    #endregion

    #region GamePlay Menu Button Callbacks

    /// <summary>
    /// Only swaps panels and leaves timeScale unchanged, unlike the game-over and clear screens.
    /// </summary>
    public void OnPauseGameClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        paused = true;
        gamePlayScreen.SetActive(false);
        gamePausedMenu.SetActive(true);
        AdsManager.SharedInstance.ShowVideoInterstitialAds();
    }

    /// <summary>
    /// Clears the pause and end panels, then replays the stored level through
    /// OnLevelsButtonClicked.
    /// </summary>
    public void OnLevelRestartClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        paused = false;
        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        OnLevelsButtonClicked(PlayerPrefs.GetInt("LevelNo"));
    }

    /// <summary>
    /// timeScale must be 1 before Invoke, which runs on scaled time; at 0 the one-second hide would
    /// never fire. The panel changes after LoadScene still apply because this object persists and
    /// the scene switches only at the next frame.
    /// </summary>
    public void OnMainMenuClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        paused = false;
        Time.timeScale = 1;
        ShowLoadingPanel();
        SceneManager.LoadScene("UI_Scene"); //This scene, because we already have everything loaded in this way is faster and we do not need to save anything

        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        mainMenu.SetActive(true);
        checkTimeBar = true;
        AdsManager.SharedInstance.ShowInterstitialAds();
        Invoke("HideLoadingPanel", 1.0F);
    }

    public void OnPauseMenuResumeClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        paused = false;
        gamePlayScreen.SetActive(true);
        gamePausedMenu.SetActive(false);
    }

    /// <summary>
    /// Follows the same path as OnMainMenuClicked but lands on gun selection.
    /// </summary>
    public void OnLevelClearPlayNextClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        paused = false;
        Time.timeScale = 1;
        ShowLoadingPanel();
        SceneManager.LoadScene("UI_Scene");
        gamePausedMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        vehiclSelectionMenu.SetActive(true);
        checkTimeBar = true;
        AdsManager.SharedInstance.ShowInterstitialAds();
        Invoke("HideLoadingPanel", 1.0F);
    }

    #endregion

    #region Reusable Button Callbacks

    /// <summary>
    /// Yes quits the application; No destroys the prompt.
    /// </summary>
    public void OnMainMenuBackClicked()
    {
        AdsManager.SharedInstance.ShowAds();
        GenericPopup.SharedInstance.Create("Exit Game",
                                       "Do want to close the game?",
                                       "Yes",
                                       (go) => { Application.Quit(); },
                                       "No",
                                       (go) => { Destroy(go); });
    }

    #endregion


    public void OnRestore()
    {
        IAPController.SharedController.OnRestore();
    }

    /// <summary>
    /// Editor helper run from the component's context menu. It creates numberOfLevels copies of
    /// levelPrefab under levelsParent, named from 1 upward, with unit scale and zero local
    /// position.
    /// </summary>
    [ContextMenu("Init Levels")]
    void InitLevels()
    {
        GameObject levelGo;

        for (int i = 0; i < numberOfLevels; i++)
        {
            levelGo = Instantiate(levelPrefab, levelsParent);

            levelGo.name = (i + 1).ToString();
            levelGo.transform.localScale = Vector3.one;
            levelGo.transform.localPosition = Vector3.zero;
        }
    }
}
