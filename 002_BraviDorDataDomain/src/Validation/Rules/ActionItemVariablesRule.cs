using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to validate variables of certain action item.
    /// </summary>
    public class ActionItemVariablesRule : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object (action item).
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of variables validation</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            // A non-action-item object throws instead of producing a validation error.
            var actionItemObject = businessObject as AmActionItem;
            if (actionItemObject == null)
            {
                throw new InvalidArgumentException();
            }

            var validationResult = new ValidationResult();
            // Each variable runs its own rules through IsValid, so only variables that already
            // fail add messages here.
            var variablesWithErrors = (from variable in actionItemObject.Variables where !variable.IsValid() select variable).ToList();

            foreach (var amVariable in variablesWithErrors)
            {
                // Flattens the messages of every broken rule of each invalid variable into one
                // result; a result with no messages means all variables passed.
                validationResult.ErrorMessages.AddRange(from brokenRule in amVariable.GetBrokenRules() from errorMessage in brokenRule.ValidationResult.ErrorMessages select errorMessage);
            }

            return validationResult;
        }
    }
}
