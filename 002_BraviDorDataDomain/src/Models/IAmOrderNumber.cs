/*
 * Provides a settable integer order number for types that can be ordered.
 */
namespace BraviDor.Data.Domain.Models
{
    public interface IAmOrderNumber
    {
        int OrderNumber { get; set; }
    }
}
