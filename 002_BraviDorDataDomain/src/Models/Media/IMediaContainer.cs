/*
 * Supplies the media revisions held by an implementing container.
 */
using System.Collections.Generic;

namespace BraviDor.Data.Domain.Models.Media
{
    public interface IMediaContainer
    {
        IEnumerable<AmMediaRevision> GetMediaRevisions();
    }
}
