using System;
using System.Linq;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to check if parent collection with specified Id exists in environment with specified Id.
    /// </summary>
    public class ExistingCollectionParentRule : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object which contains collection parent.
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of collection parent validation.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // Misuse on a non-collection object throws rather than reporting a validation error.
            if (!(businessObject is AmCollection))
            {
                throw new InvalidOperationException("Existing collection parent rule applied to non-collection object. Consider fixing that.");
            }

            var parentCollection = businessObject.GetPropertyOfType<AmCollection>(propertyName);
            var result = new ValidationResult();

            // A missing parent is allowed, for example for a top-level collection, so null passes.
            if(parentCollection == null)
                return result;
            // The parent must exist among the collections of the object's own environment, matched
            // by Id only.
            if (
                !ApplicationContext.Current.GetContext<IDataManagerContainer>()
                                   .GetById(businessObject.EnvironmentInfo.Id)
                                   .Repository.GetDomainItemsOfType<AmCollection>()
                                   .Any(di => di.BusinessItem.Id == parentCollection.Id))
            {
                result.AddErrorMessage(string.Format("Parent collection \"{0}\" doesn't exist in this environment.", parentCollection.Name));
            }
            return result;
        }
    }
}
