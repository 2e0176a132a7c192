/*
 * Pairs an environment id and name with its IAMRepository.
 */
using System;

namespace BraviDor.Data.Domain.Persistence;

public interface IEnvironmentManager
{
    Guid EnvironmentId { get; }

    string EnvironmentName { get; }

    IAMRepository Repository { get; }
}
