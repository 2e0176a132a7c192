using System;

namespace BraviDor.Data.FileLocking
{
    /// <summary>
    /// The answer to a lock request. LockedUsage is true when the object is locked.
    /// </summary>
    [Serializable]
    public class FileLockMessage
    {
        public bool LockedUsage { get; set; }
    }
}
