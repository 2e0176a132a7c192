/*
 * Holds fixed Guid ids for two plugins, two event maps and two plugin variables, so other code can
 * find them by id rather than by name. Each plugin class pairs its plugin id with a variable
 * object. The variables are instances of a private class, so callers reach them only through
 * IWellKnownVariable and cannot build new ones. The environment tests use these ids to find a
 * service account: the ActiveDirectory variable for ordinary collections, and the Hypervisor
 * variable for collections whose event map is GoldenImageEventMap.
 */
using System;
using AM.Data.WellKnown.Interfaces;

namespace AM.Data.WellKnown
{
    /// <summary>
    /// Fixed ids of the plugins, plugin variables and event maps the code refers to by name.
    /// </summary>
    public static class WellKnown
    {
        public static class Plugins
        {
            public static class ActiveDirectory
            {
                public static readonly Guid Id = new Guid("b804dab2-0b27-4770-8acd-2d2a6613e679");

                public static readonly IWellKnownVariable ServiceAccountVariable =
                    new Variable(new Guid("5e9e7550-a7b7-4a37-8e3d-372d8e5bb8f2"), "ServiceAccount", "Service account");
            }

            public static class Hypervisor
            {
                public static readonly Guid Id = new Guid("9d75cf97-49f7-4392-a61a-ab4ac467fc6d");

                public static readonly IWellKnownVariable AdCredentialsConfigVariable =
                    new Variable(new Guid("02c1c84a-fac6-4d6e-86b6-77a7f181e550"), "AdCredentials", "AD credentials");
            }
        }

        public static class EventMaps
        {
            public static class GoldenImageEventMap
            {
                public static readonly Guid Id = new Guid("2ffb201e-bb78-4557-ae53-eeb6ae37a4fc");
            }

            public static class RdsSessionHostEventMap
            {
                public static readonly Guid Id = new Guid("c5d54db7-6fc9-4376-8950-4536c57bf361");
            }
        }

        /// <summary>
        /// All three properties are set only in the constructor. A well-known variable therefore
        /// keeps the same id, name and friendly name for the life of the process.
        /// </summary>
        private sealed class Variable : IWellKnownVariable
        {
            public Guid Id { get; }

            public string Name { get; }

            public string FriendlyName { get; }

            public Variable(Guid id, string name, string friendlyName)
            {
                Id = id;
                Name = name;
                FriendlyName = friendlyName;
            }
        }
    }
}
