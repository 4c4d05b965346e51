/*
 * Reads its level number from the GameObject's name in Start and, when selected, plays a sound and
 * passes that number to UIManager.
 */
using UnityEngine;

public class LevelView : MonoBehaviour {

    int levelNumber;

    #region Lifecycle

	void Start () {
        levelNumber = int.Parse(transform.name);
	}

    #endregion

    #region HelperMethods

    public void OnLevelSelected()
    {
        AudioManager.SharedInstance.PlayLevelButtonSound();
        Debug.Log("Level: " + levelNumber + " is selected.");
        UIManager.SharedInstance.CurrentSelectedLevel = levelNumber;
    }

    #endregion
}
