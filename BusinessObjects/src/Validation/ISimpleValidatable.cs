using System.Reflection;

namespace BraviDor.Data.BusinessObjects.Validation
{
    /// <summary>
    /// An object whose properties are checked by validation rules.
    /// </summary>
    public interface ISimpleValidatable
    {
        IIdObject EnvironmentInfo { get; }

        bool IsValid();

        ValidationRules GetBrokenRules();
    }

    public static class SimpleValidatableExtensions
    {
        /// <summary>
        /// The value of the named public property, as T.
        /// </summary>
        public static T GetPropertyOfType<T>(this ISimpleValidatable validatable, string propertyName)
        {
            return (T)validatable.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)!.GetValue(validatable);
        }
    }

    /// <summary>
    /// Hands out the rules that need the domain's knowledge (uniqueness, existing parents, ...).
    /// </summary>
    public interface IComplexValidationContainer
    {
        Rules.ValidationRule GetValidationRuleFor<T>(RuleTypes ruleType);

        Rules.ValidationRule GetValidationRuleForCollection(RuleTypes ruleType);
    }

    public enum RuleTypes
    {
        UniqueName,
        UniqueId,
        UniqueEnvironmentPrefix,
        UniqueExistingName,
        VariableValueCheck,
        ActionItemVariable,
        ExistingParent,
        ExistingCollectionEventMap
    }
}
