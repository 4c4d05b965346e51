/*
 * On enable, points the UI-Canvas at this object's camera, then hides the shared loading panel
 * when a UIManager exists.
 */
using UnityEngine;

public class CameraSetter : MonoBehaviour {

	void OnEnable()
	{
		GameObject.Find("UI-Canvas").GetComponent<Canvas>().worldCamera = this.GetComponent<Camera>();

        if (UIManager.SharedInstance != null)
        {
            UIManager.SharedInstance.HideLoadingPanel();
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
