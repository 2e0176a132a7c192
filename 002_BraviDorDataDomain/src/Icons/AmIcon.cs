using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json;
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Icons
{
    [Serializable]
    public class AmIcon : IAmIcon, ICloneable
    {
        private Image _icon;

        /// <summary>
        /// Whether the icon does not contain an image
        /// </summary>
        public bool IsEmpty => _icon == null && IconBytes == null;

        /// <summary>
        /// Only IconBytes goes into JSON; the Image is rebuilt from those bytes.
        /// </summary>
        [JsonIgnore]
        public Image Image
        {
            get
            {
                // Decodes the bytes on every read, so each get returns a new Image; _icon is
                // returned as stored only when IconBytes is null.
                if (IconBytes != null)
                {
                    _icon = GetImageFromByteArray(IconBytes);
                }
                return _icon;
            }
            set
            {
                _icon = value;
                // Re-encodes on every set, so any source format is stored as PNG, and setting null
                // clears the bytes as well.
                SetIconBytes();
            }
        }

        public byte[] IconBytes { get; private set; }

        // Must be private as it is needed to remain private for CMP serialization
        private AmIcon()
        {
        }

        public static AmIcon FromImage(Image icon)
        {
            return new AmIcon{Image = icon};
        }

        /// <summary>
        /// Should only be called via the <see cref="IAmIconContainer"/> 
        /// </summary>
        /// <returns>The default <see cref="IAmIcon"/> for the <see cref="IAmIconContainer.Icon"/> property.</returns>
        internal static IAmIcon GetDefaultIcon(Type iconContainerType)
        {
            return AmIconFactory.GetDefaultAmIcon(iconContainerType);
        }

        public static AmIcon FromPath(string path)
        {
            return new AmIcon()
            {
                Image = AmIconUtilities.ExtractImageFromFile(path)
            };
        }

        private void SetIconBytes()
        {
            if (_icon == null)
            {
                IconBytes = null;
                return;
            }

            using (MemoryStream ms = new MemoryStream())
            {
                _icon.Save(ms, ImageFormat.Png);
                IconBytes = ms.ToArray();
            }
        }

        private Image GetImageFromByteArray(byte[] bytes)
        {
            // Copied into a new Bitmap, as an image read from a stream needs that stream for as
            // long as it is used.
            using (MemoryStream ms = new MemoryStream(bytes))
            using (Image image = Image.FromStream(ms))
            {
                return new Bitmap(image);
            }
        }

        public IAmIcon GetClone()
        {
            return (IAmIcon)((ICloneable)this).Clone();
        }

        object ICloneable.Clone()
        {
            // Decodes, copies and re-encodes the image, so the clone gets its own Image and its
            // own byte array.
            return FromImage((Image)Image.Clone());
        }
    }
}
