/*
 * AmCollection is a persisted business object: a named, versioned collection inside a hierarchy of
 * parents, scoped to one environment, holding ordered layers, directly attached packages and
 * variable overrides. NewCollection builds one in memory, and GetCollection fetches one through
 * DataPortal with a Criteria carrying id and environment id. The DataPortal overrides then resolve
 * that environment's repository from IDataManagerContainer to fetch, add, update or delete.
 * Package and layer queries walk these child containers, and GetPackagesWithVariables also climbs
 * the parent chain by refetching each parent. The event map placeholder is loaded lazily from
 * EventMapId and reloaded when that id changes.
 */
using AM.Data.WellKnown;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Locking;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Locking;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Models.Variables;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Attributes;
using BraviDor.Data.Mapping;
using BraviDor.Data.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviDor.Data.Domain.Models
{

	[Serializable]
	[MappedTo("Collection")]
	public class AmCollection : ConcreteObject<AmCollection>, IParent, IIdObject, ILockable, ICriteriaContainer, IAMObject, IClonableObject, IAmOverridesContainer, IMetadataContainer, Media.IMediaContainer
	{
		/// <summary>
		/// Cached placeholder for EventMapId; only UpdateEventMap assigns it, and EventMap and Icon
		/// read it after refreshing.
		/// </summary>
		private IBusinessPlaceholderItem _eventMap;
		private const string TypeName = "AmCollection";

		#region Properties
		[AmNotNull]
		public AMVersion Version { get; private set; }

		public Metadata Metadata { get; internal set; }

		[ExistingCollectionParent]
		public AmCollection Parent { get; set; }

		public string Description { get; set; }

		public string FullName
		{
			// Recurses through every ancestor, so a collection "B" whose parent is root "A" gives
			// "A\B".
			get { return Parent != null ? (Parent.FullName + "\\" + Name) : Name; }
		}

		public sealed override IIdObject EnvironmentInfo
		{
			get { return base.EnvironmentInfo; }
			set { base.EnvironmentInfo = value; }
		}

		public ILock Lock { get; private set; }

		[JsonProperty]
		ICloneDetails IClonableObject.CloneDetails { get; set; }
		#region Child containers
		[AmNotNull]
		[MappedTo("Layers")]
		public AmCollectionLayers CollectionLayers { get; private set; }

		[AmNotNull]
		[MappedTo("Packages")]
		public AmEntityPackages CollectionPackages { get; private set; }

		[AmNotNull]
		public AmOverriddenVariables OverriddenVariables { get; private set; }

		[AmNotNull]
		public AmOverriddenVariables ObsoleteOverriddenVariables { get; private set; }
		#endregion Child containers
		public string AutoAddRule { get; set; }

		public override IAmIcon Icon
		{
			get
			{
				UpdateEventMap();
				// Null when no event map has been loaded, for example while EventMapId is
				// Guid.Empty.
				return _eventMap == null ? null : _eventMap.Icon;
			}
		}

		#region EventMapId
		/// <summary>
		/// Gets Event Map placeholder item.
		/// </summary>
		public IBusinessPlaceholderItem EventMap
		{
			get
			{
				UpdateEventMap();
				return _eventMap;
			}
		}

		/// <summary>
		/// Defaults to the RDS session host event map in the constructor; after a change, the next
		/// read of EventMap or Icon reloads the placeholder.
		/// </summary>
		[ExistingCollectionEventMap]
		public Guid EventMapId { get; set; }
		#endregion EventMapId

		/// <summary>
		/// Left out of serialized state, so a deserialized instance does not carry this handler.
		/// </summary>
		[NonSerialized]
		private AmCollectionVariableHandler _variableHandler;
		public AmCollectionVariableHandler VariableHandler
		{
			get { return _variableHandler; }
			private set { _variableHandler = value; }
		}
		#endregion Properties

		/// <summary>
		/// Chains to the environment constructor with Guid.Empty as the environment id.
		/// </summary>
		private AmCollection()
			: this(Guid.Empty)
		{	
		}

		/// <summary>
		/// Every child container is created and a new Id is generated. Lock and VariableHandler are
		/// built after Id, EnvironmentInfo and the containers are set, and both receive this
		/// instance.
		/// </summary>
		private AmCollection(Guid environmentId)
		{
			EnvironmentInfo = new IdObject(environmentId); ;
			OverriddenVariables = new AmOverriddenVariables(this);
			ObsoleteOverriddenVariables = new AmOverriddenVariables(this);
			CollectionLayers = AmCollectionLayers.NewAmCollectionLayers();
			CollectionPackages = AmEntityPackages.NewAmEntityPackages();
			AutoAddRule = string.Empty;
			Id = Guid.NewGuid();
			Lock = AmLock.GetAmLock(this);
			((IClonableObject)this).CloneDetails = new CloneDetails();
			Version = new AMVersion();
			VariableHandler = new AmCollectionVariableHandler(this);
			Metadata = Metadata.CreteNewMetadata();
			EventMapId = WellKnown.EventMaps.RdsSessionHostEventMap.Id;
		}

		protected override object GetIdValue()
		{
			return Id;
		}

		/// <summary>
		/// Any exception from GetCollection, including the not-found exception thrown by
		/// FetchInObject, becomes false with a null collection.
		/// </summary>
		public static bool TryGetCollection(Guid id, Guid environmentId, out AmCollection collection)
		{
			try
			{
				collection = GetCollection(id, environmentId);
				return true;
			}
			catch
			{
				collection = null;
				return false;
			}
		}

		public static AmCollection NewCollection(Guid environmentId)
		{
			var collection = new AmCollection(environmentId);
			// Loads the default event map placeholder at once; the collection is not persisted
			// here.
			collection.UpdateEventMap();

			return collection;
		}

		public static AmCollection GetCollection(Guid id, Guid environmentId)
		{
			// Id and environment id travel as strings; the DataPortal overrides parse them back
			// into Guids.
			return DataPortal.Fetch<AmCollection>(new Criteria(typeof(AmCollection), id.ToString(), environmentId.ToString()));
		}

		#region Overriden methods

		#region Rules

		/// <summary>
		/// Get custom rules.
		/// </summary>
		/// <returns>List of validators.</returns>
		protected override List<IValidator> GetCustomRules()
		{
			var validationContainer = ApplicationContext.Current.GetContext<IComplexValidationContainer>();

			var validators = new List<IValidator>();
			// The only custom rule: Name must satisfy the UniqueName rule that the validation
			// container provides for AmCollection.
			validators.Add(new Validator("Name",
				validationContainer.GetValidationRuleFor<AmCollection>(RuleTypes.UniqueName)));

			return validators;
		}

		#endregion Rules

		#region Update

		protected override void DoUpdate()
		{
			// Metadata is refreshed and the version is bumped before base.DoUpdate runs, so
			// version 3 becomes 4 on each update.
			Types.Metadata.UpdateMetadata(Metadata);
			Version.VersionNumber++;
			base.DoUpdate();
		}
		#endregion Update

		#endregion Overriden methods

		#region DataPortal methods
		/// <summary>Delete an AmCollection object by it's key fields.</summary>
		/// <param name="criteria">Details about the object to be deleted.</param>
		protected override void DeleteInObject(Criteria criteria)
		{
			// The environment comes from the criteria, and the string Id is parsed to a Guid
			// before the repository deletes.
			ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId()).Repository.DeleteCollection(criteria.Id.ParseGuid());
		}

		/// <summary>
		/// Fetches an AmCollection object based on the given identifier and environment.
		/// </summary>
		/// <param name="criteria">The fetch criteria.</param>
		/// <returns>Result from the persistence framework with fetched object.</returns>
		protected override DataPortalResult FetchInObject(Criteria criteria)
		{
			var result = new DataPortalResult();
			var manager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId());

			// new Guid throws a FormatException when the criteria id is not a valid Guid string.
			var collection = manager.Repository.GetCollection(new Guid(criteria.Id));
			// A missing collection surfaces as an exception, which TryGetCollection and the static
			// package and layer queries catch.
			if (collection == null)
			{
				throw new BusinessObjects.Exceptions.ObjectNotFoundDataPortalException("Collection with this id " + criteria.Id + " does not exist.");
			}
			result.Result = collection;

			return result;
		}

		/// <summary>
		/// Creates a new AmCollection object.
		/// </summary>
		/// <param name="obj">The collection to persist.</param>
		/// <param name="environmentId">The environment id.</param>
		/// <returns>Operation result.</returns>
		protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
		{
			var collection = obj as AmCollection;
			// A null or non-AmCollection argument is rejected before the repository is touched.
			if (collection == null)
			{
				throw new BusinessObjects.Exceptions.InvalidArgumentException(string.Format("Received invalid {0} object in CreateInObject() in {0}", TypeName));
			}

			ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository.AddCollection(collection);

			return new DataPortalResult();
		}

		/// <summary>
		/// Updates an AmCollection object.
		/// </summary>
		/// <param name="obj">The collection to persist.</param>
		/// <param name="environmentId">The environment id.</param>
		/// <returns>Operation result.</returns>
		protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
		{
			var collection = obj as AmCollection;
			// Same type guard as CreateInObject, then the repository replaces the stored
			// collection.
			if (collection == null)
			{
				throw new BusinessObjects.Exceptions.InvalidArgumentException(string.Format("Received invalid {0} object in UpdateInObject() in {0}", TypeName));
			}

			ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository.UpdateCollection(collection);

			return new DataPortalResult();
		}
		#endregion DataPortal methods

		public bool HasParentWithId(Guid parentCollectionId)
		{
			// Follows in-memory Parent references and does not check this collection's own Id. For
			// C → B → A, C.HasParentWithId(A.Id) is true, and the walk ends false at a root.
			return this.Parent != null && (this.Parent.Id == parentCollectionId || this.Parent.HasParentWithId(parentCollectionId));
		}

		#region GetPackagesWithVariables

		public List<AmPackage> GetPackagesWithVariables()
		{
			return
				GetPackagesWithVariables(true);
		}

		public List<AmPackage> GetPackagesWithGlobalVariables()
		{
			return
				GetPackagesWithVariables(false);
		}

		/// <summary>
		/// Gathers packages from this collection and all its ancestors. A package qualifies when it
		/// has global variables, or private ones while includePrivateVariables is true. Each
		/// package appears once by Id, at its first occurrence.
		/// </summary>
		private List<AmPackage> GetPackagesWithVariables(bool includePrivateVariables)
		{
			var packages = new List<AmPackage>();

			var collections = new List<AmCollection>();
			var parentCollection = this;
			collections.Add(parentCollection);
			while (parentCollection.Parent != null)
			{
				// Each parent is refetched from the store using the child's environment id, so a
				// missing parent throws here.
				parentCollection = GetCollection(parentCollection.Parent.Id, parentCollection.EnvironmentInfo.Id);
				collections.Add(parentCollection);
			}

			// Puts the root first, so a package shared by several levels is kept at its root-most
			// position.
			collections.Reverse();
			foreach (var collection in collections)
			{
				var relevantLayers = collection.CollectionLayers.Where(l => l.Layer != null);
				foreach (var layer in relevantLayers)
				{
					var collectionLayerPackages = layer.Layer.LayerPackages.Where(p => p.Package != null);
					foreach (var collectionLayerPackage in collectionLayerPackages)
					{
						if (collectionLayerPackage.Package != null)
						{
							if (collectionLayerPackage.Package.GlobalVariables.Any() ||
								(includePrivateVariables && collectionLayerPackage.Package.PrivateVariables.Any()))
							{
								// Skips a package already collected from an earlier layer or
								// collection.
								if (packages.All(p => p.Id != collectionLayerPackage.Package.Id))
								{
									packages.Add(collectionLayerPackage.Package);
								}
							}
						}

					}
				}

				// Direct packages follow that collection's layer packages and pass the same
				// variable filter and Id check against what was gathered so far.
				var collectionPackages = GetCollectionPackages(collection).Where(p => (p.GlobalVariables.Any() || (includePrivateVariables && p.PrivateVariables.Any())) && packages.All(pack => pack.Id != p.Id)).ToList();
				packages.AddRange(collectionPackages);
			}

			return packages;
		}
		#endregion GetPackagesWithVariables

		#region GetPackages

		/// <summary>
		/// Reads the stored copy of the collection, not an in-memory instance; a failed fetch
		/// yields an empty list. Direct packages come first, then each layer's packages in layer
		/// order, with their own order numbers; the result is neither sorted nor deduplicated.
		/// </summary>
		public static List<AmEntityPackage> GetCollectionPackages(Guid id, Guid environmentId, bool excludeLayerPackages = false)
		{
			var packages = new List<AmEntityPackage>();
			AmCollection collection = null;

			try
			{
				collection = GetCollection(id, environmentId);
			}
			catch
			{

			}

			if (collection != null)
			{
				packages.AddRange(collection.CollectionPackages.Select(cp => new AmEntityPackage { OrderNumber = cp.OrderNumber, Package = cp.Package }));
				if (!excludeLayerPackages)
				{
					var collectionLayers = collection.CollectionLayers.Where(lp => lp.Layer != null).Select(lp => lp.Layer).ToList();
					foreach (var layer in collectionLayers)
					{
						packages.AddRange(layer.LayerPackages.Select(lp => new AmEntityPackage { OrderNumber = lp.OrderNumber, Package = lp.Package }));
					}
				}
			}

			return packages;
		}

		/// <summary>
		/// Same fetch-and-swallow pattern as GetCollectionPackages, returning each layer entry with
		/// its order number; a failed fetch gives an empty list.
		/// </summary>
		public static List<AmEntityLayer> GetCollectionLayers(Guid id, Guid environmentId)
		{
			var layers = new List<AmEntityLayer>();
			AmCollection collection = null;

			try
			{
				collection = GetCollection(id, environmentId);
			}
			catch
			{

			}

			if (collection != null)
			{
				layers.AddRange(collection.CollectionLayers.Select(cl => new AmEntityLayer { OrderNumber = cl.OrderNumber, Layer = cl.Layer }));
			}

			return layers;
		}

		public static List<Guid> GetCollectionPackagesIds(Guid id, Guid environmentId)
		{
			// Includes layer packages because excludeLayerPackages defaults to false, so an Id can
			// repeat.
			return GetCollectionPackages(id, environmentId).Select(p => p.Package.Id).ToList();
		}

		/// <summary>
		/// Direct packages only; layer packages are not included.
		/// </summary>
		private static List<AmPackage> GetCollectionPackages(AmCollection collection)
		{
			var packages = new List<AmPackage>();
			packages.AddRange(collection.CollectionPackages.Select(c => c.Package));

			return packages;
		}

		#endregion GetPackages

		#region Clone
		public override AmCollection Clone()
		{
			// After base.Clone, the copy records this collection as its source and is marked new.
			// It gets a new Id and a name with " - copy" appended, so "Base" becomes "Base -
			// copy".
			var clonedCollection = base.Clone();

			((IClonableObject)clonedCollection).CloneDetails.SetCloneDetails(this);

			clonedCollection.IsNew = true;
			clonedCollection.Name = Name + " - copy";
			clonedCollection.Description = Description;
			clonedCollection.Id = Guid.NewGuid();
			// Override containers are cloned with the copy as owner, so they refer to the clone
			// and not to this collection.
			clonedCollection.OverriddenVariables = OverriddenVariables.Clone(clonedCollection);
			clonedCollection.ObsoleteOverriddenVariables = ObsoleteOverriddenVariables.Clone(clonedCollection);
			clonedCollection.CollectionLayers = CollectionLayers.Clone();
			clonedCollection.CollectionPackages = CollectionPackages.Clone();
			// The clone gets its own handler, so it reads the clone's overrides.
			clonedCollection.VariableHandler = new AmCollectionVariableHandler(clonedCollection);
			clonedCollection.Icon = Icon.GetClone();

			return clonedCollection;
		}
		#endregion Clone

		protected override IBusinessPlaceholderItem GetParentPlaceholderItem()
		{
			// The placeholder carries the parent's id and name but this collection's own Icon.
			return Parent != null ? new Placeholder(Parent.Id, Parent.Name, Icon) : null;
		}

		/// <summary>
		/// Part of IParent; both child callbacks do nothing here.
		/// </summary>
		public void RemoveChild(IChild child)
		{
		}

		public void ApplyEditChild(IChild child)
		{
		}

		/// <summary>
		/// Updates <see cref="_eventMap"/>.
		/// </summary>
		private void UpdateEventMap()
		{
			// Loads when an id is set and nothing is cached, or when the cached map's id differs;
			// a cached map X with EventMapId changed to Y reloads Y.
			if ((EventMapId != Guid.Empty && _eventMap == null) || (_eventMap != null && _eventMap.Id != EventMapId))
			{
				_eventMap = AmEventMap.GetEventMap(EventMapId, EnvironmentInfo.Id);
			}
		}

		/// <summary>
		/// Iterates ToList snapshots so entries can be removed during the loop. Each layer entry,
		/// then each package entry, is either swapped for a freshly fetched object or dropped when
		/// the repository no longer lists it. The same instance is returned.
		/// </summary>
		private static AmCollection UpdateCollectionChildrenLists(AmCollection collection)
		{
			var environmentId = collection.EnvironmentInfo.Id;
			foreach (var collectionLayer in collection.CollectionLayers.ToList())
			{
				// A layer is kept only when the repository still holds it.
				if (ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository.GetAllLayers().Any(cl => cl.Id == collectionLayer.Layer.Id))
				{
					collectionLayer.Layer = AmLayer.GetLayer(collectionLayer.Layer.Id, collection.EnvironmentInfo.Id);
				}
				else
				{
					collection.CollectionLayers.Remove(collectionLayer);
				}
			}

			// Packages get the same keep-and-refresh or remove treatment as layers above.
			foreach (var collectionPackage in collection.CollectionPackages.ToList())
			{
				if (ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository.GetAllPackages().Any(cp => cp.Id == collectionPackage.Package.Id))
				{
					collectionPackage.Package = AmPackage.GetPackage(collectionPackage.Package.Id, collection.EnvironmentInfo.Id);
				}
				else
				{
					collection.CollectionPackages.Remove(collectionPackage);
				}
			}

			return collection;
		}

		public IEnumerable<AmMediaRevision> GetMediaRevisions()
		{
			// Works from the stored collection, including layer packages. It drops null revisions
			// and keeps the first revision for each MediaId and RevisionNo pair.
			return GetCollectionPackages(Id, EnvironmentInfo.Id, excludeLayerPackages: false)
				.Select(p => p.Package.MediaRevision).Where(r => r != null)
				.GroupBy(r => new { r.MediaId, r.RevisionNo })
				.Select(g => g.First());
		}
	}
}
