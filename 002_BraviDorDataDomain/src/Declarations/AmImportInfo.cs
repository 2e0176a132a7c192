using System;
using System.Collections.Generic;
using BraviDor.Data.Types.Import;

namespace BraviDor.Data.Import
{
    /// <summary>
    /// What ImportUtilities.ReadImportInfo reads from an import archive: its contents.xml and the
    /// event map ids of its collections.
    /// </summary>
    public class AmImportInfo : ImportInfo
    {
        public string ContentsXml { get; set; }

        public List<Guid> EventMapIds { get; } = new List<Guid>();
    }
}
