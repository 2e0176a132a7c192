using System;

namespace BraviDor.Data
{
    /// <summary>
    /// A category variables and action sets can be grouped under.
    /// </summary>
    [Serializable]
    public class ConfigurationCategory
    {
    }
}
