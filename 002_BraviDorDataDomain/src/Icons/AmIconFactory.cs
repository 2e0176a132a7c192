/*
 * Gives domain items a default icon when they lack one. ProcessDomainItem keeps any existing
 * non-empty icon. Otherwise it takes the contained type from the item's criteria and stores
 * whatever image GetDefaultAmIcon picks from the embedded resources for that exact type.
 */
using System;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;


namespace BraviDor.Data.Domain.Icons
{
    internal static class AmIconFactory
    {
        internal static IAmIcon GetDefaultAmIcon(Type containerType)
        {
            // The icon stays null for types not listed below. It also stays null when loading an
            // image throws, since that exception is swallowed.
            IAmIcon amIcon = null;
            try
            {
                // This is an exact type comparison, so a subclass of a listed type gets no icon.
                if (containerType == typeof(AmLayer))
                {
                    amIcon = AmIcon.FromImage(Properties.Resources.Layer_Icon_Default);
                }
                else if (containerType == typeof(AmUserTargetedLayer))
                {
                    amIcon = AmIcon.FromImage(Properties.Resources.Ut_Layer_Icon_Default);
                }
                else if (containerType == typeof(AmPackage))
                {
                    amIcon = AmIcon.FromImage(Properties.Resources.Package_Icon_Default_16x16);
                }
                else if (containerType == typeof(AmPackageCategory))
                {
                    amIcon = AmIcon.FromImage(Properties.Resources.Package_Category_Small_Default);
                }
                else if (containerType == typeof(AmDtapChain))
                {
                    amIcon = AmIcon.FromImage(Properties.Resources.Dtap_Chain);
                }
            }
            catch (Exception)
            {
            }
            return amIcon;
        }

        internal static void ProcessDomainItem(IDomainItem domainItem)
        {
            // BusinessItem must implement IAmIconContainer, or this cast throws
            // InvalidCastException.
            var domainItemContainer = (IAmIconContainer)domainItem.BusinessItem;
            // An existing non-empty icon is kept.
            if (domainItemContainer.Icon != null && !domainItemContainer.Icon.IsEmpty)
                return;

            var containerType = domainItem.Criteria.GetContainedType();
            domainItemContainer.Icon = GetDefaultAmIcon(containerType);
        }
    }
}
