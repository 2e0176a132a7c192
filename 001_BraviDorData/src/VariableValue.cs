/*
 * Wraps one untyped value; variables, overrides and filters read and write their values through
 * it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BraviDor.Data
{
	[Serializable]
	public class VariableValue
	{
		private object value;

		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
