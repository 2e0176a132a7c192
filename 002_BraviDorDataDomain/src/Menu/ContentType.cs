/*
 * Maps between menu node kinds and model types in both directions, and to display strings. A node
 * built from a Type always gets a singular kind. GetContentType maps plural root kinds to the same
 * type as their singular kind. So the mapping is not a round trip: Layers and Layer both give
 * typeof(AmLayer), and typeof(AmLayer) gives back Layer. Dashboard, Auditing and Plugins have no
 * model type and get a placeholder type instead.
 */
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Media;
using System;

namespace BraviDor.Data.Domain.Menu
{
    public struct ContentType
    {
        /// <summary>
        /// Set only by the constructors; the private setter is not called within the struct.
        /// </summary>
        private MenuItemType _menuItemType;

        public MenuItemType MenuItemType
        {
            get => _menuItemType;
            private set => _menuItemType = value;
        }


        /// <summary>
        /// Used for root and manually built nodes whose kind has no model type behind it or is a
        /// plural grouping.
        /// </summary>
        public ContentType(MenuItemType menuItemType)
        {
            _menuItemType = menuItemType;
        }

        /// <summary>
        /// Throws InvalidOperationException for any type outside the six model types, e.g.
        /// typeof(string).
        /// </summary>
        public ContentType(Type contentType)
        {
            _menuItemType = GetMenuItemTypeFromType(contentType);
        }

        /// <summary>
        /// Some <see cref="MenuItemType"/>s are not connected to a <see cref="Type"/> directly,
        /// call to return a random <see cref="Type"/> that will be saved with no consequences
        /// </summary>
        /// <returns>A random type</returns>
        private static Type GetRandomTypeForDisconnectedMenuItems()
        {
            // The same type is returned for all three disconnected kinds, so callers can't tell
            // them apart by type. For the Dashboard root, the default handler then keeps only
            // domain items whose contained type is int.
            return typeof(int);
        }

        /// <summary>
        /// Determines the correct <see cref="MenuItemType"/> of a given <see cref="Type"/>
        /// </summary>
        /// <param name="contentType">Type of the item</param>
        /// <returns>Returns the correct <see cref="MenuItemType"/></returns>
        private static MenuItemType GetMenuItemTypeFromType(Type contentType)
        {
            MenuItemType menuItemType;

            // Matching is by exact type equality, so a subclass of a listed type is rejected.
            if (contentType == typeof(AmCollection))
                menuItemType = MenuItemType.Collection;
            else if (contentType == typeof(AmLayer))
                menuItemType = MenuItemType.Layer;
            else if (contentType == typeof(AmPackage))
                menuItemType = MenuItemType.Package;
            else if (contentType == typeof(AmPackageCategory))
                menuItemType = MenuItemType.PackageCategory;
            else if (contentType == typeof(AmMediaInfo))
                menuItemType = MenuItemType.Media;
            else if (contentType == typeof(AmUserTargetedLayer))
                menuItemType = MenuItemType.Utl;
            else
                throw new InvalidOperationException("Provided type is not supported in ContentType's constructor.");

            return menuItemType;
        }

        /// <summary>
        /// Returns the <see cref="Type"/> that matches the current <see cref="MenuItemType"/>
        /// </summary>
        /// <returns>The corresponding <see cref="Type"/> with the given <see cref="MenuItemType"/></returns>
        /// <exception cref="InvalidOperationException">Thrown when <see cref="MenuItemType"/> is <see cref="MenuItemType.Undefined"/></exception>
        public Type GetContentType()
        {
            Type contentType;
            // Example: Packages, PackageCategory and PackageCategories all yield
            // AmPackageCategory, while Package alone yields AmPackage.
            switch (MenuItemType)
            {
                case MenuItemType.Undefined:
                    throw new InvalidOperationException(
                        $"Type info is not available on {nameof(MenuItemType.Undefined)} {nameof(MenuItemType)}.");
                case MenuItemType.Dashboard:
                case MenuItemType.Auditing:
                case MenuItemType.Plugins:
                    contentType = GetRandomTypeForDisconnectedMenuItems();
                    break;
                case MenuItemType.Collections:
                case MenuItemType.Collection:
                    contentType = typeof(AmCollection);
                    break;
                case MenuItemType.Layers:
                case MenuItemType.Layer:
                    contentType = typeof(AmLayer);
                    break;
                case MenuItemType.Package:
                    contentType = typeof(AmPackage);
                    break;
                case MenuItemType.Packages:
                case MenuItemType.PackageCategory:
                case MenuItemType.PackageCategories:
                    contentType = typeof(AmPackageCategory);
                    break;
                case MenuItemType.Media:
                    contentType = typeof(AmMediaInfo);
                    break;
                case MenuItemType.Utls:
                case MenuItemType.Utl:
                    contentType = typeof(AmUserTargetedLayer);
                    break;
                default:
                    // Reached only for enum values not listed above.
                    throw new ArgumentOutOfRangeException();
            }

            return contentType;
        }

        /// <summary>
        /// Unlike GetContentType, Undefined yields a string here instead of throwing.
        /// </summary>
        public string GetContentTypeString()
        {
            string type;
            switch (MenuItemType)
            {
                case MenuItemType.Undefined:
                    type = Undefined;
                    break;
                case MenuItemType.Dashboard:
                    type = Dashboard;
                    break;
                case MenuItemType.Collections:
                    type = Collections;
                    break;
                case MenuItemType.Collection:
                    type = Collection;
                    break;
                case MenuItemType.Layers:
                    type = Layers;
                    break;
                case MenuItemType.Layer:
                    type = Layer;
                    break;
                case MenuItemType.Packages:
                    type = Packages;
                    break;
                case MenuItemType.Package:
                    type = Package;
                    break;
                case MenuItemType.PackageCategories:
                    type = PackageCategories;
                    break;
                case MenuItemType.PackageCategory:
                    type = PackageCategory;
                    break;
                case MenuItemType.Media:
                    type = Media;
                    break;
                case MenuItemType.Utls:
                    type = Utls;
                    break;
                case MenuItemType.Utl:
                    type = Utl;
                    break;
                case MenuItemType.Auditing:
                    type = Auditing;
                    break;
                case MenuItemType.Plugins:
                    type = Plugins;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return type;
        }

        #region Constant Fields

        /// <summary>
        /// Each constant's text equals its own name, except Utls and Utl, which use upper-case
        /// abbreviations.
        /// </summary>
        private const string Dashboard = nameof(Dashboard);
        // ReSharper disable once MemberHidesStaticFromOuterClass
        private const string Collections = nameof(Collections);
        private const string Collection = nameof(Collection);
        private const string Layers = nameof(Layers);
        private const string Layer = nameof(Layer);
        private const string Packages = nameof(Packages);
        private const string Package = nameof(Package);
        private const string PackageCategory = nameof(PackageCategory);
        private const string PackageCategories = nameof(PackageCategories);
        private const string Media = nameof(Media);
        private const string Utls = "UTLs";
        private const string Utl = "UTL";
        private const string Auditing = nameof(Auditing);
        private const string Plugins = nameof(Plugins);
        private const string Undefined = nameof(Undefined);

        #endregion
    }
}
