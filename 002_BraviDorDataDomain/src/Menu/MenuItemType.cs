/*
 * Lists the menu item kinds with fixed numeric values. Undefined is 0, so it is the value an unset
 * field of this type holds.
 */
namespace BraviDor.Data.Domain.Menu
{
    public enum MenuItemType
    {
        Undefined = 0,
        Dashboard = 1,
        Collections = 2,
        Collection = 3,
        Layers = 4,
        Layer = 5,
        Packages = 6,
        Package = 7,
        PackageCategory = 8,
        PackageCategories = 9,
        Media = 10,
        Utls = 11,
        Utl = 12,
        Auditing = 13,
        Plugins = 14
    }
}
