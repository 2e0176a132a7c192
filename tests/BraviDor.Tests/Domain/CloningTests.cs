/*
 * Checks the Clone methods of packages, collections, layers, environments, variables and action
 * sets. Each clone gets a new id, is new, has " - copy" added to its name, and records its source
 * in CloneDetails. Children are copied and reparented to the clone, so edits to the clone's
 * variables leave the original untouched. A saved clone is a separate stored object with its own
 * lock.
 */
using System;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Exceptions;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 13: cloning packages, collections, layers, environments, variables and action sets.</summary>
    public class CloningTests : DomainTest
    {
        [Fact]
        public void PackageClone_IsANewIndependentCopy()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            package.Name = "Office";
            var set = AmActionSet.NewActionSet();
            package.ActionSets.Add(set);
            var item = AmActionItem.NewActionItem();
            set.ActionItems.Add(item);
            package.PrivateVariables.Add(Variable("Edition", "Pro"));
            package.GlobalVariables.Add(Variable("Language", "en"));
            package.OverriddenVariables.Add(AmOverriddenVariable.OverrideVariable(package.GlobalVariables[0]));
            package.Save();

            // The package was saved first, yet the clone must still come out new and unsaved.
            var clone = package.Clone();

            AssertNewCopy(package, clone);

            var clonedSet = Assert.Single(clone.ActionSets);
            Assert.Same(clone, clonedSet.Parent);
            Assert.Same(clonedSet, Assert.Single(clonedSet.ActionItems).Parent);
            Assert.Same(clone, clone.PrivateVariables.Single().Parent);
            // The copied global records the clone's id in OriginId.
            Assert.Equal(clone.Id, clone.GlobalVariables.Single().OriginId);
            Assert.Same(clone, clone.OverriddenVariables.Single().Parent);

            clone.PrivateVariables[0].Value = "Home";
            clone.GlobalVariables[0].Value = "nl";
            clone.OverriddenVariables[0].Value = "de";
            // All three original values are unchanged, so the copied variables hold values of
            // their own.
            Assert.Equal(("Pro", "en", "en"), ((string)package.PrivateVariables[0].Value, (string)package.GlobalVariables[0].Value, (string)package.OverriddenVariables[0].Value));

            clone.Save();
            // Saving the clone stores it next to the original, which gives two packages.
            Assert.Equal(2, Repository.GetAllPackages().Count);
        }

        [Fact]
        public void CollectionAndLayerClones_AreNewCopiesWithTheirOwnOverridesAndLocks()
        {
            var layer = AmLayer.NewLayer(EnvironmentId);
            layer.Name = "Base";
            layer.Save();
            var collection = AmCollection.NewCollection(EnvironmentId);
            collection.Name = "Office";
            collection.CollectionLayers.Add(new AmCollectionLayer(layer, 1));
            var global = Variable("Language", "en");
            collection.OverriddenVariables.Add(AmOverriddenVariable.OverrideVariable(global));
            // Package scope makes the override appear in GetPackageVariables of the clone's
            // VariableHandler.
            collection.OverriddenVariables[0].Scope = Scope.Package;
            collection.Save();

            var clone = collection.Clone();
            AssertNewCopy(collection, clone);
            // The layer link still points to the same layer; only the collection itself is copied.
            Assert.Equal(layer.Id, Assert.Single(clone.CollectionLayers).Layer.Id);
            clone.OverriddenVariables[0].Value = "nl";
            Assert.Equal("en", collection.OverriddenVariables[0].Value);
            Assert.Equal("nl", Assert.Single(clone.VariableHandler.GetPackageVariables()).Value);
            clone.Save();
            clone.Lock.RequestLock();
            // The clone's lock is held, so TryLockConditions throws for the clone's id.
            Assert.Throws<FileLockedException>(() => Repository.TryLockConditions(clone.Id));
            // The original holds no lock of its own, so this call must not throw.
            Repository.TryLockConditions(collection.Id);

            var layerClone = layer.Clone();
            AssertNewCopy(layer, layerClone);
            layerClone.Save();
            layerClone.Lock.RequestLock();
            Assert.Throws<FileLockedException>(() => Repository.TryLockConditions(layerClone.Id));
        }

        [Fact]
        public void EnvironmentClone_EmptiesThePrefix_AndATemplateCopyIsAFreshClone()
        {
            var template = AmEnvironment.NewAmEnvironment();
            // A fixed id lets the test check that CloneDetails points back at this exact
            // environment.
            template.Id = new Guid("00000000-0000-0000-0000-000000000004");
            template.Name = "Production";
            template.Prefix = "PRD";
            template.Description = "Live";
            template.Type = EnvironmentType.Production;
            template.OrderNumber = 4;

            var clone = template.Clone();
            AssertNewCopy(template, clone);
            // The prefix is cleared while description and type are kept, and the clone fails
            // IsValid.
            Assert.Equal(("", "Live", EnvironmentType.Production), (clone.Prefix, clone.Description, clone.Type));
            Assert.False(clone.IsValid());

            // NewAmEnvironment(template) keeps every field, including the name without " - copy"
            // and the prefix. It still takes a new id and is marked as a clone of the template.
            var copy = AmEnvironment.NewAmEnvironment(template);
            Assert.Equal(("Production", "PRD", "Live", EnvironmentType.Production, 4), (copy.Name, copy.Prefix, copy.Description, copy.Type, copy.OrderNumber));
            Assert.NotEqual(template.Id, copy.Id);
            var details = ((IClonableObject)copy).CloneDetails;
            Assert.Equal((true, template.Id), (details.IsClone, details.OriginalObject.Id));
        }

        [Fact]
        public void PackageClone_KeepsTheTypesOfVariableValues()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            package.Name = "Office";
            package.PrivateVariables.Add(Variable("Port", 8080));
            package.PrivateVariables.Add(Variable("Key", Guid.NewGuid()));
            package.PrivateVariables.Add(Variable("Kind", EnvironmentType.Testing));
            package.OverriddenVariables.Add(AmOverriddenVariable.OverrideVariable(Variable("Retries", 3)));

            var clone = package.Clone();

            // The int, Guid and enum values come through equal to the originals.
            Assert.Equal(package.PrivateVariables.Select(v => v.Value), clone.PrivateVariables.Select(v => v.Value));
            Assert.IsType<int>(clone.OverriddenVariables[0].Value);
            Assert.True(clone.IsValid());
        }

        [Fact]
        public void EnvironmentClone_InADtapChain_LeavesTheChainBehind()
        {
            var chain = AmDtapChain.NewAmDtapChain();
            foreach (var environment in new[] { AmEnvironment.NewAmEnvironment(), AmEnvironment.NewAmEnvironment() })
            {
                chain.Environments.Add(environment);
                environment.SetParent(chain);
            }

            // The cloned environment is not put into the chain, so its Parent is null.
            var clone = chain.Environments[0].Clone();

            Assert.Null(clone.Parent);
        }

        [Fact]
        public void VariableAndActionSetClones_AreReparented()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            var variable = Variable("Edition", new EditableList<string> { "Pro" });
            variable.VariableFilters.Add(new AmVariableFilter(variable, "Computer = 'A'", new EditableList<string> { "Home" }, 1));
            package.PrivateVariables.Add(variable);

            var clone = variable.Clone();
            Assert.NotEqual(variable.Id, clone.Id);
            Assert.Same(clone, Assert.Single(clone.VariableFilters).Parent);
            // The list value and the filter's value are new objects, not shared with the original
            // variable.
            Assert.NotSame(variable.Value, clone.Value);
            Assert.NotSame(variable.VariableFilters[0].Value, clone.VariableFilters[0].Value);

            var parent = AmActionSet.NewActionSet();
            package.ActionSets.Add(parent);
            var child = AmActionSet.NewActionSet();
            parent.ActionSets.Add(child);
            child.ActionItems.Add(AmActionItem.NewActionItem());

            // Clone(true) also copies the nested sets, and the copy stays under the same package.
            var setClone = parent.Clone(true);
            Assert.NotEqual(parent.Id, setClone.Id);
            Assert.Same(package, setClone.Parent);
            var childClone = Assert.Single(setClone.ActionSets);
            Assert.Same(setClone, childClone.Parent);
            Assert.Equal(childClone.Id, Assert.Single(childClone.ActionItems).ActionSetId);
            // The top set gets a new id, but the nested set keeps its id. The cloned item's
            // ActionSetId points at the cloned child.
            Assert.Equal(child.Id, childClone.Id);
        }

        /// <summary>
        /// Runs the checks shared by every cloned type: a new id, the new state, the " - copy"
        /// suffix and a link to the original in CloneDetails.
        /// </summary>
        private static void AssertNewCopy<T>(T original, T clone) where T : ConcreteObject<T>, IClonableObject
        {
            Assert.NotEqual(original.Id, clone.Id);
            Assert.True(clone.IsNew);
            Assert.Equal(original.Name + " - copy", clone.Name);
            Assert.Equal(original.Id, clone.CloneDetails.OriginalObject.Id);
        }

        /// <summary>
        /// The type is taken from the value's runtime type, so the declared type always matches the
        /// stored value.
        /// </summary>
        private AmVariable Variable(string name, object value)
        {
            var variable = AmVariable.NewAmVariable(EnvironmentId);
            variable.Name = name;
            variable.FriendlyName = name;
            variable.Type = value.GetType();
            variable.Value = value;
            return variable;
        }
    }
}
