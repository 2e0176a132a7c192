using BraviDor.Data.BusinessObjects.Cache;
using System;
using System.Collections.Generic;

namespace BraviDor.Data.Domain.Menu
{
    /// <summary>
    /// <see cref="AmMediaInfo"/> is not directly connected to the catalog, so this is an override to not reload the whole 
    /// menu when an event for Media is raised
    /// </summary>
    public class MediaRootItemHandler : RootMenuItemHandler
    {
        /// <summary>
        /// Returning an empty list makes PopulateRootNode return early, so the Media root gets no
        /// sub-items and the repository is not queried.
        /// </summary>
        protected override List<IDomainItem> GetContainedDomainItems(Type nodesContainedType)
        {
            return new List<IDomainItem>();
        }
    }
}
