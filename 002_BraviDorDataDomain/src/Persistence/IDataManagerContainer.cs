using System;

namespace BraviDor.Data.Domain.Persistence;

/// <summary>
/// Registry of environment managers, keyed by id and looked up by name.
/// </summary>
public interface IDataManagerContainer
{
    IEnvironmentManager Current { get; }

    IEnvironmentManager GetById(Guid environmentId);

    IEnvironmentManager GetByName(string environmentName);

    void Register(IEnvironmentManager dataManager);

    /// <summary>
    /// Register takes the manager, but Unregister takes only its environment id.
    /// </summary>
    void Unregister(Guid environmentId);

    IAmDtapRepository GetEnvironmentsRepository();

    void RegisterExistingEnvironments();
}
