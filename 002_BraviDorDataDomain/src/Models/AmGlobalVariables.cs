/*
 * A variable list whose BeforeAdding hook marks each added variable as global before the base
 * list's own adding logic runs.
 */
#region

using System;
using BraviDor.Data.BusinessObjects;

#endregion

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmGlobalVariables : AmVariables
{
	protected AmGlobalVariables() { }

	public static AmGlobalVariables NewAmGlobalVariables(IParent parent)
	{
		return new(parent);
	}

	protected AmGlobalVariables(IParent parent) : base(parent) { }

	protected override void BeforeAdding(AmVariable globalVariable)
	{
		globalVariable.VariableScope = VariableScope.Global;
		base.BeforeAdding(globalVariable);
	}
}
