/*
 * Describes a variable: its id and parent id, its display data, its runtime type and type name,
 * its value through IVariableValue, its filters, category and scope, and whether it has pending
 * changes. Variable and OverriddenVariable implement it, and each returns itself as Entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BraviDor.Data.Types;

namespace BraviDor.Data
{
	public interface IVariable : IVariableValue, ICloneable
	{
		#region Properties

		Guid Id { get; }

		Guid ParentId { get; }

		[Browsable(false)]
		bool HasPendingChanges { get; set; }

		string Name { get; }

		string FriendlyName { get; set; }
		
		string Description { get; set; }

		string VariableDisplayGroup { get; set; }
		
		int DisplayOrderNumber { get; }

		Type Type { get; }

		string TypeName { get; }

        List<VariableFilter> VariableFilters { get; set; }

	    ConfigurationCategory ConfigurationCategory { get; }

        IVariable Entity { get; }

        VariableScope VariableScope { get; }

        #endregion Properties
	}
}
