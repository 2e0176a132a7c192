using System;

namespace BraviDor.Data.BusinessObjects.Exceptions
{
    /// <summary>
    /// A data portal operation failed.
    /// </summary>
    public class DataPortalException : Exception
    {
        public DataPortalException()
        {
        }

        public DataPortalException(string message) : base(message)
        {
        }

        public DataPortalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The object a fetch asked for does not exist.
    /// </summary>
    public class ObjectNotFoundDataPortalException : DataPortalException
    {
        public ObjectNotFoundDataPortalException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A data portal operation received an object or criteria of the wrong kind.
    /// </summary>
    public class InvalidArgumentException : DataPortalException
    {
        public InvalidArgumentException()
        {
        }

        public InvalidArgumentException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An object with broken validation rules was to be saved.
    /// </summary>
    public class InvalidBusinessObjectException : DataPortalException
    {
        public InvalidBusinessObjectException(string message) : base(message)
        {
        }
    }
}
