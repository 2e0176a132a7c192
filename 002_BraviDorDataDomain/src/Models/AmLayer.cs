/*
 * Layer business object that holds an ordered list of package entries along with its lock,
 * version, metadata, icon and clone details. Static factories create a new layer or fetch one
 * through the client data portal. The portal then calls the Fetch, Create, Update and Delete
 * overrides, and each of them finds the environment's repository from the criteria or the
 * environment id. Saving refreshes the metadata and raises the version number, and Clone produces
 * a renamed copy with a new id and its own package list and icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using Client = BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Locking;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Locking;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Mapping;
using BraviDor.Data.Types;
using Newtonsoft.Json;
using IMetadataContainer = BraviDor.Data.Types.IMetadataContainer;
using MappedToAttribute = BraviDor.Data.Mapping.MappedToAttribute;

#pragma warning disable IDE0079

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmLayer : ConcreteObject<AmLayer>, ILockable, ICriteriaContainer, IAMObject, IClonableObject, IMetadataContainer, IMediaContainer
{
	/// <summary>
	/// Used in the error text when Update or Create receives an object that is not an AmLayer.
	/// </summary>
	private const string TypeName = "AmLayer";

	/// <summary>
	/// Persisted under the name Packages; each entry pairs a package with its order number.
	/// </summary>
	[MappedTo("Packages")]
	public AmEntityPackages LayerPackages { get; set; }

	public sealed override IIdObject EnvironmentInfo
	{
		get => base.EnvironmentInfo;
		set => base.EnvironmentInfo = value;
	}

	public ILock Lock { get; private set; }

	public AMVersion Version { get; set; }
	public Metadata Metadata { get; private set; }

	[JsonProperty] ICloneDetails IClonableObject.CloneDetails { get; set; }

	protected AmLayer() : this(Guid.Empty) { }

	/// <summary>
	/// Every layer gets a fresh id, its own lock, the default layer icon, an empty package list, a
	/// new version, new metadata and empty clone details. The parameterless constructor passes
	/// Guid.Empty as the environment.
	/// </summary>
	protected AmLayer(Guid environmentId)
	{
		EnvironmentInfo = new BusinessObjects.IdObject(environmentId);
		Id = Guid.NewGuid();
		Lock = AmLock.GetAmLock(this);
		Icon = AmIcon.GetDefaultIcon(typeof(AmLayer));
		LayerPackages = new();
		Version = new();
		Metadata = Metadata.CreteNewMetadata();
		((IClonableObject)this).CloneDetails = new CloneDetails();
	}

	public static AmLayer NewLayer(Guid environmentId)
	{
		return new(environmentId);
	}

	public static AmLayer GetLayer(Guid id, Guid environmentId)
	{
		Criteria criteria = new(typeof(AmLayer), id.ToString(), environmentId.ToString());
		return Client.DataPortal.Fetch<AmLayer>(criteria);
	}

	protected override List<IValidator> GetCustomRules()
	{
		// Name must pass the unique-name rule that the validation container supplies for AmLayer.
		return new() { new Validator(nameof(Name), ApplicationContext.Current.GetContext<IComplexValidationContainer>().GetValidationRuleFor<AmLayer>(RuleTypes.UniqueName)) };
	}

	protected override void DoUpdate()
	{
		// Metadata is refreshed before the base update, and the version number rises only after
		// it, for example from 3 to 4. An exception in the base update therefore leaves the number
		// unchanged.
		Types.Metadata.UpdateMetadata(Metadata);
		base.DoUpdate();

		Version.VersionNumber++;
	}

	protected override void DeleteInObject(Criteria criteria)
	{
		ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId()).Repository.DeleteLayer(GuidUtilities.ParseGuid(criteria.Id));
	}

	protected override DataPortalResult FetchInObject(Criteria criteria)
	{
		DataPortalResult result = new();
		IEnvironmentManager dataManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId());
		AmLayer layer = dataManager.Repository.GetLayer(new(criteria.Id));

		if (layer == null)
		{
			throw new ObjectNotFoundDataPortalException(string.Format("Layer with this id {0} does not exist.", criteria.Id));
		}

		result.Result = layer;
		return result;
	}

	protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
	{
		AmLayer layer = obj as AmLayer;
		if (layer == null) throw new InvalidArgumentException(string.Format("Received invalid {0} object in UpdateInObject() in {0}", TypeName));

		IEnvironmentManager dataManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId);
		dataManager.Repository.UpdateLayer(layer, true);
		return new();
	}

	protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
	{
		AmLayer layer = obj as AmLayer;
		if (layer == null) throw new InvalidArgumentException(string.Format("Received invalid {0} object in CreateInObject() in {0}", TypeName));

		IEnvironmentManager dataManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId);
		dataManager.Repository.AddLayer(layer);
		return new();
	}

	public override AmLayer Clone()
	{
		// The copy records this layer as its source and is marked new. It then gets a new id and a
		// " - copy" suffix (Main becomes Main - copy), plus its own cloned package list and icon.
		AmLayer layer = base.Clone();

		((IClonableObject)layer).CloneDetails.SetCloneDetails(this);

		layer.IsNew = true;
		layer.Name = Name + " - copy";
		layer.Id = Guid.NewGuid();
		layer.LayerPackages = LayerPackages.Clone();
		layer.IsNew = true;
		layer.Icon = Icon.GetClone();

		return layer;
	}

	public static List<AmEntityPackage> GetLayerPackages(Guid id, Guid environmentId)
	{
		List<AmEntityPackage> entityPackages = new();
		AmLayer layer = null;
		// Any exception from the fetch, including the layer not being found, leaves layer null, so
		// the method returns an empty list.
		try
		{
			layer = GetLayer(id, environmentId);
		}
		catch
		{
		}

		if (layer != null)
		{
			// Entries are rebuilt as new AmEntityPackage objects with the same order number and
			// package. Each new entry has a fresh InstallTarget instead of the stored one, and the
			// returned list is separate from the layer's.
			entityPackages.AddRange(layer.LayerPackages.Select(cp => new AmEntityPackage { OrderNumber = cp.OrderNumber, Package = cp.Package }));
		}

		return entityPackages;
	}

	public IEnumerable<AmMediaRevision> GetMediaRevisions()
	{
		// Takes each package's media revision, drops nulls and keeps the first of each MediaId and
		// RevisionNo pair. Two packages on revision 2 of the same media therefore yield one entry.
		return LayerPackages.Select(p => p.Package.MediaRevision).Where(r => r != null).GroupBy(r => new { r.MediaId, r.RevisionNo }).Select(g => g.First());
	}
}
