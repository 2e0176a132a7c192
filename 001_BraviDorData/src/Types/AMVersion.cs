using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// Version of a stored object: a number raised on each save, and the prefix of the environment
    /// it was made in.
    /// </summary>
    [Serializable]
    public class AMVersion
    {
        public int VersionNumber { get; set; }

        public string EnvironmentPrefix { get; set; }

        public AMVersion()
        {
        }

        public AMVersion(int versionNumber, string environmentPrefix)
        {
            VersionNumber = versionNumber;
            EnvironmentPrefix = environmentPrefix;
        }
    }
}
