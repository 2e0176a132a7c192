using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Object name uniqueness rule.
    /// </summary>
    /// <typeparam name="T">Business object type for name uniqueness validation.</typeparam>
    public class UniqueNameValidationRule<T> : UniquePropertyValidationRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueNameValidationRule&lt;T&gt;"/> class.
        /// </summary>
        public UniqueNameValidationRule()
            : base("Name \"{0}\" is already in use.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueNameValidationRule&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="errorMessage"></param>
        public UniqueNameValidationRule(string errorMessage)
            : base(errorMessage, true)
        {
        }

        /// <summary>
        /// Validates specific property of business object.
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of uniqueness validation.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // A null name throws later, when ValidatePropertyForUniqueness calls ToString on it.
            var valueToCheck = businessObject.GetPropertyOfType<string>(propertyName);
            // The object's own stored copy counts with the name being checked, as it may still
            // hold the name from before an edit.
            var itemId = businessObject.GetPropertyOfType<Guid>("Id");
            IEnumerable<string> existingValues;
            // Environments and DTAP chains must be unique across all environments; other types
            // only within their own environment.
            if (typeof (T) == typeof(AmEnvironment) || typeof(T) == typeof(AmDtapChain))
            {
                existingValues =
                    ApplicationContext.Current.GetContext<IDataManagerContainer>().
                    GetEnvironmentsRepository().GetDomainItemsOfType<T>().
                    Select(di => di.BusinessItem.Id == itemId ? valueToCheck : di.BusinessItem.Name);
            }
            else
            {
                // Left as a lazy query; the repository is read when the values are counted.
                existingValues =
                    ApplicationContext.Current.GetContext<IDataManagerContainer>().
                    GetById(businessObject.EnvironmentInfo.Id).Repository.GetDomainItemsOfType<T>().
                    Select(di => di.BusinessItem.Id == itemId ? valueToCheck : di.BusinessItem.Name);
            }
            var result = new ValidationResult();
            // Names differing only in case count as duplicates.
            ValidatePropertyForUniqueness(
                businessObject,
                existingValues,
                valueToCheck,
                result);

            return result;
        }
    }
}
