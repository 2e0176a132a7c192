using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A variable value naming a file by its path.
    /// </summary>
    [Serializable]
    public class File
    {
        public string Path { get; set; }
    }

    /// <summary>
    /// A variable value naming a folder by its path.
    /// </summary>
    [Serializable]
    public class Folder
    {
        public string Path { get; set; }
    }
}
