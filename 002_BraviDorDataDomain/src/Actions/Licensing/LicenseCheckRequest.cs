/*
 * Asks the current repository to check the license. Execute stores the repository's
 * LicenseCheckResponse, with its validity flag and error message, directly as Response.
 */
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Actions.Licensing
{
    public class LicenseCheckRequest : DataPortalRequestAction<LicenseCheckResponse>
    {
        public override void Execute()
        {
            Response = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .Current.Repository.CheckLicense();
        }
    }

    public class LicenseCheckResponse
    {
        public bool LicenseIsValid { get; set; }
        public string LicenseErrorMessage { get; set; }
    }
}
