/*
 * Tests that a business object's lock is requested from the repository registered for the object's
 * own environment, not from another registered one. AnsweringRepository swaps RequestLock for an
 * answer the fact supplies, so the repository can grant or refuse on demand. GetLockDetails caches
 * the first answer, RequestLock asks again each time, and Locked follows the latest result.
 */
using System;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Exceptions;
using BraviDor.Data.FileLocking;
using BraviDor.Persistence.Memory;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 18: locks of business objects go to the repository of their environment.</summary>
    public class LockTests : DomainTest
    {
        /// <summary>A repository that answers lock requests as the test says.</summary>
        private class AnsweringRepository : MemoryRepository, IAMRepository
        {
            /// <summary>
            /// Must be set before a lock is requested through this repository.
            /// </summary>
            public Func<FileLockMessage> Answer;

            public AnsweringRepository(string centralPath) : base(centralPath)
            {
            }

            /// <summary>
            /// Hides the base method; listing IAMRepository again on the class re-maps the
            /// interface member to this method, so calls made through the interface reach the
            /// answer.
            /// </summary>
            public new FileLockMessage RequestLock(Guid lockableObjectId) => Answer();
        }

        private AmPackage NewPackage(Guid environmentId)
        {
            var package = AmPackage.NewPackage(environmentId, true);
            package.Name = "Editor";
            return package;
        }

        /// <summary>
        /// A second manager is registered under a new id with its own repository. The lock still
        /// lands in the repository of the package's environment, so TryLockConditions throws there
        /// and passes on the other one. RemoveLock then clears it.
        /// </summary>
        [Fact]
        public void RequestLock_LocksInTheObjectsEnvironmentUntilRemoved()
        {
            var current = new MemoryRepository(CentralPath);
            DataManagers.Register(EnvironmentManager.GetEnvironmentManager(Guid.NewGuid(), current));
            var package = NewPackage(EnvironmentId);

            package.Lock.RequestLock();

            Assert.True(package.Lock.Locked);
            Assert.Throws<FileLockedException>(() => package.Lock.TryLockConditions());
            Assert.Throws<FileLockedException>(() => Repository.TryLockConditions(package.Id));
            current.TryLockConditions(package.Id);
            package.Lock.RemoveLock();
            package.Lock.TryLockConditions();
        }

        /// <summary>
        /// GetLockDetails returns the same object until RequestLock fetches a new one, which then
        /// becomes the cached details.
        /// </summary>
        [Fact]
        public void RequestLock_AsksEveryTime_GetLockDetails_KeepsTheFirstAnswer()
        {
            var package = NewPackage(EnvironmentId);

            var details = package.Lock.GetLockDetails();
            Assert.Same(details, package.Lock.GetLockDetails());

            var requested = package.Lock.RequestLock();
            Assert.NotSame(details, requested);
            Assert.Same(requested, package.Lock.GetLockDetails());
        }

        /// <summary>
        /// A grant with LockedUsage false leaves the package unlocked. A refusal thrown as
        /// FileLockedException keeps the earlier answer but marks the package locked. A package
        /// that never got an answer has null details and counts as locked.
        /// </summary>
        [Fact]
        public void Locked_FollowsTheAnswer_AndALockedFileMeansLocked()
        {
            var environmentId = Guid.NewGuid();
            var repository = new AnsweringRepository(CentralPath);
            DataManagers.Register(EnvironmentManager.GetEnvironmentManager(environmentId, repository));
            var package = NewPackage(environmentId);

            repository.Answer = () => new FileLockMessage { LockedUsage = false };
            var answer = package.Lock.RequestLock();
            Assert.False(package.Lock.Locked);

            repository.Answer = () => throw new FileLockedException("Locked by someone else.");
            Assert.Same(answer, package.Lock.RequestLock());
            Assert.True(package.Lock.Locked);

            var fresh = NewPackage(environmentId);
            Assert.Null(fresh.Lock.GetLockDetails());
            Assert.True(fresh.Lock.Locked);
        }
    }
}
