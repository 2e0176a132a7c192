using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// A list of business objects that can deep copy itself.
    /// </summary>
    [Serializable]
    public abstract class BusinessListBase<T> : List<T>
    {
        public object GetClone()
        {
            return ObjectCloner.DeepCopy(this, GetType());
        }
    }

    /// <summary>
    /// A list of stand-alone business objects (or wrappers around them).
    /// </summary>
    [Serializable]
    public abstract class ConcreteObjectList<TList, T> : BusinessListBase<T>
        where TList : ConcreteObjectList<TList, T>
    {
        public virtual TList Clone()
        {
            return (TList)GetClone();
        }
    }

    internal interface IDependablesList
    {
        void SetOwner(IParent owner);
    }

    /// <summary>
    /// The children of one parent: an item added here gets the owner as its parent.
    /// </summary>
    [Serializable]
    public abstract class DependablesList<TList, T> : BusinessListBase<T>, IDependablesList
        where TList : DependablesList<TList, T>
        where T : DependableObject<T>
    {
        [NonSerialized]
        private IParent _parent;

        [JsonIgnore]
        public IParent Parent => _parent;

        protected DependablesList()
        {
        }

        protected DependablesList(IParent parent)
        {
            _parent = parent;
        }

        public new void Add(T item)
        {
            BeforeAdding(item);
            base.Add(item);
        }

        protected virtual void BeforeAdding(T item)
        {
            item.SetParent(Parent);
        }

        public T GetItem(Guid id)
        {
            return this.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// A deep copy of the list and its items, owned by newParent.
        /// </summary>
        public TList Clone(IParent newParent)
        {
            var clone = (TList)GetClone();
            ((IDependablesList)clone).SetOwner(newParent);
            return clone;
        }

        void IDependablesList.SetOwner(IParent owner)
        {
            _parent = owner;
            foreach (var item in this)
            {
                item.SetParent(owner);
            }
        }
    }

    /// <summary>
    /// Puts a business object in a list at a position, e.g. a package in a layer.
    /// </summary>
    [Serializable]
    public abstract class Wrapper<T>
    {
        protected T WrappedObject { get; set; }

        public virtual int OrderNumber { get; set; }
    }
}
