using System;
using System.Collections.Generic;
using System.Globalization;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// Free key/value properties of a stored object. UpdateMetadata writes who saved it last and
    /// when ("Last modified" holds DateTime ticks as text).
    /// </summary>
    [Serializable]
    public class Metadata
    {
        public Dictionary<string, string> Properties { get; set; }

        public Metadata()
        {
            Properties = new Dictionary<string, string>();
        }

        public static Metadata CreteNewMetadata()
        {
            return new Metadata();
        }

        public static void UpdateMetadata(Metadata metadata)
        {
            metadata.Properties["Author"] = System.Environment.UserName;
            metadata.Properties["Last modified"] = DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
