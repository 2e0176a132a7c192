/*
 * Tests MenuItemFactory.GetMenuItems on a repository filled through the save helpers. The top
 * level holds six fixed sections in a set order, each with an image. The sections fill with the
 * saved collections, layers, package categories and user targeted layers as nested trees. Packages
 * sit under their category, and one without a category goes to a Lost and Found entry after the
 * categories.
 */
using System;
using System.Linq;
using BraviDor.Data.Domain.Menu;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Media;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 16: the navigation menu built from what the repository holds.</summary>
    public class MenuTests : DomainTest
    {
        /// <summary>
        /// Saved at once, so the menu sees the category when it reads the repository.
        /// </summary>
        private AmPackageCategory SaveCategory(string name, AmPackageCategory parent = null)
        {
            var category = AmPackageCategory.NewPackageCategory(EnvironmentId);
            category.Name = name;
            category.Parent = parent;
            category.Save();
            return category;
        }

        private void SavePackage(string name, AmPackageCategory category)
        {
            var package = AmPackage.NewPackage(EnvironmentId, true);
            package.Name = name;
            package.PackageCategory = category;
            package.Save();
        }

        private AmCollection SaveCollection(string name, AmCollection parent)
        {
            var collection = AmCollection.NewCollection(EnvironmentId);
            collection.Name = name;
            collection.Parent = parent;
            collection.Save();
            return collection;
        }

        /// <summary>
        /// Dashboard and Media have no sub-items even though a media item was saved, and only root
        /// collections appear first with their children nested below. Categories are listed by
        /// name, Apps before Tools, with Lost and Found last; the items inside Tools are sorted
        /// before comparing, so their order is left open.
        /// </summary>
        [Fact]
        public void GetMenuItems_BuildsRootsAndNestsItems()
        {
            var tools = SaveCategory("Tools");
            SaveCategory("Apps");
            // Sub is a nested category, so it shows among Tools' items next to the Editor package.
            SaveCategory("Sub", tools);
            SavePackage("Editor", tools);
            // A package with no category is expected under Lost and Found.
            SavePackage("Stray", null);
            var root = SaveCollection("Root", null);
            SaveCollection("Child", root);
            var layer = AmLayer.NewLayer(EnvironmentId);
            layer.Name = "Base";
            layer.Save();
            var userLayer = AmUserTargetedLayer.NewUserTargetedLayer(EnvironmentId);
            userLayer.Name = "Personal";
            userLayer.Save();
            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            media.Save();

            var menu = new MenuItemFactory().GetMenuItems();

            Assert.Equal(new[] { "Dashboard", "Collections", "Layers", "Packages", "Media", "User targeted layers" },
                menu.Items.Select(i => i.Name));
            Assert.All(menu.Items, i => Assert.NotNull(i.Image));
            Assert.Empty(menu.Items[0].SubItems);
            Assert.Empty(menu.Items[4].SubItems);

            var collection = Assert.Single(menu.Items[1].SubItems);
            Assert.Equal("Root", collection.Name);
            Assert.Equal("Child", Assert.Single(collection.SubItems).Name);
            Assert.Equal(MenuItemType.Collection, collection.ContentType.MenuItemType);
            Assert.Equal("Base", Assert.Single(menu.Items[2].SubItems).Name);
            Assert.Equal("Personal", Assert.Single(menu.Items[5].SubItems).Name);

            var packages = menu.Items[3].SubItems;
            Assert.Equal(new[] { "Apps", "Tools", "Lost and Found" }, packages.Select(i => i.Name));
            Assert.Empty(packages[0].SubItems);
            Assert.Equal(new[] { "Editor", "Sub" }, packages[1].SubItems.Select(i => i.Name).OrderBy(n => n));
            Assert.Equal("Stray", Assert.Single(packages[2].SubItems).Name);
        }
    }
}
