using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to check the uniqueness of the object Id.
    /// </summary>
    public class UniqueIdRule<T> : UniquePropertyValidationRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueIdRule&lt;T&gt;"/> class.
        /// </summary>
        public UniqueIdRule()
            : base("Id \"{0}\" is already in use.")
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
            // Ids are compared through their string form, case-insensitively.
            var valueToCheck = businessObject.GetPropertyOfType<Guid>(propertyName);
            List<Guid> existingValues;
            // Environments and DTAP chains are checked across the whole environments repository;
            // all other types only within the object's own environment.
            if (typeof(T) == typeof(AmEnvironment) || typeof(T) == typeof(AmDtapChain))
            {
                // ToList takes a snapshot so the count runs over a fixed list.
                existingValues =
                ApplicationContext.Current.GetContext<IDataManagerContainer>().
                GetEnvironmentsRepository().GetDomainItemsOfType<T>().
                Select(di => di.BusinessItem.Id).
                ToList();
            }
            else
            {
                existingValues =
                ApplicationContext.Current.GetContext<IDataManagerContainer>().
                GetById(businessObject.EnvironmentInfo.Id).Repository.GetDomainItemsOfType<T>().
                Select(di => di.BusinessItem.Id).
                ToList();
            }
            var result = new ValidationResult();
            ValidatePropertyForUniqueness(
                businessObject,
                existingValues,
                valueToCheck,
                result);

            return result;
        }
    }
}
