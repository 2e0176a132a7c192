/*
 * Checks that a required AmActionItemVariable has a value and adds one error naming the variable
 * when it does not; VariableValueRule delegates here when its type argument is AmActionItem.
 * Non-required variables pass, and any object that is not an AmActionItemVariable throws.
 */
using System;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validation rule to validate variable value.
    /// </summary>
    public class ActionItemVariableValidationRule : ValidationRule
    {
        /// <summary>
        /// Validates specific property of business object (variable or attribute).
        /// </summary>
        /// <param name="businessObject">Business object being validated.</param>
        /// <param name="propertyName">Property being validated.</param>
        /// <returns>Returns the result of variable value validation</returns>
        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            var variable = businessObject as AmActionItemVariable;

            if (variable == null)
            {
                throw new BusinessObjects.Exceptions.InvalidArgumentException();
            }

            var validationResult = new ValidationResult();

            if (variable.IsRequired)
            {
                bool valueIsNull;
                // What counts as missing depends on the declared Type: a string must be non-empty,
                // a File or Folder needs a non-empty Path, and other types need a non-null Value.
                if (variable.Type == typeof(string))
                {
                    // The cast assumes Value matches Type; a Value of another type makes the cast
                    // throw.
                    valueIsNull = string.IsNullOrEmpty((string) variable.Value);
                }
                else if (variable.Type == typeof (File))
                {
                    var file = (File)variable.Value;
                    valueIsNull = file == null ||string.IsNullOrEmpty(file.Path);
                    
                }
                else if (variable.Type == typeof(Folder))
                {
                    var folder = (Folder)variable.Value;
                    valueIsNull = folder == null || string.IsNullOrEmpty(folder.Path);
                }
                else
                {
                    valueIsNull = (variable.Value == null);
                }

                if (valueIsNull)
                {
                    // Example: a required string variable named Target with Value "" adds:
                    // Variable "Target" cannot be null.
                    validationResult.ErrorMessages.Add(string.Format("Variable \"{0}\" cannot be null.", variable.Name));
                }
            }
            return validationResult;
        }
    }
}
