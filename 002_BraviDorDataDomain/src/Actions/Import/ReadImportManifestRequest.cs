/*
 * Reads an import manifest. Execute passes the given AmImportInfo to the current repository's
 * ReadImportManifest and wraps the returned ImportInfo in a ReadImportManifestResponse, which
 * GetResponse returns.
 */
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Import;
using BraviDor.Data.Types.Import;

namespace BraviDor.Data.Domain.Actions.Import
{
    public class ReadImportManifestRequest : DataPortalRequestAction<ReadImportManifestResponse>
    {
        public AmImportInfo ImportInfo { get; private set; }

        public ReadImportManifestRequest(AmImportInfo importInfo)
        {
            ImportInfo = importInfo;
        }

        public override void Execute()
        {
            ImportInfo importInfo = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .Current.Repository.ReadImportManifest(ImportInfo);
            // GetResponse returns whatever Response holds, so call Execute first to get this
            // result.
            Response = new ReadImportManifestResponse {ImportInfo = importInfo};
        }

        public override ReadImportManifestResponse GetResponse()
        {
            return Response;
        }
    }

    public class ReadImportManifestResponse
    {
        public ImportInfo ImportInfo { get; set; }
    }
}
