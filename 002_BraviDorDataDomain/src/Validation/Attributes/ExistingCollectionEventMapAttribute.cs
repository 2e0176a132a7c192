using System;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Rules;

namespace BraviDor.Data.Domain.Validation.Attributes
{
    /// <summary>
    /// Attribute for existing event map validation.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class ExistingCollectionEventMapAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExistingCollectionEventMapAttribute"/> class.
        /// </summary>
        public ExistingCollectionEventMapAttribute() : base()
        {
            // The rule comes from the container registered in ApplicationContext, so that
            // container must be set up before this attribute is created; otherwise the rule may be
            // null.
            Rule = ApplicationContext.Current.GetContext<IComplexValidationContainer>().GetValidationRuleForCollection(RuleTypes.ExistingCollectionEventMap);
        }
    }
}
