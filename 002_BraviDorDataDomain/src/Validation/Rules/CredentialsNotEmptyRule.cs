using System;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Credential validation rule.
    /// </summary>
    public class CredentialsNotEmptyRule : ValidationRule
    {
        private readonly string _errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsNotEmptyRule"/> class.
        /// </summary>
        public CredentialsNotEmptyRule()
        {
            _errorMessage = "Credentials cannot be empty";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsNotEmptyRule"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public CredentialsNotEmptyRule(string errorMessage)
        {
            _errorMessage = errorMessage;
        }

        /// <summary>
        /// Validates a object property to this BraviDor.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>A validation result object.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // The property value is read by name; propertyName must name a Credentials property.
            var credentials = businessObject.GetPropertyOfType<Credentials>(propertyName);

            var validationResult = new ValidationResult();

            if (credentials == null)
            {
                validationResult.AddErrorMessage(string.Format("Property \"{0}\" cannot be null", propertyName));
                // A null Credentials object gets its own message and skips the emptiness check.
                return validationResult;
            }

            // Both user name and password must be non-empty; either one empty adds one message.
            if (String.IsNullOrEmpty(credentials.UserName) || String.IsNullOrEmpty(credentials.Password))
                validationResult.AddErrorMessage(this._errorMessage);

            return validationResult;
        }
    }
}
