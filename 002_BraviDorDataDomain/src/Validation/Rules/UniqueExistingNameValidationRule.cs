using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Existing object name uniqueness rule.
    /// </summary>
    /// <typeparam name="T">Business object type for name uniqueness validation.</typeparam>
    public class UniqueExistingNameValidationRule<T> : UniquePropertyValidationRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueExistingNameValidationRule&lt;T&gt;"/> class.
        /// </summary>
        public UniqueExistingNameValidationRule()
            : base("Name \"{0}\" is already in use.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueExistingNameValidationRule&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="errorMessage"></param>
        public UniqueExistingNameValidationRule(string errorMessage)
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
            // Unlike the base check, this counts matches by name only among items with a different
            // Id, so it does not depend on IsNew.
            var valueToCheck = businessObject.GetPropertyOfType<string>(propertyName);
            IEnumerable<Tuple<Guid, string>> existingValues;
            // Only items of type T in the object's own environment are compared.
            var dataManager =
                ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(
                    businessObject.EnvironmentInfo.Id);

            existingValues = from di in dataManager.Repository.GetDomainItemsOfType<T>()
                             select new Tuple<Guid, string>(di.BusinessItem.Id, di.BusinessItem.Name);
            var result = new ValidationResult();
            ValidateForUniqueness(
                businessObject,
                existingValues,
                valueToCheck,
                result);

            return result;
        }

        private void ValidateForUniqueness(
            ISimpleValidatable businessObject,
            IEnumerable<Tuple<Guid, string>> existingValues,
            string valueToCheck,
            ValidationResult validationResult)
        {
            // Reads the object's "Id" property; the object's own stored copy is left out by this
            // Id.
            var itemId = businessObject.GetPropertyOfType<Guid>("Id");
            // Case-insensitive. A null valueToCheck throws here, since ToString is called on it.
            var count = existingValues.Count(ep => string.Equals(ep.Item2, valueToCheck.ToString(), StringComparison.OrdinalIgnoreCase) && ep.Item1 != itemId);

            if (count > 0)
            {
                // A custom message is used as it is; the default message gets the name put in its
                // {0}.
                var errorMessage = _isErrorMessageCustom ?
                    _notUniqueValidationMessage :
                    string.Format(_notUniqueValidationMessage, valueToCheck);
                validationResult.AddErrorMessage(errorMessage);
            }
        }
    }
}
