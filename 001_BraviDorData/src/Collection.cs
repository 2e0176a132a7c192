namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Serialization;
    using BraviDor.Data.FileLocking;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents an bravidor collection.
    /// </summary>
    [Serializable]
    public class Collection : IAMVersionObject, IOverridesContainer, IMetadataContainer, ILockable
    {
        /// <summary>
        /// Setting Parent also sets ParentId, so the two always match.
        /// </summary>
        private Collection parent;

        /// <summary>
        /// Gets or sets the GUID of the collection.
        /// </summary>
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Gets the parent id.
        /// </summary>
        public Guid ParentId { get; internal set; }

        /// <summary>
        /// Gets or sets the collection version.
        /// </summary>
        public AMVersion Version { get; set; }

        /// <summary>
        /// Gets or sets an instance of the parent collection. If set the collection will be a child of the specified collection.
        /// </summary>
        /// <value>
        /// By default - none (null).
        /// </value>
        public Collection Parent
        {
            get
            {
                return this.parent;
            }

            set
            {
                this.parent = value;
                // A null parent gives ParentId Guid.Empty, which marks a top-level collection.
                this.ParentId = this.parent == null ? Guid.Empty : this.parent.Id;
            }
        }

        public string AutoAddRule { get; set; }

        /// <summary>
        /// Gets a list of layers assigned to the collection.
        /// </summary>
        [MappedTo("CollectionLayers")]
        public List<CollectionLayer> Layers { get; internal set; }

        /// <summary>
        /// Gets a list of package assigned to the collection.
        /// </summary>
        [MappedTo("CollectionPackages")]
        public List<CollectionPackage> Packages { get; internal set; }

        /// <summary>
        /// Gets the collection of the overriden variables.
        /// </summary>
        public List<OverriddenVariable> OverriddenVariables { get; internal set; }

        /// <summary>
        /// Gets the collection of the overriden variables assigned to obsolete layers.
        /// </summary>
        public List<OverriddenVariable> ObsoleteOverriddenVariables { get; internal set; }

        /// <summary>
        /// Creates a new instance of he bravidor collection object.
        /// </summary>
        public Collection()
        {
            this.Id = Guid.NewGuid();
            // Starts as an empty string, not null, so the rule can be read without a null check.
            this.AutoAddRule = string.Empty;
            // Every new collection gets its own metadata, and its lists start empty rather than
            // null.
            this.Metadata = Metadata.CreteNewMetadata();
            this.Layers = new List<CollectionLayer>();
            this.Packages = new List<CollectionPackage>();
            this.OverriddenVariables = new List<OverriddenVariable>();
            this.ObsoleteOverriddenVariables = new List<OverriddenVariable>();
        }

        /// <summary>
        /// Both ids must match. The same variable Id can occur under several parent components,
        /// because template field ids are reused across instances.
        /// </summary>
        public OverriddenVariable GetOverriddenVariable(Guid variableId, Guid parentId)
        {
            if (this.OverriddenVariables != null)
            {
                return this.OverriddenVariables.FirstOrDefault(v => v.Id == variableId && v.ParentId == parentId);
            }

            // Returns null when the list is null or when no entry matches both ids.
            return null;
        }

        public Metadata Metadata { get; internal set; }

        /// <summary>
        /// Gets or sets the identifier of the event map which is associated with the collection instance.
        /// </summary>
        /// <value>
        /// By default - Guid.Empty.
        /// </value>
        public Guid EventMapId { get; set; }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Name))
            {
                // An unnamed collection falls back to the type name.
                return base.ToString();
            }

            return this.Name;
        }
    }
}
