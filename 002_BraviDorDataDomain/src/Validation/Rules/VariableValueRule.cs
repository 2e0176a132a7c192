using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to validate value of variable or attribute.
    /// </summary>
    public class VariableValueRule<T> : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object (variable or attribute).
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of variable or attribute value validation</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // Only for action items is anything checked; any other T always passes.
            if (typeof(T) == typeof(AmActionItem))
            {
                // Always validates the "Value" property, whatever propertyName was passed.
                return new ActionItemVariableValidationRule().Validate(businessObject, "Value");
            }
            return new ValidationResult();
        }
    }
}
