/*
 * Fills the Packages root with both categories and packages. Parentless categories go directly
 * under the root. Parentless packages go under the prebuilt Lost and Found node. After sorting,
 * Lost and Found is placed last.
 */
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.BusinessObjects.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviDor.Data.Domain.Menu
{
    public class PackageCategoryRootItemHandler : RootMenuItemHandler
    {
        /// <summary>
        /// Idkey for replacement package category 
        /// </summary>
        private const string PackagesNoCategoryIdKey = "PackagesNoCategory";

        protected override List<IDomainItem> GetContainedDomainItems(Type nodesContainedType)
        {
            // Only AmPackageCategory is accepted; the root's kind PackageCategories maps to
            // exactly that type.
            if (nodesContainedType != typeof(AmPackageCategory))
            {
                throw new Exception("Unsupported type.");
            }
            return ApplicationContext.Current.GetContext<IDataManagerContainer>().Current
                .Repository.GetAllDomainItems().Where(d => d.Criteria.GetContainedType() == typeof(AmPackageCategory)
                || d.Criteria.GetContainedType() == typeof(AmPackage)).ToList();
        }

        protected override void AssignParentlessMenuItem(AmMenuItem packageCategoriesNode, AmMenuItem menuItem)
        {
            // A parentless package goes into Lost and Found; if that node is absent, assignTo is
            // null and the package is left out.
            var assignTo = menuItem.ContentType.MenuItemType == MenuItemType.PackageCategory
                ? packageCategoriesNode
                : packageCategoriesNode.SubItems.FirstOrDefault(i => i.IdKey == PackagesNoCategoryIdKey);

            assignTo?.SubItems.Add(menuItem);
        }

        protected override List<AmMenuItem> OrderMenuItems(List<AmMenuItem> menuItems)
        {
            var ordered = base.OrderMenuItems(menuItems);
            // Example: sorted Alpha, Lost and Found, Zeta becomes Alpha, Zeta, Lost and Found.
            // This applies only to the root's direct children.
            var lostAndFound = ordered.FirstOrDefault(mi => mi.IdKey == PackagesNoCategoryIdKey);
            if (lostAndFound == null)
            {
                return ordered;
            }

            ordered.Remove(lostAndFound);
            ordered.Add(lostAndFound);
            return ordered;
        }
    }
}
