/*
 * Ad networks with explicit codes 1 to 5; no member has the value 0.
 */
namespace AdsSDK {

	public enum AdsProvider {
		Admob = 1,
		Chartboost = 2,
		UnityAds = 3,
		Vungle = 4,
		AppLovin = 5

	}
}
