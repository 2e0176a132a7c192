namespace BraviDor.Data.Domain.Models
{
    /// <summary>
    /// The interface for the var item is a value section.
    /// </summary>
    public interface IAmVariableValue
    {
        /// <summary>
        /// Value holds the raw value; VariableValue exposes the value as its own object.
        /// </summary>
        object Value { get; set; }
        AmVariableValue VariableValue { get; set; }
    }
}
