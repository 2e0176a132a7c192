using System;
using System.Collections.Generic;
using System.Linq;
using AM.Data.WellKnown.Interfaces;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Extensions
{
    public static class AmPluginExtensions
    {
        /// <summary>
        /// Creates a AmVariable with the given WellKnownObject - plugin must be initialized
        /// </summary>
        public static AmVariable NewPluginVariable(this AmPlugin plugin, Guid environmentId, IWellKnownVariable variable, Type type, IEnumerable<Scope> overrideScopes)
        {
            var newVar = AmVariable.NewAmVariable(environmentId);
            
            newVar.Id = variable.Id;
            newVar.Name = variable.Name;
            newVar.FriendlyName = variable.FriendlyName;
            // OriginId ties the variable to the plugin that owns it, and VariableScope marks it as
            // plugin-level.
            newVar.OriginId = plugin.Id;
            newVar.VariableScope = VariableScope.Plugin;
            newVar.OverrideRules.AddRange(overrideScopes);
            newVar.Type = type;
            
            return newVar;
        }

        /// <summary>
        /// Sets the value of a variable with the given WellKnownObject - plugin must be initialized
        /// </summary>
        public static void SetPluginVariableValue(this AmPlugin plugin, Guid environmentId, IWellKnownVariable variable, Type type, object value, IEnumerable<Scope> overrideScopes, bool doNotSave = false)
        {
            // Reuses an existing global variable with the same id, so calling this twice updates
            // one variable instead of adding a duplicate.
            var pluginVariable = plugin.GlobalVariables.GetItem(variable.Id);
            if (pluginVariable == null)
            {
                // The type and override scopes are used only when the variable is created; an
                // existing variable keeps its own.
                pluginVariable = plugin.NewPluginVariable(environmentId, variable, type, overrideScopes);
                plugin.GlobalVariables.Add(pluginVariable);
            }
            pluginVariable.Value = value;

            // Pass doNotSave to batch several changes and save the plugin once afterwards.
            if(doNotSave == false)
                plugin.Save();
        }

        /// <summary>
        /// Sets the value of a variable with the given WellKnownObject.
        /// will give the variable the default visibility of override ruleset scope
        /// </summary>
        public static void SetPluginVariableValue(this AmPlugin plugin, Guid environmentId, IWellKnownVariable variable, Type type, object value, bool doNotSave = false)
        {
            plugin.SetPluginVariableValue(environmentId, variable, type, value, new[] {Scope.Environment}, doNotSave);
        }

        /// <summary>
        /// Creates a AmVariable with the given default value & wellKnownObject if no
        /// variable exists yet with the given Id
        /// </summary>
        public static void SetPluginVariableDefaultValue(this AmPlugin plugin, Guid environmentId, IWellKnownVariable wellKnownVariable, Type type, object value)
        {
            // Never overwrites a value that already exists, so repeated start-up calls keep what
            // the user set.
            var amVariable = plugin.GlobalVariables.FirstOrDefault(v => v.Id == wellKnownVariable.Id);
            if (amVariable == null)
            {
                // This overload saves the plugin straight away.
                plugin.SetPluginVariableValue(environmentId, wellKnownVariable, type, value);
            }
        }
    }
}
