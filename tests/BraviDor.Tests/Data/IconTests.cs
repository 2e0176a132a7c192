/*
 * Checks that packages, plugins, event maps and action items load an icon.png from their folder as
 * an Image, and give null when the file or folder is missing. Each test instance makes two
 * temporary folders and writes a 16×16 bitmap with one red pixel into only the first. Both folders
 * are deleted on disposal. AssertIcon can therefore tell that a loaded image is that exact file
 * and not some other picture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BraviDor.Data;
using Xunit;

namespace BraviDor.Tests.Data;

/// <summary>Job 9: icons load from icon.png beside the component, event map or template.</summary>
public class IconTests : IDisposable
{
    /// <summary>
    /// xUnit builds a fresh class instance per test, so every test gets its own pair of folders,
    /// and Dispose removes them afterwards.
    /// </summary>
    private readonly string withIcon = Directory.CreateTempSubdirectory("bravidor-icon").FullName;
    private readonly string withoutIcon = Directory.CreateTempSubdirectory("bravidor-noicon").FullName;

    public IconTests()
    {
        using var bitmap = new Bitmap(16, 16);
        // The single red pixel at (3, 4) marks the image, so AssertIcon can confirm that the
        // pixels came from this file and not from any blank 16×16 image.
        bitmap.SetPixel(3, 4, Color.Red);
        bitmap.Save(Path.Combine(withIcon, "icon.png"), ImageFormat.Png);
    }

    public void Dispose()
    {
        Directory.Delete(withIcon, true);
        Directory.Delete(withoutIcon, true);
    }

    private static void AssertIcon(Image image)
    {
        Assert.NotNull(image);
        // The test takes the Image returned by GetIcon and disposes it once the size and pixel are
        // checked.
        using (image)
        {
            Assert.Equal(new Size(16, 16), image.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)image).GetPixel(3, 4).ToArgb());
        }
    }

    [Fact]
    public void Component_LoadsIconPng_ElseNull()
    {
        var package = new Package { Path = withIcon };
        Assert.Equal(Path.Combine(withIcon, "icon.png"), package.IconPath);
        AssertIcon(package.GetIcon());

        Assert.Null(new Plugin { Path = withoutIcon }.GetIcon());
        // A plugin whose Path was never set gives a null icon and an empty IconPath, not an
        // exception.
        Assert.Null(new Plugin().GetIcon());
        Assert.Equal(string.Empty, new Plugin().IconPath);
    }

    [Fact]
    public void EventMap_LoadsIconPng_ElseNull()
    {
        AssertIcon(new EventMap { Path = withIcon }.GetIcon());
        Assert.Null(new EventMap { Path = withoutIcon }.GetIcon());
    }

    [Fact]
    public void ActionItem_LoadsIconPngBesideItsTemplate_ElseNull()
    {
        // The icon is looked up beside the template's XML file, so each item is built from a
        // template whose path lies in the chosen folder.
        ActionItem Item(string folder) =>
            new ActionItemTemplate { IsValid = true, TemplatePath = Path.Combine(folder, "template.xml") }.CreateInstance(Guid.NewGuid());

        AssertIcon(Item(withIcon).GetIcon());
        Assert.Null(Item(withoutIcon).GetIcon());
    }
}
