/*
 * Checks that the central path returned by Registry exists as a directory, and throws
 * CentralShareInaccessibleException naming that path when it does not.
 */
using System.IO;
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.Domain.Exceptions;

namespace BraviDor.Data.Domain.Actions.General
{
    public class TestCentralSharePathAction : DataPortalAction
    {
        public override void Execute()
        {
            var centralPath = Registry.GetCentralPath();

            if (!Directory.Exists(centralPath))
            {
                throw new CentralShareInaccessibleException(string.Format("Could not access {0}.", centralPath));
            }
        }
    }
}
