using System.Drawing;

namespace BraviDor.Data.Domain.Icons
{
    internal static class AmIconUtilities
    {
        /// <summary>
        /// Loads the image in the file; the image is copied so the file is not kept open.
        /// </summary>
        internal static Image ExtractImageFromFile(string path)
        {
            using (var stream = System.IO.File.OpenRead(path))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
