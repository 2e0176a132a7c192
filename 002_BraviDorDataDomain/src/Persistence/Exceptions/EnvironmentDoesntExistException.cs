/*
 * An exception type with no members of its own. Its three constructors pass the message and inner
 * exception on to Exception.
 */
namespace BraviDor.Data.Domain.Persistence.Exceptions
{
	public class EnvironmentDoesntExistException: Exception
	{
		public EnvironmentDoesntExistException() : base()
		{
		}

		public EnvironmentDoesntExistException(string message) : base(message)
		{

		}

		public EnvironmentDoesntExistException(string message, Exception innerException) : base(message, innerException)
		{

		}
	}
}
