using System;
using System.ComponentModel;
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models
{
    /// <summary>
    /// Defines a AmVariable which stores key-value information about its activities
    /// </summary>
    public interface IAmVariable : IAmVariableValue, ICloneable, IParent, IIdObject
    {
        [Browsable(false)]
        new bool HasPendingChanges { get; set; }

        string Name { get; }

        IParent Parent { get; }

        /// <summary>
        /// holds the id of the entity.
        /// This is the 'guid' of the entity
        /// </summary>
        Guid OriginId { get; }
        
        string FriendlyName { get; set; }
        string Description { get; set; }
        string VariableDisplayGroup { get; set; }
        /// <summary>
        /// Zero means unset; OrderByDisplayOrderNumber puts such variables last.
        /// </summary>
        int DisplayOrderNumber { get; }
        string TypeName { get; }
        Type Type { get; }
        AmVariableFilters VariableFilters { get; set; }
        AmConfigurationCategory ConfigurationCategory { get; }

        /// <summary>
        /// gets the variable from the origin class instead of the inheriting
        /// version.
        /// </summary>
        IAmVariable Entity { get; }

        /// <summary>
        /// Says which level the variable belongs to, for example Plugin for plugin-created
        /// variables.
        /// </summary>
        VariableScope VariableScope { get; }
    }
}
