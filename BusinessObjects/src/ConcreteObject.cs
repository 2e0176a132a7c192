using System;
using System.Linq;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// What the data portal fetches through.
    /// </summary>
    internal interface IFetchable
    {
        IFetchable Fetch(Criteria criteria);

        void MarkOld();
    }

    /// <summary>
    /// A business object that is stored on its own: it is fetched, created, updated and deleted
    /// through the data portal hooks its type implements.
    /// </summary>
    [Serializable]
    public abstract class ConcreteObject<T> : BusinessBase, IBusinessPlaceholderItem, ICriteriaContainer, IFetchable
        where T : ConcreteObject<T>
    {
        /// <summary>
        /// True until the object is created in, or fetched from, its repository. A field, as the
        /// uniqueness rules read it by name.
        /// </summary>
        public bool IsNew = true;

        protected string TypeName => typeof(T).Name;

        public virtual string Name { get; set; }

        public virtual IAmIcon Icon { get; set; }

        /// <summary>
        /// Validates, then creates the object when it is new and updates it otherwise.
        /// </summary>
        public virtual void Save()
        {
            var brokenRules = GetBrokenRules();
            if (brokenRules.Any())
            {
                throw new InvalidBusinessObjectException($"{TypeName} \"{Name}\" is not valid:{System.Environment.NewLine}{brokenRules}");
            }

            DoSave();
        }

        protected void DoSave()
        {
            if (IsNew)
            {
                CreateInObject(this, EnvironmentInfo.Id);
                IsNew = false;
            }
            else
            {
                DoUpdate();
            }
        }

        protected virtual void DoUpdate()
        {
            UpdateInObject(this, EnvironmentInfo.Id);
        }

        public void Delete()
        {
            DeleteInObject(GetCriteria());
        }

        public Criteria GetCriteria()
        {
            return new Criteria(typeof(T), Id, EnvironmentInfo.Id);
        }

        /// <summary>
        /// An independent deep copy, with the same id.
        /// </summary>
        public virtual T Clone()
        {
            return (T)ObjectCloner.DeepCopy(this, GetType());
        }

        /// <summary>
        /// The placeholder of the object this one hangs under in a tree; null at the top.
        /// </summary>
        protected internal virtual IBusinessPlaceholderItem GetParentPlaceholderItem()
        {
            return null;
        }

        protected virtual object GetIdValue()
        {
            return Id;
        }

        protected abstract DataPortalResult FetchInObject(Criteria criteria);

        IFetchable IFetchable.Fetch(Criteria criteria)
        {
            return (IFetchable)FetchInObject(criteria).Result;
        }

        void IFetchable.MarkOld()
        {
            IsNew = false;
        }

        protected abstract DataPortalResult CreateInObject(object obj, Guid environmentId);

        protected abstract DataPortalResult UpdateInObject(object obj, Guid environmentId);

        protected abstract void DeleteInObject(Criteria criteria);
    }
}
