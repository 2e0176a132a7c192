/*
 * Bundles an environment's Id, its name and the repository used to reach its data. It is built
 * only through the two factories.
 */
using AM.Data.WellKnown;
using BraviDor.Data.Domain.Persistence.Exceptions;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Persistence;
public class EnvironmentManager : IEnvironmentManager
{
	public Guid EnvironmentId { get; private set; } = Guid.Empty;
	public string EnvironmentName { get; private set; } = string.Empty;
	public IAMRepository Repository { get; private set; } = null!;

	private EnvironmentManager(Guid environmentId, string environmentName, IAMRepository repository) => (EnvironmentId, EnvironmentName, Repository) = (environmentId, environmentName, repository);

	public static EnvironmentManager GetEnvironmentManager(IAMObject environment, IAMRepository repository)
	{
		return new EnvironmentManager(environment.Id, environment.Name, repository);
	}

	/// <summary>
	/// No name is available from a bare Id, so EnvironmentName stays empty.
	/// </summary>
	public static EnvironmentManager GetEnvironmentManager(Guid environmentId, IAMRepository repository)
	{
		return new EnvironmentManager(environmentId, string.Empty, repository);
	}
}
