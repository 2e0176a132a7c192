/*
 * Adds a Locked flag to the lightweight object and has no behaviour of its own.
 */
namespace BraviDor.Data.Domain.Models.Lightweight
{
    public class AmLockableLightweightObject : AmLightweightObject
    {
        public bool Locked { get; set; }
    }
}
