using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.Domain.Actions.Paths;

namespace BraviDor.Data.Domain.Actions.General
{
    /// <summary>
    /// Settings of the running installation.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// The central share of the current environment, as its repository reports it.
        /// </summary>
        public static string GetCentralPath()
        {
            return DataPortal.SendRequest<CentralPathRequest, PathResponse>(new CentralPathRequest()).Path;
        }
    }
}
