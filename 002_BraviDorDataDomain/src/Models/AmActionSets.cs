/*
 * A list of nested action sets bound to an owning parent set.
 */
namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmActionSets : DependablesList<AmActionSets, AmActionSet>
{
#pragma warning disable CS8618 // For serialization
	private AmActionSets()
	{
	}

	public AmActionSets(IParent parent) : base(parent)
	{
	}
	#pragma warning restore CS8618
}
