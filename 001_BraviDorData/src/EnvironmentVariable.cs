/*
 * Wraps a single Variable in a plain get/set property with no other logic.
 */
namespace BraviDor.Data
{
    public class EnvironmentVariable
    {
        private Variable variable;

        public Variable Variable
        {
            get { return variable; }
            set { variable = value; }
        }

    }
}
