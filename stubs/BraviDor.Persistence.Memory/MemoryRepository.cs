// In-memory stand-in for the persistor of one environment. It keeps what the domain hands it,
// makes media folders under the central path it is given, and stands in for a license server
// that always refuses. Members the domain does not call stay with DefaultAMPersistor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Domain.Actions.Import;
using BraviDor.Data.Domain.Actions.Licensing;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Exceptions;
using BraviDor.Data.FileLocking;
using BraviDor.Data.Import;
using BraviDor.Data.Threading;
using BraviDor.Data.Types.Import;

namespace BraviDor.Persistence.Memory
{
    public class MemoryRepository : DefaultAMPersistor, IAMRepository
    {
        private readonly string _centralPath;
        private readonly HashSet<Guid> _locks = new HashSet<Guid>();
        private readonly Store<AmPackage> _packages = new Store<AmPackage>();
        private readonly Store<AmCollection> _collections = new Store<AmCollection>();
        private readonly Store<AmLayer> _layers = new Store<AmLayer>();
        private readonly Store<AmPackageCategory> _packageCategories = new Store<AmPackageCategory>();
        private readonly Store<AmUserTargetedLayer> _userTargetedLayers = new Store<AmUserTargetedLayer>();
        private readonly Store<AmPlugin> _plugins = new Store<AmPlugin>();
        private readonly Store<AmEventMap> _eventMaps = new Store<AmEventMap>();
        private readonly Store<AmActionItemTemplate> _templates = new Store<AmActionItemTemplate>();
        private readonly Store<AmMediaInfo> _media = new Store<AmMediaInfo>();

        /// <param name="centralPath">The central share: media and revision folders go below it.</param>
        public MemoryRepository(string centralPath)
        {
            _centralPath = centralPath;
        }

        #region Put in by the caller

        /// <summary>
        /// Event maps come with the installation, each with its icon; this puts one in, with a
        /// blank icon.
        /// </summary>
        public AmEventMap AddEventMap(Guid id, string name)
        {
            var eventMap = AmEventMap.NewEventMap();
            eventMap.Id = id;
            eventMap.Name = name;
            eventMap.Icon = AmIcon.FromImage(new Bitmap(16, 16));
            _eventMaps.Put(eventMap);
            return eventMap;
        }

        public void AddPlugin(AmPlugin plugin)
        {
            _plugins.Put(plugin);
        }

        public void AddActionItemTemplate(AmActionItemTemplate template)
        {
            _templates.Put(template);
        }

        #endregion

        #region Locking

        /// <summary>
        /// Locks the object; the answer says it is locked.
        /// </summary>
        public new FileLockMessage RequestLock(Guid lockableObjectId)
        {
            _locks.Add(lockableObjectId);
            return new FileLockMessage { LockedUsage = _locks.Contains(lockableObjectId) };
        }

        public new void TryLockConditions(Guid lockableObjectId)
        {
            if (_locks.Contains(lockableObjectId))
            {
                throw new FileLockedException($"{lockableObjectId} is locked.");
            }
        }

        public new void RemoveLock(Guid lockableObjectId)
        {
            _locks.Remove(lockableObjectId);
        }

        #endregion

        public new AmLayer GetLayer(Guid layerId) => _layers.Get(layerId);

        public new void AddLayer(AmLayer layer) => _layers.Put(layer);

        public new void UpdateLayer(AmLayer layer, bool updateVersion = true) => _layers.Put(layer);

        public new void DeleteLayer(Guid layerId) => _layers.Delete(layerId);

        public new AmCollection GetCollection(Guid collectionId) => _collections.Get(collectionId);

        public new List<AmCollection> GetAllCollections() => _collections.All();

        public new void AddCollection(AmCollection collection) => _collections.Put(collection);

        public new void UpdateCollection(AmCollection collection) => _collections.Put(collection);

        public new void DeleteCollection(Guid collectionId) => _collections.Delete(collectionId);

        public new AmEventMap GetEventMap(Guid id) => _eventMaps.Get(id);

        public new AmPlugin GetPlugin(Guid pluginId) => _plugins.Get(pluginId);

        public new List<AmPlugin> GetPlugins() => _plugins.All();

        /// <summary>
        /// Each variable replaces the one with its id in the plugin it belongs to.
        /// </summary>
        public new void UpdatePluginVariables(List<AmVariable> updatedVariables)
        {
            foreach (var variable in updatedVariables.ToList())
            {
                var plugin = _plugins.Get(variable.OriginId);
                var index = plugin.GlobalVariables.FindIndex(v => v.Id == variable.Id);
                if (index < 0)
                {
                    plugin.GlobalVariables.Add(variable);
                }
                else
                {
                    plugin.GlobalVariables[index] = variable;
                }
            }
        }

        public new AmPackage GetPackage(Guid packageId) => _packages.Get(packageId);

        public new void AddPackage(AmPackage package) => _packages.Put(package);

        public new void UpdatePackage(AmPackage package, bool updateVersion = true) => _packages.Put(package);

        public new void DeletePackage(Guid packageId) => _packages.Delete(packageId);

        public new List<AmPackage> GetAllPackages() => _packages.All();

        public new AmPackageCategory GetPackageCategory(Guid packageCategoryId) => _packageCategories.Get(packageCategoryId);

        public new void AddPackageCategory(AmPackageCategory packageCategory) => _packageCategories.Put(packageCategory);

        public new void UpdatePackageCategory(AmPackageCategory packageCategory) => _packageCategories.Put(packageCategory);

        public new void DeletePackageCategory(Guid categoryId) => _packageCategories.Delete(categoryId);

        public new AmUserTargetedLayer GetUserTargetedLayer(Guid utLayerId) => _userTargetedLayers.Get(utLayerId);

        public new void DeleteUserTargetedLayer(Guid utLayerId) => _userTargetedLayers.Delete(utLayerId);

        public new void UpdateUserTargetedLayer(AmUserTargetedLayer uTlayer) => _userTargetedLayers.Put(uTlayer);

        public new void AddUserTargetedLayer(AmUserTargetedLayer utLayer) => _userTargetedLayers.Put(utLayer);

        public new AmActionItemTemplate GetActionItemTemplate(Guid templateId) => _templates.Get(templateId);

        #region Media

        public new List<AmMediaInfo> ReadAllMedia() => _media.All();

        public new void AddMedia(AmMediaInfo amMediaInfo) => PutMedia(amMediaInfo);

        public new AmMediaInfo GetMedia(Guid mediaInfoId) => _media.Get(mediaInfoId);

        public new void DeleteMedia(Guid mediaInfoId) => _media.Delete(mediaInfoId);

        public new void UpdateMedia(AmMediaInfo mediaInfo) => PutMedia(mediaInfo);

        /// <summary>
        /// Stores the media, its revisions carrying its id.
        /// </summary>
        private void PutMedia(AmMediaInfo mediaInfo)
        {
            foreach (var revision in mediaInfo.Revisions)
            {
                revision.MediaId = mediaInfo.Id;
            }

            _media.Put(mediaInfo);
        }

        public new string GetMediaFolder(AmMediaInfo amMediaInfo, string pathToRevision)
        {
            return Directory.CreateDirectory(Path.Combine(_centralPath, "Media", amMediaInfo.Id.ToString(), pathToRevision)).FullName;
        }

        public new string GetRevisionFolder(Guid mediaId, int revisionNo)
        {
            return Directory.CreateDirectory(Path.Combine(_centralPath, "Media", mediaId.ToString(), revisionNo.ToString())).FullName;
        }

        #endregion

        public new string GetCentralPath() => _centralPath;

        /// <summary>
        /// Stands in for the license server: the license is always refused.
        /// </summary>
        public new LicenseCheckResponse CheckLicense()
        {
            return new LicenseCheckResponse { LicenseIsValid = false, LicenseErrorMessage = "No license server is available." };
        }

        #region Import

        public new ImportInfo ReadImportManifest(AmImportInfo importInfo) => importInfo;

        /// <summary>
        /// Checks the archive is there and reports progress; nothing is imported.
        /// </summary>
        public new Task ImportCollection(ImportActionCommonData importActionCommonData, ImportInfo manifest, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            return Import(importActionCommonData, progress, cancellationToken);
        }

        public new Task ImportLayer(ImportActionCommonData importActionCommonData, List<string> layerIds, List<string> packageIds, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            return Import(importActionCommonData, progress, cancellationToken);
        }

        private static async Task Import(ImportActionCommonData importActionCommonData, IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            if (!System.IO.File.Exists(importActionCommonData.FileName))
            {
                throw new FileNotFoundException("Import archive not found.", importActionCommonData.FileName);
            }

            await Task.Yield();
            cancellationToken.ThrowIfCancellationRequested();
            progress.Report(new ProgressInfo());
        }

        #endregion

        public new IList<IDomainItem> GetAllDomainItems()
        {
            return _packages.DomainItems()
                .Concat(_packageCategories.DomainItems())
                .Concat(_collections.DomainItems())
                .Concat(_layers.DomainItems())
                .Concat(_userTargetedLayers.DomainItems())
                .Concat(_media.DomainItems())
                .Concat(_plugins.DomainItems())
                .Concat(_eventMaps.DomainItems())
                .Concat(_templates.DomainItems())
                .ToList();
        }

        public new IList<IDomainItem> GetDomainItemsOfType<T>()
        {
            return DomainItemFilter.OfType<T>(GetAllDomainItems());
        }
    }
}
