using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A file or folder imported onto the share. PackageGuid is the owning package, layer or
    /// collection, or Guid.Empty.
    /// </summary>
    [Serializable]
    public abstract class ImportedFileSystemObject : ICloneable
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid PackageGuid { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Serializable]
    public class ImportedFile : ImportedFileSystemObject
    {
    }

    [Serializable]
    public class ImportedFolder : ImportedFileSystemObject
    {
    }
}
