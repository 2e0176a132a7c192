using System;

namespace BraviDor.Data.Domain.Models.Media
{
    /// <summary>
    /// This object contains the contents of an AmMediaRevision migration file.
    /// This object can be serialized.
    /// </summary>
    [Serializable]
    public class RevisionContents
    {
        /// <summary>
        /// Set only by the constructor and never changed, so an instance is fixed once built.
        /// </summary>
        private readonly string _content;

        public string GetContent()
        {
            return _content;
        }

        public RevisionContents(string content)
        {
            _content = content;
        }
    }
}
