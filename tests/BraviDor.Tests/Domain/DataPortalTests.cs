/*
 * Runs each stored business object type through the data portal: a New factory, Save, a Get by id,
 * Save again and Delete. Afterwards, fetching again must throw ObjectNotFoundDataPortalException,
 * and the TryGet form must return false. Saving also raises the version number and writes Author
 * and Last modified metadata. Plugins, event maps and action item templates throw
 * NotSupportedException for the operations they lack. Environments and DTAP chains go through
 * DtapRepository.
 */
using System;
using System.Linq;
using AM.Data.WellKnown;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 11: create, fetch, save and delete business objects through the data portal.</summary>
    public class DataPortalTests : DomainTest
    {
        [Fact]
        public void Package_IsCreatedFetchedUpdatedAndDeleted()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            package.Name = "Office";
            package.Save();

            var fetched = AmPackage.GetPackage(package.Id, EnvironmentId);
            // The portal hands back the very instance that was saved, so the test checks identity,
            // not equality.
            Assert.Same(package, fetched);

            fetched.Save();
            // After a create and one update, VersionNumber is 1.
            Assert.Equal(1, fetched.Version.VersionNumber);
            Assert.Equal(System.Environment.UserName, fetched.Metadata.Properties["Author"]);
            // Last modified is stored as text that parses to a positive long.
            Assert.True(long.Parse(fetched.Metadata.Properties["Last modified"]) > 0);

            fetched.Delete();
            Assert.Throws<ObjectNotFoundDataPortalException>(() => AmPackage.GetPackage(package.Id, EnvironmentId));
            Assert.False(AmPackage.TryGetPackage(package.Id, EnvironmentId, out _));
        }

        [Fact]
        public void OtherStoredTypes_AreCreatedFetchedUpdatedAndDeleted()
        {
            var collection = AmCollection.NewCollection(EnvironmentId);
            collection.Name = "Office";
            AssertRoundTrip(collection, id => AmCollection.GetCollection(id, EnvironmentId));
            Assert.Equal(1, collection.Version.VersionNumber);
            Assert.Equal(System.Environment.UserName, collection.Metadata.Properties["Author"]);
            Assert.False(AmCollection.TryGetCollection(collection.Id, EnvironmentId, out _));

            // A layer entry without its layer is passed over when the packages are listed.
            collection.CollectionLayers.Add(new AmCollectionLayer());
            // A collection layer entry without a layer still saves.
            collection.Save();
            // The entry without a layer adds no package ids.
            Assert.Empty(AmCollection.GetCollectionPackagesIds(collection.Id, EnvironmentId));

            var layer = AmLayer.NewLayer(EnvironmentId);
            layer.Name = "Base";
            AssertRoundTrip(layer, id => AmLayer.GetLayer(id, EnvironmentId));
            Assert.Equal(1, layer.Version.VersionNumber);
            Assert.True(layer.Metadata.Properties.ContainsKey("Last modified"));

            var category = AmPackageCategory.NewPackageCategory(EnvironmentId);
            category.Name = "Tools";
            AssertRoundTrip(category, id => AmPackageCategory.GetPackageCategory(id, EnvironmentId));
            Assert.False(AmPackageCategory.TryGetPackageCategory(category.Id, EnvironmentId, out _));

            var userLayer = AmUserTargetedLayer.NewUserTargetedLayer(EnvironmentId);
            userLayer.Name = "Sales";
            AssertRoundTrip(userLayer, id => AmUserTargetedLayer.GetUserTargetedLayer(id, EnvironmentId));
            Assert.True(userLayer.Metadata.Properties.ContainsKey("Author"));

            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            media.Vendor = "V";
            // Media info is fetched by id alone, with no environment id.
            AssertRoundTrip(media, id => AmMediaInfo.GetMediaInfo(id));
        }

        [Fact]
        public void NewObjects_GetTheirOwnIds()
        {
            foreach (var vendor in new[] { "Contoso", "Fabrikam" })
            {
                var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
                media.Vendor = vendor;
                media.Save();
            }

            // Two new media objects give two entries, so each one got its own id.
            Assert.Equal(2, AmMediaInfo.ReadMedia().Count);
        }

        [Fact]
        public void Plugin_TakesItsEnvironmentFromTheCriteriaAndSavesOnlyItsGlobalVariables()
        {
            var stored = AmPlugin.NewAmPlugin();
            Repository.AddPlugin(stored);

            var plugin = AmPlugin.GetPlugin(stored.Id, EnvironmentId);
            // The plugin carries the environment id passed to GetPlugin.
            Assert.Equal(EnvironmentId, plugin.EnvironmentInfo.Id);
            var variable = AmVariable.NewAmVariable(EnvironmentId);
            variable.Name = "Port";
            plugin.GlobalVariables.Add(variable);
            plugin.Save();

            // A fresh fetch shows that Save persisted the added global variable.
            Assert.Equal(variable.Id, Assert.Single(AmPlugin.GetPlugin(stored.Id, EnvironmentId).GlobalVariables).Id);
            // A plugin can be fetched and updated, but it cannot be deleted or saved as new.
            Assert.Throws<NotSupportedException>(() => plugin.Delete());
            Assert.Throws<NotSupportedException>(() => AmPlugin.NewAmPlugin().Save());
            Assert.Throws<ObjectNotFoundDataPortalException>(() => AmPlugin.GetPlugin(Guid.NewGuid(), EnvironmentId));
        }

        [Fact]
        public void EventMapsAndTemplates_AreOnlyFetched()
        {
            // Event maps come from WellKnown and can only be fetched: saving, deleting and saving
            // a new map all throw.
            var eventMap = AmEventMap.GetEventMap(WellKnown.EventMaps.RdsSessionHostEventMap.Id, EnvironmentId);
            Assert.Equal("RDS session host", eventMap.Name);
            Assert.Throws<NotSupportedException>(() => eventMap.Save());
            Assert.Throws<NotSupportedException>(() => eventMap.Delete());
            Assert.Throws<NotSupportedException>(() => AmEventMap.NewEventMap().Save());
            Assert.Throws<ObjectNotFoundDataPortalException>(() => AmEventMap.GetEventMap(Guid.NewGuid(), EnvironmentId));

            var template = AmActionItemTemplate.NewActionItemTemplate();
            template.TemplatePath = "copy.xml";
            template.ScriptPath = "copy.ps1";
            template.InvocationFunctionName = "Copy";
            template.UsablePlugins.Add(Guid.NewGuid());
            // A template cannot be saved through the portal at all; it gets into storage only
            // through Repository.AddActionItemTemplate.
            Assert.Throws<NotSupportedException>(() => template.Save());
            Repository.AddActionItemTemplate(template);
            var fetched = AmActionItemTemplate.GetActionItemTemplate(template.Id, EnvironmentId);
            Assert.Same(template, fetched);
            Assert.Throws<NotSupportedException>(() => fetched.Save());
            Assert.Throws<NotSupportedException>(() => fetched.Delete());
            Assert.Throws<ObjectNotFoundDataPortalException>(() => AmActionItemTemplate.GetActionItemTemplate(Guid.NewGuid(), EnvironmentId));
        }

        [Fact]
        public void EnvironmentsAndDtapChains_GoThroughTheEnvironmentsRepository()
        {
            var environment = AmEnvironment.NewAmEnvironment();
            environment.Prefix = "DEV";
            environment.Save();
            Assert.Same(environment, AmEnvironment.GetAmEnvironment(environment.Id));
            environment.Save();
            environment.Delete();
            // After Delete, DtapRepository.GetEnvironment gives null instead of throwing.
            Assert.Null(DtapRepository.GetEnvironment(environment.Id));

            var chain = AmDtapChain.NewAmDtapChain();
            chain.Name = "Main";
            chain.Save();
            var fetched = AmDtapChain.GetAmDtapChain(chain.Id, EnvironmentId);
            Assert.Same(chain, fetched);
            fetched.Save();
            fetched.Delete();
            // A deleted DTAP chain also gives null, not the not-found exception the other types
            // throw.
            Assert.Null(AmDtapChain.GetAmDtapChain(chain.Id, EnvironmentId));
        }

        [Fact]
        public void RegisteredExistingEnvironments_AreFoundByName()
        {
            foreach (var name in new[] { "Test", "Production" })
            {
                var environment = AmEnvironment.NewAmEnvironment();
                environment.Name = name;
                DtapRepository.AddEnvironment(environment);
            }

            // Registration reads the environments already in DtapRepository and makes each one
            // findable by name.
            DataManagers.RegisterExistingEnvironments();

            // "Test" was added first, so it is entry zero of GetAllEnvironments.
            Assert.Equal(DtapRepository.GetAllEnvironments()[0].Id, DataManagers.GetByName("Test").EnvironmentId);
        }

        /// <summary>
        /// Shared round trip for the stored types: save, fetch the same instance, save again,
        /// delete, then expect the not-found exception.
        /// </summary>
        private static void AssertRoundTrip<T>(T item, Func<Guid, T> get) where T : ConcreteObject<T>
        {
            item.Save();
            var fetched = get(item.Id);
            Assert.Same(item, fetched);
            fetched.Save();
            fetched.Delete();
            Assert.Throws<ObjectNotFoundDataPortalException>(() => get(item.Id));
        }
    }
}
