using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviDor.Data
{
    /// <summary>
    /// A target machine in a collection, with its own variable overrides.
    /// </summary>
    [Serializable]
    public class Computer : IOverridesContainer
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid CollectionId { get; set; }

        public List<OverriddenVariable> OverriddenVariables { get; internal set; }

        public List<OverriddenVariable> ObsoleteOverriddenVariables { get; internal set; }

        public Computer()
        {
            Id = Guid.NewGuid();
            OverriddenVariables = new List<OverriddenVariable>();
            ObsoleteOverriddenVariables = new List<OverriddenVariable>();
        }

        /// <summary>
        /// Matches on both Id and ParentId; null when there is no such override.
        /// </summary>
        public IVariable GetOverriddenVariable(Guid variableId, Guid parentId)
        {
            return OverriddenVariables?.FirstOrDefault(v => v.Id == variableId && v.ParentId == parentId);
        }
    }
}
