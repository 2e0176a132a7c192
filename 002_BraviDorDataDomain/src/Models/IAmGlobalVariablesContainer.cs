/*
 * Exposes an object's global variables as an AmGlobalVariables collection.
 */
namespace BraviDor.Data.Domain.Models
{
    public interface IAmGlobalVariablesContainer
    {
        AmGlobalVariables GlobalVariables { get; }
    }
}
