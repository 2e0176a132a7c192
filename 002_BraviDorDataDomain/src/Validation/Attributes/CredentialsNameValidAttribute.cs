using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Rules;


namespace BraviDor.Data.Domain.Validation.Attributes
{
    /// <summary>
    /// Attribute for credential validation.
    /// </summary>
    public class CredentialsNameValidAttribute : ValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsNameValidAttribute" /> class.
        /// </summary>
        public CredentialsNameValidAttribute()
        {
            Rule = new CredentialsNameValidRule();
        }
    }
}
