using UnityEngine;

/// <summary>
/// Social sharing manager.
/// Handles the social sharing of the Slingshot app
/// </summary>
public class SocialSharingManager {

	public SocialSharingManager() {

	}

	/// <summary>
	/// A null image selects the text-only share intent overload.
	/// </summary>
	public static void ShowNativeShareDialog(string caption, string message, Texture2D image = null) {
		if (image == null) {		
			AndroidSocialGate.StartShareIntent ( caption, message, "");
		} else {						
			AndroidSocialGate.StartShareIntent (caption, message, image, "");
		}
	}
}
