using System;
using Newtonsoft.Json;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// A business object that lives inside another one (its parent) and is stored with it.
    /// </summary>
    [Serializable]
    public abstract class DependableObject<T> : BusinessBase, IChild, ICloneable
        where T : DependableObject<T>
    {
        [NonSerialized]
        private IParent _parent;

        public string Name { get; set; }

        [JsonIgnore]
        public IParent Parent => _parent;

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
    }
}
