/*
 * Fetches the central path from the current repository during Execute and returns it as
 * PathResponse.Path through GetResponse. Before Execute runs, GetResponse returns null.
 */
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Actions.Paths
{
    public class CentralPathRequest : DataPortalRequestAction<PathResponse>
    {
        private PathResponse _response;

        public override void Execute()
        {
            // A new response is built on each Execute, so repeated calls reflect the repository's
            // current value.
            _response = new PathResponse
            {
                Path = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.GetCentralPath()
            };
        }

        public override PathResponse GetResponse()
        {
            return _response;
        }
    }

    public class PathResponse
    {
        public string Path { get; set; }
    }
}
