namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using Newtonsoft.Json;

    /// <summary>
    /// An ordered group of action items run for one plugin, optionally limited by FilterExpression.
    /// </summary>
    [Serializable]
    public class ActionSet : ICloneable, IAction, IOrderNumber
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        [MappedTo("InitialParentId")]
        public Guid ParentId { get; set; }

        /// <summary>
        /// Copies all the properties from the another instance to the current object.
        /// All the properties are retrieved by reference.
        /// </summary>
        /// <param name="actionSet">The object to copy the properties from.</param>
        public void Set(ActionSet actionSet)
        {
            // Id, ParentId and PluginId are left unchanged. ActionItems and ConfigurationCategory
            // become shared references.
            this.Name = actionSet.Name;
            this.ConfigurationCategory = actionSet.ConfigurationCategory;
            this.OrderNumber = actionSet.OrderNumber;
            this.Enabled = actionSet.Enabled;
            this.FilterExpression = actionSet.FilterExpression;
            this.ActionItems = actionSet.ActionItems;
        }

        public ConfigurationCategory ConfigurationCategory { get; set; }

        /// <summary>
        /// GUID of the plugin it is installation actions for.
        /// </summary>
        public Guid PluginId { get; set; }

        /// <summary>
        /// Action set order number in the collection as it is sent to the target for processing.
        /// </summary>
        public int OrderNumber { get; set; }

        public bool Enabled { get; set; }

        public string FilterExpression { get; set; }

        public List<ActionItem> ActionItems { get; set; }

        /// <summary>
        /// Creates a new instance of the action set and initializes its properties with default values.
        /// </summary>
        public ActionSet()
        {
            // Every new set gets a fresh Id. Clone overwrites it through its object initializer.
            this.Id = Guid.NewGuid();
            this.ActionItems = new List<ActionItem>();
        }

        /// <summary>
        /// Gets an instance of the action item with the specified Id.
        /// </summary>
        /// <param name="actionSetId">The ID of action set to which the action item belongs.</param>
        /// <param name="actionItemId">The ID of the action item to get.</param>
        /// <returns>An instance of the action item with the specified Id.</returns>
        public ActionItem GetActionItem(Guid actionSetId, Guid actionItemId)
        {
            if (this.ActionItems == null)
            {
                return null;
            }

            // Only this set's own items are searched.
            return this.ActionItems.FirstOrDefault(a => a.Id == actionItemId);
        }

        /// <summary>
        /// Clones the current entity with keeping the original GUID values.
        /// </summary>
        /// <returns>A clone of the current instance.</returns>
        public object Clone()
        {
            return this.Clone(false);
        }

        /// <summary>
        /// Clones the current entity and gives a unique, fresh identifier to the cloned entity and all its sub-entities.
        /// </summary>
        /// <param name="replaceIds">Specifies whether the Ids of the sub entities should be replaced with the corresponding parent entity's Id.</param>
        /// <returns>A clone of the current instance with a new GUID.</returns>
        public ActionSet Clone(bool replaceIds)
        {
            // ParentId, PluginId and ConfigurationCategory are kept even when ids are replaced.
            // Only the set's Id and the items below it change.
            var clonedActionSet = new ActionSet
            {
                Id = replaceIds ? Guid.NewGuid() : this.Id,
                ParentId = this.ParentId,
                Name = this.Name,
                ConfigurationCategory = this.ConfigurationCategory,
                Enabled = this.Enabled,
                FilterExpression = this.FilterExpression,
                OrderNumber = this.OrderNumber,
                PluginId = this.PluginId
            };

            foreach (ActionItem actionItem in this.ActionItems)
            {
                ActionItem clonedActionItem = actionItem.Clone(replaceIds);
                // Each cloned item is pointed back at the cloned set, so it never refers to the
                // source set's Id.
                if (replaceIds)
                {
                    clonedActionItem.ActionSetId = clonedActionSet.Id;
                }

                clonedActionSet.ActionItems.Add(clonedActionItem);
            }

            return clonedActionSet;
        }
    }
}
