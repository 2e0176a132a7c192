/*
 * Gives access to a value both directly and through its VariableValue holder.
 */
namespace BraviDor.Data
{
    public interface IVariableValue
    {
        object Value { get; set; }

        VariableValue VariableValue { get; set; }
    }
}
