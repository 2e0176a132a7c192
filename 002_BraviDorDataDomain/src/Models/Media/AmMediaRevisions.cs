/*
 * Holds a media info's revisions and numbers each added revision one above the current highest
 * number. Removing a revision tells the parent first and then takes the revision out of the list.
 */
using System.Linq;
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models.Media
{
    /// <summary>
    ///     AmMediaRevisions
    /// </summary>
    public class AmMediaRevisions : DependablesList<AmMediaRevisions, AmMediaRevision>
    {
        private AmMediaRevisions()
        {
        }

        protected AmMediaRevisions(IParent parent) : base(parent)
        {
        }

        /// <summary>
        ///     Method for creating a new instance of AmMediaRevisions.
        /// </summary>
        public static AmMediaRevisions NewMediaRevisions(IParent parent)
        {
            return new(parent);
        }

        /// <summary>
        /// Any RevisionNo the revision already had is replaced. For example, existing numbers 1, 2
        /// and 5 give the new revision 6, and an empty list gives 1. Gaps are never filled.
        /// </summary>
        public void Add(AmMediaRevision mediaRevision)
        {
            SetRevisionNo(mediaRevision);

            base.Add(mediaRevision);
        }

        public void Remove(AmMediaRevision mediaRevision)
        {
            // The parent is told first. An AmMediaInfo parent puts the revision into
            // DeletedRevisions before it leaves the list.
            Parent.RemoveChild(mediaRevision);
            base.Remove(mediaRevision);
        }

        /// <summary>
        ///     Method for easy adding of an revision without considering the parents.
        /// </summary>
        public AmMediaRevision AddRevision()
        {
            // The new revision takes this collection's parent, so the caller does not need to pass
            // one.
            var mediaRevision = new AmMediaRevision(Parent);
            Add(mediaRevision);
            return mediaRevision;
        }

        private void SetRevisionNo(AmMediaRevision mediaRevision)
        {
            mediaRevision.RevisionNo = GetNextRevisionNo();
        }

        private int GetNextRevisionNo()
        {
            // Max would throw on an empty sequence, so the empty case returns 1 directly.
            if (!this.Any())
                return 1;

            return this.Select(r => r.RevisionNo).Max() + 1;
        }
    }
}
