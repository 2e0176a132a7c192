/*
 * Declares the store for environments, Dtap chains, servers, and log-file maintenance and
 * housekeeping settings. IDataManagerContainer returns it from GetEnvironmentsRepository, apart
 * from each environment's IAMRepository.
 */
using BraviDor.Data.Configuration;
using BraviDor.Data.BusinessObjects.Cache;
using System;
using System.Collections.Generic;
using BraviDor.Data.Domain.Models.Environment;

namespace BraviDor.Data.Domain.Persistence;

public interface IAmDtapRepository
{
    void AddEnvironment(AmEnvironment environment);

    void EditEnvironment(AmEnvironment environment);

    AmEnvironment GetEnvironment(Guid id);

    void DeleteEnvironment(Guid id);

    List<string> GetExistingEnvironmentsPrefixes();

    List<AmEnvironment> GetAllEnvironments();

    void RefreshEnvironment(Guid id);

    void AddDtapChain(AmDtapChain dtapChain);

    void EditDtapChain(AmDtapChain dtapChain);

    AmDtapChain GetDtapChain(Guid id);

    /// <summary>
    /// Looks a chain up by an environment id, while GetDtapChain takes the chain's own id; both
    /// parameters are Guids, so passing the wrong kind of id still compiles.
    /// </summary>
    AmDtapChain GetAmDtapChainByEnvironmentId(Guid id); 

    void DeleteDtapChain(Guid id);

    List<AmDtapChain> GetAllDtapChains();

    LogFileMaintenanceConfiguration GetLogFileMaintenanceSettings();

    void SaveLogFileMaintenanceSettings(LogFileMaintenanceConfiguration logFileMaintenanceSettings);

    void SaveDataHouseKeepingSettings(DataHouseKeepingConfiguration dataHouseKeepingSettings);

    DataHouseKeepingConfiguration GetDataHouseKeepingSettings();

    List<AmServer> GetAmServers();

    void AddAmServer(AmServer server);

    void EditAmServer(AmServer server);

    void DeleteAmServer(Guid id);

    IList<IDomainItem> GetAllDomainItems();

    IList<IDomainItem> GetDomainItemsOfType<T>();

    /// <summary>
    /// Overload of GetAllEnvironments that takes an includeTemplates flag.
    /// </summary>
    List<AmEnvironment> GetAllEnvironments(bool includeTemplates);
}
