/*
 * Exercises variable lookup and ordering through the variable handlers of packages and
 * collections, the moving of variables between global and private lists, and the plugin variable
 * extensions. Each test builds plugins, packages or collections in the test environment from three
 * helpers: Plugin registers a plugin holding global variables, Variable creates a variable, and
 * Override attaches an override to a container. The assertions then fix which variables or
 * overrides each query returns, in what order, and when plugin enablement and visibility change.
 */
using System;
using System.Linq;
using AM.Data.WellKnown;
using BraviDor.Data.Domain.Extensions;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 15: variable handlers, plugin variables, globality and the plugin extensions.</summary>
    public class VariableTests : DomainTest
    {
        [Fact]
        public void PackageHandler_FindsGlobalPrivateAndOverriddenVariablesInDisplayOrder()
        {
            var pluginVariable = Variable("Port", 80, 0, Scope.Package);
            var plugin = Plugin(pluginVariable);
            var package = AmPackage.NewPackage(EnvironmentId);
            var global = Variable("b", "1", 2);
            var lateGlobal = Variable("a", "2", 2);
            var privateVariable = Variable("p", "3");
            var first = Variable("z", "4", 1);
            package.GlobalVariables.Add(global);
            package.GlobalVariables.Add(lateGlobal);
            package.PrivateVariables.Add(privateVariable);
            package.PrivateVariables.Add(first);
            // The shadow is a private variable that reuses the global's id, so two entries share
            // one id.
            var shadow = Variable("b", "5");
            shadow.Id = global.Id;
            package.PrivateVariables.Add(shadow);
            // This override on the package replaces the plugin variable in the plugin-scoped
            // lookup below.
            var overridden = Override(package, pluginVariable, Scope.Package, 81);
            package.Save();
            var handler = package.VariableHandler;

            // With a global and a private variable sharing an id, the lookup returns the global
            // one.
            Assert.Same(global, handler.GetVariable(global.Id));
            Assert.Same(global, handler.GetVariable(global.Id, package.Id));
            Assert.Same(privateVariable, handler.GetVariable(privateVariable.Id, package.Id));
            // Looking up the plugin variable's id under the plugin's id yields the package's
            // override, not the plugin's own variable.
            Assert.Same(overridden, handler.GetVariable(pluginVariable.Id, plugin.Id));
            // The expected order puts display order 1 first, then the two order-2 globals by name
            // ("a" before "b"), then the order-0 variables by name. The plugin variable is absent,
            // and the global and its shadow both appear.
            Assert.Equal(new IAmVariable[] { first, lateGlobal, global, shadow, privateVariable }, handler.GetPackageVariables());
        }

        [Fact]
        public void GetPluginVariables_GivesOverridableVariablesNotYetOverriddenThenTheOverrides()
        {
            var open = Variable("a", 1, 0, Scope.Package);
            var overriddenAtPackage = Variable("b", 2, 0, Scope.Package, Scope.SelectedPackage);
            var environmentOnly = Variable("c", 3, 0, Scope.Environment);
            var forCollections = Variable("d", 4, 0, Scope.SelectedPackage);
            var plugin = Plugin(open, overriddenAtPackage, environmentOnly, forCollections);
            var otherOpen = Variable("e", 5, 0, Scope.Package);
            // A second plugin's variable shows up in the unfiltered list but not when filtering by
            // the first plugin's id.
            Plugin(otherOpen);
            var package = AmPackage.NewPackage(EnvironmentId);
            var packageOverride = Override(package, overriddenAtPackage, Scope.Package, 20);
            Override(package, forCollections, Scope.SelectedPackage, 40);
            var collection = AmCollection.NewCollection(EnvironmentId);
            var collectionOverride = Override(collection, overriddenAtPackage, Scope.SelectedPackage, 30);

            // Excluded for the package are the variable allowing only Environment overrides and
            // the one allowing only SelectedPackage, even though the package holds a
            // SelectedPackage override of the latter.
            Assert.Equal(new IAmVariable[] { open, packageOverride, otherOpen }, package.VariableHandler.GetPluginVariables());
            Assert.Equal(new IAmVariable[] { open, packageOverride }, package.VariableHandler.GetPluginVariables(plugin.Id));
            // For the collection, the SelectedPackage override replaces the variable it overrides,
            // the untouched SelectedPackage variable appears itself, and Package-only variables
            // are dropped.
            Assert.Equal(new IAmVariable[] { collectionOverride, forCollections }, collection.VariableHandler.GetPluginVariables(plugin.Id));
        }

        [Fact]
        public void CollectionHandler_GivesPackageOverridesAndPackageSettings()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            var language = Variable("Language", "en", 2, Scope.Package);
            var edition = Variable("Edition", "Pro", 1, Scope.Package);
            var size = Variable("Size", "S");
            package.GlobalVariables.Add(language);
            package.GlobalVariables.Add(edition);
            package.GlobalVariables.Add(size);
            var collection = AmCollection.NewCollection(EnvironmentId);
            var languageOverride = Override(collection, language, Scope.Package, "nl");
            var editionOverride = Override(collection, edition, Scope.Package, "Home");
            // A SelectedPackage override is held by the collection but left out of both expected
            // lists.
            Override(collection, Variable("Port", 80), Scope.SelectedPackage, 81);

            // Only the Package-scope overrides are returned, ordered by their variables' display
            // orders 1 then 2.
            Assert.Equal(new IAmVariable[] { editionOverride, languageOverride }, collection.VariableHandler.GetPackageVariables());
            // Here the order follows the given globals list, each override replacing its variable,
            // and a variable without an override is returned as is.
            Assert.Equal(new IAmVariable[] { languageOverride, editionOverride, size },
                collection.VariableHandler.GetCollectionPackagesSettingsVariables(package.GlobalVariables, package.Id));
        }

        [Fact]
        public void ChangeGlobality_MovesTheVariableBetweenItsContainersLists()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            var variable = Variable("Edition", "Pro");
            package.PrivateVariables.Add(variable);

            variable.ChangeGlobality(true);
            // Calling it twice still leaves one entry in the global list and one override rule.
            variable.ChangeGlobality(true);
            Assert.Same(variable, Assert.Single(package.GlobalVariables));
            Assert.Empty(package.PrivateVariables);
            Assert.True(variable.IsGlobal);
            Assert.Equal(new[] { Scope.SelectedPackage }, variable.OverrideRules);

            variable.ChangeGlobality(false);
            Assert.Same(variable, Assert.Single(package.PrivateVariables));
            Assert.Empty(package.GlobalVariables);
            // Going back to private clears the override rules, not only the SelectedPackage one
            // added above.
            Assert.Empty(variable.OverrideRules);
        }

        [Fact]
        public void SetPluginVariableValue_CreatesTheVariableOnceThenUpdatesAndSaves()
        {
            var stored = Plugin();
            // The value is set on a clone, so the stored plugin shows only what a save writes
            // back.
            var plugin = AmPlugin.GetPlugin(stored.Id, EnvironmentId).Clone();
            var wellKnown = WellKnown.Plugins.ActiveDirectory.ServiceAccountVariable;

            plugin.SetPluginVariableValue(EnvironmentId, wellKnown, typeof(string), "corp\\a", doNotSave: true);
            var variable = Assert.Single(plugin.GlobalVariables);
            Assert.Equal((wellKnown.Id, wellKnown.Name, wellKnown.FriendlyName, stored.Id), (variable.Id, variable.Name, variable.FriendlyName, variable.OriginId));
            Assert.Equal(new[] { Scope.Environment }, variable.OverrideRules);
            // With doNotSave the new variable exists only on the clone.
            Assert.Empty(stored.GlobalVariables);

            plugin.SetPluginVariableValue(EnvironmentId, wellKnown, typeof(string), "corp\\b");
            plugin.SetPluginVariableDefaultValue(EnvironmentId, wellKnown, typeof(string), "corp\\c");
            // The later calls reuse the variable created first instead of adding another.
            Assert.Same(variable, Assert.Single(plugin.GlobalVariables));
            // The saved value is still the one set before the default-value call.
            Assert.Equal("corp\\b", Assert.Single(stored.GlobalVariables).Value);
        }

        [Fact]
        public void IsPluginEnabled_AndHasVisibleVariables()
        {
            var plugin = Plugin();
            var package = AmPackage.NewPackage(EnvironmentId);
            var collection = AmCollection.NewCollection(EnvironmentId);
            Assert.True(package.IsPluginEnabled(plugin.Id));
            Assert.True(collection.IsPluginEnabled(plugin.Id));
            // A plugin with no variables counts as enabled everywhere but has no visible
            // variables.
            Assert.False(package.HasVisibleVariables(plugin.Id));

            var collectionSwitch = Variable("Enabled", false, 0, Scope.SelectedPackage);
            collectionSwitch.Id = new Guid("00000000-0000-0000-0000-000000000001");
            var packageSwitch = Variable("PackageEnabled", false, 0, Scope.Package);
            packageSwitch.Id = new Guid("00000000-0000-0000-0000-000000000002");
            plugin.GlobalVariables.Add(collectionSwitch);
            Assert.False(collection.IsPluginEnabled(plugin.Id));
            // The collection-scoped switch disables the plugin for the collection without making
            // anything visible to the package.
            Assert.False(package.HasVisibleVariables(plugin.Id));

            plugin.GlobalVariables.Add(packageSwitch);
            Assert.False(package.IsPluginEnabled(plugin.Id));
            Assert.True(package.HasVisibleVariables(plugin.Id));

            packageSwitch.ConfigurationCategory = new AmConfigurationCategory();
            // Giving the only visible variable a configuration category hides it from the
            // visibility check.
            Assert.False(package.HasVisibleVariables(plugin.Id));
            plugin.PrivateVariables.Add(Variable("ActionsEnabled", true));
            // A private plugin variable is enough to make the plugin's variables visible again.
            Assert.True(package.HasVisibleVariables(plugin.Id));
        }

        private AmPlugin Plugin(params AmVariable[] globalVariables)
        {
            var plugin = AmPlugin.NewAmPlugin();
            foreach (var variable in globalVariables)
            {
                plugin.GlobalVariables.Add(variable);
            }

            // Registering in the repository is what lets AmPlugin.GetPlugin and the handlers find
            // the plugin by id.
            Repository.AddPlugin(plugin);
            return plugin;
        }

        private AmVariable Variable(string name, object value, int displayOrder = 0, params Scope[] overrideRules)
        {
            var variable = AmVariable.NewAmVariable(EnvironmentId);
            variable.Name = name;
            variable.FriendlyName = name;
            // The type comes from the runtime type of the value, so a null value would throw here.
            variable.Type = value.GetType();
            variable.Value = value;
            variable.DisplayOrderNumber = displayOrder;
            // Override rules default to none, so a variable built without rules is not
            // overridable.
            variable.OverrideRules.AddRange(overrideRules);
            return variable;
        }

        private static AmOverriddenVariable Override(IAmOverridesContainer container, AmVariable variable, Scope scope, object value)
        {
            var overridden = AmOverriddenVariable.OverrideVariable(variable);
            overridden.Scope = scope;
            overridden.Value = value;
            // The override is only added to the container's list; nothing here saves it.
            container.OverriddenVariables.Add(overridden);
            return overridden;
        }
    }
}
