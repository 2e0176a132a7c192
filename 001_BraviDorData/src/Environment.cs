/*
 * Holds an environment's object graph (packages, plugins, collections, computers, layers,
 * variables and more) and answers lookups over it, mainly which variable value applies at a given
 * scope. Global variables sit in Variables, keyed by Id together with ParentId, the owning
 * component. Components also carry private variables, and packages, computers and collections
 * carry overrides. The scoped GetVariable walks from the global definition to the nearest
 * override, while GetVariables builds a whole ordered list layer by layer and swaps entries in
 * place as overrides are met. Imported files and folders are found on disk beneath Path, and a
 * static helper expands environment variable placeholders.
 */
using AM.Data.WellKnown;
using BraviDor.Data.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BraviDor.Data
{
    [Serializable]
    public class Environment : BraviDor.Data.Types.IAMObject
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Filter Filter { get; set; }
        public int OrderNumber { get; set; }
        public string Description { get; set; }
        public List<Collection> Collections { get; internal set; }
        /// <summary>
        /// Root folder that the imported file and folder paths are combined with; it can only be
        /// set inside this assembly.
        /// </summary>
        public string Path { get; internal set; }
        public List<Computer> Computers { get; internal set; }
        public List<Package> Packages { get; internal set; }
        public List<Layer> Layers { get; internal set; }
        public List<UserTargetedLayer> UserTargetedLayers { get; internal set; }
        public List<Variable> Variables { get; internal set; }
        public List<Plugin> Plugins { get; internal set; }
        public List<Filter> Filters { get; internal set; }
        public List<PackageCategory> PackageCategories { get; internal set; }
        public List<ConfigurationCategory> ConfigurationCategories { get; internal set; }
        public List<ActionItemTemplate> ActionItemTemplates { get; internal set; }
        public List<Event> Events { get; internal set; }
        public List<EventMap> EventMap { get; internal set; }
        public Credentials ServiceAccount { get; set; }
        public Version Version { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public EnvironmentType Type { get; set; }
        public bool IsReportingEnabled { get; set; }

        /// <summary>
        /// Every list starts empty rather than null, so the lookups below can enumerate them at
        /// once. Version is taken from the assembly running this code, and a new instance is Legacy
        /// until told otherwise.
        /// </summary>
        public Environment()
        {
            Id = Guid.NewGuid();
            ConfigurationCategories = new List<ConfigurationCategory>();
            ActionItemTemplates = new List<ActionItemTemplate>();
            Collections = new List<Collection>();
            Computers = new List<Computer>();
            PackageCategories = new List<PackageCategory>();
            Packages = new List<Package>();
            Layers = new List<Layer>();
            UserTargetedLayers = new List<UserTargetedLayer>();
            Variables = new List<Variable>();
            Plugins = new List<Plugin>();
            Filters = new List<Filter>();
            Events = new List<Event>();
            EventMap = new List<EventMap>();
            Type = EnvironmentType.Legacy;
            Version = Assembly.GetExecutingAssembly().GetName().Version;
            ServiceAccount = new Credentials();
        }

        /// <summary>
        /// Falls back to object.ToString, the full type name, when Name is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                return Name;
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Matches on both Id and ParentId, because the same variable Id may exist under different
        /// components; returns null when nothing matches.
        /// </summary>
        public Variable GetGlobalVariable(Guid variableId, Guid parentId)
        {
            if (Variables == null)
            {
                return null;
            }
            return Variables.FirstOrDefault(v => v.Id == variableId && v.ParentId == parentId);
        }

        /// <summary>
        /// Looks in the global list first and only then in the private variables of the component
        /// whose Id is parentId (plugins are searched before packages); returns null if neither has
        /// it.
        /// </summary>
        public Variable GetVariable(Guid variableId, Guid parentId)
        {
            if (Variables == null)
            {
                return null;
            }

            var result = Variables.FirstOrDefault(v => v.Id == variableId && v.ParentId == parentId);
            if (result != null)
            {
                return result;
            }

            var component = GetComponent(parentId);
            if (component == null)
            {
                return null;
            }

            return component.PrivateVariables.FirstOrDefault(v => v.Id == variableId);
        }

        /// <summary>
        /// Resolves a variable as seen from one scope element. The global definition is found
        /// first. For a Package or Plugin scope whose element is the variable's own parent, the
        /// component's private variables are also tried. A global variable then gives way to the
        /// nearest override: package, computer, then the computer's collection chain, or collection
        /// chain. A non-global variable is returned only in its own component's scope and is null
        /// elsewhere. For example, a global variable seen from a computer with no override returns
        /// the collection chain's override if one exists, else the global value.
        /// </summary>
        public IVariable GetVariable(Guid variableId, Guid parentId, Scope scope, Guid scopeElementId)
        {
            // An empty element Id means there is no scope to resolve against, so nothing is
            // returned.
            if (scopeElementId == Guid.Empty)
            {
                return null;
            }

            var resultVariable = GetGlobalVariable(variableId, parentId);
            if (resultVariable == null)
            {
                // Private variables are reachable only from the component that owns them, hence
                // the parentId == scopeElementId check.
                if (scope == Scope.Package || scope == Scope.Plugin)
                {
                    if (parentId == scopeElementId)
                    {
                        Component component = scope == Scope.Package ?
                            Packages.FirstOrDefault(c => c.Id == scopeElementId) :
                            Plugins.FirstOrDefault(c => c.Id == scopeElementId);
                        if (component != null)
                        {
                            resultVariable = component.PrivateVariables.FirstOrDefault(v => v.Id == variableId);
                        }
                    }
                }
            }

            if (resultVariable == null)
            {
                return null;
            }

            if (scope == Scope.Package || scope == Scope.Plugin)
            {
                if (parentId == scopeElementId && !resultVariable.IsGlobal)
                {
                    return resultVariable;
                }
            }

            // Environment and ActionItem scopes have no override step, so a global variable
            // reaches the final return unchanged for them.
            if (resultVariable.IsGlobal)
            {
                if (scope == Scope.Package)
                {
                    var package = Packages.FirstOrDefault(p => p.Id == scopeElementId);
                    if (package == null)
                    {
                        return resultVariable;
                    }

                    var overriden = package.GetOverriddenVariable(variableId, parentId);
                    if (overriden != null)
                    {
                        return overriden;
                    }
                }
                else if (scope == Scope.Computer)
                {
                    // An unknown computer or collection Id is not an error; the unmodified global
                    // variable is returned.
                    var computer = Computers.FirstOrDefault(c => c.Id == scopeElementId);
                    if (computer == null)
                    {
                        return resultVariable;
                    }

                    var overriden = computer.GetOverriddenVariable(variableId, parentId);
                    if (overriden != null)
                    {
                        return overriden;
                    }
                    else if (computer.CollectionId != Guid.Empty)
                    {
                        var collection = Collections.FirstOrDefault(c => c.Id == computer.CollectionId);
                        if (collection == null)
                        {
                            return resultVariable;
                        }

                        overriden = GetCollectionOverriddenVariable(collection, variableId, parentId);
                        if (overriden != null)
                        {
                            return overriden;
                        }
                    }
                }
                else if (scope == Scope.Collection)
                {
                    var collection = Collections.FirstOrDefault(c => c.Id == scopeElementId);
                    if (collection == null)
                    {
                        return resultVariable;
                    }

                    var overriden = GetCollectionOverriddenVariable(collection, variableId, parentId);
                    if (overriden != null)
                    {
                        return overriden;
                    }
                }
                return resultVariable;
            }
            // Reached only for a non-global variable asked for outside its owning component's
            // scope.
            return null;
        }

        /// <summary>
        /// Walks from the given collection up its Parent chain and returns the first override
        /// found, so the override nearest the child wins; null if no ancestor overrides it.
        /// </summary>
        private IVariable GetCollectionOverriddenVariable(Collection collection, Guid variableId, Guid parentId)
        {
            var overriden = collection.GetOverriddenVariable(variableId, parentId);
            if (overriden != null)
            {
                return overriden;
            }
            else if (collection.Parent != null)
            {
                return GetCollectionOverriddenVariable(collection.Parent, variableId, parentId);
            }
            return null;
        }

        /// <summary>
        /// Finds the action item with the given Id in any action set of the component whose Id is
        /// parentId. It then looks the variable up among that item's own variables.
        /// </summary>
        public IVariable GetVariable(Guid variableId, Guid parentId, Guid actionItemId)
        {
            var selectedComponent = GetComponent(parentId);

            if (selectedComponent.ActionSets != null)
            {
                foreach (var actionSet in selectedComponent.ActionSets)
                {
                    if (actionSet.ActionItems != null)
                    {
                        foreach (var actionItem in actionSet.ActionItems)
                        {
                            // The first matching item that has a variables list ends the search,
                            // even when the variable is not in it; an item with a null list is
                            // passed over.
                            if (actionItem != null && actionItem.Id == actionItemId)
                            {
                                if (actionItem.Variables != null)
                                {
                                    return actionItem.Variables.FirstOrDefault(v => v.Id == variableId);
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the runtime type of element to its Scope and Id, then delegates to the scoped
        /// overload.
        /// </summary>
        public IVariable GetVariable(Guid variableId, Guid parentId, object element)
        {
            Scope scope;
            Guid scopeElementId;
            if (element is Package)
            {
                scope = Scope.Package;
                scopeElementId = ((Package)element).Id;
            }
            else if (element is Plugin)
            {
                scope = Scope.Plugin;
                scopeElementId = ((Plugin)element).Id;
            }
            else if (element is Collection)
            {
                scope = Scope.Collection;
                scopeElementId = ((Collection)element).Id;
            }
            else if (element is Computer)
            {
                scope = Scope.Computer;
                scopeElementId = ((Computer)element).Id;
            }
            else if (element is Environment)
            {
                scope = Scope.Environment;
                scopeElementId = ((Environment)element).Id;
            }
            else if (element is ActionItem)
            {
                scope = Scope.ActionItem;
                scopeElementId = ((ActionItem)element).Id;
            }
            else
            {
                // Any other type, null included, is rejected.
                throw new Exception("Wrong scope element is specified.");
            }

            return GetVariable(variableId, parentId, scope, scopeElementId);
        }

        /// <summary>
        /// Builds the full ordered variable set for a context, each null argument skipping its
        /// layer. Overrides replace only entries already in the list, in place. So a computer
        /// override reaches plugin and collection-derived variables, but not package variables
        /// added in the package step below. A Plugin passed as component adds nothing beyond step
        /// 1.
        /// </summary>
        public List<IVariable> GetVariables(Collection collection, Computer computer, Component component, ActionItem actionItem)
        {
            var result = new List<IVariable>();

            //1. Global Plugin Variables
            result.AddRange(GetAllPluginVariables());

            //2. Collection Overridden
            if (collection != null)
            {
                result.AddRange(GetCollectionPackageVariables(collection));
                ReplaceVariablesByOverrides(collection, result);
            }

            //3. Computer Overridden
            if (computer != null)
            {
                // With no collection given, the computer's own collection is used, so collection
                // overrides still apply beneath the computer's overrides. A collection that is not
                // in Collections is skipped.
                if (collection == null && computer.CollectionId != Guid.Empty)
                {
                    var foundCollection = Collections.FirstOrDefault(c => c.Id == computer.CollectionId);
                    if (foundCollection != null)
                    {
                        result.AddRange(GetCollectionPackageVariables(foundCollection));
                        ReplaceVariablesByOverrides(foundCollection, result);
                    }
                }
                // Computer overrides are applied after collection overrides so that they win over
                // them.
                ReplaceVariablesByOverrides(computer, result);
            }

            //4. Package Overridden
            var selectedPackage = component as Package;
            if (selectedPackage != null)
            {
                // Adds the package's global variables that are not already present by Id and
                // ParentId, so variables brought in through the collection are not duplicated.
                result.AddRange(Variables.Where(variable => variable.ParentId == selectedPackage.Id
                                                                && !result.Any(v1 => v1.Id == variable.Id &&
                                                                                     v1.ParentId == variable.ParentId)));
                // Package overrides come last among overrides, then the package's private
                // variables and the action item's variables are appended without any override
                // step.
                ReplaceVariablesByOverrides(selectedPackage, result);

                //6. Component Private Variables
                result.AddRange(component.PrivateVariables);
            }

            //8. Action Item Scope
            if (actionItem != null)
            {
                result.AddRange(actionItem.Variables);
            }

            return result;
        }

        /// <summary>
        /// Resolves each non-empty Id to its object and calls the object-based overload; Ids that
        /// match nothing simply become null and skip their layer.
        /// </summary>
        public List<IVariable> GetVariables(Guid collectionId, Guid computerId, Guid componentId, Guid actionSetId, Guid actionItemId)
        {
            Collection collection = null;
            Computer computer = null;
            Component component = null;
            ActionItem actionItem = null;

            if (collectionId != Guid.Empty)
            {
                collection = Collections.FirstOrDefault(c => c.Id == collectionId);
            }

            if (computerId != Guid.Empty)
            {
                computer = Computers.FirstOrDefault(c => c.Id == computerId);
            }

            if (componentId != Guid.Empty)
            {
                component = GetComponent(componentId);
                // An action item is looked up only when a component was found and both the action
                // set and action item Ids are given.
                if (component != null && actionSetId != Guid.Empty && actionItemId != Guid.Empty)
                {
                    actionItem = component.GetActionItem(actionSetId, actionItemId);
                }
            }

            return GetVariables(collection, computer, component, actionItem);
        }

        /// <summary>
        /// Collects the global variables of every package the collection uses, whether through its
        /// layers or directly.
        /// </summary>
        private IEnumerable<IVariable> GetCollectionPackageVariables(Collection collection)
        {
            var result = new List<IVariable>();

            var layerBasedPackages = collection.Layers.SelectMany(cl => cl.Layer.Packages.Select(p => p.Package.Id));
            var collectionBasedPackages = collection.Packages.Select(p => p.Package.Id);
            // Union drops duplicates, so a package reached both through a layer and directly
            // counts once.
            var allParentIds = layerBasedPackages.Union(collectionBasedPackages).ToList();

            result.AddRange(Variables.Where(v => allParentIds.Contains(v.ParentId)));

            return result;
        }

        /// <summary>
        /// Returns the global variables owned by any plugin in Plugins.
        /// </summary>
        private IEnumerable<IVariable> GetAllPluginVariables()
        {
            var result = new List<IVariable>();

            var pluginsIds = Plugins.Select(p => p.Id).ToList();

            result.AddRange(Variables.Where(v => pluginsIds.Contains(v.ParentId)));

            return result;
        }

        /// <summary>
        /// Each override replaces the first entry with the same Id and ParentId, keeping its
        /// position. An override with no matching entry is dropped, not appended.
        /// </summary>
        private void ReplaceVariablesByOverrides(IOverridesContainer element, List<IVariable> variables)
        {
            foreach (var ov in element.OverriddenVariables)
            {
                var variableToReplace = variables.FirstOrDefault(v => v.Id == ov.Id && v.ParentId == ov.ParentId);
                if (variableToReplace != null)
                {
                    // Remove followed by Insert at the saved index keeps the list's order intact;
                    // e.g. replacing the entry at index 2 of five leaves the new one at index 2.
                    var index = variables.IndexOf(variableToReplace);
                    variables.Remove(variableToReplace);
                    variables.Insert(index, ov);
                }
            }
        }

        /// <summary>
        /// Forwards to the container overload, so collections get the same positional replacement.
        /// </summary>
        private void ReplaceVariablesByOverrides(Collection collection, List<IVariable> variables)
        {
            ReplaceVariablesByOverrides((IOverridesContainer)collection, variables);
        }

        /// <summary>
        /// Plugins are searched before packages, so if both hold the same Id the plugin is
        /// returned; null when neither matches.
        /// </summary>
        public Component GetComponent(Guid componentId)
        {
            Component component = null;
            if (Plugins != null)
            {
                component = Plugins.FirstOrDefault(p => p.Id == componentId);
            }
            if (component == null && Packages != null)
            {
                component = Packages.FirstOrDefault(p => p.Id == componentId);
            }
            return component;
        }

        /// <summary>
        /// Returns an empty string rather than null for an unknown component.
        /// </summary>
        public string GetComponentName(Guid componentId)
        {
            var result = GetComponent(componentId);
            if (result != null)
            {
                return result.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the global list is searched; the component's private variables are not included.
        /// </summary>
        public List<Variable> GetGlobalVariables(Guid componentId)
        {
            return Variables.Where(v => v.ParentId == componentId).ToList();
        }

        /// <summary>
        /// Passing Guid.Empty returns the computers whose CollectionId is empty.
        /// </summary>
        public List<Computer> GetComputers(Guid collectionId)
        {
            return Computers.Where(c => c.CollectionId == collectionId).ToList();
        }

        /// <summary>
        /// Tries the stored name first, then an older layout, and returns an empty string if
        /// neither file exists. For Name "setup.msi" with no package it tries
        /// Path\config\files\setup.{Id}.msi. With a package it tries
        /// Path\config\packages\{PackageGuid}\Files\setup.{Id}.msi.
        /// </summary>
        public string GetImportedFilePath(ImportedFile file)
        {
            if (file == null || file.Id == Guid.Empty || string.IsNullOrEmpty(file.Name)) return string.Empty;

            var fileName = System.IO.Path.GetFileNameWithoutExtension(file.Name);
            var fileExt = System.IO.Path.GetExtension(file.Name);
            var result = System.IO.Path.Combine(Path, file.PackageGuid == Guid.Empty ? System.IO.Path.Combine("config", "files", fileName + "." + file.Id.ToString() + fileExt) : System.IO.Path.Combine("config", "packages", file.PackageGuid.ToString(), "Files", fileName + "." + file.Id.ToString() + fileExt));
            if (System.IO.File.Exists(result)) return result;

            // The fallback appends the Id after the full name, e.g. config\files\setup.msi.{Id},
            // and never looks under a package folder.
            result = System.IO.Path.Combine(Path, System.IO.Path.Combine("config", "files", file.Name + "." + file.Id.ToString()));
            if (!System.IO.File.Exists(result)) return string.Empty;

            return result;
        }

        /// <summary>
        /// Resolves the on-disk path for a variable whose value is an imported file or folder, or
        /// an empty string otherwise.
        /// </summary>
        public string GetImportedFileOrFolderPath(IVariable variable)
        {
            if (variable == null) return string.Empty;

            Component component = GetComponent(variable.ParentId);
            if (component == null) return string.Empty;

            var file = variable.Value as ImportedFile;
            if (file != null)
            {
                // For package components this writes the owning package Id into the value object
                // itself before resolving, so the package-specific folder is tried.
                if (component.ComponentType == ComponentType.Package) file.PackageGuid = variable.ParentId;
                return GetImportedFilePath(file);
            }

            var folder = variable.Value as ImportedFolder;
            if (folder != null)
            {
                if (component.ComponentType == ComponentType.Package) folder.PackageGuid = variable.ParentId;
                return GetImportedFolderPath(folder);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds {Name}.{Id}.zip under the package's Files folder or, with no package, under
        /// config\files.
        /// </summary>
        public string GetImportedFolderPath(ImportedFolder folder)
        {
            if (folder == null || folder.Id == Guid.Empty || string.IsNullOrEmpty(folder.Name)) return string.Empty;

            var result = System.IO.Path.Combine(Path, folder.PackageGuid == Guid.Empty ? System.IO.Path.Combine("config", "files", folder.Name + "." + folder.Id.ToString() + ".zip") : System.IO.Path.Combine("config", "packages", folder.PackageGuid.ToString(), "Files", folder.Name + "." + folder.Id.ToString() + ".zip"));

            // When the package path does not exist, the config\files path is returned without
            // checking that it exists, so only invalid input yields an empty string.
            if (!System.IO.File.Exists(result)) return System.IO.Path.Combine(Path, System.IO.Path.Combine("config", "files", folder.Name + "." + folder.Id.ToString() + ".zip"));
            return result;
        }

        /// <summary>
        /// Expands %NAME% environment variables, then, unless noEscape is set, turns each
        /// &lt;NAME&gt; placeholder into %NAME% without expanding it in this call. For example
        /// "&lt;TEMP&gt;\a" becomes "%TEMP%\a".
        /// </summary>
        static public string ExpandEnvironmentVariables(string stringValue, bool noEscape = false)
        {
            //Replace all Environment variable placeholders and do this recursively until no replacement could be found
            string temp;
            // Repeats until a pass changes nothing, so a variable whose value holds another %NAME%
            // reference is expanded as well.
            do
            {
                temp = stringValue;
                stringValue = System.Environment.ExpandEnvironmentVariables(temp);
            }
            while (temp != stringValue);

            if (noEscape == false)
            {
                //RegEx replace <xxxxx> to %xxxxx%
                Regex regex = new Regex(@"<[a-zA-Z0-9 ]+>");
                foreach (Match match in regex.Matches(stringValue))
                {
                    // Each replacement has the same length as the match, so the indices of later
                    // matches, taken from the string before the loop, stay valid.
                    stringValue = stringValue.Remove(match.Index, match.Length);
                    stringValue = stringValue.Insert(match.Index, match.Value.Replace("<", "%").Replace(">", "%"));
                }
            }
            return stringValue;
        }

        /// <summary>
        /// Returns the category with its ancestors, root first, or null for an unknown Id. For a
        /// chain A &gt; B &gt; C, asking for C gives [A, B, C].
        /// </summary>
        public List<PackageCategory> GetPackageCategoryWithParents(Guid packageCategoryId)
        {
            List<PackageCategory> result = new List<PackageCategory>();
            var packageCategory = PackageCategories.FirstOrDefault(c => c.Id == packageCategoryId);
            if (packageCategory == null)
            {
                return null;
            }

            GetPackageCategoryParents(packageCategory, result);
            // The recursion collects child first and walks upward, so the list is reversed to put
            // the root first.
            result.Reverse();
            return result;
        }

        private void GetPackageCategoryParents(PackageCategory packageCategory, List<PackageCategory> categories)
        {
            categories.Add(packageCategory);
            if (packageCategory.Parent != null)
            {
                GetPackageCategoryParents(packageCategory.Parent, categories);
            }
        }

        /// <summary>
        /// By default the credentials come from the ActiveDirectory plugin's service account
        /// variable. A known collection that uses the golden image event map switches to the
        /// Hypervisor plugin's credentials variable. That collection's own override is used first,
        /// without walking parent collections, then the global variable. Null is returned when no
        /// variable exists.
        /// </summary>
        public Credentials GetServiceAccount(Guid collectionId = default)
        {
            var pluginId = WellKnown.Plugins.ActiveDirectory.Id;
            var serviceAccountVariableId = WellKnown.Plugins.ActiveDirectory.ServiceAccountVariable.Id;

            if (collectionId != Guid.Empty
                && Collections.Any(c => c.Id == collectionId)
            )
            {
                var collection = Collections.FirstOrDefault(c => c.Id == collectionId);
                if (collection.EventMapId == WellKnown.EventMaps.GoldenImageEventMap.Id)
                {
                    pluginId = WellKnown.Plugins.Hypervisor.Id;
                    serviceAccountVariableId = WellKnown.Plugins.Hypervisor.AdCredentialsConfigVariable.Id;
                }

                var overriddenVariable = collection?.GetOverriddenVariable(serviceAccountVariableId, pluginId);
                if (overriddenVariable == null)
                {
                    // Falls back to the global or private variable; the value is cast to
                    // Credentials and throws if it is of another type.
                    var fallback = this.GetVariable(serviceAccountVariableId, pluginId);
                    if (fallback == null) return null;
                    return (Credentials)fallback.Value;
                }

                return (Credentials)overriddenVariable.Value;
            }
            else
            {
                var serviceAccountVariable = GetVariable(serviceAccountVariableId, pluginId);
                if (serviceAccountVariable == null) return null;
                return (Credentials)serviceAccountVariable.Value;
            }
        }

        /// <summary>
        /// Uses the first computer whose Name matches exactly, case-sensitive, and returns
        /// Guid.Empty when none does.
        /// </summary>
        public Guid GetComputerCollectionId(string computerName)
        {
            var computer = Computers.FirstOrDefault(c => c.Name == computerName);
            if (computer == null) return Guid.Empty;

            return computer.CollectionId;
        }
    }
}
