/*
 * Groups packages into a named layer tied to a security group, with metadata attached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BraviDor.Data.Types;

namespace BraviDor.Data
{
	[Serializable]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	[SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
	public class UserTargetedLayer : IAMObject, IMetadataContainer
	{
		#region Public Properties

		public Guid Id { get; set; }
		
		public string Name { get; set; }
		
		public List<Package> Packages { get; internal set; }

		public bool AutoAddPrefix { get; set; }

		public string SecurityGroup { get; set; }

		public Metadata Metadata { get; internal set; }

	    #endregion Public Properties

        #region Constructor

        public UserTargetedLayer()
		{
            Id = Guid.NewGuid();
			// New layers add the prefix by default.
			AutoAddPrefix = true;
            // A new layer starts with metadata from the Metadata factory instead of none.
            Metadata = Metadata.CreteNewMetadata();
            Packages = new List<Package>();
		}

        #endregion Constructor

        /// <summary>
        /// Falls back to the type name when Name is null or empty.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Name)
                ? base.ToString()
                : Name;
        }

	    /// <summary>
	    /// Returns the same fixed label for every layer, whatever its Name.
	    /// </summary>
	    internal string ToDisplayString()
	    {
	        return "User targeted layer";
	    }
	}
}
