/*
 * A component of type Plugin; its constructor sets ComponentType, and it adds nothing else to
 * Component.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using BraviDor.Data.Types;

namespace BraviDor.Data
{
	[Serializable]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	[SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
	public class Plugin : Component
	{
		#region CLR Events and Methods

		/// <summary>
		/// Constructor
		/// </summary>
		public Plugin()
		{
            ComponentType = ComponentType.Plugin;
		}

		#endregion
	}
}
