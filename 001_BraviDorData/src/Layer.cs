/*
 * Serializable, lockable and versioned layer that groups packages through LayerPackage entries. It
 * carries metadata that the constructor creates fresh, together with a new Id and an empty package
 * list. A layer displays as its Name, or as its type name when unnamed.
 */
using BraviDor.Data.Types;
using BraviDor.Data.FileLocking;
using BraviDor.Data.Mapping;
using System;
using System.Collections.Generic;

namespace BraviDor.Data
{
    [Serializable]
    public class Layer : BraviDor.Data.IAMVersionObject, BraviDor.Data.Types.IAMObject, BraviDor.Data.Types.IMetadataContainer, ILockable
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        [MappedTo("LayerPackages")]
        public List<LayerPackage> Packages { get; internal set; }

        public BraviDor.Data.Types.AMVersion Version { get; set; }

        public  BraviDor.Data.Types.Metadata Metadata { get; internal set; }

        public Layer()
        {
            Id = Guid.NewGuid();
            Metadata = Metadata.CreteNewMetadata();
            Packages = new List<LayerPackage>();
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return base.ToString();
            }
            else
            {
                return Name;
            }
        }
    }
}
