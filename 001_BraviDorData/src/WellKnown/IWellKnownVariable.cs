using System;

namespace AM.Data.WellKnown.Interfaces
{
    /// <summary>
    /// A variable whose id and names are fixed in code.
    /// </summary>
    public interface IWellKnownVariable
    {
        Guid Id { get; }

        string Name { get; }

        string FriendlyName { get; }
    }
}
