/*
 * Pairs a Layer with the order number used to process it in a collection and with an install
 * target. The layer and the order number live in backing fields that the properties and the
 * two-argument constructor share.
 */
namespace BraviDor.Data
{
    using System;
    using System.Xml.Serialization;
    using BraviDor.Data.Mapping;
    using BraviDor.Data.Types;
    using Newtonsoft.Json;

    [Serializable]
    public class CollectionLayer
    {
        private Layer layer;
        private int processOrderNumber;

        [MappedTo("WrappedObject")]
        public Layer Layer
        {
            get
            {
                return this.layer;
            }

            set
            {
                this.layer = value;
            }
        }

        [MappedTo("OrderNumber")]
        public int ProcessOrderNumber
        {
            get { return this.processOrderNumber; }
            set { this.processOrderNumber = value; }
        }

        public InstallTarget InstallTarget { get; set; }

        public CollectionLayer()
        {
            this.InstallTarget = new InstallTarget();
        }

        /// <summary>
        /// Chaining to this() creates the InstallTarget, so it is not left null.
        /// </summary>
        public CollectionLayer(Layer layer, int processOrderNumber)
            : this()
        {
            this.layer = layer;
            this.processOrderNumber = processOrderNumber;
        }

        /// <summary>
        /// Shows the layer's name, or the type name when the layer or its name is missing.
        /// </summary>
        public override string ToString()
        {
            if (this.layer != null && !string.IsNullOrEmpty(this.layer.Name))
            {
                return this.layer.Name;
            }

            return base.ToString();
        }
    }
}
