/*
 * Variable handler for a collection, using Scope.SelectedPackage as its base scope.
 * GetPackageVariables returns the container's overrides at Scope.Package, in display order.
 * GetCollectionPackagesSettingsVariables merges one package's global variables with the overrides
 * that originate from that package.
 */
using BraviDor.Data.Domain.Extensions;
using System.Collections.Generic;
using System.Linq;


namespace BraviDor.Data.Domain.Models.Variables
{
    public class AmCollectionVariableHandler : AmVariableHandler
    {
        public AmCollectionVariableHandler(IAmOverridesContainer container) : base(container, Scope.SelectedPackage)
        {
        }

        public List<IAmVariable> GetPackageVariables()
        {
            List<IAmVariable> variables = new List<IAmVariable>();
            variables.AddRange(Container.OverriddenVariables.Where(ov => ov.Scope == Scope.Package));
            return variables.OrderByDisplayOrderNumber().ToList();
        }
        
        public List<IAmVariable> GetCollectionPackagesSettingsVariables(AmVariables packageGlobalVariables, System.Guid packageId)
        {
            // Only overrides whose OriginId equals packageId can replace that package's globals.
            var overrideVariables = Container.OverriddenVariables.Where(va => va.OriginId == packageId).ToList();
            List<IAmVariable> returnVariables = new List<IAmVariable>();

            // The result follows the order of the global list. For globals [A, B] and one override
            // of B the result is [A, B-override]; overrides whose Id matches no global are left
            // out.
            foreach (var globalVariable in packageGlobalVariables)
            {
                if (overrideVariables.Any() && overrideVariables.Any(ov => ov.Id == globalVariable.Id))
                {
                    // A global variable has been overriden, so add that one instead of the global variable.
                    returnVariables.AddRange(overrideVariables.Where(variable => variable.Id == globalVariable.Id));
                    continue;
                }

                returnVariables.Add(globalVariable);
            }

            return returnVariables;
        }
    }
}
