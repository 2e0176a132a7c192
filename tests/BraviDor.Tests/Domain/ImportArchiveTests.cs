/*
 * Tests ImportUtilities.ReadImportInfo against zip archives built on the fly. It returns the
 * contents.xml document and the EventMapId of each collection entry. It fails on a missing
 * archive, a missing contents.xml or an event map id that is not a Guid. MakeArchive names each
 * archive with a new Guid inside CentralPath, so facts never share a file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BraviDor.Data.Domain.Utilities;
using Ionic.Zip;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 20: reading the contents and event map ids of an import archive.</summary>
    public class ImportArchiveTests : DomainTest
    {
        /// <summary>
        /// Compared after XDocument re-serialises it, so ContentsXml is expected to be the parsed
        /// document text, not the raw entry.
        /// </summary>
        private const string Contents = "<Contents><Collection Name=\"Office\" /></Contents>";

        /// <summary>
        /// An empty eventMapId gives an empty EventMapId element, which the reader is expected to
        /// skip.
        /// </summary>
        private static string CollectionXml(string eventMapId)
        {
            return $"<Collection><Name>Office</Name><EventMapId>{eventMapId}</EventMapId></Collection>";
        }

        /// <summary>Zips the given entries (name, text) into an archive in the central path.</summary>
        private string MakeArchive(params (string Name, string Text)[] entries)
        {
            var path = Path.Combine(CentralPath, Guid.NewGuid() + ".zip");
            using (var zip = new ZipFile())
            {
                foreach (var (name, text) in entries)
                {
                    zip.AddEntry(name, text);
                }

                zip.Save(path);
            }

            return path;
        }

        /// <summary>
        /// Event maps are read only from entries under Collections/: the Layers entry's id is left
        /// out, and the collection with an empty id adds nothing, so the two ids come back in entry
        /// order.
        /// </summary>
        [Fact]
        public void ReadImportInfo_ReadsContentsAndCollectionEventMaps()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var archive = MakeArchive(
                ("contents.xml", Contents),
                ("Collections/a.xml", CollectionXml(first.ToString())),
                ("Collections/b.xml", CollectionXml(second.ToString())),
                ("Collections/c.xml", CollectionXml("")),
                ("Layers/l.xml", CollectionXml(Guid.NewGuid().ToString())));

            var info = ImportUtilities.ReadImportInfo(archive);

            Assert.Equal(XDocument.Parse(Contents).ToString(), info.ContentsXml);
            Assert.Equal(new[] { first, second }, info.EventMapIds);
        }

        /// <summary>
        /// Assert.Throws matches the exact type, so a missing archive and a bad id must raise the
        /// base Exception with these fixed messages, the second naming the entry, while a missing
        /// contents.xml raises InvalidOperationException.
        /// </summary>
        [Fact]
        public void ReadImportInfo_ThrowsForMissingArchiveContentsOrBadEventMapId()
        {
            var error = Assert.Throws<Exception>(() => ImportUtilities.ReadImportInfo(Path.Combine(CentralPath, "none.zip")));
            Assert.Equal("Archive file could not be found.", error.Message);

            var withoutContents = MakeArchive(("Collections/a.xml", CollectionXml(Guid.NewGuid().ToString())));
            Assert.Throws<InvalidOperationException>(() => ImportUtilities.ReadImportInfo(withoutContents));

            var corrupt = MakeArchive(("contents.xml", Contents), ("Collections/a.xml", CollectionXml("not a guid")));
            error = Assert.Throws<Exception>(() => ImportUtilities.ReadImportInfo(corrupt));
            Assert.Equal("Corrupted XML file: Collections/a.xml", error.Message);
        }
    }
}
