/*
 * A single filter of a variable: an expression, a priority and a value held in an AmVariableValue
 * wrapper. The public constructor attaches the filter to its parent and clones an ICloneable
 * value, so the filter does not share the caller's object. Clone copies name, priority, expression
 * and value under a new Id.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Validation.Attributes;
using System;


namespace BraviDor.Data.Domain.Models
{
    [Serializable]
    public class AmVariableFilter : DependableObject<AmVariableFilter>, IAmVariableValue
    {
        // Properties

        [AmStringRequired]
        public string FilterExpression { get; set; }

        [FilteredValueTypeCheck]
        [AmNotNull]
        public object Value
        {
            get { return VariableValue.Value; }
            set { VariableValue.Value = value; }
        }

        [AmNotNull]
        public AmVariableValue VariableValue { get; set; }

        /// <summary>
        /// Gets or sets the priority of the filter.
        /// </summary>
        public int Priority { get; set; }

        private AmVariableFilter()
        {
            Id = Guid.NewGuid();
            VariableValue = new AmVariableValue();
        }

        /// <summary>
        /// this() has already set an Id; the second Guid assigned here is the one kept.
        /// </summary>
        public AmVariableFilter(IParent variable, string filterExpression, object value, int priority) : this()
        {
            Id = Guid.NewGuid();
            SetParent(variable);
            FilterExpression = filterExpression;
            if (value is ICloneable cloneableValue)
            {
                Value = cloneableValue.Clone();
            }
            else
            {
                Value = value;
            }
            Priority = priority;
        }

        public override AmVariableFilter Clone()
        {
            // Built through the private constructor, so the copy has its own value wrapper and no
            // parent set here.
            var result = new AmVariableFilter { Id = Guid.NewGuid() };
            result.Name = Name;
            result.Priority = Priority;
            result.FilterExpression = FilterExpression;
            // As in AmVariable.Clone, a cloneable value is cloned for the copy.
            result.Value = Value is ICloneable cloneableValue ? cloneableValue.Clone() : Value;

            return result;
        }
    }
}
