using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A stored object known by its Id and Name.
    /// </summary>
    public interface IAMObject
    {
        Guid Id { get; }

        string Name { get; }
    }
}
