using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BraviDor.Data.BusinessObjects.Validation;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// What stand-alone and dependable business objects share: an id (a new one for a new
    /// object), the environment they belong to and their validation.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase : IIdObject, ISimpleValidatable
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public virtual IIdObject EnvironmentInfo { get; set; } = new IdObject(Guid.Empty);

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

        /// <summary>
        /// A deserialized copy gives its child lists their owner back.
        /// </summary>
        [OnDeserialized]
        private void AdoptChildLists(StreamingContext context)
        {
            ObjectCloner.AdoptChildLists(this);
        }
    }
}
