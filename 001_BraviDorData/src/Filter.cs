using BraviDor.Data.Types;
using System;

namespace BraviDor.Data
{
    /// <summary>
    /// Filter carries an expression together with its display name.
    /// </summary>
    [Serializable]
    public class Filter : BraviDor.Data.Types.IAMObject
    {
        public string FilterExpression { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Every call assigns a new Id, so displaying a filter changes its identity.
        /// </summary>
        public override string ToString()
        {
            Id = Guid.NewGuid();
            if (string.IsNullOrEmpty(Name))
            {
                return base.ToString();
            }
            else
            {
                return Name;
            }
        }
    }
}
