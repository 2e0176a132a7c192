/*
 * Pairs a filter expression with a value and a priority for a variable, keeping the value in a
 * VariableValue holder.
 */
using System;
using BraviDor.Data.Mapping;

namespace BraviDor.Data
{
    [Serializable]
    public class VariableFilter : IVariableValue
	{
        [MappedToDependableParent]
		public IVariable Variable { get; set; }
		
		public Guid Id { get; set; }
		
		public string FilterExpression { get; set; }

        public object Value
        {
            get { return VariableValue.Value; }
            set { VariableValue.Value = value; }
        }

        public VariableValue VariableValue { get; set; }

	    public int Priority { get; set; }

	    public VariableFilter()
	    {
	        Id = Guid.NewGuid();
	        VariableValue = new VariableValue();
	    }

        public VariableFilter(IVariable variable, string filterExpression, object value, int priority) : this()
		{
			Id = Guid.NewGuid();
			Variable = variable;
			FilterExpression = filterExpression;
			// ICloneable values are cloned so the filter does not share them with the caller; each
			// filter built this way gets its own new Id.
			Value = value is ICloneable ? ((ICloneable)value).Clone() : value;
			Priority = priority;
		}
	}
}
