using System.Collections.Generic;

namespace BraviDor.Data.BusinessObjects.Validation
{
    /// <summary>
    /// The messages one rule gave for one property; none means the rule passed.
    /// </summary>
    public class ValidationResult
    {
        public List<string> ErrorMessages { get; } = new List<string>();

        public void AddErrorMessage(string errorMessage)
        {
            ErrorMessages.Add(errorMessage);
        }
    }
}
