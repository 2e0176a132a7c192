/*
 * Plain data holder for an object's id, name, description, version and parent link, with no
 * behaviour or validation.
 */
using System;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Models.Lightweight
{
    public class AmLightweightObject
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public AMVersion Version { get; set; }
        public AmLightweightObject Parent { get; set; }
    }
}
