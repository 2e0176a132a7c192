/*
 * Defines a variable owned by a parent, with a name, display data, runtime type, value, filters
 * and override rules. Its VariableScope decides whether it is global or package-level, and
 * ChangeGlobality switches between the two. As with OverriddenVariable, Type is rebuilt from
 * TypeName after deserialization, and Clone copies the variable with its value cloned where
 * possible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using BraviDor.Data.Mapping;
using BraviDor.Data.Types;
using BraviDor.Data.Utilities;

namespace BraviDor.Data
{
	[Serializable]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	[MappedTo("BraviDor.Data.Domain.Models.AmVariable")]
	public class Variable : IVariable
	{
        /// <summary>
        /// Valid names start with a letter or underscore, followed by letters, digits or
        /// underscores: "_path1" matches, while "1path" and "my-path" do not.
        /// </summary>
        public const String REGEX_VARIABLE_NAME = "^[a-zA-Z_][a-zA-Z0-9_]*$";

		#region Private Properties

		[NonSerialized]
		private Type _type;

		#endregion Private Properties

		#region Public Properties

		public Guid Id { get; set; }

		[MappedTo("OriginId")]
		public Guid ParentId { get; set; }

		public string Name { get; set; }

		public string FriendlyName { get; set; }

		public string Description { get; set; }

	    public object Value { get { return VariableValue.Value; } set { VariableValue.Value = value; } }

        public VariableValue VariableValue { get; set; }

		public string TypeName { get; private set; }

		public Type Type {
			get { return _type; }
			set { //TypeName must always be updated when the Type is changed:
				_type = value;
				TypeName = value?.FullName;
			}
		}

		public bool HasPendingChanges { get; set; }

        public bool IsGlobal { get { return VariableScope == VariableScope.Global; } }

        public VariableScope VariableScope { get; set; }

        public List<VariableFilter> VariableFilters { get; set; }

		public List<Scope> OverrideRules { get; set; }

		public int DisplayOrderNumber { get; set; }

	    /// <summary>
	    /// Every constructor runs this first, so each new variable gets a fresh Id and non-null
	    /// filters, override rules and value holder.
	    /// </summary>
	    protected Variable()
	    {
	        Id = Guid.NewGuid();
            VariableFilters = new List<VariableFilter>();
	        OverrideRules = new List<Scope>();
	        VariableValue = new VariableValue();
	    }

        public Variable(Guid parentId) : this()
		{
			ParentId = parentId;
		}

	    public Variable(Guid parentId, VariableScope variableScope) : this(parentId)
	    {
	        VariableScope = variableScope;
	    }

        /// <summary>
        /// True gives Global and false gives Package; IsGlobal reads the result back.
        /// </summary>
        public void ChangeGlobality(bool isGlobal)
        {
            VariableScope = isGlobal ? VariableScope.Global : VariableScope.Package;
        }

        public ConfigurationCategory ConfigurationCategory { get; set; }

        public string VariableDisplayGroup { get; set; }

        #region Not implemneted
        IVariable IVariable.Entity
        {
            get { return this; }
        } 
        #endregion
        #endregion  Public Properties

        #region CLR Methods

        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            if (TypeName != null)
            {
                // Restores the runtime type that was excluded from serialization; when TypeName is
                // null, Type stays null.
                Type = TypeResolver.GetType(TypeName);
            }
        }

        public object Clone()
        {
            // The constructor assigns a new Id, which the initializer then replaces with this
            // variable's Id; the filter list is new but holds the same filter objects.
            var clone = new Variable(ParentId)
            {
                Id = Id, 
                Name = Name, 
                FriendlyName = FriendlyName, 
                Description = Description, 
                Value = Value is ICloneable ? ((ICloneable) Value).Clone() : Value,
                HasPendingChanges = HasPendingChanges,
                VariableDisplayGroup = VariableDisplayGroup,
                DisplayOrderNumber = DisplayOrderNumber,
                Type = Type,
                VariableScope = VariableScope,
                VariableFilters = new List<VariableFilter>(VariableFilters),
                ConfigurationCategory = ConfigurationCategory,
            };

            // When OverrideRules is null, the clone keeps the empty list its constructor made
            // rather than null.
            if (OverrideRules != null)
            {
                clone.OverrideRules = new List<Scope>(OverrideRules);
            }
            return clone;
        }
        #endregion CLR Methods
    }
}
