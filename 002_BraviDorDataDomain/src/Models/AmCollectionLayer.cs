/*
 * Wraps an AmLayer as one entry in a collection's layer list. It adds an install target and a
 * process order number, which is mapped under the name ProcessOrderNumber.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.Mapping;
using System;

namespace BraviDor.Data.Domain.Models
{
	[Serializable]
	public class AmCollectionLayer : Wrapper<AmLayer> 
	{
		public AmLayer Layer
		{
			get { return WrappedObject; }
			set { WrappedObject = value; }
		}

		public InstallTarget InstallTarget { get; set; }

		#region OrderNumber
		[MappedTo("ProcessOrderNumber")]
		public override int OrderNumber { get; set; }

		#endregion OrderNumber

		public AmCollectionLayer() : base()
		{
			InstallTarget = new InstallTarget();
		}

		public AmCollectionLayer(AmLayer layer, int processOrderNumber) : this()
		{
			// Chaining to the parameterless constructor means InstallTarget is set before the
			// layer and order are assigned.
			WrappedObject = layer;
			OrderNumber = processOrderNumber;
		}

		public override string ToString()
		{
			// Falls back to the base text when there is no layer or it has an empty name.
			return WrappedObject != null && !string.IsNullOrEmpty(WrappedObject.Name) ? WrappedObject.Name : base.ToString();
		}
	}
}
