/*
 * Declares the data contract for one environment's store: object locks, computer and dashboard
 * status, layers, collections, packages and their categories, plugin variables, imported files,
 * folders and media, notifications, import and export, auditing, licensing and environment
 * listings. Reads return full models, lightweight objects or counts, and writes take whole models,
 * Guids or a ChangeType. Moving files, copying objects, importing and exporting are declared as
 * Task-returning methods with a CancellationToken and a progress channel, and the other members
 * are synchronous. An IEnvironmentManager hands out an instance through its Repository property,
 * next to that environment's id and name.
 */
using BraviDor.Data.Auditing;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Dashboard;
using BraviDor.Data.Domain.Actions.Licensing;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Lightweight;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.ErrorHandling;
using BraviDor.Data.FileLocking;
using BraviDor.Data.Import;
using BraviDor.Data.Licensing;
using BraviDor.Data.Maintenance;
using BraviDor.Data.Threading;
using BraviDor.Data.Types;
using BraviDor.Data.Types.Import;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BraviDor.Data.Configuration;
using BraviDor.Data.Domain.Actions.Import;
using File = BraviDor.Data.Types.File;

namespace BraviDor.Data.Domain.Persistence;

public interface IAMRepository
{
    /// <summary>
    /// Unlike TryLockConditions and RemoveLock, which return void, this returns a FileLockMessage,
    /// so the outcome of a lock request reaches the caller as a value.
    /// </summary>
    FileLockMessage RequestLock(Guid lockableObjectId);
    void TryLockConditions(Guid lockableObjectId);
    void RemoveLock(Guid lockableObjectId);
    bool IsGraphLocked(Guid lockableObjectId);
    void RemoveLocks(bool removeAll);

    DashboardComputer ReadComputerStatus(Guid computerId);
    /// <summary>
    /// Shares its parameter and return type with ReadComputerStatus, so a caller can switch between
    /// the two without other changes.
    /// </summary>
    DashboardComputer ReadComputerStatusOptimized(Guid computerId);
    /// <summary>
    /// Keyed by an XML file path string rather than a Guid, and returns a single pair of a string
    /// key and its parameter data; GetComputerStatusXmlFilePaths returns paths of the same string
    /// type for an environment id.
    /// </summary>
    KeyValuePair<string, DashboardComputerParamaterData> ReadComputerStatusParameter(string xmlPath);
    IList<string> GetComputerStatusXmlFilePaths(Guid environmentId);
    List<DashboardComputerParamaterData> ReadComputerMetrics(Guid computerGuid);
    /// <summary>
    /// Needs both a collection id and a computer id, so maintenance status is looked up for a
    /// computer within a given collection rather than by computer alone.
    /// </summary>
    MaintenanceStatus ReadComputerMaintenanceStatus(Guid collectionId, Guid computerId);
    void UpdateComputer(AmComputer computer);
    void DeleteComputer(Guid computerId);
    void AddComputer(AmComputer computer);
    AmComputer GetComputer(Guid id);
    List<AmComputer> GetAllComputers();

    AmLayer GetLayer(Guid layerId);
    List<AmLayer> GetAllLayers();
    void AddLayer(AmLayer layer);
    /// <summary>
    /// updateVersion defaults to true, so a call that omits it passes true, and false must be
    /// passed explicitly.
    /// </summary>
    void UpdateLayer(AmLayer layer, bool updateVersion = true);
    void InsertLayer(AmLayer layer);
    /// <summary>
    /// Overload of InsertLayer that also carries a ChangeType; the one-argument form carries none.
    /// </summary>
    void InsertLayer(AmLayer layer, ChangeType changeType);
    void DeleteLayer(Guid layerId);
    bool ValidateLayerName(string layerName, bool newLayerOrEdit);

    /// <summary>
    /// Returned as IEnumerable, so a caller can enumerate the result but cannot index or count it
    /// without materialising it; GetLayerCount gives a count directly.
    /// </summary>
    IEnumerable<AmLockableLightweightObject> GetAllLayersLightweight();
    AmLockableLightweightObject GetLayerLightweight(Guid id);
    int GetLayerCount();


    AmCollection GetCollection(Guid collectionId);
    List<AmCollection> GetAllCollections();
    void AddCollection(AmCollection collection);
    void UpdateCollection(AmCollection collection);
    void InsertCollection(AmCollection collection, ChangeType changeType);
    void InsertCollection(AmCollection collection);
    void DeleteCollection(Guid collectionId);
    /// <summary>
    /// Takes the variable id together with its parent id, so a variable is addressed within its
    /// parent rather than by its own id alone.
    /// </summary>
    AmVariable GetCollectionVariable(Guid variableId, Guid parentId);
    string GetCollectionName(Guid collectionId);
    IEnumerable<AmLockableLightweightObject> GetAllCollectionsLightweight();
    AmLockableLightweightObject GetCollectionLightweight(Guid id);
    DashboardCollectionStatus ReadCollectionMaintenanceStatus(Guid collectionId);
    void ResetMaintenance(Guid collectionId);

    AmEventMap GetEventMap(Guid id);
    List<AmEventMap> GetAllEventMaps();
    int GetCollectionCount();

    void SaveConfigurationCategory(Guid categoryId);
    void DeleteConfigurationCategory(Guid categoryId);

    #region AmPlugin

    AmPlugin GetPlugin(Guid pluginId);
    void UpdatePluginVariables(List<AmVariable> updatedVariables);
    /// <summary>
    /// Adds a Scope and a scope element id to the variable and parent ids, and returns the
    /// IAmVariable interface instead of the concrete AmVariable that GetCollectionVariable returns.
    /// </summary>
    IAmVariable GetPluginVariable(Guid variableId, Guid parentId, Scope scope, Guid scopeElementId);

    #endregion

    AmPackage GetPackage(Guid packageId);
    void AddPackage(AmPackage package);
    void UpdatePackage(AmPackage package, bool updateVersion = true);
    void DeletePackage(Guid packageId);
    void InsertPackage(AmPackage package, ChangeType changeType);
    /// <summary>
    /// setVersion defaults to true; because this overload's second parameter is a bool and the
    /// other's is a ChangeType, a call such as InsertPackage(package) with one argument binds only
    /// here.
    /// </summary>
    void InsertPackage(AmPackage package, bool setVersion = true);
    /// <summary>
    /// Returns an AmPackage, unlike the Add, Update and Insert members, which return void.
    /// </summary>
    AmPackage DuplicatePackage(AmPackage package);
    List<AmPackage> GetAllPackages();
    AmLockableLightweightObject GetPackageLightweight(Guid id);
    IEnumerable<AmLockableLightweightObject> GetAllPackagesLightweight();

    int GetPackageCount();


    AmPackageCategory GetPackageCategory(Guid packageCategoryId);
    List<AmPackageCategory> GetAllPackageCategories();
    void AddPackageCategory(AmPackageCategory packageCategory);
    void UpdatePackageCategory(AmPackageCategory packageCategory);
    void DeletePackageCategory(Guid categoryId);
    void InsertPackageCategory(AmPackageCategory packageCategory);
    /// <summary>
    /// Returns a list rather than a single category, so the result can hold more than the one
    /// category whose id is passed.
    /// </summary>
    List<AmPackageCategory> GetPackageCategoriesWithParents(Guid packageCategoryId);

    /// <summary>
    /// Returns AmLightweightObject, not the lockable variant used for layers, collections and
    /// packages.
    /// </summary>
    AmLightweightObject GetPackageCategoryLightweight(Guid id);
    IEnumerable<AmLightweightObject> GetAllPackageCategoriesLightweight();

    // Settings
    void AddSettingFilter(Guid componentId, AmVariableFilter filter);
    /// <summary>
    /// Mirrors AddSettingFilter by taking a component id and a whole AmVariableFilter rather than a
    /// filter id.
    /// </summary>
    void RemoveSettingFilter(Guid componentId, AmVariableFilter variableFilter);
    bool ValidateVariableFilter(AmVariableFilter varFilter);
    IEnumerable<Filter> GetFilters();


    void ReplaceImportedVariables(AmActionItem actionItem, Guid targetPackageId);

    string GetImportedFileSystemObjectPath(ImportedFileSystemObject fsObject);
    ImportedFile ImportFile(string sourcePath, string extensionFilter, Guid packageGuid, Guid fileId);

    void DeleteImportedFolder(ImportedFolder importedFolder);

    void DeleteImportedFile(ImportedFile importedFile);

    string GetImportedFilePath(ImportedFile file);

    /// <summary>
    /// Takes object rather than ImportedFile or ImportedFolder, so the argument's type is not
    /// checked at compile time; GetImportedFilePath and GetImportedFolderPath are the typed
    /// counterparts.
    /// </summary>
    string GetImportedFileOrFolderPath(object value);

    ImportedFolder ImportFolder(string sourcePath, Guid packageGuid, Guid folderId);
    string GetImportedFolderPath(ImportedFolder folder);

    List<AmMediaInfo> ReadAllMedia();

    void AddMedia(AmMediaInfo amMediaInfo);
    string GetMediaFolder();
    AmMediaInfo GetMedia(Guid mediaInfoId);
    void DeleteMedia(Guid mediaInfoId);
    void UpdateMedia(AmMediaInfo mediaInfo);

    string GetPackageMediaRevisionPath(MediaRevision revision);

    /// <summary>
    /// Overload of the parameterless GetMediaFolder that takes a media item and a revision path
    /// string.
    /// </summary>
    string GetMediaFolder(AmMediaInfo amMediaInfo, string pathToRevision);
    /// <summary>
    /// A revision is addressed by its media id plus an int revision number rather than by an id of
    /// its own.
    /// </summary>
    string GetRevisionFolder(Guid mediaId, int revisionNo);
    string GetImportedMediaXmlPath(Guid mediaId);


    // Userlayers
    AmUserTargetedLayer GetUserTargetedLayer(Guid utLayerId);
    void DeleteUserTargetedLayer(Guid utLayerId);
    void UpdateUserTargetedLayer(AmUserTargetedLayer uTlayer);
    void AddUserTargetedLayer(AmUserTargetedLayer utLayer);

    AmActionItemTemplate GetActionItemTemplate(Guid templateId);

    IEnumerable<AmActionItemTemplate> GetActionItemTemplates();

    List<AmPlugin> GetPlugins();

    LicenseCheckResponse CheckLicense();

    void SaveNotificationToXml(INotificationAction notificationAction);
    List<INotificationAction> ReadNotificationFiles();
    void EditFileAsRead(INotificationAction notificationAction);
    void DeleteNofiticationFiles();

    /// <summary>
    /// Reports progress through an Action&lt;ProgressInfo&gt; callback instead of the
    /// IProgress&lt;ProgressInfo&gt; that the import and export methods take, so the handler runs
    /// wherever the implementation invokes it.
    /// </summary>
    Task MoveFilesTask(string source, string destination, Action<ProgressInfo> handler, CancellationToken cancellationToken);

    /// <summary>
    /// GetPath is overloaded on File and Folder, each resolved against a given environment id; File
    /// is the alias for BraviDor.Data.Types.File set by the using directive.
    /// </summary>
    string GetPath(File file, Guid environmentId);
    string GetPath(Folder folder, Guid environmentId);

    string GetCentralPath();
    string GetEnvironmentPath();


    /// <summary>
    /// Extra arguments arrive untyped as params object[], and a call that passes none gets an empty
    /// array; CopyAmObjectTask is the asynchronous form with progress and cancellation.
    /// </summary>
    void CopyAmObject(IAMObject amObject, string nameOfCopy, Guid idOfCopy, params object[] parameters);

    Task CopyAmObjectTask(IAMObject amObject, string nameOfCopy, Guid idOfCopy, AMProgress amProgress, CancellationToken cancellationToken, params object[] parameters);

    /// <summary>
    /// Overloaded to start from an AmImportInfo or from a raw input path; both return the
    /// ImportInfo that ImportCollection and ImportPackage take as their manifest.
    /// </summary>
    ImportInfo ReadImportManifest(AmImportInfo importInfo);
    ImportInfo ReadImportManifest(string inputPath);

    Task ImportCollection(ImportActionCommonData importActionCommonData, ImportInfo manifest, IProgress<ProgressInfo> progress, CancellationToken cancellationToken);
    /// <summary>
    /// Unlike ImportCollection, which returns a plain Task, this returns Task&lt;ImportInfo&gt;, so
    /// the caller gets an ImportInfo back on completion.
    /// </summary>
    Task<ImportInfo> ImportPackage(ImportActionCommonData importActionCommonData, ImportInfo manifest, IProgress<ProgressInfo> progress, CancellationToken cancellationToken);

    /// <summary>
    /// Layer and package ids come in as lists of strings, not Guids.
    /// </summary>
    Task ImportLayer(ImportActionCommonData importActionCommonData, List<string> layerIds, List<string> packageIds, IProgress<ProgressInfo> progress, CancellationToken cancellationToken);

    /// <summary>
    /// Reports through IProgress&lt;IProgressInfo&gt;, the interface type, rather than the
    /// IProgress&lt;ProgressInfo&gt; taken by the other import methods.
    /// </summary>
    Task ImportRemoteExport(string archivePath, IProgress<IProgressInfo> progress, CancellationToken cancellationToken);

    Task<string> ExportAMData(Guid exportItemId, bool includeMedia, IProgress<ProgressInfo> progress, CancellationToken cancellationToken, string filenameIdentifier);

    List<AuditingRecord> ReadAuditingRecords();
    void DeleteAllAuditingRecords();
    /// <summary>
    /// Takes the object's id, name and type as separate values plus a ChangeType and user name, so
    /// the caller supplies every field of the record.
    /// </summary>
    void AddAuditingRecord(Guid objectId, string objectName, string objectType, ChangeType changeType, string environmentUser);

    XDocument ReadExternalActions(string location);
    string GetExternalActionPath(string location, string filename);

    LicenseInfo GetLicenseInfo();

    int GetGracePeriod();

    Credentials GetCredentials();

    void SetCurrentDatamanagerUser(string username);

    /// <summary>
    /// Takes no argument, so the default user is not given by the caller.
    /// </summary>
    void ResetCurrentDatamanagerUserToDefault();

    IList<IDomainItem> GetAllDomainItems();
    /// <summary>
    /// T is a type argument only, with no constraint and no value passed; IAmDtapRepository
    /// declares the same two members, so one class implementing both interfaces can satisfy them
    /// with one method each.
    /// </summary>
    IList<IDomainItem> GetDomainItemsOfType<T>();
    List<CorruptedXml> GetCorruptedXmlFileList();
    void ClearCorruptedXmlFileList();
    List<TenantDashboardObject> GetEnvironmentObjects();
    Environment GetEnvironment();
    /// <summary>
    /// Overload of GetAllCollectionsLightweight narrowed by an event map id.
    /// </summary>
    IEnumerable<AmLockableLightweightObject> GetAllCollectionsLightweight(Guid eventMapId);
}
