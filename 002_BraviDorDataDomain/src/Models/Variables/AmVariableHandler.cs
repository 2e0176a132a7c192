/*
 * Base for variable handlers that resolve variables for an overrides container at one Scope. The
 * environment id comes from the container and selects the repository through ApplicationContext's
 * IDataManagerContainer. Plugin variable lists combine plugin globals that allow this scope and
 * are not overridden with the container's overrides, sorted by display order. Lookups by origin id
 * first check whether the id is a plugin and otherwise load it as a package.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Extensions;
using BraviDor.Data.Domain.Persistence;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BraviDor.Data.Domain.Models.Variables
{
    [Serializable]
    public abstract class AmVariableHandler
    {
        protected IAmOverridesContainer Container { get; private set; }

        protected Scope Scope { get; private set; }

        protected AmVariableHandler(IAmOverridesContainer container, Scope scope)
        {
            // A null container fails here, so later methods can use Container without checks.
            Container = container ?? throw new ArgumentNullException(nameof(container));
            this.Scope = scope;
        }

        public List<IAmVariable> GetPluginVariables()
        {
            List<IAmVariable> variables = new List<IAmVariable>();

            // All Plugins variables
            var plugins = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(GetEnvironmentId()).Repository.GetPlugins();
            // An override hides a plugin variable only when both Id and OriginId match; an
            // override with the same Id but another origin leaves the plugin variable in the list.
            foreach (var plugin in plugins)
            {
                variables.AddRange(
                    plugin.GlobalVariables
                        .Where(
                            v => v.OverrideRules.Contains(Scope) &&
                            (!Container.OverriddenVariables.Any(
                                ov => ov.Id == v.Id && ov.OriginId == v.OriginId))));
            }

            // Override variables
            variables.AddRange(Container.OverriddenVariables.Where(ov => ov.Scope == Scope));

            return variables.OrderByDisplayOrderNumber().ToList();
        }

        public List<IAmVariable> GetPluginVariables(Guid pluginId)
        {
            // Overrides are restricted to this plugin, while the exclusion test checks against
            // every override.
            var plugin = AmPlugin.GetPlugin(pluginId, GetEnvironmentInfo().Id);

            List<IAmVariable> variables = new List<IAmVariable>();
            variables.AddRange(
                plugin.GlobalVariables
                    .Where(
                        v => v.OverrideRules.Contains(Scope) &&
                        (!Container.OverriddenVariables.Any(ov => ov.Id == v.Id && ov.OriginId == v.OriginId))));

            // Override variables
            variables.AddRange(Container.OverriddenVariables.Where(ov => ov.OriginId == pluginId && ov.Scope == Scope));

            return variables.OrderByDisplayOrderNumber().ToList();
        }

        public AmVariable GetGlobalVariable(Guid variableId, Guid originId)
        {
            return GetVariablesContainer(originId).GlobalVariables.FirstOrDefault(v => v.Id == variableId);
        }

        /// <summary>
        /// A global match is returned first; null if the id is in neither list.
        /// </summary>
        public AmVariable GetGlobalOrPrivateVariable(Guid variableId, Guid originId)
        {
            var container = GetVariablesContainer(originId);
            var variable = container.GlobalVariables.FirstOrDefault(v => v.Id == variableId);
            if (variable == null)
            {
                variable = container.PrivateVariables.FirstOrDefault(v => v.Id == variableId);
            }

            return variable;
        }

        private IAmVariablesContainer GetVariablesContainer(Guid id)
        {
            IAmVariablesContainer container;
            // Every id that matches no plugin in the repository goes to AmPackage.GetPackage.
            if (ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(GetEnvironmentId()).Repository.GetPlugins().Any(item => item.Id == id))
            {
                container = AmPlugin.GetPlugin(id, GetEnvironmentInfo().Id);
            }
            else
            {
                container = AmPackage.GetPackage(id, GetEnvironmentId());
            }

            return container;
        }

        private Guid GetEnvironmentId()
        {
            return Container.EnvironmentInfo.Id;
        }

        private IIdObject GetEnvironmentInfo()
        {
            return new IdObject(GetEnvironmentId());
        }

        /// <summary>
        /// Returns default(T) for null or for a failed cast. The cast only unboxes or converts a
        /// reference, without numeric conversion, so a boxed int read as long gives 0.
        /// </summary>
        public static T CastVariableValue<T>(object rawValue)
        {
            var value = default(T);

            if (rawValue is not null)
            {
                try
                {
                    value = (T)rawValue;
                }
                catch (Exception) { }
            }

            return value;
        }
    }
}
