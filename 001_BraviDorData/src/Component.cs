namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a base class for collection, package and layer entiteis.
    /// </summary>
    [Serializable]
    public class Component : IAMObject, IMetadataContainer, IIconContainer
    {
        /// <summary>
        /// The Id is fresh on construction. Callers that load saved data replace it.
        /// </summary>
        public Guid Id { get; set; }

        public ComponentType ComponentType { get; protected set; }

        public string Name { get; set; }

        /// <summary>
        /// Gets a list of installation action sets which are to be run when installing the component to a target machine.
        /// </summary>
        public List<ActionSet> ActionSets { get; internal set; }

        /// <summary>
        /// Indicates whether the component contains action items in the old format, or no longer supported commands are used in Powershell commands.
        /// </summary>
        public bool ContainsOldFormatActionItems { get; internal set; }

        [MappedTo("PrivateVariables")]
        public List<Variable> PrivateVariables { get; internal set; }

        /// <summary>
        /// Folder holding the component's files. IconPath and GetIcon look for icon.png here.
        /// </summary>
        public string Path { get; internal set; }

        [MappedTo("Metadata")]
        public Metadata Metadata { get; internal set; }

        /// <summary>
        /// Gets the path to the icon.
        /// </summary>
        /// <value>
        /// If the object path is not defined, retuns an empty string.
        /// </value>
        public string IconPath
        {
            get
            {
                // An empty string is returned instead of a path rooted at the working folder.
                if (!string.IsNullOrEmpty(this.Path))
                {
                    return System.IO.Path.Combine(this.Path, "icon.png");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// This method is intended for internal use only. Use a respective manager class to create a fully functional instance of the Collection class.
        /// Creates an instance of the Component class with all the properties initialized with default values.
        /// </summary>
        public Component()
        {
            this.Id = Guid.NewGuid();
            this.Metadata = Metadata.CreteNewMetadata();
            this.ActionSets = new List<ActionSet>();
            this.PrivateVariables = new List<Variable>();
        }

        /// <summary>
        /// Gets the action set based on the specified ID.
        /// </summary>
        /// <param name="actionSetId">ID of the action set to retrieve.</param>
        /// <returns>The action set with the specified ID.</returns>
        public ActionSet GetActionSet(Guid actionSetId)
        {
            if (this.ActionSets == null)
            {
                return null;
            }

            return this.ActionSets.FirstOrDefault(a => a.Id == actionSetId);
        }

        /// <summary>
        /// Gets an instance of the action item with the specified Id.
        /// </summary>
        /// <param name="actionSetId">The ID of action set to which the action item belongs.</param>
        /// <param name="actionItemId">The ID of the action item to get.</param>
        /// <returns>An instance of the action item with the specified Id.</returns>
        public ActionItem GetActionItem(Guid actionSetId, Guid actionItemId)
        {
            // Returns null when either the set or the item is missing.
            ActionSet actionSet = this.GetActionSet(actionSetId);

            if (actionSet != null && actionSet.ActionItems != null)
            {
                return actionSet.ActionItems.FirstOrDefault(a => a.Id == actionItemId);
            }

            return null;
        }

        /// <summary>
        /// Loads and returns the icon for the component from the component's path.
        /// </summary>
        /// <returns>An instance of the Image class containing the component's icon.</returns>
        public Image GetIcon()
        {
            // Any failure, including a null Path or an unreadable file, gives null instead of an
            // exception.
            try
            {
                string pathToIcon = System.IO.Path.Combine(this.Path, "icon.png");

                if (!System.IO.File.Exists(pathToIcon))
                {
                    return null;
                }

                // The image is copied into a new Bitmap, as an image read from a stream needs that
                // stream for as long as it is used.
                using (FileStream fileStream = new FileStream(pathToIcon, FileMode.Open, FileAccess.Read))
                using (Image image = Image.FromStream(fileStream))
                {
                    return new Bitmap(image);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.Name))
            {
                return base.ToString();
            }

            return this.Name;
        }
    }
}
