/*
 * Pairs a package with its order number inside a layer, and displays as the package's name when
 * both the package and its name are set, otherwise as the type name.
 */
using BraviDor.Data.FileLocking;
using BraviDor.Data.Mapping;
using System;

namespace BraviDor.Data
{
    [Serializable]
    public class LayerPackage
    {
        public Package Package 
       {
            get;
            set;
        }

        public int OrderNumber { get; set; }

        public LayerPackage()
        {
        }

        public LayerPackage(Package package, int orderNumber)
        {
            this.Package = package;
            OrderNumber = orderNumber;
        }

        /// <summary>
        /// A package added without an explicit position gets order number 0.
        /// </summary>
        public LayerPackage(Package package) : this(package, 0)
        {
        }


        public override string ToString()
        {
            if (Package != null && !string.IsNullOrEmpty(Package.Name))
            {
                return Package.Name;
            }
            else
            {
                return base.ToString();
            }
        }
    }
}
