using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Attributes;
using BraviDor.Data.Exceptions;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to check the uniqueness of the environment prefix.
    /// </summary>
    public class UniqueEnvironmentPrefixRule : UniquePropertyValidationRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueEnvironmentPrefixRule"/> class.
        /// </summary>
        public UniqueEnvironmentPrefixRule()
            : base("Prefix \"{0}\" is already in use.")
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
            // A null prefix throws rather than adding a validation error.
            var valueToCheck = businessObject.GetPropertyOfType<string>(propertyName);

            if (valueToCheck == null)
            {
                throw new NoNullValueAllowedException();
            }

            // Prefixes are compared across all environments, not only the current one.
            var existingValues = ApplicationContext.Current.GetContext<IAmDtapRepository>().GetExistingEnvironmentsPrefixes();
            var result = new ValidationResult();
            // Comparison ignores case, so "DEV" and "dev" count as the same prefix.
            ValidatePropertyForUniqueness(
                businessObject,
                existingValues,
                valueToCheck,
                result);

            return result;
        }
    }
}
