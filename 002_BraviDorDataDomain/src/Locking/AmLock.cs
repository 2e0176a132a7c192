/*
 * Wraps one lockable object and forwards lock operations to the repository of the data manager
 * whose environment matches the object's criteria, always passing the criteria Id parsed as a
 * Guid. SendLockRequest is the single path that stores a lock reply. It caches the reply and
 * derives Locked from it. GetLockDetails reuses the cached reply, while RequestLock always asks
 * again. TryLockConditions and RemoveLock go straight to the repository and touch neither the
 * cache nor Locked.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Locking;
using BraviDor.Data.FileLocking;
using ILockable = BraviDor.Data.BusinessObjects.Locking.ILockable;
using BraviDor.Data.Exceptions;
using BraviDor.Data.Domain.Persistence;
using System;

namespace BraviDor.Data.Domain.Locking
{
    [Serializable]
    public class AmLock : ILock
    {
        /// <summary>
        /// Supplies the environment id and item id for every repository call; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        private readonly ILockable _lockableObject;
        /// <summary>
        /// Last reply from RequestLock; stays null until a request returns normally.
        /// </summary>
        private FileLockMessage _latestLockMessage;

        private AmLock(ILockable lockable)
        {
            _lockableObject = lockable;
        }

        private AmLock()
        {
        }

        public static AmLock GetAmLock(ILockable lockable)
        {
            if (lockable == null)
            {
                throw new ArgumentNullException(nameof(lockable), $"{nameof(ILockable)} instance cannot be null.");
            }

            return new AmLock(lockable);
        }

        /// <summary>
        /// Written by SendLockRequest, but also publicly settable, so it can differ from the cached
        /// message.
        /// </summary>
        public bool Locked { get; set; }

        public FileLockMessage GetLockDetails()
        {
            // A request is sent only while no reply has been cached, including after an earlier
            // request ended in FileLockedException.
            if (_latestLockMessage == null)
            {
                SendLockRequest();
            }

            return _latestLockMessage;
        }

        public FileLockMessage RequestLock()
        {
            SendLockRequest();

            return _latestLockMessage;
        }

        public void TryLockConditions()
        {
            ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(_lockableObject.GetCriteria().GetEnvironmentId())
                .Repository.TryLockConditions(GuidUtilities.ParseGuid(_lockableObject.GetCriteria().Id));
        }

        public void RemoveLock()
        {
            ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(_lockableObject.GetCriteria().GetEnvironmentId())
                .Repository.RemoveLock(GuidUtilities.ParseGuid(_lockableObject.GetCriteria().Id));
        }

        private void SendLockRequest()
        {
            try
            {
                _latestLockMessage = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .GetById(_lockableObject.GetCriteria().GetEnvironmentId())
                    .Repository.RequestLock(GuidUtilities.ParseGuid(_lockableObject.GetCriteria().Id));

                Locked = _latestLockMessage.LockedUsage;
            }
            catch (FileLockedException)
            {
                // The cached message is not replaced here, so callers may still get null or an
                // older reply.
                Locked = true;
            }
        }
    }
}
