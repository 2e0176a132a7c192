using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BraviDor.Data.BusinessObjects.Validation;
using Newtonsoft.Json;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// A business object that lives inside another one (its parent) and is stored with it.
    /// </summary>
    [Serializable]
    public abstract class DependableObject<T> : IChild, IIdObject, ISimpleValidatable, ICloneable
        where T : DependableObject<T>
    {
        [NonSerialized]
        private IParent _parent;

        public Guid Id { get; set; }

        public string Name { get; set; }

        [JsonIgnore]
        public IParent Parent => _parent;

        public IIdObject EnvironmentInfo { get; set; } = new IdObject(Guid.Empty);

        public void SetParent(IParent parent)
        {
            BeforeParentChanging(parent);
            _parent = parent;
        }

        protected virtual void BeforeParentChanging(IParent parent)
        {
        }

        /// <summary>
        /// An independent deep copy, with the same id and no parent.
        /// </summary>
        public virtual T Clone()
        {
            return (T)ObjectCloner.DeepCopy(this, GetType());
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public bool IsValid()
        {
            return !GetBrokenRules().Any();
        }

        public ValidationRules GetBrokenRules()
        {
            return ValidationRules.Of(this, GetCustomRules());
        }

        protected virtual List<IValidator> GetCustomRules()
        {
            return new List<IValidator>();
        }

        [OnDeserialized]
        private void AdoptChildLists(StreamingContext context)
        {
            ObjectCloner.AdoptChildLists(this);
        }
    }
}
