/*
 * A variable on an action item. Its value lives in an AmVariableValue holder, and Value reads and
 * writes that holder. The Type is not serialized. Only its full name in TypeName is kept, and
 * OnDeserialized resolves the Type again through TypeResolver. Filters are not supported, the
 * display group is always empty and the scope is always ActionItem.
 */
using System.Runtime.Serialization;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Mapping;
using BraviDor.Data.Utilities;

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmActionItemVariable : DependableObject<AmActionItemVariable>, IAmVariable
{
#pragma warning disable CS8618 // For serialization
	/// <summary>
	/// Not serialized. TypeName carries the type across serialization.
	/// </summary>
	[NonSerialized]
	private Type _type;

	public bool HasPendingChanges { get; set; }

	/// <summary>
	/// Value forwards to VariableValue, so this holder has to exist before Value is read or
	/// written.
	/// </summary>
	AmActionItemVariable() : base()
	{
		Id = Guid.NewGuid();
		VariableValue = new AmVariableValue();
	}

	public static AmActionItemVariable NewAmActionItemVariable(IParent parent = null)
	{
		var amVariable = new AmActionItemVariable();

		if (parent != null)
			amVariable.SetParent(parent);

		return amVariable;
	}

	#region IAmStructureVariable implementation 

	[MappedTo("ActionItemId")]
	public Guid OriginId { get; internal set; }

	public string FriendlyName
	{
		// Required variables get " *" appended, so a required "Path" shows as "Path *" and a
		// required empty name shows as " *". The setter ignores its input.
		get
		{
			if (IsRequired)
			{
				if (string.IsNullOrEmpty(Name))
					return " *";

				return Name + " *";
			}

			return Name;
		}
		set
		{
		}
	}

	public string Description { get; set; }

	public string VariableDisplayGroup { get { return string.Empty; } set { } }

	public int DisplayOrderNumber { get; set; }

	[AmNotNull]
	public object Value { get { return VariableValue.Value; } set { VariableValue.Value = value; } }

	[AmNotNull]
	public AmVariableValue VariableValue { get; set; }


	public string TypeName { get; private set; }
	[AmNotNull]
	public Type Type
	{
		get => _type;
		set
		{
			// TypeName is kept in step with Type, holding FullName or null.
			_type = value;
			TypeName = value != null ? value.FullName : null;
		}
	}

	[JsonIgnore]
	public AmVariableFilters VariableFilters
	{
		// Always null. Assigning throws, and JsonIgnore keeps the serializer from calling the
		// setter.
		get { return null; }
		set { throw new Exception("Action item variable cannot contain filters."); }
	}

	public bool IsRequired { get; set; }

	public AmConfigurationCategory ConfigurationCategory => null;

	public VariableScope VariableScope => VariableScope.ActionItem;

	IAmVariable IAmVariable.Entity => this;

	#endregion


	public override AmActionItemVariable Clone()
	{
		// Every clone gets a new Id and stays attached to the source's parent.
		var field = base.Clone();

		field.Id = Guid.NewGuid();
		field.SetParent(Parent);

		return field;
	}

	#region IParent implementation
	public void RemoveChild(IChild child)
	{
	}

	public void ApplyEditChild(IChild child)
	{
	}
	#endregion

	protected override List<IValidator> GetCustomRules()
	{
		var validators = new List<IValidator>();
		validators.Add(new Validator("Value", ApplicationContext.Current.GetContext<IComplexValidationContainer>().GetValidationRuleFor<AmActionItem>(RuleTypes.VariableValueCheck)));
		return validators;
	}

	#region Serialization

	[OnDeserialized]
	internal void OnDeserialized(StreamingContext context)
	{
		// Rebuilds the non-serialized Type from the saved name after deserialization.
		if (TypeName != null)
			Type = TypeResolver.GetType(TypeName);
	}

	#endregion

	IParent IAmVariable.Parent => this.Parent;
#pragma warning restore CS8618 // Serialization constructor
}
