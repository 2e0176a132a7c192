namespace BraviDor.Data
{
	/// <summary>
	/// Preference for automation package when it has completed.
	/// </summary>
	public enum ActionPreference
	{
		/// <summary>
		/// Continue processing the next automation package (default)
		/// </summary>
		Continue,
		/// <summary>
		/// Abort any subsequent automation packages
		/// </summary>
		AbortPackage,
		/// <summary>
		/// Abort everything, even the current automation package
		/// </summary>
		AbortAll
	}
}
