using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence.Exceptions;

namespace BraviDor.Data.Domain.Persistence;

/// <summary>
/// The environment managers of the running program, one per environment. The program registers
/// it in ApplicationContext as IDataManagerContainer.
/// </summary>
public class DataManagerContainer : IDataManagerContainer
{
	private readonly List<IEnvironmentManager> _managers = new();
	private readonly Func<AmEnvironment, IAMRepository> _repositoryFactory;

	/// <param name="repositoryFactory">Gives the repository of an environment that
	/// RegisterExistingEnvironments registers; without it they get the default persistor.</param>
	public DataManagerContainer(Func<AmEnvironment, IAMRepository> repositoryFactory = null)
	{
		_repositoryFactory = repositoryFactory ?? (environment => new DefaultAMPersistor());
	}

	/// <summary>
	/// The manager registered last that is still registered.
	/// </summary>
	public IEnvironmentManager Current => _managers.LastOrDefault() ?? throw new PersistorUnselectedException("No environment is registered.");

	public IEnvironmentManager GetById(Guid environmentId)
	{
		return _managers.FirstOrDefault(m => m.EnvironmentId == environmentId)
			?? throw new EnvironmentDoesntExistException($"Environment with id {environmentId} is not registered.");
	}

	public IEnvironmentManager GetByName(string environmentName)
	{
		return _managers.FirstOrDefault(m => m.EnvironmentName == environmentName)
			?? throw new EnvironmentDoesntExistException($"Environment \"{environmentName}\" is not registered.");
	}

	/// <summary>
	/// A manager for an environment that is registered already replaces the earlier one.
	/// </summary>
	public void Register(IEnvironmentManager dataManager)
	{
		_managers.RemoveAll(m => m.EnvironmentId == dataManager.EnvironmentId);
		_managers.Add(dataManager);
	}

	public void Unregister(Guid environmentId)
	{
		_managers.RemoveAll(m => m.EnvironmentId == environmentId);
	}

	public IAmDtapRepository GetEnvironmentsRepository()
	{
		return ApplicationContext.Current.GetContext<IAmDtapRepository>() ?? new DefaultAmDtapPersistor();
	}

	/// <summary>
	/// Registers a manager for every environment of the environments repository that has none.
	/// </summary>
	public void RegisterExistingEnvironments()
	{
		foreach (var environment in GetEnvironmentsRepository().GetAllEnvironments())
		{
			if (_managers.All(m => m.EnvironmentId != environment.Id))
			{
				_managers.Add(EnvironmentManager.GetEnvironmentManager(environment, _repositoryFactory(environment)));
			}
		}
	}
}
