/*
 * An item with an order number that also exposes a read-only name.
 */
namespace BraviDor.Data
{
	public interface IAction : IOrderNumber
	{
        string Name { get; }
    }
}
