/*
 * Shows or hides its GameObject on enable. iPhone builds use enableApple; every other platform,
 * the editor included, uses enableAndroid.
 */
using UnityEngine;

public class PlatformSpecificButton : MonoBehaviour {

    [SerializeField]
    private bool enableAndroid;

    [SerializeField]
    private bool enableApple = true;

    void OnEnable()
    {
        gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer ? enableApple : enableAndroid);
    }
}
