/*
 * Models one configured action in an action set. An item gets its name from its template until it
 * is given one of its own, and it holds a list of variables whose parent is the item. Its
 * action-set id is read from whatever parent it is attached to. Cloning reparents the copied
 * variables to the clone. Validation of the variables is delegated to a rule taken from the
 * application context.
 */
using System.Drawing;
using System.IO;
using AM.Data.WellKnown;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.Domain.Models;

[Serializable()]
public class AmActionItem : DependableObject<AmActionItem>, IAmAction, IParent
{
#pragma warning disable CS8618 // Serialization constructor

	#region Creation

	/// <summary>
	/// Each new item gets a fresh Id, an empty variable list owned by itself, Enabled set to true
	/// and the default icon for this type.
	/// </summary>
	[JsonConstructor]
	private AmActionItem() : base()
	{
		Id = Guid.NewGuid();
		Variables = new AmActionItemVariables(this);
		Enabled = true; 

		Icon = AmIcon.GetDefaultIcon(typeof(AmActionItem));
	}

	public static AmActionItem NewActionItem()
	{
		return new AmActionItem();
	}

	#endregion 

	#region IAmAction implementation
	private string _name;
	[AmStringRequired]
	public string Name
	{
		// An explicit name wins over the template's name, and the empty string is the last
		// fallback. Setting null or "" brings the template name back.
		get 
		{ 
			if (!string.IsNullOrEmpty(_name))
				return _name;

			if (ActionItemTemplate != null)
				return ActionItemTemplate.Name;

			return string.Empty;
		}
		set
		{
			_name = value;
		}
	}


	public IAmIcon Icon { get; set; }

	public bool IsOriginal { get; set; }

	[MappedTo("ActionSetId")]
	public Guid ActionSetId
	{ 
		// Read-only and derived: it is the parent's Id, or Guid.Empty while the item has no
		// parent.
		get {
			if (Parent != null)
				return Parent.Id;

			return Guid.Empty;
		} 
	}

	[AmNotNull]
	public AmActionItemTemplate ActionItemTemplate { get; internal set; }

	public int OrderNumber { get; set; }

	public string Description { get; set; }

	public bool Enabled { get; set; }

	[AmNotNull]
	public AmActionItemVariables Variables { get; internal set; }

	/// <summary>
	/// Name copies the resolved value, so a name that came from the template becomes this item's
	/// own explicit name. Variables is assigned by reference, so after the call both items share
	/// one list instance.
	/// </summary>
	public void Set(AmActionItem actionItem)
	{
		ActionItemTemplate = actionItem.ActionItemTemplate;
		OrderNumber = actionItem.OrderNumber;
		Name = actionItem.Name;
		Description = actionItem.Description;
		Enabled = actionItem.Enabled;
		Variables = actionItem.Variables;
	}

	public Image GetIcon()
	{
		// Looks for icon.png in the folder of the template file and returns null when that file is
		// absent.
		var iconPath = Path.Combine(Path.GetDirectoryName(ActionItemTemplate.TemplatePath), "icon.png");
		if (!System.IO.File.Exists(iconPath))
			return null;

		return AmIconUtilities.ExtractImageFromFile(iconPath);
	}

	public override AmActionItem Clone()
	{
		return Clone(false);
	}
	#endregion

	/// <summary>
	/// Only the clone's own Id is replaced. Each variable in the clone's list is then pointed at
	/// the clone as its parent.
	/// </summary>
	public AmActionItem Clone(bool replaceIds)
	{
		var actionItem = base.Clone();

		if (replaceIds)
			actionItem.Id = System.Guid.NewGuid();

		foreach (var field in actionItem.Variables)
		{
			field.SetParent(actionItem);
		}
		return actionItem;
	}

	#region IParent implementation
	public void RemoveChild(IChild child)
	{
		// Variables are matched by Id, so every entry with that Id is removed. Children of any
		// other type are ignored.
		if (child is AmActionItemVariable variable)
		{
			Variables.RemoveAll((v) => v.Id == variable.Id);
		}
	}

	public void ApplyEditChild(IChild child)
	{

	}
	#endregion

	protected override List<IValidator> GetCustomRules()
	{
		var validators = new List<IValidator>();
		validators.Add(new Validator("Variables",  ApplicationContext.Current.GetContext<IComplexValidationContainer>().GetValidationRuleFor<AmActionItem>(RuleTypes.ActionItemVariable)));
		return validators;
	}
#pragma warning restore CS8618 // Serialization constructor
}
