/*
 * Persists a user-targeted layer (packages, prefix flag, security group, metadata) through the
 * data-portal pattern. A new layer is built in memory by NewUserTargetedLayer and gets a fresh Id,
 * default icon, empty package list and new metadata. GetUserTargetedLayer wraps both ids as
 * strings in a Criteria and calls DataPortal.Fetch. The protected Create, Update, Fetch and Delete
 * overrides each resolve the environment's repository through ApplicationContext's
 * IDataManagerContainer and forward to the matching repository method.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Types;


namespace BraviDor.Data.Domain.Models
{
    public class AmUserTargetedLayer : ConcreteObject<AmUserTargetedLayer>, IMetadataContainer
    {
        private const string TypeName = nameof(AmUserTargetedLayer);

        public List<AmPackage> Packages { get; internal set; }
        public bool AutoAddPrefix { get; set; }
        public string SecurityGroup { get; set; }
        public Metadata Metadata { get; internal set; }

        /// <summary>
        /// Chains with Guid.Empty, so a layer built this way carries an empty environment id.
        /// </summary>
        private AmUserTargetedLayer() : this(Guid.Empty)
        {
        }

        private AmUserTargetedLayer(Guid environmentId)
        {
            EnvironmentInfo = new IdObject(environmentId);
            Id = Guid.NewGuid();
            Icon = AmIcon.GetDefaultIcon(typeof(AmUserTargetedLayer));
            Packages = new List<AmPackage>();
            Metadata = Metadata.CreteNewMetadata();
        }

        public static AmUserTargetedLayer NewUserTargetedLayer(Guid environmentId)
        {
            return new AmUserTargetedLayer(environmentId);
        }

        /// <summary>
        /// Metadata is refreshed first and the base update runs only after it.
        /// </summary>
        protected override void DoUpdate()
        {
            Metadata.UpdateMetadata(Metadata);
            base.DoUpdate();
        }

        /// <summary>
        /// The id is parsed with GuidUtilities.ParseGuid here, while FetchInObject uses the Guid
        /// constructor, which throws FormatException for a malformed criteria.Id.
        /// </summary>
        protected override void DeleteInObject(Criteria criteria)
        {
            ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(criteria.GetEnvironmentId())
                .Repository
                .DeleteUserTargetedLayer(GuidUtilities.ParseGuid(criteria.Id));
        }

        protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
        {
            // Any obj that is not an AmUserTargetedLayer, null included, throws; both {0}
            // placeholders are filled with TypeName.
            if (!(obj is AmUserTargetedLayer layer))
            {
                throw new InvalidArgumentException(string.Format(
                    "Received invalid {0} object in UpdateInObject() in {0}", TypeName));
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(environmentId)
                .Repository
                .UpdateUserTargetedLayer(layer);

            // The result carries no object; the caller only learns that the repository call did
            // not throw.
            return new DataPortalResult();
        }

        protected override DataPortalResult FetchInObject(Criteria criteria)
        {
            var genericRes = new DataPortalResult();

            var layer = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(criteria.GetEnvironmentId())
                .Repository
                .GetUserTargetedLayer(new Guid(criteria.Id));

            // A missing layer surfaces as ObjectNotFoundDataPortalException, never as a result
            // whose Result is null.
            if (layer == null)
            {
                throw new ObjectNotFoundDataPortalException(string.Format(
                    $"UserTargetedLayer with this id {criteria.Id} does not exist."));
            }

            genericRes.Result = layer;
            return genericRes;
        }

        protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
        {
            if (!(obj is AmUserTargetedLayer layer))
            {
                throw new InvalidArgumentException(string.Format(
                    "Received invalid {0} object in CreateInObject() in {0}", TypeName));
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(environmentId)
                .Repository
                .AddUserTargetedLayer(layer);


            return new DataPortalResult();
        }

        /// <summary>
        /// The id and environment id travel as strings in the Criteria and are turned back into
        /// Guids where the criteria are read, as FetchInObject does with criteria.Id.
        /// </summary>
        public static AmUserTargetedLayer GetUserTargetedLayer(Guid userTargetedLayerId, Guid environmentId)
        {
            return
                DataPortal.Fetch<AmUserTargetedLayer>(
                    new Criteria(typeof(AmUserTargetedLayer), userTargetedLayerId.ToString(),
                        environmentId.ToString()));
        }
    }
}
