/*
 * Builds the whole menu: a fixed set of root nodes is created, then each root is filled from the
 * repository by a handler chosen from the root's kind. Handlers add and sort only children; the
 * root order stays as listed in GetRootNodes.
 */
using System.Collections.Generic;

namespace BraviDor.Data.Domain.Menu
{
    public class MenuItemFactory
    {
        /// <summary>
        /// The same AmMenu instance is returned on every call; each call replaces its Items with a
        /// freshly built list.
        /// </summary>
        private readonly AmMenu _menu;

        public MenuItemFactory()
        {
            _menu = new AmMenu();
        }

        public AmMenu GetMenuItems()
        {
            var rootNodes = GetRootNodes();
            // Roots are populated before being attached, so Items never holds half-filled roots.
            PopulateRootNodes(rootNodes);
            _menu.Items = rootNodes;
            return _menu;
        }

        private static void PopulateRootNodes(IEnumerable<AmMenuItem> rootNodes)
        {
            foreach (var rootNode in rootNodes)
            {
                // None of the roots is Undefined, so this does not throw; the Dashboard root
                // yields the int placeholder type.
                var nodesContentType = rootNode.ContentType.GetContentType();
                GetRootNodeHandler(rootNode.ContentType).PopulateRootNode(nodesContentType, rootNode);
            }
        }

        private static RootMenuItemHandler GetRootNodeHandler(ContentType nodesContentType)
        {
            // The Packages root has kind PackageCategories and gets the category handler. The
            // Media handler returns no domain items, so the Media root stays childless. All other
            // roots use the default handler.
            switch (nodesContentType.MenuItemType)
            {
                case MenuItemType.PackageCategories:
                    return new PackageCategoryRootItemHandler();
                case MenuItemType.Media:
                    return new MediaRootItemHandler();
                default:
                    return new RootMenuItemHandler();
            }
        }

        private static List<AmMenuItem> GetRootNodes()
        {
            // Built separately so its Lost and Found child exists before population. That child's
            // IdKey must equal the key PackageCategoryRootItemHandler searches for, or
            // uncategorized packages are dropped.
            var packagesItem = new AmMenuItem
            {
                Name = "Packages",
                ContentType = new ContentType(MenuItemType.PackageCategories),
                IdKey = "PackagesRootMenu",
                Image = Properties.Resources.Packages_Menu_Item
            };
            packagesItem.SubItems.Add(new AmMenuItem
            {
                Name = "Lost and Found",
                ContentType = new ContentType(MenuItemType.PackageCategory),
                IdKey = "PackagesNoCategory",
                Image = Properties.Resources.Package_Category_Small_Default
            });

            // This list order is the final display order of the roots.
            var rootMenuItems = new List<AmMenuItem>
            {

                new AmMenuItem
                {
                    Name = "Dashboard",
                    ContentType = new ContentType(MenuItemType.Dashboard),
                    IdKey = "DashboardRootMenu",
                    Image = Properties.Resources.Dashboard_Menu_Item
                },
                new AmMenuItem
                {        
                    Name = "Collections",
                    ContentType = new ContentType(MenuItemType.Collections),
                    IdKey = "CollectionsRootMenu",
                    Image = Properties.Resources.Collections_Menu_Item
                },
                new AmMenuItem
                {
                    Name = "Layers",
                    ContentType = new ContentType(MenuItemType.Layers),
                    IdKey = "LayersRootMenu",
                    Image = Properties.Resources.Layers_Menu_Item
                },
                packagesItem,
                new AmMenuItem
                {
                    Name = "Media",
                    ContentType = new ContentType(MenuItemType.Media),
                    IdKey = "MediaRootMenu",
                    Image = Properties.Resources.Media_Menu_Item 
                },
                new AmMenuItem
                {
                    Name = "User targeted layers",
                    ContentType = new ContentType(MenuItemType.Utls),
                    IdKey = "UTLRootMenu",
                    Image = Properties.Resources.User_Targeted_Layers_Menu_Item
              }
            };


            return rootMenuItems;
        }
    }
}
