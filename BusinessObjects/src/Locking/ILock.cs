using BraviDor.Data.FileLocking;

namespace BraviDor.Data.BusinessObjects.Locking
{
    /// <summary>
    /// The lock of one lockable business object.
    /// </summary>
    public interface ILock
    {
        bool Locked { get; set; }

        FileLockMessage GetLockDetails();

        FileLockMessage RequestLock();

        void TryLockConditions();

        void RemoveLock();
    }

    public interface ILockable : ICriteriaContainer
    {
        ILock Lock { get; }
    }
}
