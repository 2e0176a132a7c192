using System.Linq;
using BraviDor.Data.BusinessObjects.Validation.Rules;

namespace BraviDor.Data.Domain.Validation.Rules
{
    /// <summary>
    /// Validates maximum length of each part of a dot-splitted computer name.
    /// </summary>
    public class ComputerNameMaxLengthRule : StringLengthRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComputerNameMaxLengthRule"/> class.
        /// </summary>
        public ComputerNameMaxLengthRule(int maxStringLength)
            : base(maxStringLength)
        {
        }

        /// <summary>
        /// Checks if the string length is within the allowed range.
        /// </summary>
        /// <param name="value">The string to check.</param>
        /// <returns>Returns whether the string length is allowed.</returns>
        protected override bool IsStringLengthAllowed(string value)
        {
            // Each dot-separated part is checked on its own. For example, with a maximum of 15,
            // "server01.corp.local" passes because every part is short, even though the whole name
            // is 19 characters.
            return value.Split('.').Aggregate(
                true,
                (current, token) => current && token.Length <= MaxStringLength);
        }
    }
}
