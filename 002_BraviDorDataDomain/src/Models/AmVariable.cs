/*
 * A named, typed variable whose value, scope, filters and override rules can be edited, cloned and
 * validated, and which sits in either the global or private list of a parent container. The value
 * itself lives in an AmVariableValue wrapper, and the filters in an AmVariableFilters list owned
 * by the variable. Because the Type field is not serialized, TypeName keeps its full name and
 * OnDeserialized resolves it again. ChangeGlobality sets the scope, moves the variable between the
 * parent's lists and adjusts the override rules. OriginId follows the parent: assigning it clears
 * the parent, and a parent change rewrites it.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.Mapping;
using BraviDor.Data.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BraviDor.Data.Domain.Models
{
    /// <summary>
    /// This class represents an AmVariable.
    /// </summary>
    [Serializable]
    public class AmVariable : DependableObject<AmVariable>, IAmVariable
    {
        /// <summary>
        /// Names must start with a letter or underscore and then hold only letters, digits and
        /// underscores: "_a1" matches, "1a" and "a-b" do not.
        /// </summary>
        public const string REGEX_VARIABLE_NAME = @"^[a-zA-Z_][a-zA-Z0-9_]*$";
        private Guid _originId;
        /// <summary>
        /// Not serialized; TypeName carries the type and OnDeserialized rebuilds this field from
        /// it.
        /// </summary>
        [NonSerialized]
        private Type _type;
        // Properties

        [MappedTo("ParentId")]
        public Guid OriginId
        {
            get { return _originId; }
            set
            {
                SetOriginId(value);
            }
        }

        /// <summary>
        /// The id is stored after the parent is cleared, because BeforeParentChanging writes
        /// _originId too and maps a null parent to Guid.Empty.
        /// </summary>
        private void SetOriginId(Guid originId)
        {
            SetParent(null);
            _originId = originId;
        }

        [AmStringRequired]
        public string FriendlyName { get; set; }

        public string Description { get; set; }

        [AmNotNull, AmShouldBeOfType("Type")]
        public object Value
        {
            // Reads and writes go through VariableValue, which the environment constructor creates
            // empty.
            get { return VariableValue.Value; }
            set { VariableValue.Value = value; }
        }

        [AmNotNull]
        public AmVariableValue VariableValue { get; set; }

        public string TypeName { get; private set; }

        /// <summary>
        /// Object type of the value.
        /// </summary>
        [AmNotNull]
        public Type Type
        {
            get { return _type; }
            set
            {
                // TypeName follows every assignment; setting null gives a null TypeName, so
                // OnDeserialized then leaves Type null.
                _type = value;
                TypeName = value?.FullName;
            }
        }

        /// <summary>
        /// Gets or sets if variable has changes which should be applied.
        /// </summary>
        public bool HasPendingChanges { get; set; }

        /// <summary>
        /// Check if variable is decorated as global. 
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                return VariableScope == VariableScope.Global;
            }
        }

        public VariableScope VariableScope { get; set; }

        [AmNotNull]
        public AmVariableFilters VariableFilters { get; set; }

        [AmNotNull]
        public List<Scope> OverrideRules { get; set; }

        public int DisplayOrderNumber { get; set; }

        private AmVariable() : this(Guid.Empty)
        {
        }

        /// <summary>
        /// Every variable built here gets a new random Id, a filter list owned by itself, no
        /// override rules and an empty value wrapper.
        /// </summary>
        private AmVariable(Guid environmentId)
        {
            EnvironmentInfo = new IdObject(environmentId);
            Id = Guid.NewGuid();
            VariableFilters = new AmVariableFilters(this);
            OverrideRules = new List<Scope>();
            VariableValue = new AmVariableValue();
        }
        
        /// <summary>
        /// Does not chain to another constructor, so Id, filters, rules and the value wrapper keep
        /// their default values.
        /// </summary>
        private AmVariable(VariableScope variableScope)
        {
            VariableScope = variableScope;
        }

        public static AmVariable NewAmVariable(Guid environmentId)
        {
            return new AmVariable(environmentId);
        }

        public static AmVariable GetVariable(Guid id, IIdObject environmentInfo)
        {
            return DataPortal.Fetch<AmVariable>(new Criteria(typeof(AmVariable), id.ToString(), environmentInfo.Id.ToString()));
        }

        protected override List<IValidator> GetCustomRules()
        {
            // Name may not contain "-" and must be unique among variables.
            return new List<IValidator>
            {
                new Validator(nameof(Name),
                    new InvalidSymbolsRule("-")),
                new Validator(nameof(Name), new UniqueNameValidationRule<AmVariable>("Variable with this name is already in use.")),
            };
        }

        public void ChangeGlobality(bool isGlobal)
        {
            // The scope must be set before SwapGlobality, since it reads IsGlobal to choose the
            // direction of the move.
            VariableScope = isGlobal ? VariableScope.Global : VariableScope.Normal;

            SwapGlobality();

            // Making a variable global ensures SelectedPackage appears once in the rules, for
            // example [] becomes [SelectedPackage] and a second call leaves it unchanged; making
            // it private clears every rule.
            if (isGlobal)
            {
                if (OverrideRules == null)
                {
                    OverrideRules = new List<Scope> { Scope.SelectedPackage };
                }
                else
                {
                    if (!OverrideRules.Contains(Scope.SelectedPackage))
                        OverrideRules.Add(Scope.SelectedPackage);
                }
            }
            else
            {
                OverrideRules?.Clear();
            }
        }

        private void SwapGlobality()
        {
            // Without a container parent only the scope and rules change.
            if (!(this.Parent is IAmVariablesContainer container))
            {
                return;
            }
            if (IsGlobal)
            {
                // The entry matched by Id is moved, and if none is found neither list changes.
                var variable = container.PrivateVariables.FirstOrDefault(v => v.Id == Id);
                if (variable != null)
                {
                    container.PrivateVariables.Remove(variable);
                    container.GlobalVariables.Add(variable);
                }
            }
            else
            {
                var globalVariable = container.GlobalVariables.FirstOrDefault(v => v.Id == Id);
                if (globalVariable != null)
                {
                    container.GlobalVariables.Remove(globalVariable);
                    container.PrivateVariables.Add(globalVariable);
                }
            }
        }
        
        public AmConfigurationCategory ConfigurationCategory { get; set; }

        public string VariableDisplayGroup { get; set; }

        IAmVariable IAmVariable.Entity => this;

        IParent IAmVariable.Parent => Parent;

        /// <summary>
        /// The clone gets a new Id, its own filter list whose parent is the clone, and a copy of
        /// the rule list, while ConfigurationCategory and Type are the same references.
        /// </summary>
        public override AmVariable Clone()
        {
            var clone = base.Clone();
            clone.Id = Guid.NewGuid();
            clone.Name = Name;
            clone.FriendlyName = FriendlyName;
            clone.Description = Description;
            // A cloneable value is cloned, so the source and the clone each hold their own copy.
            clone.Value = Value is ICloneable cloneable ? cloneable.Clone() : Value;
            clone.HasPendingChanges = HasPendingChanges;
            clone.VariableDisplayGroup = VariableDisplayGroup;
            clone.DisplayOrderNumber = DisplayOrderNumber;
            clone.Type = Type;
            clone.VariableScope = VariableScope;
            clone.VariableFilters = VariableFilters.Clone(clone);
            clone.ConfigurationCategory = ConfigurationCategory;

            if (OverrideRules != null)
            {
                clone.OverrideRules = new List<Scope>(OverrideRules);
            }

            return clone;
        }

        /// <summary>
        /// Only filter children are handled: every filter with that Id is removed and other child
        /// types are ignored.
        /// </summary>
        public void RemoveChild(IChild child)
        {
            if (child is AmVariableFilter variableFilter)
            {
                VariableFilters.RemoveAll(f => f.Id == variableFilter.Id);
            }
        }

        /// <summary>
        /// Does nothing for any child.
        /// </summary>
        public void ApplyEditChild(IChild child)
        {
        }

        /// <summary>
        /// Keeps OriginId equal to the new parent's Id, or Guid.Empty when the parent is null.
        /// </summary>
        protected override void BeforeParentChanging(IParent parent)
        {
            base.BeforeParentChanging(parent);
            _originId = parent?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Runs after deserialization to restore Type from TypeName; a null TypeName leaves Type
        /// unset.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (TypeName != null)
            {
                Type = TypeResolver.GetType(TypeName);
            }
        }
    }
}
