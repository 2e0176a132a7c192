using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Property uniqueness validation rule.
    /// </summary>
    public abstract class UniquePropertyValidationRule : ValidationRule
    {
        /// <summary>
        /// The not unique message
        /// </summary>
        protected readonly string _notUniqueValidationMessage;
        /// <summary>
        /// The is error message custom flag.
        /// </summary>
        protected readonly bool _isErrorMessageCustom;

        /// <summary>
        /// Initializes a new instance of the <see cref="UniquePropertyValidationRule" /> class.
        /// </summary>
        /// <param name="notUniqueValidationMessage">The not unique message.</param>
        protected UniquePropertyValidationRule(string notUniqueValidationMessage, bool isErrorMessageCustom=false)
        {
            _notUniqueValidationMessage = notUniqueValidationMessage;
            _isErrorMessageCustom = isErrorMessageCustom;
        }

        /// <summary>
        /// Validates business object property for uniqueness.
        /// </summary>
        /// <typeparam name="T">Property type.</typeparam>
        /// <param name="businessObject">The business object.</param>
        /// <param name="existingValues">The existing values to compare.</param>
        /// <param name="valueToCheck">The value.</param>
        /// <param name="validationResult">The validation result object.</param>
        public void ValidatePropertyForUniqueness<T>(
            ISimpleValidatable businessObject,
            IEnumerable<T> existingValues,
            T valueToCheck,
            ValidationResult validationResult)
        {
            bool isNew = IsNewObject(businessObject);
            // A new object must match nothing. A saved object may match once, since its stored
            // copy is among the existing values. For example, a saved object whose name appears
            // twice fails.
            if (existingValues.Count(ep => string.Equals(ep.ToString(), valueToCheck.ToString(), StringComparison.OrdinalIgnoreCase)) > (isNew ? 0 : 1))
            {
                // A custom message is used as it is, with no formatting; the default message gets
                // the value put in its {0}.
                var errorMessage = this._isErrorMessageCustom ?
                    this._notUniqueValidationMessage:
                    string.Format(this._notUniqueValidationMessage, valueToCheck);
                validationResult.AddErrorMessage(errorMessage);
            }
        }

        private static bool IsNewObject(ISimpleValidatable validatable)
        {
            try
            {
                // Reads an "IsNew" field through GetFieldOfType.
                return GetFieldOfType<bool>(validatable, "IsNew");
            }
            catch (NullReferenceException)
            {
                // If the field cannot be read, the object is treated as saved, which allows one
                // match.
                return false;
            }
        }
    }
}
