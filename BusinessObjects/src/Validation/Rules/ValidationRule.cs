using System;
using System.Linq;
using System.Reflection;
using BraviDor.Data.BusinessObjects.Validation;

namespace BraviDor.Data.BusinessObjects.Validation.Rules
{
    /// <summary>
    /// A check of one property; ValidationResult keeps the messages of the last time it broke.
    /// </summary>
    public abstract class ValidationRule
    {
        public ValidationResult ValidationResult { get; internal set; } = new ValidationResult();

        public abstract ValidationResult Validate(ISimpleValidatable businessObject, string propertyName);

        /// <summary>
        /// Reads a field by name; a missing field gives a NullReferenceException.
        /// </summary>
        protected static T GetFieldOfType<T>(object obj, string fieldName)
        {
            var field = obj.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)field.GetValue(obj);
        }
    }

    /// <summary>
    /// Always broken, with the given message; for rules that are decided elsewhere.
    /// </summary>
    public class DefaultValidationRule : ValidationRule
    {
        public DefaultValidationRule(string errorMessage)
        {
            ValidationResult.AddErrorMessage(errorMessage);
        }

        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            return ValidationResult;
        }
    }

    /// <summary>
    /// A string property may not be longer than MaxStringLength; null passes.
    /// </summary>
    public class StringLengthRule : ValidationRule
    {
        protected int MaxStringLength { get; }

        public StringLengthRule(int maxStringLength)
        {
            MaxStringLength = maxStringLength;
        }

        protected virtual bool IsStringLengthAllowed(string value)
        {
            return value.Length <= MaxStringLength;
        }

        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            var value = businessObject.GetPropertyOfType<string>(propertyName);
            var result = new ValidationResult();
            if (value != null && !IsStringLengthAllowed(value))
            {
                result.AddErrorMessage($"{propertyName} may not be longer than {MaxStringLength} characters.");
            }

            return result;
        }
    }

    /// <summary>
    /// A string property may not hold any of the given symbols.
    /// </summary>
    public class InvalidSymbolsRule : ValidationRule
    {
        private readonly string _invalidSymbols;

        public InvalidSymbolsRule(string invalidSymbols)
        {
            _invalidSymbols = invalidSymbols;
        }

        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            var value = businessObject.GetPropertyOfType<string>(propertyName);
            var result = new ValidationResult();
            if (value != null && value.Any(c => _invalidSymbols.Contains(c)))
            {
                result.AddErrorMessage($"{propertyName} may not contain any of {_invalidSymbols}");
            }

            return result;
        }
    }

    /// <summary>
    /// A check of the value alone, used by the validation attributes.
    /// </summary>
    internal class PropertyValueRule : ValidationRule
    {
        private readonly Func<ISimpleValidatable, object, bool> _isValid;
        private readonly string _errorMessage;

        public PropertyValueRule(Func<ISimpleValidatable, object, bool> isValid, string errorMessage)
        {
            _isValid = isValid;
            _errorMessage = errorMessage;
        }

        public override ValidationResult Validate(ISimpleValidatable businessObject, string propertyName)
        {
            var result = new ValidationResult();
            if (!_isValid(businessObject, businessObject.GetPropertyOfType<object>(propertyName)))
            {
                result.AddErrorMessage(string.Format(_errorMessage, propertyName));
            }

            return result;
        }
    }
}
