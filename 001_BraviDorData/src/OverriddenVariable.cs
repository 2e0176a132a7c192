/*
 * Holds a package-level value for a variable, copying the variable's identity, display data and
 * type so that it can stand in wherever an IVariable is expected. It is built either from a
 * Variable with an explicit value and filter list, or from any IVariable by copying its value and
 * filters, and Clone copies an existing override. The runtime Type is not serialized; TypeName is
 * carried instead, and OnDeserialized turns it back into a Type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using BraviDor.Data.Mapping;
using BraviDor.Data.Types;
using BraviDor.Data.Utilities;

namespace BraviDor.Data
{
    [Serializable]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [MappedTo("BraviDor.Data.Domain.Models.AmOverriddenVariable")]
    public class OverriddenVariable : IVariable
    {

        #region Private Properties

        /// <summary>
        /// Excluded from serialization; TypeName carries the type across, and OnDeserialized
        /// restores this field.
        /// </summary>
        [NonSerialized] private Type _type;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Takes the Id of the variable it overrides; Package lookups pair it with ParentId.
        /// </summary>
        public Guid Id { get; internal set; }

        [MappedTo("OriginId")]
        public Guid ParentId { get; internal set; }

        public string Name { get; internal set; }

        public string FriendlyName { get; set; }
        
        public string Description { get; set; }

        public string VariableDisplayGroup { get; set; }

        public int DisplayOrderNumber { get; internal set; }

        public string TypeName { get; private set; }

        public Type Type {
            get { return _type; }
            // Setting the type also sets TypeName to the type's full name, or to null for a null
            // type, so the two stay in step.
            internal set {
                _type = value;
                TypeName = value?.FullName;
            }
        }

        public ConfigurationCategory ConfigurationCategory { get; set; }

        public bool HasPendingChanges { get; set; }

        /// <summary>
        /// Reads and writes through VariableValue, which the parameterless constructor creates
        /// before any other constructor body runs.
        /// </summary>
        public object Value { get { return VariableValue.Value; } set { VariableValue.Value = value; } }

        public VariableValue VariableValue { get; set; }

        public List<VariableFilter> VariableFilters { get; set; }

        public Scope Scope { get; set; }

        public Guid ScopeElementId { get; set; }

        #region Not implemented

        IVariable IVariable.Entity
        {
            get { return this; }
        }

        /// <summary>
        /// Reports Package scope for every override, whatever the source variable's scope.
        /// </summary>
        public VariableScope VariableScope { get { return VariableScope.Package; } }


        #endregion Not implemented
        #endregion Public Properties

        #region CLR Events and Methods

        /// <summary>
        /// Default constructor
        /// </summary>
        internal OverriddenVariable()
        {
			VariableValue = new VariableValue();
            VariableFilters = new List<VariableFilter>();
        }

        /// <summary>
        /// Takes the given value and filter list as they are, without cloning; Scope and
        /// ScopeElementId keep their defaults.
        /// </summary>
        public OverriddenVariable(Variable variable, object value, List<VariableFilter> variableFilters)
            : this()
        {
            Id = variable.Id;
            ParentId = variable.ParentId;
            Name = variable.Name;
            FriendlyName = variable.FriendlyName;
            Description = variable.Description;
            DisplayOrderNumber = variable.DisplayOrderNumber;
            VariableDisplayGroup = variable.VariableDisplayGroup;
            Type = variable.Type;
            ConfigurationCategory = variable.ConfigurationCategory;
            Value = value;
            VariableFilters = variableFilters;
        }

        /// <summary>
        /// Clones the value when it implements ICloneable and rebuilds each filter as a new
        /// VariableFilter with a fresh Id and a cloned value, still pointing at the original
        /// variable, so editing the override's value or filters leaves the source unchanged.
        /// </summary>
        public OverriddenVariable(IVariable variable)
            : this()
        {
            Id = variable.Id;
            ParentId = variable.ParentId;
            Name = variable.Name;
            DisplayOrderNumber = variable.DisplayOrderNumber;
            FriendlyName = variable.FriendlyName;
            Description = variable.Description;
            VariableDisplayGroup = variable.VariableDisplayGroup;
            Type = variable.Type;
            ConfigurationCategory = variable.ConfigurationCategory;
            Value = variable.Value is ICloneable ? (variable.Value as ICloneable).Clone() : variable.Value;
            VariableFilters = variable.VariableFilters.Select(varFilter => new VariableFilter(varFilter.Variable, varFilter.FilterExpression, varFilter.Value, varFilter.Priority)).ToList();
        }

        /// <summary>
        /// Runs after binary deserialization; when TypeName is null, Type stays null.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            if (TypeName != null)
            {
                Type = TypeResolver.GetType(TypeName);
            }
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>Returns a new OverriddenVariable instance.</returns>
        public object Clone()
        {
            // The value is cloned where possible, but the filter list is a new list holding the
            // same filter objects, so the clone shares its filters with the original; Scope and
            // ScopeElementId are copied as well.
            var clone = new OverriddenVariable
            {
                Id = Id, 
                Name = Name, 
                ParentId = ParentId, 
                FriendlyName = FriendlyName, 
                Description = Description, 
                Value = Value is ICloneable ? ((ICloneable) Value).Clone() : Value,
                HasPendingChanges = HasPendingChanges,
                VariableDisplayGroup = VariableDisplayGroup,
                DisplayOrderNumber = DisplayOrderNumber,
                Type = Type,
                ScopeElementId = ScopeElementId,
                VariableFilters = new List<VariableFilter>(VariableFilters),
                ConfigurationCategory = ConfigurationCategory,
                Scope = Scope
            };
            return clone;
        }

        #endregion
    }
}
