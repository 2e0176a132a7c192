/*
 * A parent with an id that exposes its action sets.
 */
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models
{
    public interface IAmActionSetParent : IParent, IIdObject
    {
        AmActionSets ActionSets { get; }
    }
}
