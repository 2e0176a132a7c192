// In-memory stand-in for the persistor of the environments and their DTAP chains. Members the
// domain does not call stay with DefaultAmDtapPersistor.
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Persistence.Memory
{
    public class MemoryDtapRepository : DefaultAmDtapPersistor, IAmDtapRepository
    {
        private readonly Store<AmEnvironment> _environments = new Store<AmEnvironment>();
        private readonly Store<AmDtapChain> _dtapChains = new Store<AmDtapChain>();

        public new void AddEnvironment(AmEnvironment environment) => _environments.Put(environment);

        public new void EditEnvironment(AmEnvironment environment) => _environments.Put(environment);

        public new AmEnvironment GetEnvironment(Guid id) => _environments.Get(id);

        public new void DeleteEnvironment(Guid id) => _environments.Delete(id);

        public new List<string> GetExistingEnvironmentsPrefixes()
        {
            return _environments.All().Select(e => e.Prefix).ToList();
        }

        public new List<AmEnvironment> GetAllEnvironments() => _environments.All();

        public new void AddDtapChain(AmDtapChain dtapChain) => _dtapChains.Put(dtapChain);

        public new void EditDtapChain(AmDtapChain dtapChain) => _dtapChains.Put(dtapChain);

        public new AmDtapChain GetDtapChain(Guid id) => _dtapChains.Get(id);

        public new void DeleteDtapChain(Guid id) => _dtapChains.Delete(id);

        public new IList<IDomainItem> GetAllDomainItems()
        {
            return _environments.DomainItems().Concat(_dtapChains.DomainItems()).ToList();
        }

        public new IList<IDomainItem> GetDomainItemsOfType<T>()
        {
            return DomainItemFilter.OfType<T>(GetAllDomainItems());
        }
    }
}
