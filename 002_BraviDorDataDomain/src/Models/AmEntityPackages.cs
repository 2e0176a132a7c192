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
	/// Casts through object because the generic clone returns the base list type, not this concrete
	/// list.
	/// </summary>
	public override AmEntityPackages Clone()
	{
		return (AmEntityPackages)(object)((BusinessListBase<AmEntityPackage>)this).GetClone();
	}
}
