// In-memory stand-in for the persistor: what the repositories hold, by id.
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cache;

namespace BraviDor.Persistence.Memory
{
    /// <summary>
    /// The stored business objects of one type; they are kept and handed back as they are.
    /// </summary>
    internal class Store<T> where T : ConcreteObject<T>
    {
        private readonly Dictionary<Guid, T> _items = new Dictionary<Guid, T>();

        public T Get(Guid id)
        {
            return _items.TryGetValue(id, out var item) ? item : null;
        }

        public List<T> All()
        {
            return _items.Values.ToList();
        }

        public void Put(T item)
        {
            _items[item.Id] = item;
        }

        public void Delete(Guid id)
        {
            _items.Remove(id);
        }

        public IEnumerable<IDomainItem> DomainItems()
        {
            return _items.Values.Select(item => (IDomainItem)DomainItem.From(item));
        }
    }

    internal static class DomainItemFilter
    {
        /// <summary>
        /// The domain items whose criteria contain T.
        /// </summary>
        public static IList<IDomainItem> OfType<T>(IEnumerable<IDomainItem> items)
        {
            return items.Where(item => item.Criteria.GetContainedType() == typeof(T)).ToList();
        }
    }
}
