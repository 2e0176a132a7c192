using System;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.Domain.Actions.Media;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.Domain.Models.Media;

/// <summary>
///     Domain class for Media Revision.
/// </summary>
[Serializable]
public class AmMediaRevision : DependableObject<AmMediaRevision>
{
    private RevisionContents _revisionContents;

    /// <summary>
    ///     Private constructor.
    /// </summary>
    private AmMediaRevision()
    {
        _revisionContents = null;

        // Revision does not have an id. Its id is a combination of its version number and the media info id.
        Id = Guid.Empty;
    }

    /// <summary>
    ///     Constructor for when created in domain.
    /// </summary>
    internal AmMediaRevision(IParent mediaInfo) : this()
    {
        // The parent is set first so that GetMediaInfo and GetRevisionFolder can use it.
        SetParent(mediaInfo);
    }

    /// <summary>
    ///     The version of the media. It's a positive integer.
    /// </summary>
    [MappedTo("Revision")]
    public int RevisionNo { get; internal set; }

    /// <summary>
    ///     The guid of the associated media info.
    /// </summary>
    public Guid MediaId { get; internal set; }

    /// <summary>
    ///     The media revision contents.
    /// </summary>
    public RevisionContents RevisionContents
    {
        get => _revisionContents;
        set
        {
            // Only a null field accepts a value. After a non-null assignment any further set
            // throws, while assigning null leaves it open.
            if (_revisionContents == null)
            {
                _revisionContents = value;
            }
            else
            {
                throw new InvalidOperationException(
                    "Repeatedly setting Revision contents is not supported, consider creating a new revision instead.");
            }
        }
    }

    /// <summary>
    ///     Returns the media info
    /// </summary>
    public AmMediaInfo GetMediaInfo()
    {
        // Returns null when the parent is not an AmMediaInfo.
        return Parent as AmMediaInfo;
    }

    /// <summary>
    ///     Commit changes to the collection that contains the change
    /// </summary>
    public void Save()
    {
        // With an AmMediaInfo parent this throws NotSupportedException.
        Parent.ApplyEditChild(this);
    }

    /// <summary>
    ///     Remove current revision from parent collection
    /// </summary>
    public void Delete()
    {
        // With an AmMediaInfo parent this only queues the revision in DeletedRevisions; it stays
        // in Revisions.
        Parent.RemoveChild(this);
    }

    /// <summary>
    ///     Method for getting the revision folder.
    /// </summary>
    public string GetRevisionFolder()
    {
        // Without a parent there is no media id to ask for, so an empty path is returned without a
        // request.
        if (Parent == null) return string.Empty;

        // The parent's id plus RevisionNo identify the revision, since the revision's own Id stays
        // Guid.Empty.
        var responsePackage =
            DataPortal.SendRequest<RevisionFolderRequest, RevisionFolderResponse>(
                new RevisionFolderRequest(Parent.Id, RevisionNo));
        return responsePackage.RevisionFolder;
    }
}
