using System;
using System.IO;
using AM.Data.WellKnown;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation;
using BraviDor.Persistence.Memory;
using Xunit;

// The domain reads its services from one ApplicationContext, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraviDor.Tests.Domain
{
    /// <summary>
    /// Sets up what a calling program does: the validation container, one environment on the
    /// in-memory persistor (holding the default event map new collections need) and the
    /// environments repository.
    /// </summary>
    public abstract class DomainTest : IDisposable
    {
        protected readonly Guid EnvironmentId = Guid.NewGuid();
        protected readonly string CentralPath = Directory.CreateTempSubdirectory("bravidor").FullName;
        protected readonly MemoryRepository Repository;
        protected readonly MemoryDtapRepository DtapRepository = new MemoryDtapRepository();
        protected readonly DataManagerContainer DataManagers = new DataManagerContainer();

        protected DomainTest()
        {
            Repository = new MemoryRepository(CentralPath);
            Repository.AddEventMap(WellKnown.EventMaps.RdsSessionHostEventMap.Id, "RDS session host");
            DataManagers.Register(EnvironmentManager.GetEnvironmentManager(EnvironmentId, Repository));
            ApplicationContext.Current.RegisterContext<IComplexValidationContainer>(new AmComplexValidation());
            ApplicationContext.Current.RegisterContext<IDataManagerContainer>(DataManagers);
            ApplicationContext.Current.RegisterContext<IAmDtapRepository>(DtapRepository);
        }

        public void Dispose()
        {
            Directory.Delete(CentralPath, true);
        }
    }
}
