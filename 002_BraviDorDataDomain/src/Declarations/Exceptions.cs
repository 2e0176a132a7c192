using System;

namespace BraviDor.Data.Exceptions
{
    /// <summary>
    /// The object is locked by someone else.
    /// </summary>
    public class FileLockedException : Exception
    {
        public FileLockedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A value that must be there was null.
    /// </summary>
    public class NoNullValueAllowedException : Exception
    {
    }
}
