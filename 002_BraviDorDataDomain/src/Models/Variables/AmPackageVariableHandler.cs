/*
 * Variable handler for a package, working at Scope.Package. It also keeps the container as
 * IAmCompleteVariablesContainer so it can read the global and private lists directly.
 * GetVariable(id) searches globals before privates; the two-id overload prefers an override from
 * the given origin.
 */
using BraviDor.Data.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviDor.Data.Domain.Models.Variables
{
    public class AmPackageVariableHandler : AmVariableHandler
    {
        /// <summary>
        /// Hides the base Container and refers to the same object with the wider interface.
        /// </summary>
        private IAmCompleteVariablesContainer Container { get; set; }

        public AmPackageVariableHandler(IAmCompleteVariablesContainer container) : base(container, Scope.Package)
        {
            Container = container;
        }

        public AmVariable GetVariable(Guid id)
        {
            return Container.GlobalVariables.FirstOrDefault(v => v.Id == id) ?? 
                Container.PrivateVariables.FirstOrDefault(v => v.Id == id);
        }

        /// <summary>
        /// For this package's own id with no global match, privates are returned and overrides are
        /// skipped. Otherwise an override with the same Id and OriginId wins over the origin's
        /// global, and the result is null if neither exists.
        /// </summary>
        public IAmVariable GetVariable(Guid variableId, Guid originId)
        {
            var globalVariable = GetGlobalVariable(variableId, originId);
            if (globalVariable == null && Container.Id == originId)
            {
                return Container.PrivateVariables.FirstOrDefault(v => v.Id == variableId);
            }

            var overriddenVariable = Container.OverriddenVariables.FirstOrDefault(v => v.Id == variableId && v.OriginId == originId);

            return ((IAmVariable)overriddenVariable ?? globalVariable);
        }

        public List<IAmVariable> GetPackageVariables()
        {
            List<IAmVariable> variables = new List<IAmVariable>();
            // Globals are added before privates, then the whole list is sorted by display order.
            variables.AddRange(Container.GlobalVariables);
            variables.AddRange(Container.PrivateVariables);
            return variables.OrderByDisplayOrderNumber().ToList();
        }
    }
}
