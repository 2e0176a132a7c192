/*
 * Holds a collection's ordered layer entries; the factory creates an empty list, and Clone casts
 * the base list clone to this type.
 */
using BraviDor.Data.BusinessObjects;
using System;

namespace BraviDor.Data.Domain.Models
{
	[Serializable]
	public class AmCollectionLayers : ConcreteObjectList<AmCollectionLayers, AmCollectionLayer>
	{
		public AmCollectionLayers() : base() { }

		public static AmCollectionLayers NewAmCollectionLayers()
		{
			return new AmCollectionLayers();
		}

		public override AmCollectionLayers Clone()
		{
			
			return (AmCollectionLayers)GetClone();
		}
	}
}
