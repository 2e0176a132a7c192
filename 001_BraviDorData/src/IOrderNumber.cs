/*
 * Anything that carries a readable and writable integer order number.
 */
namespace BraviDor.Data
{
	public interface IOrderNumber
	{
		int OrderNumber { get; set; }
	}
}
