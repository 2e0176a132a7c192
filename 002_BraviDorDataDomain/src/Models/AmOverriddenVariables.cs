/*
 * A dependables list of overridden variables, built either without a parent or attached to a given
 * parent.
 */
#region

using System;
using BraviDor.Data.BusinessObjects;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmOverriddenVariables : DependablesList<AmOverriddenVariables, AmOverriddenVariable>
{
	AmOverriddenVariables() { }

	public AmOverriddenVariables(IParent parent) : base(parent) { }
}
