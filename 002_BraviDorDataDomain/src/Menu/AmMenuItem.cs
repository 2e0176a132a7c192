/*
 * Builds menu tree nodes, either by hand or from a domain item, with an optional display name that
 * falls back to Name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cache;

namespace BraviDor.Data.Domain.Menu
{
    public class AmMenuItem : IDisposable
    {
        private string _displayName;

        public AmMenuItem()
        {
            SubItems = new List<AmMenuItem>();
        }

        public AmMenuItem(IDomainItem domainItem) : this()
        {
            // The business item's Guid is stored as text; RootMenuItemHandler parses it back to
            // match menu items to domain items and parents.
            IdKey = domainItem.BusinessItem.Id.ToString();
            // Throws InvalidOperationException when the contained type is not one of the six types
            // ContentType supports.
            ContentType = new ContentType(domainItem.Criteria.GetContainedType());
            Name = domainItem.BusinessItem.Name;
            _displayName = domainItem.BusinessItem.Name;
            Tag = domainItem.BusinessItem;
            if (domainItem.BusinessItem.Icon != null)
            {
                Image = domainItem.BusinessItem.Icon.Image;
            }
        }

        public Image Image { get; set; }

        public string IdKey { get; set; }

        public string Name { get; set; }

        public string DisplayName
        {
            // Null or empty _displayName falls back to Name, so items built with only Name still
            // sort and display.
            get => !string.IsNullOrEmpty(_displayName) ? _displayName : Name;
            set => _displayName = value;
        }

        public ContentType ContentType { get; set; }

        public IBusinessPlaceholderItem Tag { get; set; }

        public List<AmMenuItem> SubItems { get; set; }

        /// <summary>
        /// Only clears references; child items are not disposed.
        /// </summary>
        public void Dispose()
        {
            Tag = null;
            SubItems.Clear();
        }

        public override string ToString()
        {
            return $"{ContentType}-{Name}";
        }
    }
}
