/*
 * Attribute that attaches the existing-parent check to a property, resolving the rule from the
 * registered IComplexValidationContainer.
 */
using System;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Rules;

namespace BraviDor.Data.Domain.Validation.Attributes
{
    /// <summary>
    /// Attribute for parent collection existing validation.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class ExistingCollectionParentAttribute : ValidationAttribute
    {
        public ExistingCollectionParentAttribute(): base()
        {
            // The container must already be registered when the attribute is constructed, because
            // the rule is resolved here.
            Rule = ApplicationContext.Current.GetContext<IComplexValidationContainer>().GetValidationRuleForCollection(RuleTypes.ExistingParent);
        }
    }
}
