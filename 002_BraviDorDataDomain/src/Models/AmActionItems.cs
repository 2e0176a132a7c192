/*
 * A list of action items bound to an owning parent, normally an action set.
 */
namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmActionItems : DependablesList<AmActionItems, AmActionItem>
{
	#pragma warning disable CS8618 // For serialization
	private AmActionItems()
	{ }
	public AmActionItems(IParent parent) : base(parent)
	{ }
	#pragma warning restore CS8618
}
