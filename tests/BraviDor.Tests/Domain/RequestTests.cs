/*
 * Tests requests sent through DataPortal and actions that work on the current repository: central
 * path, license check and import manifest requests, the central share path test, and collection
 * and layer imports in sync and async form. Also covers media folders, custom mapping and revision
 * numbering. Reports counts progress calls, so a fact can see that each async import reported.
 * SaveMedia stores a media item for the folder and mapping facts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.Domain.Actions.General;
using BraviDor.Data.Domain.Actions.Import;
using BraviDor.Data.Domain.Actions.Licensing;
using BraviDor.Data.Domain.Actions.Paths;
using BraviDor.Data.Domain.Exceptions;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Import;
using BraviDor.Data.Threading;
using BraviDor.Persistence.Memory;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 19: data-portal requests and actions, media folders and revisions.</summary>
    public class RequestTests : DomainTest
    {
        /// <summary>Reports on the calling thread, so the report is there when the import ends.</summary>
        private class Reports : IProgress<ProgressInfo>
        {
            /// <summary>
            /// Counts every Report call; the import fact expects one per async import.
            /// </summary>
            public int Count;

            public void Report(ProgressInfo value) => Count++;
        }

        /// <summary>
        /// Points at a file under CentralPath whether or not it exists, which is how the failing
        /// import cases are set up.
        /// </summary>
        private ImportActionCommonData ImportData(string fileName)
        {
            return new ImportActionCommonData(Path.Combine(CentralPath, fileName), new List<string>(), false);
        }

        private AmMediaInfo SaveMedia()
        {
            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            media.Vendor = "Contoso";
            media.SoftwareName = "Editor";
            media.Save();
            return media;
        }

        /// <summary>
        /// The central path comes back unchanged and TestCentralSharePathAction passes because that
        /// folder exists. The license check reports an invalid license with a message. The manifest
        /// request returns the very AmImportInfo it was given.
        /// </summary>
        [Fact]
        public void Requests_AnswerFromTheCurrentRepository()
        {
            Assert.Equal(CentralPath, DataPortal.SendRequest<CentralPathRequest, PathResponse>(new CentralPathRequest()).Path);
            new TestCentralSharePathAction().Execute();

            var license = DataPortal.SendRequest<LicenseCheckRequest, LicenseCheckResponse>(new LicenseCheckRequest());
            Assert.False(license.LicenseIsValid);
            Assert.False(string.IsNullOrEmpty(license.LicenseErrorMessage));

            var importInfo = new AmImportInfo();
            var manifest = DataPortal.SendRequest<ReadImportManifestRequest, ReadImportManifestResponse>(new ReadImportManifestRequest(importInfo));
            Assert.Same(importInfo, manifest.ImportInfo);
        }

        /// <summary>
        /// A manager whose repository points at a folder that was never created makes the share
        /// test throw CentralShareInaccessibleException with that path in its message.
        /// </summary>
        [Fact]
        public void TestCentralSharePath_ThrowsForAMissingFolder()
        {
            var missing = Path.Combine(CentralPath, "missing");
            DataManagers.Register(EnvironmentManager.GetEnvironmentManager(Guid.NewGuid(), new MemoryRepository(missing)));

            var error = Assert.Throws<CentralShareInaccessibleException>(() => new TestCentralSharePathAction().Execute());
            Assert.Contains(missing, error.Message);
        }

        /// <summary>
        /// An empty export.zip is enough for both import actions to run, and the two async runs
        /// give two reports in total; for gone.zip, which is never written, both the sync and the
        /// async forms surface FileNotFoundException.
        /// </summary>
        [Fact]
        public async Task ImportActions_ReachTheRepositoryAndSurfaceItsException()
        {
            File.WriteAllText(Path.Combine(CentralPath, "export.zip"), "");
            var collection = new ImportCollectionAction(ImportData("export.zip"), Guid.NewGuid(), Guid.Empty, new List<string>(), new List<string>());
            var layer = new ImportLayerAction(ImportData("export.zip"), new List<string>(), new List<string>());
            var reports = new Reports();

            collection.Execute();
            layer.Execute();
            await collection.ExecuteAsync(reports, CancellationToken.None);
            await layer.ExecuteAsync(reports, CancellationToken.None);
            Assert.Equal(2, reports.Count);

            collection = new ImportCollectionAction(ImportData("gone.zip"), Guid.NewGuid(), Guid.Empty, new List<string>(), new List<string>());
            layer = new ImportLayerAction(ImportData("gone.zip"), new List<string>(), new List<string>());
            Assert.Throws<FileNotFoundException>(() => collection.Execute());
            Assert.Throws<FileNotFoundException>(() => layer.Execute());
            await Assert.ThrowsAsync<FileNotFoundException>(() => collection.ExecuteAsync(reports, CancellationToken.None));
            await Assert.ThrowsAsync<FileNotFoundException>(() => layer.ExecuteAsync(reports, CancellationToken.None));
        }

        /// <summary>
        /// After saving, ReadMedia returns the very instance that was saved, and the first revision
        /// is numbered 1, so its folder equals the media folder for "1".
        /// </summary>
        [Fact]
        public void Media_ListsAndFindsItsFolders()
        {
            var media = SaveMedia();
            var revision = media.CreateRevision();
            media.Save();

            Assert.Equal(media.Id, revision.MediaId);
            Assert.Same(media, Assert.Single(AmMediaInfo.ReadMedia()));
            var mediaFolder = media.GetMediaFolder("1");
            Assert.Equal(mediaFolder, revision.GetRevisionFolder());
        }

        /// <summary>
        /// DoCustomMapping sets each revision's contents to its folder and throws
        /// InvalidOperationException on a second call, so it must run once per media.
        /// </summary>
        [Fact]
        public void DoCustomMapping_FillsRevisionContentsOnce()
        {
            var media = SaveMedia();
            var revision = media.CreateRevision();

            media.DoCustomMapping();

            Assert.Equal(revision.GetRevisionFolder(), revision.RevisionContents.GetContent());
            Assert.Throws<InvalidOperationException>(() => media.DoCustomMapping());
        }

        /// <summary>
        /// CreateRevision and Revisions.AddRevision share one counter, giving 1, 2 and 3. After 2
        /// is removed the next number is 4, counted from the highest, 3, so the gap is not filled.
        /// The removed revision goes to DeletedRevisions, GetRevision(2) then returns null, and
        /// each revision still reaches its media.
        /// </summary>
        [Fact]
        public void Revisions_NumberFromTheHighest_AndRemovalsAreRecorded()
        {
            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            var first = media.CreateRevision();
            var second = media.CreateRevision();
            var third = media.Revisions.AddRevision();

            media.Revisions.Remove(second);

            Assert.Equal(new[] { 1, 2, 3 }, new[] { first, second, third }.Select(r => r.RevisionNo));
            Assert.Equal(4, media.CreateRevision().RevisionNo);
            Assert.Same(second, Assert.Single(media.DeletedRevisions));
            Assert.Null(media.GetRevision(2));
            Assert.Same(media, third.GetMediaInfo());
        }
    }
}
