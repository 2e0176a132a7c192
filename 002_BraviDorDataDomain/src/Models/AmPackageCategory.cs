/*
 * Defines the package category business object, a named node that can sit under another category
 * and is created, loaded, updated and deleted through the data portal. Static factories either
 * build a new category in an environment or fetch one by id and environment id. The data portal
 * then calls the InObject overrides, which look up that environment's repository by id and pass
 * the work to it.
 */
using System;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Persistence;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using AmIconFactory = BraviDor.Data.Domain.Icons.AmIconFactory;


namespace BraviDor.Data.Domain.Models
{
    [Serializable]
    public class AmPackageCategory : ConcreteObject<AmPackageCategory>, IClonableObject
    {
        /// <summary>
        /// Used only to name the type in the InvalidArgumentException messages from UpdateInObject
        /// and CreateInObject.
        /// </summary>
        private new const string TypeName = "AmPackageCategory";

        ICloneDetails IClonableObject.CloneDetails { get; set; } = default!;

        /// <summary>
        /// Derived from Parent on every read, so a root category with no parent reports Guid.Empty
        /// rather than null.
        /// </summary>
        public Guid ParentId => Parent?.Id ?? Guid.Empty;

        public AmPackageCategory? Parent { get; set; }

        /// <summary>
        /// Delegates with Guid.Empty as the environment id, so this path still gets a fresh Id,
        /// clone details and the default icon.
        /// </summary>
        private AmPackageCategory() : this(Guid.Empty)
        {
        }

        private AmPackageCategory(Guid environmentId)
        {
            EnvironmentInfo = new IdObject(environmentId);
            // Each construction draws a new random Guid, so two categories made by
            // NewPackageCategory never share an id.
            Id = Guid.NewGuid();
            ((IClonableObject)this).CloneDetails = new CloneDetails();
            Icon = AmIcon.GetDefaultIcon(typeof(AmPackageCategory));
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // When Name is null or empty, this falls back to the base ToString.
            if (string.IsNullOrEmpty(this.Name))
            {
                return base.ToString();
            }

            return this.Name;
        }

        public static AmPackageCategory NewPackageCategory(Guid environmentId)
        {
            return new AmPackageCategory(environmentId);
        }

        public static AmPackageCategory GetPackageCategory(Guid id, Guid environmentId)
        {
            return DataPortal.Fetch<AmPackageCategory>(new Criteria(typeof(AmPackageCategory), id.ToString(),
                environmentId.ToString()));
        }

        public static bool TryGetPackageCategory(Guid id, Guid environmentId, out AmPackageCategory? category)
        {
            // Set before the try so that a false return always leaves category null. Any exception
            // from the fetch, including not-found, is swallowed here.
            category = null;
            try
            {
                category = GetPackageCategory(id, environmentId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override IBusinessPlaceholderItem? GetParentPlaceholderItem()
        {
            // The parent category itself serves as the placeholder item, so a root category
            // returns null.
            return Parent;
        }


        /// <inheritdoc />
        protected override void DeleteInObject(Criteria criteria)
        {
            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId())
                .Repository
                .DeletePackageCategory(GuidUtilities.ParseGuid(criteria.Id));
        }

        /// <inheritdoc />
        protected override DataPortalResult FetchInObject(Criteria criteria)
        {
            DataPortalResult result = new DataPortalResult();
            var packageCategory = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(criteria.GetEnvironmentId())
                .Repository
                .GetPackageCategory(new Guid(criteria.Id));

            // A null from the repository is turned into ObjectNotFoundDataPortalException, which
            // GetPackageCategory lets through and TryGetPackageCategory turns into false.
            if (packageCategory == null)
            {
                throw new ObjectNotFoundDataPortalException("PackageCategory with this id " + criteria.Id +
                                                            " does not exist.");
            }

            result.Result = packageCategory;
            return result;
        }

        /// <inheritdoc />
        protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
        {
            AmPackageCategory? packageCategory = obj as AmPackageCategory;

            // The as cast yields null for both a null argument and an object of another type, so
            // either case throws before the repository is touched.
            if (packageCategory == null)
            {
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in UpdateInObject() in {TypeName}");
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository
                .UpdatePackageCategory(packageCategory);
            return new DataPortalResult();
        }

        /// <inheritdoc />
        protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
        {
            AmPackageCategory? packageCategory = obj as AmPackageCategory;

            if (packageCategory == null)
            {
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in CreateInObject() in {TypeName}");
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository
                .AddPackageCategory(packageCategory);
            return new DataPortalResult();
        }
    }
}
