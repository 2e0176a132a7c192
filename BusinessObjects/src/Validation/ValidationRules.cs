/*
 * Collects the broken validation rules of a business object. Of walks the target's public instance
 * properties, runs a Validator for the rule of each ValidationAttribute, and then runs the
 * caller's custom validators. Every validator appends to the same ValidationRules, which keeps
 * entries in the order they were added. SimpleValidator lets a parent report a child object's
 * broken rules under the property that holds the child. ToString flattens everything to one line
 * per message.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation.Rules;

namespace BraviDor.Data.BusinessObjects.Validation
{
    /// <summary>
    /// Broken rules by property name; each rule's ValidationResult holds its messages.
    /// </summary>
    public class ValidationRules : IEnumerable<ValidationRule>
    {
        /// <summary>
        /// A list of pairs rather than a dictionary. One property can hold several broken rules,
        /// and insertion order is kept.
        /// </summary>
        private readonly List<KeyValuePair<string, ValidationRule>> _rules = new List<KeyValuePair<string, ValidationRule>>();

        public void Add(string propertyName, ValidationRule rule)
        {
            _rules.Add(new KeyValuePair<string, ValidationRule>(propertyName, rule));
        }

        public IEnumerator<ValidationRule> GetEnumerator()
        {
            // Enumeration yields only the rules. The property names are read by ToString alone.
            return _rules.Select(r => r.Value).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            // Each message becomes "Property: message". A rule on Name with two messages gives the
            // lines "Name: a" and "Name: b", joined with the platform newline. An empty collection
            // gives an empty string.
            return string.Join(System.Environment.NewLine,
                _rules.SelectMany(r => r.Value.ValidationResult.ErrorMessages.Select(m => $"{r.Key}: {m}")));
        }

        /// <summary>
        /// Runs the validation attributes of every public property, then the custom validators.
        /// </summary>
        internal static ValidationRules Of(ISimpleValidatable target, IEnumerable<IValidator> customValidators)
        {
            var brokenRules = new ValidationRules();
            // The true flag includes inherited attributes. The order of properties is whatever
            // reflection returns.
            foreach (var property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (var attribute in property.GetCustomAttributes<ValidationAttribute>(true))
                {
                    new Validator(property.Name, attribute.Rule).Validate(target, brokenRules);
                }
            }

            foreach (var validator in customValidators)
            {
                validator.Validate(target, brokenRules);
            }

            return brokenRules;
        }
    }

    public interface IValidator
    {
        void Validate(ISimpleValidatable target, ValidationRules brokenRules);
    }

    /// <summary>
    /// Runs one rule on one property; a missing rule checks nothing.
    /// </summary>
    public class Validator : IValidator
    {
        private readonly string _propertyName;
        private readonly ValidationRule _rule;

        public Validator(string propertyName, ValidationRule rule)
        {
            _propertyName = propertyName;
            _rule = rule;
        }

        public void Validate(ISimpleValidatable target, ValidationRules brokenRules)
        {
            if (_rule == null)
            {
                return;
            }

            // A rule counts as broken only when its result has at least one message. The result is
            // stored on the rule object before the rule is added, and that stored result is what
            // ToString and callers read.
            var result = _rule.Validate(target, _propertyName);
            if (result.ErrorMessages.Any())
            {
                _rule.ValidationResult = result;
                brokenRules.Add(_propertyName, _rule);
            }
        }
    }

    /// <summary>
    /// Validates the child object a property holds and reports its broken rules under that
    /// property.
    /// </summary>
    public class SimpleValidator : IValidator
    {
        private readonly string _propertyName;

        public SimpleValidator(string propertyName)
        {
            _propertyName = propertyName;
        }

        public void Validate(ISimpleValidatable target, ValidationRules brokenRules)
        {
            var child = target.GetPropertyOfType<ISimpleValidatable>(_propertyName);
            // A null child adds nothing.
            if (child == null)
            {
                return;
            }

            // Child rules are added unchanged. Their stored messages appear under this parent's
            // property name.
            foreach (var rule in child.GetBrokenRules())
            {
                brokenRules.Add(_propertyName, rule);
            }
        }
    }
}
