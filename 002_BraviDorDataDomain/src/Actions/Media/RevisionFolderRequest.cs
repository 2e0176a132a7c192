/*
 * Looks up the folder of one media revision. Execute passes MediaId and RevisionNo to the current
 * repository's GetRevisionFolder and wraps the path in a RevisionFolderResponse, which GetResponse
 * returns.
 */
using System;
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Actions.Media
{
    public class RevisionFolderRequest : DataPortalRequestAction<RevisionFolderResponse>
    {
        /// <summary>
        /// This field is null until Execute has run.
        /// </summary>
        private RevisionFolderResponse _response;

        public Guid MediaId { get; private set; }
        public int RevisionNo { get; private set; }

        public RevisionFolderRequest(Guid mediaId, int revisionNo)
        {
            MediaId = mediaId;
            RevisionNo = revisionNo;
        }

        public override void Execute()
        {
            // The repository is resolved from ApplicationContext at execution time, not when the
            // request is built.
            var path = ApplicationContext.Current.GetContext<IDataManagerContainer>().Current.Repository.GetRevisionFolder(MediaId, RevisionNo);
            _response = new RevisionFolderResponse(path);
        }

        public override RevisionFolderResponse GetResponse()
        {
            return _response;
        }
    }

    public class RevisionFolderResponse
    {
        public string RevisionFolder { get; set; }

        public RevisionFolderResponse(string revisionFolder)
        {
            RevisionFolder = revisionFolder;
        }
    }
}
