using System;

namespace BraviDor.Data
{
    /// <summary>
    /// One numbered revision of a media item.
    /// </summary>
    [Serializable]
    public class MediaRevision
    {
        public Guid MediaId { get; set; }

        public int Revision { get; set; }

        public MediaRevision(Guid mediaId, int revision)
        {
            MediaId = mediaId;
            Revision = revision;
        }
    }
}
