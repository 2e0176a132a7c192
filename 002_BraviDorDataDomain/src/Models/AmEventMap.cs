/*
 * Event map object that can only be read: GetEventMap builds criteria from the map id and the
 * environment id and fetches through the client data portal, which reaches FetchInObject and reads
 * the map from that environment's repository. Create, update and delete all throw
 * NotSupportedException.
 */
#region

using System;
using System.Collections.Generic;
using BraviDor.Data.BusinessObjects;
using Client = BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.Domain.Persistence;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmEventMap : ConcreteObject<AmEventMap>
{
	public List<Guid> SupportedPluginIds { get; set; }

	private AmEventMap()
	{
		// A new map gets a fresh id and an empty plugin id list, so SupportedPluginIds can be
		// added to at once.
		Id = Guid.NewGuid();
		SupportedPluginIds = new();
	}

	internal static AmEventMap NewEventMap()
	{
		return new();
	}

	public static AmEventMap GetEventMap(Guid id, Guid environmentId)
	{
		Criteria criteria = new(typeof(AmEventMap), id.ToString(), environmentId.ToString());
		return Client.DataPortal.Fetch<AmEventMap>(criteria);
	}

	protected override void DeleteInObject(Criteria criteria)
	{
		throw new NotSupportedException();
	}

	protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
	{
		throw new NotSupportedException();
	}

	protected override DataPortalResult FetchInObject(Criteria criteria)
	{
		DataPortalResult result = new();
		IEnvironmentManager dataManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId());
		AmEventMap eventMap = dataManager.Repository.GetEventMap(new(criteria.Id));

		// A missing map is reported as an ObjectNotFoundDataPortalException that carries the
		// requested id, instead of returning a null result.
		if (eventMap == null)
		{
			throw new ObjectNotFoundDataPortalException(string.Format("EventMap with this id {0} does not exist.", criteria.Id));
		}

		result.Result = eventMap;
		return result;
	}

	protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
	{
		throw new NotSupportedException();
	}


	public static Guid GetGoldenImageEventMapId()
	{
		return AM.Data.WellKnown.WellKnown.EventMaps.GoldenImageEventMap.Id;
	}
}
