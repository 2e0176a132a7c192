#region

using System;
using BraviDor.Data.BusinessObjects;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmEntityPackages : ConcreteObjectList<AmEntityPackages, AmEntityPackage>
{
	public AmEntityPackages() { }

	public static AmEntityPackages NewAmEntityPackages()
	{
		return new();
	}

	/// <summary>
	/// GetClone returns object, so the result is cast to this list type.
	/// </summary>
	public override AmEntityPackages Clone()
	{
		return (AmEntityPackages)GetClone();
	}
}
