/*
 * Variable entry that overrides another variable at a scope, and its VariableScope is always
 * Overridden. OverrideVariable copies the source variable's id, origin, name, type, display fields
 * and value into a new instance. Type itself is not serialized; only its full name is, and after
 * deserialization the type is looked up again from that name.
 */
#region

using System;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Mapping;
using BraviDor.Data.Utilities;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmOverriddenVariable : DependableObject<AmOverriddenVariable>, IAmVariable
{
	[NonSerialized] private Type _type;

	[MappedTo("ParentId")]
	public Guid OriginId { get; private set; }

	public string FriendlyName { get; set; }

	public string Description { get; set; }

	public string TypeName { get; private set; }

	[AmNotNull]
	public Type Type
	{
		get => _type;
		set
		{
			_type = value;
			// Setting Type also records its full name, or null when Type is null, and
			// OnDeserialized reads that name back.
			TypeName = value?.FullName;
		}
	}

	[AmNotNull]
	[AmShouldBeOfType(nameof(Type))]
	public object Value { get => VariableValue.Value; set => VariableValue.Value = value; }

	[AmNotNull]
	public AmVariableValue VariableValue { get; set; }

	public string VariableDisplayGroup { get; set; }

	public int DisplayOrderNumber { get; internal set; }

	public AmConfigurationCategory ConfigurationCategory { get; set; }

	public bool HasPendingChanges { get; set; }

	public AmVariableFilters VariableFilters { get; set; }

	public Scope Scope { get; set; }

	public Guid ScopeElementId { get; set; }

	IAmVariable IAmVariable.Entity => this;

	public VariableScope VariableScope => VariableScope.Overridden;

	public void RemoveChild(IChild child)
	{
		throw new NotSupportedException();
	}

	public void ApplyEditChild(IChild child)
	{
		throw new NotSupportedException();
	}

	private AmOverriddenVariable()
	{
		Id = Guid.NewGuid();
		VariableValue = new();
	}

	public static AmOverriddenVariable NewAmOverriddenVariable()
	{
		return new();
	}

	public static AmOverriddenVariable OverrideVariable(IAmVariable variable)
	{
		// A value that implements ICloneable is cloned, so the override holds its own copy. Any
		// other value is assigned directly from the source.
		AmOverriddenVariable overridden = new()
		                                  {
			                                  Id = variable.Id,
			                                  OriginId = variable.OriginId,
			                                  Name = variable.Name,
			                                  Type = variable.Type,
			                                  Description = variable.Description,
			                                  DisplayOrderNumber = variable.DisplayOrderNumber,
			                                  FriendlyName = variable.FriendlyName,
			                                  ConfigurationCategory = variable.ConfigurationCategory,
			                                  VariableFilters = variable.VariableFilters,
			                                  VariableDisplayGroup = variable.VariableDisplayGroup,
			                                  Value = variable.Value is ICloneable cloneable ? cloneable.Clone() : variable.Value
		                                  };
		return overridden;
	}

	[System.Runtime.Serialization.OnDeserialized]
	internal void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
	{
		// When no name was stored, the type stays null.
		if (TypeName != null)
		{
			Type = TypeResolver.GetType(TypeName);
		}
	}

	IParent IAmVariable.Parent => Parent;
}
