/*
 * Exception raised when the central share cannot be reached. Its constructors forward to
 * DataPortalException, and TestCentralSharePathAction throws it with the path in the message.
 */
using System;
using BraviDor.Data.BusinessObjects.Exceptions;

namespace BraviDor.Data.Domain.Exceptions
{
    public class CentralShareInaccessibleException : DataPortalException
    {
        public CentralShareInaccessibleException()
        {
        }

        public CentralShareInaccessibleException(string message)
            : base(message)
        {
        }

        public CentralShareInaccessibleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
