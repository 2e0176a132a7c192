/*
 * Maps a RuleTypes value to a new validation rule instance. GetValidationRuleFor<T> serves rules
 * for single objects and passes T on to the generic rules; GetValidationRuleForCollection serves
 * the two collection rules, which the collection attributes fetch through ApplicationContext. Each
 * call builds a fresh rule. A rule type that the called method does not handle yields null, so
 * asking GetValidationRuleFor for ExistingParent returns null.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Validation
{
    /// <summary>
    /// Implementation of complex validation container class.
    /// </summary>
    public class AmComplexValidation : IComplexValidationContainer
    {
        /// <summary>
        /// Gets specific validation rule by validation rule type.
        /// </summary>
        /// <typeparam name="T">Class that uses validation rule.</typeparam>
        /// <param name="ruleType">Specific validation type.</param>
        /// <returns>Validation rule implementation.</returns>
        public ValidationRule GetValidationRuleFor<T>(RuleTypes ruleType)
        {
            ValidationRule result = null;

            switch (ruleType)
            {
                case RuleTypes.UniqueName:
                    // T selects which stored items are compared by name; the prefix and action
                    // item rules below take no type argument.
                    result = new UniqueNameValidationRule<T>();
                    break;

                case RuleTypes.UniqueId:
                    result = new UniqueIdRule<T>();
                    break;

                case RuleTypes.UniqueEnvironmentPrefix:
                    result = new UniqueEnvironmentPrefixRule();
                    break;

                case RuleTypes.VariableValueCheck:
                    // This rule only checks anything when T is AmActionItem; for any other T it
                    // returns an empty result.
                    result = new VariableValueRule<T>();
                    break;

                case RuleTypes.ActionItemVariable:
                    result = new ActionItemVariablesRule();
                    break;

                case RuleTypes.UniqueExistingName:
                    // Unlike UniqueName, this compares names case-insensitively against stored
                    // items of type T while skipping the item whose Id matches the object's own
                    // Id.
                    result = new UniqueExistingNameValidationRule<T>();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets collection validation rule by rule type.
        /// </summary>
        /// <param name="ruleType">Specific validation type.</param>
        /// <returns>Validation rule implementation.</returns>
        public ValidationRule GetValidationRuleForCollection(RuleTypes ruleType)
        {
            ValidationRule result = null;

            switch (ruleType)
            {
                case RuleTypes.ExistingParent:
                    result = new ExistingCollectionParentRule();
                    break;

                case RuleTypes.ExistingCollectionEventMap:
                    result = new ExistingCollectionEventMapRule();
                    break;
            }

            return result;
        }
    }
}
