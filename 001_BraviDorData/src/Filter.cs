/*
 * Serializable named filter holding a filter expression string; it displays as its Name, or as its
 * type name when the name is empty.
 */
using BraviDor.Data.Types;
using System;

namespace BraviDor.Data
{
    [Serializable]
    public class Filter : BraviDor.Data.Types.IAMObject
    {
        public string FilterExpression { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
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
