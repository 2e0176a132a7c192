using System;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// Anything that is known by a Guid.
    /// </summary>
    public interface IIdObject
    {
        Guid Id { get; }
    }

    /// <summary>
    /// An id on its own, e.g. the environment a business object belongs to.
    /// </summary>
    [Serializable]
    public class IdObject : IIdObject
    {
        public Guid Id { get; set; }

        public IdObject(Guid id)
        {
            Id = id;
        }
    }
}
