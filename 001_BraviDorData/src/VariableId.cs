using System;
using System.Diagnostics.CodeAnalysis;

namespace BraviDor.Data
{
    /// <summary>
    /// Identifies a variable by Id together with ParentId.
    /// </summary>
    [Serializable]
    public class VariableId
    {
        #region Public Properties

        /// <summary>
        /// Id: Refers to Variable Id, in the case of OverriddenVariable ID=Variable.ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// ParentId: Refers to Variable.ParentId, in the Case of OverriddenVariable ID=Variable.ParentId
        /// </summary>
        public Guid ParentId { get; set; }

        public VariableId()
        {
            // Both parts default to Guid.Empty.
            Id = Guid.Empty;
            ParentId = Guid.Empty;
        }

        public VariableId(Guid id, Guid parentId)
        {
            Id = id;
            ParentId = parentId;
        }

        #endregion Public Properties
    }
}
