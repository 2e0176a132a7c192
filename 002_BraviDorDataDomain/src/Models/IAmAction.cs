/*
 * An ordered action identified by a name, with ordering from IOrderNumber.
 */
namespace BraviDor.Data.Domain.Models
{
    public interface IAmAction : IOrderNumber
    {
        string Name { get; }
    }
}
