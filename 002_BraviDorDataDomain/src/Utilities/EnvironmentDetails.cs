/*
 * Holds the name, id and prefix of one environment, loaded once through
 * AmEnvironment.GetAmEnvironment and kept in a static field shared by every caller of
 * GetEnvironmentDetails.
 */
using System;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Utilities
{
    public class EnvironmentDetails
    {
        private static EnvironmentDetails _environmentDetails;

        public string Name { get; private set; }

        public Guid Id { get; private set; }

        public string Prefix { get; private set; }

        private EnvironmentDetails(Guid id)
        {
            var env = AmEnvironment.GetAmEnvironment(id);
            Name = env.Name;
            Id = env.Id;
            Prefix = env.Prefix;
        }

        public static EnvironmentDetails GetEnvironmentDetails(Guid environmentId)
        {
            // Only the first call's id is used, so a later call with another id still returns the
            // details loaded for the first one.
            if(_environmentDetails == null)
            {
                _environmentDetails = new EnvironmentDetails(environmentId);
                return _environmentDetails;
            }
            return _environmentDetails;
        }
    }
}
