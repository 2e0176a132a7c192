/*
 * Checks how icons are stored and restored, and which business object types get a default icon.
 * Also checks how an action item finds its icon beside its template file, when clone details count
 * as a clone or a foreign clone, how a tenant dashboard object reads author and last change from
 * metadata, and how media info compares and names itself. RedDot gives every icon fact the same
 * known image, SaveRedDot writes it to disk under CentralPath when a file is needed, and
 * AssertRedDot checks that it survived the round trip. Each fact builds its own objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Models.Lightweight;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>
    /// Job 22: icons of business objects, clone details, tenant dashboard objects and media names.
    /// </summary>
    public class DomainIconTests : DomainTest
    {
        /// <summary>
        /// Compared with the first four bytes of IconBytes to show that the stored bytes are
        /// PNG-encoded.
        /// </summary>
        private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47 };

        /// <summary>
        /// A 16 by 16 bitmap with a single red pixel at (3, 4), so a round trip through bytes or a
        /// file can be checked at one known spot.
        /// </summary>
        private static Bitmap RedDot()
        {
            var bitmap = new Bitmap(16, 16);
            bitmap.SetPixel(3, 4, Color.Red);
            return bitmap;
        }

        /// <summary>
        /// Compares ARGB values rather than Color instances, because Color equality also compares
        /// the named-color state, so a decoded pixel never equals Color.Red itself; the cast throws
        /// if the image is not a Bitmap.
        /// </summary>
        private static void AssertRedDot(Image image)
        {
            Assert.Equal(new Size(16, 16), image.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)image).GetPixel(3, 4).ToArgb());
        }

        /// <summary>
        /// Writes the red dot as icon.png into a subfolder of CentralPath and returns the full
        /// path; CreateDirectory returns an existing folder as it is, so a repeated call with the
        /// same folder overwrites the same file.
        /// </summary>
        private string SaveRedDot(string folder)
        {
            var path = Path.Combine(Directory.CreateDirectory(Path.Combine(CentralPath, folder)).FullName, "icon.png");
            using var bitmap = RedDot();
            bitmap.Save(path, ImageFormat.Png);
            return path;
        }

        /// <summary>
        /// Fills the four fields that the media equality fact compares and varies only the version;
        /// the media is never saved.
        /// </summary>
        private static AmMediaInfo NewMedia(string version)
        {
            var media = AmMediaInfo.NewAmMediaInfo(Guid.Empty);
            (media.Vendor, media.SoftwareName, media.Language, media.Version) = ("Contoso", "Editor", "en", version);
            return media;
        }

        /// <summary>
        /// FromImage must keep PNG bytes that decode back to the red dot, and FromPath must read
        /// the saved file the same way; setting Image to null is expected to clear IconBytes as
        /// well and leave the icon empty.
        /// </summary>
        [Fact]
        public void AmIcon_StoresTheImageAsPngAndLoadsFiles()
        {
            using var bitmap = RedDot();
            var icon = AmIcon.FromImage(bitmap);

            Assert.Equal(PngSignature, icon.IconBytes.Take(4));
            AssertRedDot(icon.Image);
            AssertRedDot(AmIcon.FromPath(SaveRedDot("file")).Image);
            Assert.False(icon.IsEmpty);

            icon.Image = null;
            Assert.Null(icon.IconBytes);
            Assert.True(icon.IsEmpty);
        }

        /// <summary>
        /// Clearing the original after GetClone must not reach the clone, so the clone has to hold
        /// its own image data.
        /// </summary>
        [Fact]
        public void AmIcon_GetClone_IsIndependent()
        {
            using var bitmap = RedDot();
            var icon = AmIcon.FromImage(bitmap);

            var clone = (AmIcon)icon.GetClone();
            icon.Image = null;

            Assert.False(clone.IsEmpty);
            AssertRedDot(clone.Image);
        }

        /// <summary>
        /// Only the five listed types get a default icon; AmCollection gets null rather than an
        /// empty icon, so a caller must test for null before IsEmpty. New environments and packages
        /// carry an icon from creation.
        /// </summary>
        [Fact]
        public void DefaultIcons_ComeForTheListedTypesOnly()
        {
            var withDefault = new[] { typeof(AmLayer), typeof(AmUserTargetedLayer), typeof(AmPackage), typeof(AmPackageCategory), typeof(AmDtapChain) };

            Assert.All(withDefault, type => Assert.False(AmIconFactory.GetDefaultAmIcon(type).IsEmpty));
            Assert.Null(AmIconFactory.GetDefaultAmIcon(typeof(AmCollection)));
            Assert.NotNull(AmEnvironment.NewAmEnvironment().Icon.Image);
            Assert.False(AmPackage.NewPackage(EnvironmentId).Icon.IsEmpty);
        }

        /// <summary>
        /// The icon is looked for in the folder that holds the template file: with icon.png beside
        /// template.xml the red dot comes back, and with no icon there GetIcon returns null instead
        /// of throwing.
        /// </summary>
        [Fact]
        public void ActionItemIcon_ComesFromBesideItsTemplate()
        {
            var template = AmActionItemTemplate.NewActionItemTemplate();
            var item = AmActionItem.NewActionItem();
            item.ActionItemTemplate = template;

            template.TemplatePath = Path.Combine(Path.GetDirectoryName(SaveRedDot("template")), "template.xml");
            // The returned image is disposed here, so the caller owns it.
            using (var image = item.GetIcon())
            {
                AssertRedDot(image);
            }

            template.TemplatePath = Path.Combine(CentralPath, "template.xml");
            Assert.Null(item.GetIcon());
        }

        /// <summary>
        /// Setting clone details from an id makes the object a clone; adding an origin environment
        /// as well turns it into a foreign clone.
        /// </summary>
        [Fact]
        public void CloneDetails_TellCloneAndForeignClone()
        {
            var details = new CloneDetails();
            Assert.False(details.IsClone);

            details.SetCloneDetails(new IdObject(Guid.NewGuid()));
            Assert.True(details.IsClone);
            Assert.False(details.IsForeignClone);

            details.SetOriginEnvironment(new IdObject(Guid.NewGuid()));
            Assert.True(details.IsForeignClone);
            Assert.False(new CloneDetails(new IdObject(Guid.Empty)).IsClone);
        }

        /// <summary>
        /// On fresh metadata the dashboard object falls back to an empty author and
        /// DateTime.MinValue. After UpdateMetadata, Author is the current user name and LastChange
        /// comes from the tick count stored as text under "Last modified". Text that is not a
        /// number makes the conversion throw FormatException rather than fall back.
        /// </summary>
        [Fact]
        public void TenantDashboardObject_ReadsAuthorAndTicksFromMetadata()
        {
            var metadata = Metadata.CreteNewMetadata();
            var version = new AMVersion();
            var empty = TenantDashboardObject.ToTenantDashboardObject("Package", "Editor", Guid.Empty, metadata, version);
            Assert.Equal((string.Empty, DateTime.MinValue), (empty.Author, empty.LastChange));

            Metadata.UpdateMetadata(metadata);
            var id = Guid.NewGuid();
            var item = TenantDashboardObject.ToTenantDashboardObject("Package", "Editor", id, metadata, version);

            Assert.Equal((id, "Editor", "Package", version), (item.Id, item.Name, item.ObjectType, item.Version));
            Assert.Equal(System.Environment.UserName, item.Author);
            Assert.Equal(long.Parse(metadata.Properties["Last modified"]), item.LastChange.Ticks);

            metadata.Properties["Last modified"] = "yesterday";
            Assert.Throws<FormatException>(() => TenantDashboardObject.ToTenantDashboardObject("Package", "Editor", id, metadata, version));
        }

        /// <summary>
        /// Equality and the hash code depend on vendor, software name, language and version, so two
        /// media built apart with the same four values collapse to one HashSet entry. Name joins
        /// all four with " - ", ToString joins three with "-" and drops the version, and
        /// ToStringWithVersion appends it again.
        /// </summary>
        [Fact]
        public void MediaInfo_EqualsByItsFourFields_AndNamesThem()
        {
            var media = NewMedia("2");

            Assert.Equal(NewMedia("2"), media);
            Assert.Single(new HashSet<AmMediaInfo> { media, NewMedia("2") });
            Assert.NotEqual(NewMedia("3"), media);
            Assert.Equal("Contoso - Editor - en - 2", media.Name);
            Assert.Equal("Contoso-Editor-en", media.ToString());
            Assert.Equal("Contoso-Editor-en-2", media.ToStringWithVersion());
        }
    }
}
