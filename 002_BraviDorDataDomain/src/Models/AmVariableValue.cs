/*
 * Mutable holder for the untyped value of a variable or filter; both models read and write Value
 * through it.
 */
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using System;

namespace BraviDor.Data.Domain.Models
{
    [Serializable]
    public class AmVariableValue
    {
        [AmNotNull]
        private object _value;
        public object Value { get => _value; set => _value = value; }
    }
}
