using System;
using System.Collections;
using System.Text.RegularExpressions;
using BraviDor.Data.BusinessObjects.Validation.Rules;

namespace BraviDor.Data.BusinessObjects.Validation.Attributes
{
    /// <summary>
    /// Puts a validation rule on a property; IsValid runs it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public abstract class ValidationAttribute : Attribute
    {
        public ValidationRule Rule { get; protected set; }
    }

    public class AmNotNullAttribute : ValidationAttribute
    {
        public AmNotNullAttribute()
        {
            Rule = new PropertyValueRule((o, value) => value != null, "{0} cannot be null.");
        }
    }

    public class AmStringRequiredAttribute : ValidationAttribute
    {
        public AmStringRequiredAttribute()
        {
            Rule = new PropertyValueRule((o, value) => !string.IsNullOrEmpty(value as string), "{0} is required.");
        }
    }

    /// <summary>
    /// A string value must match the pattern; null passes.
    /// </summary>
    public class AmRegexAttribute : ValidationAttribute
    {
        public AmRegexAttribute(string pattern)
        {
            Rule = new PropertyValueRule((o, value) => value == null || Regex.IsMatch((string)value, pattern),
                "{0} does not match " + pattern.Replace("{", "{{").Replace("}", "}}") + ".");
        }
    }

    public class AmListNotEmptyAttribute : ValidationAttribute
    {
        public AmListNotEmptyAttribute()
        {
            Rule = new PropertyValueRule((o, value) => value is IEnumerable list && list.GetEnumerator().MoveNext(), "{0} cannot be empty.");
        }
    }

    /// <summary>
    /// The value must be of the Type that another property of the object holds; null passes.
    /// </summary>
    public class AmShouldBeOfTypeAttribute : ValidationAttribute
    {
        public AmShouldBeOfTypeAttribute(string typePropertyName)
        {
            Rule = new PropertyValueRule(
                (o, value) => value == null || o.GetPropertyOfType<Type>(typePropertyName)?.IsInstanceOfType(value) != false,
                "{0} is not of the type in " + typePropertyName + ".");
        }
    }
}
