using System.Text.RegularExpressions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Credential validation rule.
    /// </summary>
    public class CredentialsNameValidRule : ValidationRule
    {
        private readonly string _errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsNameValidRule"/> class.
        /// </summary>
        public CredentialsNameValidRule()
        {
            _errorMessage = "Credentials name is invalid";
        }

        /// <summary>
        /// Validates a object property to this BraviDor.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>A validation result object.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // The property value is read by name, so propertyName must name a Credentials
            // property.
            var credentials = businessObject.GetPropertyOfType<Credentials>(propertyName);

            var validationResult = new ValidationResult();

            if (credentials == null)
            {
                validationResult.AddErrorMessage(string.Format("Property \"{0}\" cannot be null", propertyName));
                // Returns early so the user name check never runs on a null object.
                return validationResult;
            }

            if (credentials.UserName == null)
            {
                validationResult.AddErrorMessage(string.Format("Property \"{0}\" cannot be null", propertyName + ".UserName"));
                // A null user name is reported under the name "<property>.UserName", apart from
                // the format error.
                return validationResult;
            }

            var userNameRegex = new Regex(@"((?:[a-z\.][a-z0-9_\.]*))\\((?:[-_a-z0-9-_]+))", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if(!userNameRegex.Match(credentials.UserName).Success)
                validationResult.AddErrorMessage(this._errorMessage);

            return validationResult;
        }
    }
}
