/*
 * Reads the metadata of an import archive without extracting it to disk: the text of contents.xml
 * and the EventMapId found in the XML files under Collections/. Both go into one AmImportInfo. A
 * missing archive, a missing contents.xml, a document without a root or an EventMapId that is not
 * a GUID throws instead of giving a partial result.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using Ionic.Crc;
using BraviDor.Data.Import;

namespace BraviDor.Data.Domain.Utilities
{
    public static class ImportUtilities
    {
        public static AmImportInfo ReadImportInfo(string path)
        {
            var importInfo = new AmImportInfo();

            if (!System.IO.File.Exists(path))
            {
                throw new Exception("Archive file could not be found.");
            }

            using (ZipFile zip = ZipFile.Read(path))
            {
                // extract contents.xml from the archive and save as string
                using (var sr = zip.First(e => e.FileName.Equals("contents.xml", StringComparison.OrdinalIgnoreCase)).OpenReader())
                {
                    var docContents = XDocument.Load(sr);
                    // The stored text is the document as XDocument serialises it, without its XML
                    // declaration.
                    importInfo.ContentsXml = docContents.ToString();
                }

                // read the event map ids of all collection (aka events) in the archive
                var fileList = zip.Entries.Where(
                    e => e.FileName.StartsWith("Collections/") 
                         && e.FileName.EndsWith(".xml")).ToList();

                foreach (var fileInZip in fileList)
                {
                    using (var sr = fileInZip.OpenReader())
                    {
                        var docEvent = XDocument.Load(sr);

                        if (docEvent.Root != null)
                        {
                            var eventMapIdElement = docEvent.Root.Element("EventMapId");

                            // A file without an EventMapId element, or with an empty one, is
                            // skipped silently; only a value that is present but not a GUID
                            // throws.
                            if (eventMapIdElement != null && !string.IsNullOrEmpty(eventMapIdElement.Value))
                            {
                                if (Guid.TryParse(eventMapIdElement.Value, out var eventMapId))
                                {
                                    importInfo.EventMapIds.Add(eventMapId);
                                }
                                else
                                {
                                    throw new Exception($"Corrupted XML file: {fileInZip.FileName}");
                                }
                            }
                        }
                        else
                        {
                            throw new Exception($"Corrupted XML file: {fileInZip.FileName}");
                        }
                    }
                }
            }

            return importInfo;
        }
    }
}
