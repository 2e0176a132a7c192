/*
 * Defines a package component with a version, description, groups, targets, media location and
 * revision, plus the variable overrides it applies. The constructor gives each package a fresh id
 * and empty, non-null collections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using BraviDor.Data.FileLocking;
using BraviDor.Data.Types;

namespace BraviDor.Data
{
	[Serializable]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	[SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
	public class Package : Component,  IOverridesContainer, ILockable
	{
        #region Public Properties

        public PackageCategory PackageCategory { get; set; }

		public AMVersion Version { get; set; } 

		public string Description { get; set; }

		public string Comments { get; set; }

        public EditableList<string> Groups { get; set; }

        public EditableList<Target> Targets { get; set; }

		public Folder MediaPath { get; set; }
		
		public MediaRevision MediaRevision { get; set; }

        public List<OverriddenVariable> OverriddenVariables { get; internal set; }

        public List<OverriddenVariable> ObsoleteOverriddenVariables { get; internal set; }

        #endregion Public Properties

        #region Constructor

        public Package()
		{
			Id = Guid.NewGuid();
            Version = new AMVersion();
		    ComponentType = ComponentType.Package;
			Groups = new EditableList<string>();
            Targets = new EditableList<Target>();
            MediaPath = new Folder();
            // Both override lists start empty and can only be replaced from inside this assembly.
            OverriddenVariables = new List<OverriddenVariable>();
            ObsoleteOverriddenVariables = new List<OverriddenVariable>();
        }


        #endregion

        #region IOverridesContainer Implementation

        /// <summary>
        /// Returns the first override whose variable id and parent id both match, or null when none
        /// matches or the list is null.
        /// </summary>
        public OverriddenVariable GetOverriddenVariable(Guid variableId, Guid parentId)
        {
            if (OverriddenVariables != null)
                return OverriddenVariables.FirstOrDefault(v => v.Id == variableId && v.ParentId == parentId);

            return null;
        }

        #endregion IOverridesContainer Implementation
    }
}
