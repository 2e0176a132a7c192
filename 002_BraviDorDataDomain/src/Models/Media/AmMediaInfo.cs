/*
 * Represents a piece of media identified by vendor, software name, language and version, and owns
 * a list of numbered revisions. Name is built from those four fields, and Equals and GetHashCode
 * compare the same four. Reading the media list and folder paths goes through DataPortal requests.
 * The server-side overrides forward to the repository of the data manager container's Current. New
 * revisions are numbered by the Revisions collection. Removing one through that collection also
 * records it in DeletedRevisions through the IParent hook. Save refuses to store an object that
 * fails validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Mapper;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Actions.Media;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.Domain.Models.Media
{
    /// <summary>
    ///     Business object for media info.
    /// </summary>
    public class AmMediaInfo : ConcreteObject<AmMediaInfo>, IParent, ICustomMapping
    {
        /// <summary>
        /// Used only to name this type in error messages from UpdateInObject and CreateInObject.
        /// </summary>
        private const string TypeName = "AmMediaInfo";

        // Trashbin for deleting childs.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<AmMediaRevision> DeletedRevisions;

        /// <summary>
        ///     Constructor.
        /// </summary>
        private AmMediaInfo()
            : this(Guid.Empty)
        {
        }

        /// <summary>
        ///     Constructor with environment id as parameter.
        /// </summary>
        private AmMediaInfo(Guid environmentId)
        {
            // The parameterless constructor passes Guid.Empty, so media built that way carries an
            // empty environment id.
            EnvironmentInfo = new IdObject(environmentId);

            // The chained assignment sets all four identity strings to empty, so Name and ToString
            // show empty segments instead of nulls on a new object.
            SoftwareName = Language = Version = Vendor = String.Empty;
            // The collection gets this object as its parent, which lets AddRevision and Remove
            // reach back into DeletedRevisions.
            Revisions = AmMediaRevisions.NewMediaRevisions(this);

            DeletedRevisions = new();
        }

        /// <summary>
        ///     Vendor of the media.
        /// </summary>
        public string? Vendor { get; set; }

        /// <summary>
        ///     Software name of the media.
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        ///     Package language.
        /// </summary>
        public string? Language { get; set; }


        /// <summary>
        ///     Revision number of the media.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        ///     List of the media revisions.
        /// </summary>
        public AmMediaRevisions Revisions { get; set; }

        /// <summary>
        ///     Media info name.
        /// </summary>
        public override string Name => ToStringVendorNameLanguageVersion();

        /// <summary>
        ///     Creates new instance of the AmMediaInfo.
        /// </summary>
        public static AmMediaInfo NewAmMediaInfo(Guid environmentId)
        {
            return new(environmentId);
        }

        /// <summary>
        ///     Method for querying all available media.
        /// </summary>
        /// <returns>List of available media info.</returns>
        public static IList<AmMediaInfo> ReadMedia()
        {
            // The response's list is returned as it is, with no check for null.
            var responsePackage = DataPortal.SendRequest<ReadMediaRequest, ReadMediaResponse>(new ReadMediaRequest());

            return responsePackage.MediaInfos;
        }

        /// <summary>
        ///     Method for querying the specific media info, based on the guid.
        /// </summary>
        public static AmMediaInfo GetMediaInfo(Guid id, IIdObject environmentInfo = null)
        {
            // When no environment is given, the all-zero guid string fills the environment part of
            // the criteria. FetchInObject parses only criteria.Id.
            return DataPortal.Fetch<AmMediaInfo>(new Criteria(
                typeof(AmMediaInfo),
                id.ToString(),
                environmentInfo == null ? Guid.Empty.ToString() : environmentInfo.Id.ToString()));
        }

        /// <summary>
        ///     Overridden method for getting the custom rules for media.
        /// </summary>
        protected override List<IValidator> GetCustomRules()
        {
            // Name is derived from vendor, software name, language and version, so this rule
            // checks for uniqueness of that combination and reports its own message.
            return new()
            {
                new Validator(
                    "Name",
                    new UniqueNameValidationRule<AmMediaInfo>("Media with these parameters already exists. Consider using that media instead."))
            };
        }

        #region Overrides

        /// <summary>
        /// string.Equals compares ordinally and is case-sensitive, and two nulls count as equal. Id
        /// and revisions are ignored, so two different records with the same four fields are equal.
        /// </summary>
        protected bool Equals(AmMediaInfo other)
        {
            return
                string.Equals(Vendor, other.Vendor) &&
                string.Equals(SoftwareName, other.SoftwareName) &&
                string.Equals(Language, other.Language) &&
                string.Equals(Version, other.Version);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // The runtime types must match exactly, so an instance of a subclass never equals an
            // AmMediaInfo.
            return obj.GetType() == GetType() && Equals((AmMediaInfo)obj);
        }

        public override int GetHashCode()
        {
            // The four fields are combined by multiply-and-xor, and a null field adds 0. Inside
            // unchecked, overflow wraps around and does not throw. The fields match Equals, so
            // equal objects give equal hashes.
            unchecked
            {
                var hashCode = Vendor != null ? Vendor.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (SoftwareName != null ? SoftwareName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Language != null ? Language.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);

                return hashCode;
            }
        }

        #endregion

        #region DoCustomMapping

        public void DoCustomMapping()
        {
            // Each revision triggers its own folder request. A revision without a parent gets an
            // empty folder path. The RevisionContents setter throws once contents are set, so
            // running this twice on the same revisions raises InvalidOperationException.
            foreach (var revision in Revisions)
            {
                revision.RevisionContents = new(revision.GetRevisionFolder());
            }
        }

        #endregion

        #region String representations

        public override string ToString()
        {
            // The version is left out here. For example, vendor V, software App and language en
            // give "V-App-en". ToStringWithVersion gives "V-App-en-2.1", and Name gives "V - App -
            // en - 2.1".
            return $"{Vendor}-{SoftwareName}-{Language}";
        }

        /// <summary>
        ///     Mediainfo with Vendor-Name-Language-Version format.
        /// </summary>
        public string ToStringWithVersion()
        {
            return $"{ToString()}-{Version}";
        }

        /// <summary>
        ///     Mediainfo with Vendor-Name-Language-Version format.
        /// </summary>
        public string ToStringVendorNameLanguageVersion()
        {
            return $"{Vendor} - {SoftwareName} - {Language} - {Version}";
        }

        #endregion

        /// <summary>
        ///     Method for saving non valid data.
        /// </summary>
        public override void Save()
        {
            // Validation runs first, and an invalid object throws instead of reaching DoSave.
            if (!IsValid()) throw new InvalidBusinessObjectException("The media has invalid parameters, saving not possible.");

            DoSave();
        }

        #region Server side methods

        protected override void DeleteInObject(Criteria criteria)
        {
            // Unlike update and create, a criteria of the wrong type is ignored without any error.
            if (criteria is IIdObject criterion)
            {
                ApplicationContext.Current.GetContext<IDataManagerContainer>().Current.Repository
                    .DeleteMedia(criterion.Id);
            }
        }

        protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
        {
            if (!(obj is AmMediaInfo info))
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in UpdateInObject() in {TypeName}");

            ApplicationContext.Current.GetContext<IDataManagerContainer>().Current.Repository
                .UpdateMedia(info);

            return new();
        }

        protected override DataPortalResult FetchInObject(Criteria criteria)
        {
            var result = new DataPortalResult();

            // new Guid throws a FormatException when criteria.Id is not a guid string. A null
            // result is turned into ObjectNotFoundDataPortalException below.
            var info = ApplicationContext.Current.GetContext<IDataManagerContainer>().Current.Repository
                .GetMedia(new Guid(criteria.Id));

            if (info == null)
                throw new ObjectNotFoundDataPortalException(
                    $"Media with this id {criteria.Id} does not exist.");

            result.Result = info;

            return result;
        }

        protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
        {
            if (!(obj is AmMediaInfo info))
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in CreateInObject() in {TypeName}");

            ApplicationContext.Current.GetContext<IDataManagerContainer>().Current.Repository.AddMedia(info);

            return new();
        }

        #endregion Server side methods

        #region Children

        /// <summary>
        ///     Method for creating a new media revision.
        /// </summary>
        public AmMediaRevision CreateRevision()
        {
            // The revision gets this object as its parent. Revisions.Add then overwrites its
            // number with the next free one.
            var newRevision = new AmMediaRevision(this);

            Revisions.Add(newRevision);

            return newRevision;
        }

        /// <summary>
        ///     Method for getting the media folder based on the revision path.
        /// </summary>
        public string GetMediaFolder(string pathToRevision)
        {
            var responsePackage =
                DataPortal.SendRequest<MediaFolderRequest, ReadMediaFolderResponse>(
                    new MediaFolderRequest(this, pathToRevision));
            return responsePackage.MediaFolder;
        }

        void IParent.RemoveChild(IChild child)
        {
            // A child that is not an AmMediaRevision throws an InvalidCastException. This method
            // does not take the revision out of Revisions.
            DeletedRevisions.Add((AmMediaRevision)child);
        }

        void IParent.ApplyEditChild(IChild child)
        {
            // AmMediaRevision.Save calls this method, so saving a revision that belongs to a media
            // info always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Gets revision with given number from media
        /// </summary>
        /// <returns><see cref="AmMediaRevision" /> or null if no revision exists for index</returns>
        public AmMediaRevision GetRevision(int revisionNo)
        {
            // Returns the first revision with that number, or null when none matches.
            return Revisions.FirstOrDefault(r => r.RevisionNo == revisionNo);
        }

        #endregion Children
    }
}
