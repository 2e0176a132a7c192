/*
 * A tree node of actions that holds its own items and nested action sets. Both child lists are
 * owned by the set. Recursive helpers flatten the tree depth-first, own entries first. Cloning
 * walks the copied tree and reparents every item and nested set to the copy that contains it.
 */
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.Domain.Models;

[Serializable()]
public class AmActionSet : DependableObject<AmActionSet>, IAmActionSetParent
{
#pragma warning disable CS8618 // Serialization constructor

	#region Constructors

	private AmActionSet() : base()
	{
		Id = Guid.NewGuid();
		ActionSets = new AmActionSets(this);
		ActionItems = new AmActionItems(this);
	}

	public static AmActionSet NewActionSet()
	{
		return new AmActionSet();
	}

	#endregion

	/// <summary>
	/// ActionSets, PluginId and InitialParentId are not copied. ActionItems is shared by reference
	/// with the source.
	/// </summary>
	public void Set(AmActionSet actionSet)
	{
		Name = actionSet.Name;
		ConfigurationCategory = actionSet.ConfigurationCategory;
		OrderNumber = actionSet.OrderNumber;
		Enabled = actionSet.Enabled;
		FilterExpression = actionSet.FilterExpression;
		ActionItems = actionSet.ActionItems;
	}

	public Guid InitialParentId { get; internal set; }

	[MappedTo("ParentId")]
	public Guid ParentId
	{
		get
		{
			// Only nested sets report a parent Id. A set directly under a package, or one with no
			// parent, returns Guid.Empty.
			if (Parent != null && !(Parent is AmPackage))
				return Parent.Id;

			return Guid.Empty;
		}
	}

	public AmActionSets ActionSets { get; private set; }

	public AmConfigurationCategory ConfigurationCategory { get; set; }

	public Guid PluginId { get; set; }

	public int OrderNumber { get; set; }

	public bool Enabled { get; set; }
	public string FilterExpression { get; set; }

	[AmNotNull]
	public AmActionItems ActionItems { get; set; }

	public AmActionItem GetActionItem(Guid actionSetId, Guid actionItemId)
	{
		if (ActionItems == null)
			return null;

		// Searches only this set's direct items, matching by actionItemId, and returns null when
		// there is no match.
		return ActionItems.FirstOrDefault(a => a.Id == actionItemId); 
	}

	public List<AmActionItem> GetActionItems(bool recursive)
	{
		return GetActionItems(this, recursive);
	}

	private List<AmActionItem> GetActionItems(AmActionSet actionSet, bool recursive)
	{
		// Own items come first, then each child set's items depth-first. For example, set A with
		// item a1 and child B with item b1 gives [a1, b1].
		var result = new List<AmActionItem>(actionSet.ActionItems);

		if (recursive)
		{
			foreach (var set in actionSet.ActionSets)
			{
				result.AddRange(GetActionItems(set, true));
			}
		}

		return result;
	}

	public static List<AmActionSet> GetAllActionSets(AmActionSet actionSet)
	{
		// Pre-order list that includes the root set itself.
		var result = new List<AmActionSet>();
		result.Add(actionSet);

		foreach (var set in actionSet.ActionSets)
		{
			result.AddRange(AmActionSet.GetAllActionSets(set));
		}

		return result;
	}

	public override AmActionSet Clone()
	{
		return Clone(false);
	}

	public AmActionSet Clone(bool replaceIds)
	{
		var cloneSet = base.Clone();

		// Only the root clone's Id is replaced. It takes this set's parent, and the whole copied
		// subtree is then reparented.
		if (replaceIds)
			cloneSet.Id = Guid.NewGuid();

		SetParent(cloneSet, Parent);

		return cloneSet;
	}

	private void SetParent(AmActionSet actionSet, IParent parent)
	{
		actionSet.SetParent(parent);

		foreach (var item in actionSet.ActionItems)
		{
			item.SetParent(actionSet);
		}

		foreach (var set in actionSet.ActionSets)
		{
			SetParent(set, actionSet);
		}
	}

	#region IParent implementation
	public void RemoveChild(IChild child)
	{
		// Removes by Id from whichever list matches the child's type. Other child types are
		// ignored.
		if (child is AmActionItem actionItem)
		{
			ActionItems.RemoveAll((a) => a.Id == actionItem.Id);
		}
		else if (child is AmActionSet actionSet)
		{
			ActionSets.RemoveAll((a) => a.Id == actionSet.Id);
		}
	}

	public void ApplyEditChild(IChild child)
	{

	}
	#endregion
#pragma warning restore CS8618 // Serialization constructor
}
