/*
 * Supplies an IAMRepository whose every member, from locking and dashboard reads through imports,
 * exports, media, notifications and auditing, throws PersistorUnselectedException with one shared
 * message. It keeps no state and does not touch any file, store or argument, so calls in any order
 * end the same way and nothing changes before the throw. A caller that reaches this type gets an
 * immediate signal that no working repository was supplied, and the message tells it to provide a
 * different IAMRepository implementation. Members that return a Task throw when they are called
 * instead of handing back a faulted Task.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using BraviDor.Data.Auditing;
using BraviDor.Data.BusinessObjects.Cache;
using BraviDor.Data.Dashboard;
using BraviDor.Data.Domain.Actions.Import;
using BraviDor.Data.Domain.Actions.Licensing;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Lightweight;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence.Exceptions;
using BraviDor.Data.ErrorHandling;
using BraviDor.Data.FileLocking;
using BraviDor.Data.Import;
using BraviDor.Data.Licensing;
using BraviDor.Data.Maintenance;
using BraviDor.Data.Threading;
using BraviDor.Data.Types;
using BraviDor.Data.Types.Import;
using Environment = BraviDor.Data.Domain.Models.Environment;

namespace BraviDor.Data.Domain.Persistence;

/// <summary>
/// Has no fields apart from the message constant and uses the implicit parameterless constructor,
/// so any two instances behave the same and creating one has no side effects; only calling a member
/// fails.
/// </summary>
public class DefaultAMPersistor : IAMRepository
{
    /// <summary>
    /// Compile-time constant used by every throw below, so each failure carries identical text
    /// whichever member was called; editing it changes the message for all of them at once.
    /// </summary>
    private const string ExceptionMessage = "Current persistor is not meant to be used for read/write operations. Provide non-default IAMRepository implementation.";

    #region Locking
    /// <summary>
    /// Returns no FileLockMessage, because the throw happens before the id is read; an empty Guid
    /// and a real object id behave alike and no lock is taken.
    /// </summary>
    public FileLockMessage RequestLock(System.Guid lockableObjectId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Never completes normally, so a caller that expects it to return quietly when lock conditions
    /// hold will get the exception every time instead.
    /// </summary>
    public void TryLockConditions(System.Guid lockableObjectId)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    public void RemoveLock(System.Guid lockableObjectId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Answers neither true nor false, so a caller checking lock state must catch the exception
    /// rather than read it as an unlocked graph.
    /// </summary>
    public bool IsGraphLocked(System.Guid lockableObjectId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The removeAll flag is never read, so true and false both end in the same exception and this
    /// code removes no locks.
    /// </summary>
    public void RemoveLocks(bool removeAll)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Dashboard

    public DashboardComputer ReadComputerStatus(System.Guid computerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Behaves exactly like ReadComputerStatus above; neither reads any status data, so the two
    /// give the same outcome for any computerId.
    /// </summary>
    public DashboardComputer ReadComputerStatusOptimized(System.Guid computerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The xmlPath string is not opened or checked, so a null, empty or missing path gives this
    /// exception rather than a file or parse error.
    /// </summary>
    public KeyValuePair<string, DashboardComputerParamaterData> ReadComputerStatusParameter(string xmlPath)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Gathers no paths and returns no empty list, so a caller cannot read the outcome as an
    /// environment with no status files.
    /// </summary>
    public IList<string> GetComputerStatusXmlFilePaths(System.Guid environmentId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<DashboardComputerParamaterData> ReadComputerMetrics(System.Guid computerGuid)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public MaintenanceStatus ReadComputerMaintenanceStatus(System.Guid collectionId, System.Guid computerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    #endregion
    #region AmComputer

    /// <summary>
    /// Stores and validates nothing; a null computer here, in AddComputer or in DeleteComputer
    /// gives this exception rather than an ArgumentNullException.
    /// </summary>
    public void UpdateComputer(AmComputer computer)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteComputer(System.Guid computerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddComputer(AmComputer computer)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmComputer GetComputer(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Does not return an empty list, so code that enumerates all computers has to handle the
    /// exception.
    /// </summary>
    public List<AmComputer> GetAllComputers()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region Layer
    public AmLayer GetLayer(System.Guid layerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<AmLayer> GetAllLayers()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddLayer(AmLayer layer)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The updateVersion default is never consulted; the call fails the same way whether it is true
    /// or false.
    /// </summary>
    public void UpdateLayer(AmLayer layer, bool updateVersion = true)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void InsertLayer(AmLayer layer)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Both InsertLayer overloads fail identically, so the ChangeType passed here has no observable
    /// effect.
    /// </summary>
    public void InsertLayer(AmLayer layer, ChangeType changeType)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteLayer(System.Guid layerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    /// <summary>
    /// Reports the name as neither valid nor invalid; a validation step built on this aborts
    /// instead of rejecting the name.
    /// </summary>
    public bool ValidateLayerName(string layerName, bool newLayerOrEdit)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Gives no count, not even zero, so a caller cannot add this result to the other counts.
    /// </summary>
    public int GetLayerCount()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Collection
    public AmCollection GetCollection(System.Guid collectionId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<AmCollection> GetAllCollections()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddCollection(AmCollection collection)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void UpdateCollection(AmCollection collection)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void InsertCollection(AmCollection collection, ChangeType changeType)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Choosing between the InsertCollection overloads, with or without a ChangeType, makes no
    /// difference here.
    /// </summary>
    public void InsertCollection(AmCollection collection)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteCollection(System.Guid collectionId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public DashboardCollectionStatus ReadCollectionMaintenanceStatus(System.Guid collectionId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Neither the variable id nor the parent id is used for a lookup before the throw.
    /// </summary>
    public AmVariable GetCollectionVariable(System.Guid variableId, System.Guid parentId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetCollectionName(System.Guid collectionId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The collection's maintenance state is not touched, because the throw comes first.
    /// </summary>
    public void ResetMaintenance(System.Guid collectionId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
        
    #endregion
    #region EventMap

    public AmEventMap GetEventMap(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Returns no list, empty or otherwise.
    /// </summary>
    public List<AmEventMap> GetAllEventMaps()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    #endregion
    #region PackageCategory
    /// <summary>
    /// Sits under the PackageCategory region directive, but regions only group source text and do
    /// not affect behaviour or which interface member this implements.
    /// </summary>
    public int GetCollectionCount()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void SaveConfigurationCategory(System.Guid categoryId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void UpdatePackageCategory(AmPackageCategory packageCategory)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeletePackageCategory(System.Guid categoryId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteConfigurationCategory(System.Guid categoryId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Plugin

    /// <summary>
    /// None of the four arguments, scope and scopeElementId included, is read before the throw.
    /// </summary>
    public IAmVariable GetPluginVariable(System.Guid variableId, System.Guid parentId, Scope scope, System.Guid scopeElementId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmPlugin GetPlugin(System.Guid pluginId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The list of updated variables is never iterated or saved, so nothing is written and no
    /// partial update can be left behind.
    /// </summary>
    public void UpdatePluginVariables(List<AmVariable> updatedVariables)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Package

    public AmPackage GetPackage(System.Guid packageId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddPackage(AmPackage package)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void UpdatePackage(AmPackage package, bool updateVersion = true)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeletePackage(System.Guid packageId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void InsertPackage(AmPackage package, ChangeType changeType)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The setVersion default is ignored, and overload resolution between this and the ChangeType
    /// overload only decides which identical throw runs.
    /// </summary>
    public void InsertPackage(AmPackage package, bool setVersion = true)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Returns no copy, so a caller must not assume a duplicated package exists after the call.
    /// </summary>
    public AmPackage DuplicatePackage(AmPackage package)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<AmPackage> GetAllPackages()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public int GetPackageCount()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmPackageCategory GetPackageCategory(System.Guid packageCategoryId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<AmPackageCategory> GetAllPackageCategories()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddPackageCategory(AmPackageCategory packageCategory)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void InsertPackageCategory(AmPackageCategory packageCategory)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Does not walk up the category hierarchy, so no parent chain is built.
    /// </summary>
    public List<AmPackageCategory> GetPackageCategoriesWithParents(System.Guid packageCategoryId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region VariableFilter

    public void AddSettingFilter(System.Guid componentId, AmVariableFilter filter)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Not an iterator method, so the exception is raised at the call itself, not when the returned
    /// sequence is first enumerated.
    /// </summary>
    public IEnumerable<Filter> GetFilters()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    public void RemoveSettingFilter(System.Guid componentId, AmVariableFilter variableFilter)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// The filter is not examined, so the call ends in the exception rather than a pass or fail
    /// result.
    /// </summary>
    public bool ValidateVariableFilter(AmVariableFilter varFilter)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region OnDemandEvent

    /// <summary>
    /// Neither the action item nor the target package is changed, and no imported variable is
    /// replaced.
    /// </summary>
    public void ReplaceImportedVariables(AmActionItem actionItem, System.Guid targetPackageId)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region FilesAndFolders

    public string GetImportedFileSystemObjectPath(ImportedFileSystemObject fsObject)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// No file is copied from sourcePath and the extension filter is not applied, so the source
    /// location is left unchanged.
    /// </summary>
    public ImportedFile ImportFile(string sourcePath, string extensionFilter, System.Guid packageGuid, System.Guid fileId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteImportedFolder(ImportedFolder importedFolder)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteImportedFile(ImportedFile importedFile)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    public string GetImportedFilePath(ImportedFile file)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Accepts any object, but its runtime type is never inspected, so files, folders, null and
    /// unrelated values all end the same way.
    /// </summary>
    public string GetImportedFileOrFolderPath(object value)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public ImportedFolder ImportFolder(string sourcePath, System.Guid packageGuid, System.Guid folderId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetImportedFolderPath(ImportedFolder folder)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    #endregion
    #region Media

    /// <summary>
    /// Returns no media list, so a caller cannot read the outcome as an empty library.
    /// </summary>
    public List<AmMediaInfo> ReadAllMedia()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddMedia(AmMediaInfo amMediaInfo)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetMediaFolder()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmMediaInfo GetMedia(System.Guid mediaInfoId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteMedia(System.Guid mediaInfoId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void UpdateMedia(AmMediaInfo mediaInfo)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// revisionNo is not range-checked; zero, negative or too-large numbers all give this exception
    /// rather than an index error.
    /// </summary>
    public void DeleteRevision(AmMediaInfo media, int revisionNo)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetPath(File file, System.Guid environmentId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The File and Folder overloads of GetPath are picked at compile time by argument type, and
    /// both give the same failure.
    /// </summary>
    public string GetPath(Folder folder, System.Guid environmentId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetRevisionFolder(System.Guid mediaId, int revisionNo)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    public string GetImportedMediaXmlPath(System.Guid mediaId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetPackageMediaRevisionPath(MediaRevision revision)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Credentials

    /// <summary>
    /// Explicit interface implementation, so GetCredentials can be called only through an
    /// IAMRepository reference, not through a variable typed as DefaultAMPersistor, and it throws
    /// there too.
    /// </summary>
    Credentials IAMRepository.GetCredentials()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region UserTargetedLayer

    public AmUserTargetedLayer GetUserTargetedLayer(System.Guid utLayerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void DeleteUserTargetedLayer(System.Guid utLayerId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void UpdateUserTargetedLayer(AmUserTargetedLayer uTlayer)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public void AddUserTargetedLayer(AmUserTargetedLayer utLayer)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region ActionItemTemplate

    public AmActionItemTemplate GetActionItemTemplate(System.Guid templateId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Not an iterator, so the exception comes when the method is called, before any foreach
    /// starts.
    /// </summary>
    public IEnumerable<AmActionItemTemplate> GetActionItemTemplates()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Plugin

    public List<AmPlugin> GetPlugins()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Licensing

    /// <summary>
    /// No license check runs, so neither a granted nor a denied response can be read from this
    /// type.
    /// </summary>
    public LicenseCheckResponse CheckLicense()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region NotificationAction

    public void SaveNotificationToXml(INotificationAction notificationAction)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<INotificationAction> ReadNotificationFiles()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// The notification is not changed or marked, so its state stays as the caller passed it.
    /// </summary>
    public void EditFileAsRead(INotificationAction notificationAction)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    public void DeleteNofiticationFiles()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region Synchronization

    public string GetEnvironmentPath()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The params array may be empty or omitted; none of its entries, nor the copy's name or id, is
    /// examined.
    /// </summary>
    public void CopyAmObject(IAMObject amObject, string nameOfCopy, System.Guid idOfCopy, params object[] parameters)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Not declared async, so the exception leaves at the call site before any Task exists;
    /// awaiting code never sees a faulted task, amProgress gets no updates and the token is never
    /// checked.
    /// </summary>
    public System.Threading.Tasks.Task CopyAmObjectTask(IAMObject amObject, string nameOfCopy, System.Guid idOfCopy,
        AMProgress amProgress, System.Threading.CancellationToken cancellationToken, params object[] parameters)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Import/Export

    public ImportInfo ReadImportManifest(AmImportInfo importInfo)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// Both ReadImportManifest overloads, from an AmImportInfo or from a path, fail identically.
    /// </summary>
    public ImportInfo ReadImportManifest(string inputPath)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Loads and parses no XDocument from location.
    /// </summary>
    public XDocument ReadExternalActions(string location)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public string GetExternalActionPath(string location, string filename)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Licensing

    public LicenseInfo GetLicenseInfo()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion
    #region Dashboard

    /// <summary>
    /// Returns no grace period, not even zero.
    /// </summary>
    public int GetGracePeriod()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region DataManager

    public void SetCurrentDatamanagerUser(string username)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// Setting and resetting the current data manager user both fail, so no user state is left for
    /// a later reset to undo.
    /// </summary>
    public void ResetCurrentDatamanagerUserToDefault()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region Cache

    public IList<IDomainItem> GetAllDomainItems()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// The type argument T is never used, so every closed form such as
    /// GetDomainItemsOfType&lt;AmPackage&gt;() fails with the same exception.
    /// </summary>
    public IList<IDomainItem> GetDomainItemsOfType<T>()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region ErrorHandling

    public List<CorruptedXml> GetCorruptedXmlFileList()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The corrupted-file list is not cleared, because the throw comes first.
    /// </summary>
    public void ClearCorruptedXmlFileList()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region Tenant Dashboard

    public List<TenantDashboardObject> GetEnvironmentObjects()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Environment here is the domain model type named by the alias at the top of the file, not
    /// System.Environment.
    /// </summary>
    public Environment GetEnvironment()
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion
    #region Lightweight Items
    public IEnumerable<AmLockableLightweightObject> GetAllCollectionsLightweight(System.Guid eventMapId)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Like the other Task-returning members it throws synchronously, so the archive at archivePath
    /// is never opened and progress receives no report.
    /// </summary>
    public System.Threading.Tasks.Task ImportRemoteExport(string archivePath, System.IProgress<IProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Separate member from the eventMapId overload above; neither lists nor filters any
    /// collections.
    /// </summary>
    public IEnumerable<AmLockableLightweightObject> GetAllCollectionsLightweight()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmLockableLightweightObject GetCollectionLightweight(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public IEnumerable<AmLockableLightweightObject> GetAllLayersLightweight()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmLockableLightweightObject GetLayerLightweight(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmLightweightObject GetPackageCategoryLightweight(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public IEnumerable<AmLightweightObject> GetAllPackageCategoriesLightweight()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public AmLockableLightweightObject GetPackageLightweight(System.Guid id)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public IEnumerable<AmLockableLightweightObject> GetAllPackagesLightweight()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
    #endregion

    #region DataManager

    /// <summary>
    /// The Task&lt;string&gt; that would carry the export name is never created, and
    /// filenameIdentifier and includeMedia are not read.
    /// </summary>
    public System.Threading.Tasks.Task<string> ExportAMData(System.Guid exportItemId, bool includeMedia, System.IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken, string filenameIdentifier)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public List<AuditingRecord> ReadAuditingRecords()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    #endregion

    #region Auditing
    /// <summary>
    /// No auditing record is removed.
    /// </summary>
    public void DeleteAllAuditingRecords()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// No record is added, so any operation that audits through this member stops at this call.
    /// </summary>
    public void AddAuditingRecord(System.Guid objectId, string objectName, string objectType, ChangeType changeType, string environmentUser)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }
    #endregion

    public System.Threading.Tasks.Task ImportCollection(ImportActionCommonData importActionCommonData, ImportInfo manifest, System.IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The Task&lt;ImportInfo&gt; result is never produced; the exception reaches the caller from
    /// the call itself.
    /// </summary>
    public System.Threading.Tasks.Task<ImportInfo> ImportPackage(ImportActionCommonData importActionCommonData, ImportInfo manifest, System.IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    public System.Threading.Tasks.Task ImportLayer(ImportActionCommonData importActionCommonData, List<string> layerIds, List<string> packageIds, System.IProgress<ProgressInfo> progress, System.Threading.CancellationToken cancellationToken)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// Shares its name with the parameterless GetMediaFolder; both overloads fail the same way.
    /// </summary>
    public string GetMediaFolder(AmMediaInfo amMediaInfo, string pathToRevision)
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }

    /// <summary>
    /// The handler is a plain Action callback that is never invoked, so it receives no progress,
    /// and neither source nor destination is touched.
    /// </summary>
    public System.Threading.Tasks.Task MoveFilesTask(string source, string destination, System.Action<ProgressInfo> handler, System.Threading.CancellationToken cancellationToken)
    {
        throw new PersistorUnselectedException(ExceptionMessage); 
    }

    /// <summary>
    /// Returns no central path, so code that builds file locations from this result cannot go on.
    /// </summary>
    public string GetCentralPath()
    {
        throw new PersistorUnselectedException(ExceptionMessage);
    }
}
