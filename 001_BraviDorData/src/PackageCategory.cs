/*
 * Models a tree of package categories linked by parent references, with ParentId kept in step for
 * storage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using BraviDor.Data.Types;

namespace BraviDor.Data
{
	[Serializable]
	[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
	[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
	public class PackageCategory : IAMObject
	{
		#region Private Properties

		/// <summary>
		/// Not serialized, so a deserialized category has a null Parent while ParentId still holds
		/// the parent's id.
		/// </summary>
		[NonSerialized]
		private PackageCategory parent;

		#endregion Private Properties

		#region Public Properties

		public Guid Id { get; set; }

		public string Name { get; set; }

        public Guid ParentId { get; internal set; }

		public PackageCategory Parent 
		{
			get { return parent; }
			// Setting the parent also sets ParentId, or Guid.Empty when there is no parent.
			set 
			{ 
				parent = value;
                ParentId = parent == null ? Guid.Empty : parent.Id;
			}
		}

        #endregion Public Properties

        #region Constructor

        public PackageCategory()
		{
			Id = Guid.NewGuid();
		}

        #endregion Constructor

        /// <summary>
        /// Joins names from the root down to this node; for example, Office under Apps under Root
        /// gives Root\Apps\Office on Windows.
        /// </summary>
        public string GetPath()
		{
			var retVal = Name;

			var pc = Parent;
			while (pc != null)
			{
			   	retVal = pc.Name + Path.DirectorySeparatorChar + retVal;
				pc = pc.Parent;
			}
			return retVal;
		}

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name)
                ? base.ToString()
                : Name;
        }
	}
}
