/*
 * Turns domain items of one contained type into menu items, links each to its parent menu item or
 * to the root, then sorts the root's direct children. Subclasses change where items come from,
 * where parentless items go and how children are ordered. Deeper levels keep repository order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Menu
{
    public class RootMenuItemHandler
    {
        public void PopulateRootNode(Type nodesContainedType, AmMenuItem rootNode)
        {
            var domainItems = GetContainedDomainItems(nodesContainedType);
            // With no items, the root's existing children, such as Lost and Found, are left
            // unsorted and untouched.
            if (!domainItems.Any())
            {
                return;
            }

            // Menu items are created for every domain item before mapping, so a parent can be
            // found whatever its position in the list.
            var menuItems = domainItems.Select(domainItem => new AmMenuItem(domainItem)).ToList();
            MapSubItems(domainItems, menuItems, rootNode);
            // Only the root's direct children are sorted; nested SubItems keep insertion order.
            rootNode.SubItems = OrderMenuItems(rootNode.SubItems);
        }

        protected virtual List<AmMenuItem> OrderMenuItems(List<AmMenuItem> menuItems)
        {
            // Sorted by DisplayName, which falls back to Name when no display name is set.
            return menuItems.OrderBy(mi => mi.DisplayName).ToList();
        }

        protected virtual List<IDomainItem> GetContainedDomainItems(Type nodesContainedType)
        {
            var dataManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().Current;
            return dataManager.Repository.GetAllDomainItems().Where(d => d.Criteria.GetContainedType() == nodesContainedType).ToList();
        }

        protected virtual void AssignParentlessMenuItem(AmMenuItem rootMenuItem, AmMenuItem menuItem)
        {
            rootMenuItem.SubItems.Add(menuItem);
        }

        /// <summary>
        /// Maps the domain items to  the menu items
        /// </summary>
        private void MapSubItems(List<IDomainItem> domainItems, List<AmMenuItem> menuItems, AmMenuItem rootMenuItem)
        {
            foreach (var menuItem in menuItems)
            {
                // IdKey came from BusinessItem.Id in the AmMenuItem constructor, so it parses back
                // to the same Guid.
                var domainItem = domainItems.FirstOrDefault(d => d.BusinessItem.Id == Guid.Parse(menuItem.IdKey));
                if (domainItem == null)
                {
                    continue;
                }

                var domainItemsParent = domainItem.Parent;

                if (domainItemsParent == null)
                {
                    AssignParentlessMenuItem(rootMenuItem, menuItem);
                }
                else
                {
                    // The displayed menu items are detached from their domainitems so there is need to look up the parent
                    var menuItemsParent = menuItems.FirstOrDefault(m => m.IdKey == domainItemsParent.Id.ToString());
                    // If the parent is not among this batch, e.g. a package whose parent is not a
                    // package or category item, the item is added nowhere.
                    menuItemsParent?.SubItems.Add(menuItem); 
                }
            }
        }
    }
}
