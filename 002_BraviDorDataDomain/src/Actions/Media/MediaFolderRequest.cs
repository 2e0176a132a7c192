/*
 * Resolves the folder for a media item and a revision path. Execute asks the current repository's
 * GetMediaFolder and keeps the answer in a private response that GetResponse returns.
 */
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Actions.Media
{
    public class MediaFolderRequest : DataPortalRequestAction<ReadMediaFolderResponse>
    {
        /// <summary>
        /// This field is null until Execute runs, so GetResponse returns null if it is called
        /// first.
        /// </summary>
        private ReadMediaFolderResponse _response;

        public AmMediaInfo Media { get; private set; }
        public string PathToRevision { get; private set; }

        public MediaFolderRequest(AmMediaInfo media, string pathToRevision)
        {
            Media = media;
            PathToRevision = pathToRevision;
        }

        public override void Execute()
        {
            _response = new ReadMediaFolderResponse
            {
                MediaFolder = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.GetMediaFolder(Media, PathToRevision)
            };
        }

        public override ReadMediaFolderResponse GetResponse()
        {
            return _response;
        }
    }

    public class ReadMediaFolderResponse
    {
        public string MediaFolder { get; set; }

        public ReadMediaFolderResponse()
        {
            // MediaFolder starts non-null, but the initializer in Execute overwrites it with the
            // repository's result.
            MediaFolder = "";
        }
    }
}
