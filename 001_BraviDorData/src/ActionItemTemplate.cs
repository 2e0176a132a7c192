namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using BraviDor.Data.Utilities;

    /// <summary>
    /// Describes a kind of action item: its script, the function it invokes, and the variable
    /// fields that each instance gets.
    /// </summary>
    [Serializable]
    public class ActionItemTemplate : IAMObject
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets an human readable name for the action item.
        /// </summary>
        public string Name { get; set; }

        public string TemplatePath { get; internal set; }

        public string ScriptPath { get; set; }

        public string InvocationFunctionName { get; set; }

        /// <summary>
        /// Gets or sets the GUIDs of the plugins on which the action can be used.
        /// </summary>
        /// <value>
        /// If empty, can be used on any target.
        /// </value>
        public List<Guid> UsablePlugins { get; set; }

        /// <summary>
        /// Gets the flag which indicates whether all the required files for the template were found, or the template XML is corrupted.
        /// </summary>
        public bool IsValid { get; set; }

        public List<ActionItemVariable> Fields { get; set; }

        public ActionItemTemplate()
        {
            this.Fields = new List<ActionItemVariable>();
            this.UsablePlugins = new List<Guid>();
        }

        /// <summary>
        /// Creates an instance of the action item using the current template.
        /// </summary>
        /// <returns>An instance of the action item created using the current template.</returns>
        public ActionItem CreateInstance(Guid componentId)
        {
            // A template without all its files, or with a corrupted definition, yields no
            // instance. Callers must handle null.
            if (!this.IsValid)
            {
                return null;
            }

            // Each instance gets a fresh Id. Name is left unset, so the item shows the template's
            // name until one is given.
            var actionItem = new ActionItem
            {
                Id = Guid.NewGuid(),
                ActionItemTemplate = this,
                Variables = new List<ActionItemVariable>()
            };

            foreach (ActionItemVariable field in this.Fields)
            {
                actionItem.Variables.Add(this.CreateVariableInstance(componentId, actionItem, field));
            }

            return actionItem;
        }

        internal ActionItemVariable CreateVariableInstance(Guid componentId, ActionItem actionItem, ActionItemVariable field)
        {
            // Every public writable property is copied from the template field by reflection. This
            // means new properties on ActionItemVariable are picked up without changes here.
            PropertyInfo[] propertyInfos = field.GetType().GetProperties();
            var clonedActionItemVariable = new ActionItemVariable
            {
                Type = field.Type
            };

            foreach (PropertyInfo p in propertyInfos)
            {
                // VariableFilters is skipped because its setter always throws. VariableValue is
                // skipped so the instance never shares the template's holder object; the value
                // itself still arrives through the writable Value property.
                if (!p.CanWrite || p.Name == "VariableValue" || p.Name == "VariableFilters")
                {
                    continue;
                }

                PropertyInfo clonedActionItemVariablePropertyInfo = clonedActionItemVariable.GetType().GetProperty(p.Name);
                if (clonedActionItemVariablePropertyInfo == null || !clonedActionItemVariablePropertyInfo.CanWrite)
                {
                    continue;
                }

                var objectPropertyValue = p.GetValue(field, null);

                // ICloneable values are cloned so that editing an instance leaves the template's
                // defaults unchanged.
                ICloneable icObjectPropertyValue = objectPropertyValue as ICloneable;
                if (icObjectPropertyValue != null)
                {
                    clonedActionItemVariablePropertyInfo.SetValue(clonedActionItemVariable, icObjectPropertyValue.Clone(), null);
                }
                else
                {
                    clonedActionItemVariablePropertyInfo.SetValue(clonedActionItemVariable, objectPropertyValue, null);
                }
            }

            // A field Id set in the template is reused. Variables from the same template then
            // share an Id across items and are told apart by ActionItemId and ParentId. An empty
            // Id gets a fresh one.
            clonedActionItemVariable.Id = field.Id == Guid.Empty ? Guid.NewGuid() : field.Id;
            clonedActionItemVariable.ActionItemId = actionItem.Id;
            // ParentId is the owning package, layer or collection, not the action item.
            clonedActionItemVariable.ParentId = componentId;

            // Set PackageGuid property for ImportedFile and ImportedFolder variables
            // Each file/folder has to have ParentGuid set to Package/Layer/Collection Id, so when they are imported again they can be removed from the collection.
            this.SetPackageGuidPropertyForImportedFileFolder(componentId, clonedActionItemVariable);

            return clonedActionItemVariable;
        }

        /// <summary>
        /// Imported files and folders should have ParentGuid property set to the parent object GUID so the imported files from the parent object can be deleted.
        /// If this method is called with the GUID of the collection/layer/package which contains the action item, the PackageGuid property for the action item variable is set to the value passed to the method.
        /// </summary>
        /// <param name="componentGuid">A GUID which should be set to PackageGuid property.</param>
        /// <param name="variable">A variable on which PackageGuid property should be set.</param>
        private void SetPackageGuidPropertyForImportedFileFolder(Guid componentGuid, IVariable variable)
        {
            // Value may be null or of any other type; then neither cast matches and nothing
            // changes.
            ImportedFile file = variable.Value as ImportedFile;
            if (file != null)
            {
                file.PackageGuid = componentGuid;
            }

            ImportedFolder folder = variable.Value as ImportedFolder;
            if (folder != null)
            {
                folder.PackageGuid = componentGuid;
            }
        }
    }
}
