/*
 * Pairs a wrapped AmPackage with an order number and an install target; this is the entry type
 * held by AmEntityPackages and by a layer's package list. Package reads and writes the wrapped
 * object directly.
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
[SuppressMessage("Security", "CA5360:Do Not Call Dangerous Methods In Deserialization")]
public class AmEntityPackage : Wrapper<AmPackage>
{
	public AmPackage Package { get => WrappedObject; set => WrappedObject = value; }
	public InstallTarget InstallTarget { get; set; }

	[MappedTo(nameof(OrderNumber))]
	public override int OrderNumber { get; set; }

	public AmEntityPackage() => InstallTarget = new InstallTarget();

	public AmEntityPackage(AmPackage package, int orderNumber) : this()
	{
		WrappedObject = package;
		OrderNumber = orderNumber;
	}

	public override string ToString()
	{
		// Falls back to the base text when no package is wrapped or when the package name is null
		// or empty, so the entry never displays as blank text.
		if (WrappedObject != null && !string.IsNullOrEmpty(WrappedObject.Name))
		{
			return WrappedObject.Name;
		}

		return base.ToString();
	}
}
