/*
 * Exposes overridden variables together with the environment they belong to.
 */
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models
{
    public interface IAmOverridesContainer
    {
        AmOverriddenVariables OverriddenVariables { get; }
        IIdObject EnvironmentInfo { get; }
    }
}
