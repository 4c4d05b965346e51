/*
 * Keeps one AudioManager alive across scene loads and plays each of five clips once through the
 * AudioSource on the same object. The first one to wake becomes the shared instance and keeps its
 * object. Any later one destroys its own whole object at once, so callers reach the sounds through
 * SharedInstance.
 */
using UnityEngine;

/// <summary>
/// Audio manager
/// Plays the game's sounds on this object's AudioSource
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private AudioClip buttonClickedSound;

    [SerializeField]
    private AudioClip levelButtonSound;

    [SerializeField]
    private AudioClip rogerThatSound;

    [SerializeField]
    private AudioClip gameOverSound;

    [SerializeField]
    private AudioClip gameCompleteSound;

    private AudioSource audioSource;

    private static AudioManager _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            audioSource = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // DestroyImmediate removes the entire GameObject, with every other component on it,
            // not only this script.
            DestroyImmediate(gameObject);
        }
    }

    public static AudioManager SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    public void PlayButtonClickedSound()
    {
        audioSource.PlayOneShot(buttonClickedSound);
    }

    public void PlayLevelButtonSound()
    {
        audioSource.PlayOneShot(levelButtonSound);
    }

    public void PlayRogerThat()
    {
        audioSource.PlayOneShot(rogerThatSound);
    }

    public void PlayGameOverSound()
    {
        audioSource.PlayOneShot(gameOverSound);
    }

    public void PlayGameCompleteSound()
    {
        audioSource.PlayOneShot(gameCompleteSound);
    }
}
