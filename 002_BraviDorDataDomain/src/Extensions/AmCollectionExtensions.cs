/*
 * Reports whether a plugin is enabled for a collection by finding its plugin variable with a fixed
 * id. A missing variable counts as enabled; otherwise the variable's value must be a bool.
 */
using System;
using System.Linq;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Extensions
{
    public static class AmCollectionExtensions
    {
        public static bool IsPluginEnabled(this AmCollection collection, Guid pluginId)
        {
            var enabledVariable = (from v in collection.VariableHandler.GetPluginVariables(pluginId) where v.Id == new Guid("00000000-0000-0000-0000-000000000001") select v).FirstOrDefault();
            return enabledVariable == null || (bool)enabledVariable.Value;
        }
    }
}
