using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A target a package is meant for.
    /// </summary>
    [Serializable]
    public class Target
    {
    }

    /// <summary>
    /// Where a package or layer in a collection is installed.
    /// </summary>
    [Serializable]
    public class InstallTarget
    {
    }
}
