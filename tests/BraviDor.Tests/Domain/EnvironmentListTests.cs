/*
 * Tests the rules an AmEnvironments list keeps as it is filled: at most one Source and one
 * Destination, no id twice, and removal only by a known id. Also covers how template environment
 * ids are recognised and how EnvironmentDetails loads an environment and keeps it. NewEnvironment
 * gives each case a fresh environment of a chosen type, and every fact starts from a new list.
 */
using System;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Utilities;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 17: the environment list of a DTAP chain, template ids and environment details.</summary>
    public class EnvironmentListTests : DomainTest
    {
        private static AmEnvironment NewEnvironment(EnvironmentType type)
        {
            var environment = AmEnvironment.NewAmEnvironment();
            environment.Type = type;
            return environment;
        }

        /// <summary>
        /// Add throws InvalidOperationException naming the type when a second Source or Destination
        /// arrives, and TryAdd reports the same refusal as false, also for an environment already
        /// present. CanAddEnvironment with true throws with the duplicate id in its message. None
        /// of the refused calls change the count of three.
        /// </summary>
        [Fact]
        public void Add_RefusesSecondSourceOrDestinationAndDuplicateIds()
        {
            var list = AmEnvironments.NewAmEnvironments();
            var source = NewEnvironment(EnvironmentType.Source);
            var testing = NewEnvironment(EnvironmentType.Testing);
            list.Add(source);
            list.Add(testing);
            list.Add(NewEnvironment(EnvironmentType.Destination));

            var error = Assert.Throws<InvalidOperationException>(() => list.Add(NewEnvironment(EnvironmentType.Source)));
            Assert.Contains("Source", error.Message);
            error = Assert.Throws<InvalidOperationException>(() => list.Add(NewEnvironment(EnvironmentType.Destination)));
            Assert.Contains("Destination", error.Message);
            Assert.False(list.TryAdd(NewEnvironment(EnvironmentType.Destination)));
            Assert.False(list.TryAdd(testing));
            error = Assert.Throws<InvalidOperationException>(() => list.CanAddEnvironment(testing, true));
            Assert.Contains(testing.Id.ToString(), error.Message);

            // An environment already in the list may be updated even though it fills the only
            // Source slot, so it is checked against the others rather than against itself; a new
            // Testing one passes, while a new Destination throws when asked to.
            Assert.False(list.CanUpdateEnvironment(NewEnvironment(EnvironmentType.Source)));
            Assert.True(list.CanUpdateEnvironment(source));
            Assert.True(list.CanUpdateEnvironment(NewEnvironment(EnvironmentType.Testing)));
            Assert.Throws<InvalidOperationException>(() => list.CanUpdateEnvironment(NewEnvironment(EnvironmentType.Destination), true));
            Assert.Equal(3, list.Count);
        }

        /// <summary>
        /// Removing an unknown id throws, and removing the Source frees its slot, so a new Source
        /// can be added again.
        /// </summary>
        [Fact]
        public void Remove_TakesOutByIdAndThrowsForUnknownId()
        {
            var list = AmEnvironments.NewAmEnvironments();
            var source = NewEnvironment(EnvironmentType.Source);
            list.Add(source);

            Assert.Throws<InvalidOperationException>(() => list.Remove(Guid.NewGuid()));
            list.Remove(source.Id);

            Assert.Empty(list);
            Assert.True(list.TryAdd(NewEnvironment(EnvironmentType.Source)));
        }

        /// <summary>
        /// A template id has all-zero groups except a non-zero last part, so
        /// 00000000-0000-0000-0000-000000000001 passes while null and a random Guid fail;
        /// IsTemplateEnvironment applies the same check to an environment's Id.
        /// </summary>
        [Fact]
        public void IsTemplateEnvironmentGuid_NeedsZeroGroupsAndNonEmptyId()
        {
            Assert.True(AmEnvironment.IsTemplateEnvironmentGuid("00000000-0000-0000-0000-000000000001"));
            Assert.False(AmEnvironment.IsTemplateEnvironmentGuid(Guid.Empty.ToString()));
            Assert.False(AmEnvironment.IsTemplateEnvironmentGuid(null));
            Assert.False(AmEnvironment.IsTemplateEnvironmentGuid(Guid.NewGuid().ToString()));
            var template = AmEnvironment.NewAmEnvironment();
            template.Id = Guid.Parse("00000000-0000-0000-0000-000000000002");
            Assert.True(template.IsTemplateEnvironment());
        }

        /// <summary>
        /// The first call loads the saved environment's name, id and prefix; later calls with any
        /// other id return that same instance.
        /// </summary>
        [Fact]
        public void GetEnvironmentDetails_LoadsTheFirstEnvironmentAndKeepsIt()
        {
            var environment = NewEnvironment(EnvironmentType.Testing);
            environment.Name = "Test";
            environment.Prefix = "TST";
            environment.Save();

            var details = EnvironmentDetails.GetEnvironmentDetails(environment.Id);

            Assert.Equal(("Test", environment.Id, "TST"), (details.Name, details.Id, details.Prefix));
            Assert.Same(details, EnvironmentDetails.GetEnvironmentDetails(Guid.NewGuid()));
        }
    }
}
