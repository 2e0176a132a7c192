using System;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.BusinessObjects.Validation;

namespace BraviDor.Data.Domain.Validation.Attributes
{
    /// <summary>
    /// Attribute for credential validation (UserName &amp; Password are required)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CredentialsNotEmptyAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsNotEmptyAttribute" /> class.
        /// </summary>
        public CredentialsNotEmptyAttribute()
        {
            // Uses the default message; the constructor that takes a custom message is not used
            // here.
            Rule = new CredentialsNotEmptyRule();
        }
    }
}
