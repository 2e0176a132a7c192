/*
 * Stands in for IAmDtapRepository, covering environments, DTAP chains, AM servers, domain items
 * and the log-file and housekeeping settings. No member reads or stores anything, so the class
 * keeps no state and needs no call order. If the application context resolves IAmDtapRepository to
 * this type, the first call made through AmRepository.GetDtapRepository ends in an exception.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Configuration;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence.Exceptions;

namespace BraviDor.Data.Domain.Persistence
{
    /// <summary>
    /// This persistor has only one reason to exist - to serve as default persistor on the core layers if 
    /// None is selected. No read/write operations are availible - they should always throw a PersistorUnselectedException
    /// if for some reason thay are called.
    /// </summary>
    public class DefaultAmDtapPersistor : IAmDtapRepository
    {
        /// <summary>
        /// Shared by every member below, so each failure carries the same text whichever operation
        /// was attempted.
        /// </summary>
        private const string ExceptionMessage = "Current persistor is not meant to be used " +
                "for read/write operations. Provide non-default IAmEnvironmentsRepository implementation.";

        /// <summary>
        /// The exception is thrown before the argument is touched, so a null environment still
        /// gives PersistorUnselectedException rather than an argument error.
        /// </summary>
        public void AddEnvironment(AmEnvironment environment)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void EditEnvironment(AmEnvironment environment)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// Reads throw instead of returning null, so a caller cannot mistake an unselected
        /// persistor for an id that simply does not exist.
        /// </summary>
        public AmEnvironment GetEnvironment(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void DeleteEnvironment(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// List queries throw as well rather than return an empty list; a caller expecting an empty
        /// collection on a fresh system has to catch the exception.
        /// </summary>
        public List<string> GetExistingEnvironmentsPrefixes()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }
        
        public List<AmEnvironment> GetAllEnvironments()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void RefreshEnvironment(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// The DTAP chain members follow the same rule as the environment members above: the chain
        /// argument is never inspected.
        /// </summary>
        public void AddDtapChain(AmDtapChain dtapChain)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void EditDtapChain(AmDtapChain dtapChain)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public AmDtapChain GetDtapChain(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public AmDtapChain GetAmDtapChainByEnvironmentId(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void DeleteDtapChain(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public List<AmDtapChain> GetAllDtapChains()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// dtapNames is not read, so a null, empty or duplicate-filled list all end in the same
        /// exception.
        /// </summary>
        public List<AmDtapChain> GetDtapChainsByNames(List<string> dtapNames)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// Both settings pairs throw on read as well as on save, so no default configuration object
        /// is handed out from here.
        /// </summary>
        public LogFileMaintenanceConfiguration GetLogFileMaintenanceSettings()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void SaveLogFileMaintenanceSettings(LogFileMaintenanceConfiguration logFileMaintenanceSettings)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void SaveDataHouseKeepingSettings(DataHouseKeepingConfiguration dataHouseKeepingSettings)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public DataHouseKeepingConfiguration GetDataHouseKeepingSettings()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// Server operations fail the same way, including the parameterless GetAmServers.
        /// </summary>
        public List<AmServer> GetAmServers()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void AddAmServer(AmServer server)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void EditAmServer(AmServer server)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public void DeleteAmServer(Guid id)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        public IList<IDomainItem> GetAllDomainItems()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// The type argument T is never used; every T ends in the same exception.
        /// </summary>
        public IList<IDomainItem> GetDomainItemsOfType<T>()
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }

        /// <summary>
        /// Overload of the parameterless GetAllEnvironments; the includeTemplates flag makes no
        /// difference to the outcome.
        /// </summary>
        public List<AmEnvironment> GetAllEnvironments(bool includeTemplates)
        {
            throw new PersistorUnselectedException(ExceptionMessage);
        }
    }
}
