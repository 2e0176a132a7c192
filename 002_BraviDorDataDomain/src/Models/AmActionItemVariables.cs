/*
 * A list of action item variables bound to an owning parent. The private constructor is used for
 * JSON deserialization.
 */
namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmActionItemVariables : DependablesList<AmActionItemVariables, AmActionItemVariable>
{
#pragma warning disable CS8618 // For serialization

	[JsonConstructor]
	private AmActionItemVariables()
	{
	}
	
	public AmActionItemVariables(IParent parent)
		: base(parent)
	{
	}
#pragma warning restore CS8618
}
