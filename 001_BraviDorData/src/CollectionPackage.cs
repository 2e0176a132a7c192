/*
 * Wraps a Package together with its order number in a collection and an install target, in the
 * same way the layer wrapper does. Both constructors create a fresh InstallTarget, and ToString
 * falls back to the type name when no package name is available.
 */
namespace BraviDor.Data
{
    using System;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using Newtonsoft.Json;

    [Serializable]
    public class CollectionPackage
    {
        private Package _package;
        private int _orderNumber;

        /// <summary>
        /// Gets or sets an object of type 'Package' wrapped by this class.
        /// </summary>
        public Package Package
        {
            get
            {
                return this._package;
            }

            set
            {
                this._package = value;
            }
        }

        /// <summary>
        /// Gets or sets the package order number in a collection.
        /// </summary>
        [MappedTo("OrderNumber")]
        public int OrderNumber
        {
            get { return this._orderNumber; }
            set { this._orderNumber = value; }
        }

        /// <summary>
        /// Each instance gets its own empty InstallTarget from the constructor, so wrappers share
        /// one only after it is reassigned.
        /// </summary>
        public InstallTarget InstallTarget { get; set; }

        public CollectionPackage()
        {
            this.InstallTarget = new InstallTarget();
        }

        /// <summary>
        /// Sets the backing fields directly after this() has created the InstallTarget.
        /// </summary>
        public CollectionPackage(Package package, int orderNumber)
            : this()
        {
            this._package = package;
            this._orderNumber = orderNumber;
        }

        /// <summary>
        /// Returns the package name, or the type name if there is no package or its name is empty.
        /// </summary>
        public override string ToString()
        {
            if (this._package != null && !string.IsNullOrEmpty(this._package.Name))
            {
                return this._package.Name;
            }

            return base.ToString();
        }
    }
}
