using System;

namespace BraviDor.Data.Mapping
{
    /// <summary>
    /// Names the member or type this one is mapped to when the names differ.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class MappedToAttribute : Attribute
    {
        public string Name { get; }

        public MappedToAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The property is left out of mapping.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotMapAttribute : Attribute
    {
    }

    /// <summary>
    /// The property is mapped to the parent of the dependable object it belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MappedToDependableParentAttribute : Attribute
    {
    }
}
