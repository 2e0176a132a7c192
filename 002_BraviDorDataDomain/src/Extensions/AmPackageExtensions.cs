/*
 * Provides package-level plugin checks. One tells whether a plugin is enabled, counting a missing
 * variable as enabled. The other tells whether the plugin exposes variables to show for the
 * package.
 */
using System;
using System.Linq;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Extensions
{
    public static class AmPackageExtensions
    {
        public static bool IsPluginEnabled(this AmPackage package, Guid pluginId)
        {
            var enabledVariable = package.VariableHandler.GetVariable(new Guid("00000000-0000-0000-0000-000000000002"), pluginId);
            return enabledVariable == null || (bool)enabledVariable.Value;
        }

        public static bool HasVisibleVariables(this AmPackage package, Guid pluginId)
        {
            var plugin = AmPlugin.GetPlugin(pluginId, package.EnvironmentInfo.Id);
            // A true boolean ActionsEnabled private variable makes the answer true. Otherwise the
            // answer is true only if some uncategorised global variable may be overridden at
            // Package scope.
            if (!plugin.PrivateVariables.Any(@var => @var.Name == "ActionsEnabled"
                                                    && @var.Type == typeof (bool)
                                                    && (bool)@var.Value))
            {
                return plugin.GlobalVariables.Where(@var => @var.ConfigurationCategory == null)
                    .Any(@var => @var.OverrideRules.Contains(Scope.Package));
            }
            return true;
        }
    }
}
