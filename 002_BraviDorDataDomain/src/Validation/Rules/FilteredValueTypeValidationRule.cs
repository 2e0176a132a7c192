using System;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to check variable filter value type.
    /// </summary>
    public class FilteredValueTypeValidationRule : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object.
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of value type filter validation.</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // Any object other than AmVariableFilter throws.
            var variableFilter = businessObject as AmVariableFilter;

            if (variableFilter == null)
            {
                throw new InvalidOperationException("Non-AmVariableFilter object being validated in FilteredValueTypeValidationRule. Consider changing.");
            }

            var result = new ValidationResult();
            var parentVariable = variableFilter.Parent as AmVariable;
            // For an AmVariable parent its declared Type is used; for any other parent the runtime
            // type of the parent itself is used.
            var type = parentVariable != null ? parentVariable.Type : variableFilter.Parent.GetType();
            // A null filter value always passes; otherwise the types must match exactly, so a
            // derived type fails.
            if(variableFilter.Value != null && variableFilter.Value.GetType() != type)
            {
                result.AddErrorMessage(string.Format("The specified filtered variable value type \"{0}\" does not match the original value type \"{1}\".", variableFilter.Value.GetType().FullName, type.FullName));
            }

            return result;
        }
    }
}
