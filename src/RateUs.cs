/// <summary>
/// Rate us Prompt
/// 
/// Use to show rate us prompt after gameplay number x
/// </summary>
using UnityEngine;

public class RateUs : MonoBehaviour
{
    [HideInInspector]
    public int gameplayNumber;

    [SerializeField]
    private string iOSAppID = string.Empty;

    [SerializeField]
    private string androidAppID = string.Empty;

    private static RateUs _instance;

    void Awake()
    {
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

    public static RateUs SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Shows the prompt only when levelNumber equals gameplayNumber and isRated is still 0, which
    /// is also what a missing key reads as. Returns whether the prompt was shown.
    /// </summary>
    public bool ShowRateUsAtLevel(int levelNumber)
    {
        if (gameplayNumber == levelNumber && PlayerPrefs.GetInt("isRated", 0) == 0)
        {
            ShowRateUs();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Passing true skips the isRated check, so the prompt appears even after the user has rated or
    /// declined.
    /// </summary>
    public void ShowRateUs(bool showForced = false)
    {
        if (!showForced && PlayerPrefs.GetInt("isRated", 0) == 1)
        {
            // If the user already has rated, show thank you message
            new MobileNativeMessage("Thanks for Support!", "You already have rated."); 
            return;
        }

        // Custom rate us prompt
        MobileNativeRateUs rateUs = new MobileNativeRateUs("Like this game?", "Please rate to support future updates!");
        rateUs.SetAppleId(iOSAppID);
        rateUs.SetAndroidAppUrl("market://details?id=" + androidAppID);
        rateUs.OnComplete += OnRatePopUpClose;
        rateUs.Start();
    }

    /// <summary>
    /// RATED and DECLINED both store isRated = 1, which stops ShowRateUsAtLevel and unforced
    /// ShowRateUs from prompting again. REMIND leaves the flag unchanged, so the prompt can come
    /// back.
    /// </summary>
    void OnRatePopUpClose(MNDialogResult result)
    {
        //parsing result
        switch (result)
        {
            case MNDialogResult.RATED:
                Debug.Log("Rate Option picked");

                // Set rated to true
                PlayerPrefs.SetInt("isRated", 1);
                break;
            case MNDialogResult.REMIND:
                Debug.Log("Remind Option picked");
                break;
            case MNDialogResult.DECLINED:
                Debug.Log("Declined Option picked");

                // Set rated to true
                PlayerPrefs.SetInt("isRated", 1);
                break;
        }
    }
}
