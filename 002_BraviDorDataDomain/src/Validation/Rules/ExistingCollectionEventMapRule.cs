using System.Linq;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Models;
using System;
using BraviDor.Data.Domain.Validation.Attributes;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to check if event map with specified Id exists in environment with specified Id.
    /// </summary>
    public class ExistingCollectionEventMapRule : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object.
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of event map validation.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // Only AmCollection objects can be checked, since the event map id is read from the
            // collection.
            var collection = businessObject as AmCollection;

            if (collection == null)
            {
                // Misuse on another type is treated as a programming error and throws, not
                // reported as a validation failure.
                throw new InvalidOperationException("Existing collection event map rule applied to non-collection object. Consider fixing that.");
            }

            var result = new ValidationResult();
            // The environment is looked up by the object's own EnvironmentInfo.Id, so event maps
            // from other environments do not count.
            var existingEnv = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(businessObject.EnvironmentInfo.Id);
            var envEventMaps = existingEnv.Repository.GetDomainItemsOfType<AmEventMap>();
            // Passes only if some event map in this environment has the same id; an environment
            // with no event maps always fails.
            if (envEventMaps.All(di => di.BusinessItem.Id != collection.EventMapId))
            {
                result.AddErrorMessage(string.Format("Specified event map (Id = \"{0}\") doesn't exist in this environment.", collection.EventMapId));
            }
            return result;
        }
    }
}
