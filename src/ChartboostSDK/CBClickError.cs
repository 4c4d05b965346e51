namespace ChartboostSDK
{
	/// <summary>
	/// Reasons a Chartboost click can fail, returned by the SDK.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// The URI is invalid
		/// </summary>
		UriInvalid,
		/// <summary>
		/// URI not recognized as a deep link
		/// </summary>
		UriUnrecognized,
		/// <summary>
		/// The user did not successfully finish the age gate.  Only happens with child-directed apps.
		/// </summary>
		AgeGateFailure,	
		/// <summary>
		/// An unspecified error occurred
		/// </summary>
		Internal,
	}
}
