/*
 * An exception type with no added members. Its constructors forward the message and inner
 * exception to Exception.
 */
namespace BraviDor.Data.Domain.Persistence.Exceptions;
public class PersistorUnselectedException : Exception
{
	public PersistorUnselectedException() : base()
	{
	}

	public PersistorUnselectedException(string message) : base(message)
	{

	}

	public PersistorUnselectedException(string message, Exception innerException) : base(message, innerException)
	{

	}

}
