using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models
{
    /// <summary>
    /// A container with private, global and overridden variables, e.g. a package.
    /// </summary>
    public interface IAmCompleteVariablesContainer : IAmVariablesContainer, IAmOverridesContainer, IParent
    {
    }
}
