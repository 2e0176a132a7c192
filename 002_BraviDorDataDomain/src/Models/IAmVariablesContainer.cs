/*
 * Adds private variables to the global variables of IAmGlobalVariablesContainer.
 */
namespace BraviDor.Data.Domain.Models
{
    public interface IAmVariablesContainer : IAmGlobalVariablesContainer
    {
        AmVariables PrivateVariables { get; }
    }
}
