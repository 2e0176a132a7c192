/*
 * Pairs a wrapped AmLayer with an order number and an install target so the layer can sit in an
 * ordered list. Layer reads and writes the wrapped object directly.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Mapping;
using IMetadataContainer = BraviDor.Data.Types.IMetadataContainer;
using MappedToAttribute = BraviDor.Data.Mapping.MappedToAttribute;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmEntityLayer : Wrapper<AmLayer>
{
	public AmLayer Layer { get => WrappedObject; set => WrappedObject = value; }
	public InstallTarget InstallTarget { get; set; }

	[MappedTo("OrderNumber")]
	public override int OrderNumber { get; set; }

	/// <summary>
	/// Every instance starts with a fresh InstallTarget. The two-argument constructor chains here,
	/// so it also gets one when only a layer and an order are supplied.
	/// </summary>
	public AmEntityLayer() => InstallTarget = new InstallTarget();

	public AmEntityLayer(AmLayer layer, int orderNumber) : this()
	{
		WrappedObject = layer;
		OrderNumber = orderNumber;
	}

	public override string ToString()
	{
		if (WrappedObject != null && !string.IsNullOrEmpty(WrappedObject.Name))
		{
			return WrappedObject.Name;
		}

		return base.ToString();
	}
}
