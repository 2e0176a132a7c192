using System;

namespace BraviDor.Data
{
	/// <summary>
	/// Represents the different types of components
	/// </summary>
	[Serializable]
	public enum ComponentType
	{
		/// <summary>
		/// Component is a plugin
		/// </summary>
		Plugin,
		/// <summary>
		/// Component is a package
		/// </summary>
		Package
	}
}
