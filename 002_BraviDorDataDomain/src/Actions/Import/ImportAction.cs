/*
 * Defines import actions that forward to the current data manager repository. ImportAction holds
 * the shared ImportActionCommonData, and ImportCollectionAction and ImportLayerAction each offer a
 * blocking Execute and an awaitable ExecuteAsync. Both resolve the repository from
 * ApplicationContext at call time, not at construction. The async path passes the caller's
 * progress and cancellation token. The blocking path passes a Progress with no handler and
 * CancellationToken.None, so it reports nowhere and cannot be cancelled. Each catch rethrows an
 * inner exception so callers see the repository's exception rather than a wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Threading;
using BraviDor.Data.Types.Import;

namespace BraviDor.Data.Domain.Actions.Import
{
    public abstract class ImportAction : DataPortalAction
    {
        /// <summary>
        /// Returns the ImportActionCommonData that belongs to this ImportAction
        /// </summary>
        public ImportActionCommonData ImportActionCommonData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ImportAction class with the given ImportActionCommonData
        /// </summary>
        protected ImportAction(ImportActionCommonData importActionCommonData)
        {
            ImportActionCommonData = importActionCommonData;
        }
    }

    /// <summary>
    /// Marked serializable because the serializable actions below hold an instance of it. The whole
    /// object is handed to the repository import calls.
    /// </summary>
    [Serializable]
    public class ImportActionCommonData
    {
        public string FileName { get; set; }
        public List<string> ExcludedFileNames { get; set; }
        public bool IncludeMedia { get; set; }

        public ImportActionCommonData(string fileName, List<string> excludedFileNames, bool includeMedia)
        {
            this.FileName = fileName;
            // The list is stored by reference, so later changes made by the caller show through.
            this.ExcludedFileNames = excludedFileNames;
            this.IncludeMedia = includeMedia;
        }
    }

    /// <summary>
    /// Represents an action for importing a collection
    /// </summary>
    [Serializable]
    public class ImportCollectionAction : ImportAction
    {
        public System.Guid RootElementId { get; private set; }
        public System.Guid ParentGuid { get; private set; }
        public List<string> LayerIds { get; private set; }
        public List<string> PackageIds { get; private set; }
        /// <summary>
        /// Unlike the other properties, Manifest has a public setter and is not set by the
        /// constructor. Assign it before calling Execute, because its current value is what goes to
        /// ImportCollection along with the common data.
        /// </summary>
        public ImportInfo Manifest { get; set; }

        /// <summary>
        /// Initializes a new instance of the ImportCollectionAction class
        /// with given common data and RootElement
        /// </summary>
        public ImportCollectionAction(ImportActionCommonData importActionInfo, System.Guid rootElementId, System.Guid parentGuid, List<string> layerIds, List<string> packageIds)
            : base(importActionInfo)
        {
            RootElementId = rootElementId;
            ParentGuid = parentGuid;
            LayerIds = layerIds;
            PackageIds = packageIds;
        }

        /// <summary>
        /// Executes the Import action
        /// </summary>
        public override void Execute()
        {
            try
            {
                // Runs the await on a thread-pool thread and blocks with Wait. Any failure
                // therefore arrives wrapped in an AggregateException.
                Task.Run(async () => await ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.ImportCollection(ImportActionCommonData, Manifest, new Progress<ProgressInfo>(), CancellationToken.None)).Wait();
            }
            catch (Exception ex)
            {
                // Unwraps that AggregateException so the caller receives the exception
                // ImportCollection raised, not the aggregate around it.
                throw ex.InnerException;
            }
        }

        public async override Task ExecuteAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            try
            {
                await ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.ImportCollection(ImportActionCommonData, Manifest, progress, cancellationToken);
            }
            catch (Exception ex)
            {
                // Await already unwraps task exceptions, so ex is usually the original exception.
                // If it has no inner exception, it is rethrown with its stack trace kept;
                // otherwise its inner exception is thrown in its place.
                if (ex.InnerException == null)
                    throw;
                throw ex.InnerException;
            }
        }
    }

    [Serializable]
    public class ImportLayerAction : ImportAction
    {
        public List<string> LayerIds { get; private set; }
        public List<string> PackageIds { get; private set; }

        public ImportLayerAction(ImportActionCommonData importActionCommonData, List<string> layerIds, List<string> packageIds)
            : base(importActionCommonData)
        {
            this.LayerIds = layerIds;
            this.PackageIds = packageIds;
        }

        public override void Execute()
        {
            try
            {
                // Uses the same blocking and unwrapping pattern as ImportCollectionAction.Execute,
                // but also passes the layer and package ids.
                Task.Run(async () => await ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.ImportLayer(ImportActionCommonData, LayerIds, PackageIds, new Progress<ProgressInfo>(), CancellationToken.None)).Wait();
            }
            catch(Exception ex)
            {
                throw ex.InnerException;
            }
           
        }

        public async override Task ExecuteAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            try
            {
                await ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.ImportLayer(ImportActionCommonData, LayerIds, PackageIds, progress, cancellationToken);
            }
            catch (Exception ex)
            {
                // Follows the same unwrapping rule as ImportCollectionAction.ExecuteAsync.
                if (ex.InnerException == null)
                    throw;
                throw ex.InnerException;
            }
        }
    }
}
