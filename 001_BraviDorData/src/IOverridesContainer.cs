/*
 * Exposes an owner's id with its current and obsolete lists of overridden variables.
 */
using System;
using System.Collections.Generic;

namespace BraviDor.Data
{
	public interface IOverridesContainer
	{
		#region Properties

		Guid Id { get; }
		List<OverriddenVariable> OverriddenVariables { get; }
        List<OverriddenVariable> ObsoleteOverriddenVariables { get; }

		#endregion Properties
	}
}
