/*
 * Holds one variable of an action item: its identity, parent links, display data and a value
 * wrapped in a VariableValue object. Scope, filters and configuration category are fixed, so the
 * class meets IVariable without supporting those features. The runtime Type is stored together
 * with its full name, which survives serialization and is turned back into a Type afterwards.
 */
namespace BraviDor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using BraviDor.Data.Utilities;

    /// <summary>
    /// A variable belonging to a single action item. Its scope is always ActionItem, and it
    /// has no filters and no configuration category.
    /// </summary>
    [Serializable]
    [MappedTo("BraviDor.Data.Domain.Models.AmActionItemVariable")]
    public class ActionItemVariable : IVariable, IVariableValue, ICloneable
    {
        /// <summary>
        /// Not serialized; TypeName carries the type across serialization, and OnDeserialized
        /// restores this field from it.
        /// </summary>
        [NonSerialized]
        private Type _type;

        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public Guid ActionItemId { get; set; }

        public string Name { get; set; }

        public bool HasPendingChanges { get; set; }

        /// <summary>
        /// Required variables get a trailing " *": a Name of "Path" gives "Path *", and an empty or
        /// null Name gives just " *". The setter ignores any value.
        /// </summary>
        public string FriendlyName
        {
            get
            {
                if (this.IsRequired)
                {
                    if (string.IsNullOrEmpty(this.Name))
                    {
                        return " *";
                    }

                    return this.Name + " *";
                }

                return this.Name;
            }

            set
            {
            }
        }

        public string Description { get; set; }

        public string VariableDisplayGroup { get { return string.Empty; } set { } }

        public int DisplayOrderNumber { get; set; }

        /// <summary>
        /// Reads and writes go through VariableValue, so accessing Value throws a
        /// NullReferenceException if VariableValue has been set to null.
        /// </summary>
        public object Value
        {
            get { return this.VariableValue.Value; }
            set { this.VariableValue.Value = value; }
        }

        public VariableValue VariableValue { get; set; }

        public string TypeName { get; private set; }

        public Type Type
        {
            get
            {
                return this._type;
            }

            // Also sets TypeName to the type's full name, or to null for a null type, so the two
            // stay in step.
            set
            {
                this._type = value;
                this.TypeName = value != null ? value.FullName : null;
            }
        }

        /// <summary>
        /// Always reads as null and throws on any assignment, so reflective copiers must skip this
        /// property, as CreateVariableInstance does by name.
        /// </summary>
        public List<VariableFilter> VariableFilters
        {
            get
            {
                return null;
            }

            set
            {
                throw new Exception("Action item variable cannot contain filters.");
            }
        }

        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets the configuration category the variable belongs to.
        /// </summary>
        public ConfigurationCategory ConfigurationCategory
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the variable scope.
        /// </summary>
        /// <value>
        /// Always returns ActionItem.
        /// </value>
        public VariableScope VariableScope
        {
            get
            {
                return VariableScope.ActionItem;
            }
        }

        IVariable IVariable.Entity
        {
            get
            {
                return this;
            }
        }

        public ActionItemVariable()
        {
            this.VariableValue = new VariableValue();
        }

        /// <summary>
        /// TypeName is resolved back into a Type through TypeResolver; the Type setter then writes
        /// TypeName again.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            if (this.TypeName != null)
            {
                this.Type = TypeResolver.GetType(this.TypeName);
            }
        }

        /// <summary>
        /// Id and parent links are kept as they are. The value is deep-copied only if it implements
        /// ICloneable; otherwise the clone shares it. HasPendingChanges starts as false on the
        /// clone.
        /// </summary>
        public object Clone()
        {
            ICloneable icObject = this.Value as ICloneable;

            return new ActionItemVariable
            {
                Id = this.Id,
                ParentId = this.ParentId,
                ActionItemId = this.ActionItemId,
                Name = this.Name,
                Type = this.Type,
                IsRequired = this.IsRequired,
                Value = icObject != null ? icObject.Clone() : this.Value,
                Description = this.Description,
                DisplayOrderNumber = this.DisplayOrderNumber
            };
        }
    }
}
