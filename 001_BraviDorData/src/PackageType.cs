using System;

namespace BraviDor.Data
{
	/// <summary>
	/// Rendering package type.
	/// </summary>
	[Serializable]
	public enum PackageType
	{
		/// <summary>
		/// Package is an application.
		/// </summary>
		Application,

		/// <summary>
		/// Package is a database.
		/// </summary>
		Database,

		/// <summary>
		/// Package is a website.
		/// </summary>
		Website
	}
}
