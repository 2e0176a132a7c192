namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using BraviDor.Data.Mapping;

    /// <summary>
    /// An action step inside an action set. It is built from an ActionItemTemplate and carries its
    /// own copies of the template's variables.
    /// </summary>
    [Serializable]
    public class ActionItem : ICloneable, IAction, IOrderNumber
    {
        private string name;

        public Guid Id { get; set; }

        public string Name
        {
            get
            {
                // An explicit name wins. Setting an empty or null name brings back the template's
                // name, and an empty string is returned only when there is no template either.
                if (!string.IsNullOrEmpty(this.name))
                {
                    return this.name;
                }

                if (this.ActionItemTemplate != null)
                {
                    return this.ActionItemTemplate.Name;
                }

                return string.Empty;
            }

            set
            {
                this.name = value;
            }
        }

        public bool IsOriginal { get; set; }

        [DoNotMap]
        public Guid ActionSetId { get; set; }

        public ActionItemTemplate ActionItemTemplate { get; internal set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }

        public bool Enabled { get; set; }

        public List<ActionItemVariable> Variables { get; internal set; }

        internal ActionItem()
        {
            // The variables list starts empty, so callers can add to it at once. New items are
            // enabled by default.
            this.Variables = new List<ActionItemVariable>();
            this.Enabled = true;
        }

        /// <summary>
        /// Copies all the properties from another instance to this object.
        /// </summary>
        /// <param name="actionItem">The object to be copied from.</param>
        public void Set(ActionItem actionItem)
        {
            this.ActionItemTemplate = actionItem.ActionItemTemplate;
            this.OrderNumber = actionItem.OrderNumber;
            // This reads through the Name getter. A name that only fell back to the template
            // becomes stored on this object.
            this.Name = actionItem.Name;
            this.Description = actionItem.Description;
            this.Enabled = actionItem.Enabled;
            // The variables list is shared by reference, not copied, so later changes on either
            // object show on both.
            this.Variables = actionItem.Variables;
        }

        /// <summary>
        /// Gets the icon of an action item template.
        /// </summary>
        /// <returns>An instance of Image class containing the icon of an action item if it can be found, null otherwise.</returns>
        public Image GetIcon()
        {
            // ActionItemTemplate must be set. The icon is looked up as icon.png in the same folder
            // as the template file.
            string pathToIcon = Path.Combine(Path.GetDirectoryName(this.ActionItemTemplate.TemplatePath), "icon.png");

            if (!File.Exists(pathToIcon))
            {
                return null;
            }

            // The image is copied into a new Bitmap, as an image read from a stream needs that
            // stream for as long as it is used.
            using (FileStream iconFileStream = new FileStream(pathToIcon, FileMode.Open, FileAccess.Read))
            using (Image image = Image.FromStream(iconFileStream))
            {
                return new Bitmap(image);
            }
        }

        public object Clone()
        {
            return this.Clone(false);
        }

        public ActionItem Clone(bool replaceIds)
        {
            // ActionSetId is copied as it stands. ActionSet.Clone points it at the new set when
            // ids are replaced.
            var clonedActionItem = new ActionItem
            {
                Id = replaceIds ? Guid.NewGuid() : this.Id,
                ActionSetId = this.ActionSetId,
                Name = this.Name,
                OrderNumber = this.OrderNumber,
                Description = this.Description,
                ActionItemTemplate = this.ActionItemTemplate,
                Enabled = this.Enabled,
                IsOriginal = this.IsOriginal
            };

            // Every variable is cloned, so the copy never shares variable objects with this item.
            // With replaceIds only ActionItemId is repointed; each variable keeps its own Id.
            foreach (ActionItemVariable variable in this.Variables)
            {
                var clonedVariable = (ActionItemVariable)variable.Clone();
                if (replaceIds)
                {
                    clonedVariable.ActionItemId = clonedActionItem.Id;
                }

                clonedActionItem.Variables.Add(clonedVariable);
            }

            return clonedActionItem;
        }
    }
}
