using System;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Rules;

namespace BraviDor.Data.Domain.Validation.Attributes
{
    /// <summary>
    /// Attribute for variable filter type validation.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class FilteredValueTypeCheckAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilteredValueTypeCheckAttribute"/> class.
        /// </summary>
        public FilteredValueTypeCheckAttribute() : base()
        {
            // Built directly, without the validation container.
            Rule = new FilteredValueTypeValidationRule();
        }
    }
}
