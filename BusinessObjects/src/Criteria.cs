/*
 * Carries the type, the object id and the environment id that a data portal call needs. Both ids
 * are kept as strings and parsed back to Guid only when asked. The Guid constructor formats ids
 * with Guid.ToString, whose default hyphenated form Guid.Parse reads back.
 */
using System;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// Says which object of which type, in which environment, a data portal call is about. Ids
    /// travel as strings.
    /// </summary>
    [Serializable]
    public class Criteria : IIdObject
    {
        private readonly Type _containedType;

        public string Id { get; }

        public string EnvironmentId { get; }

        public Criteria(Type containedType, string id, string environmentId)
        {
            _containedType = containedType;
            Id = id;
            EnvironmentId = environmentId;
        }

        public Criteria(Type containedType, Guid id, Guid environmentId)
            : this(containedType, id.ToString(), environmentId.ToString())
        {
        }

        /// <summary>
        /// IIdObject callers get a Guid that is parsed on every read. A malformed string id
        /// therefore throws FormatException here, not when the object is built.
        /// </summary>
        Guid IIdObject.Id => Id.ParseGuid();

        public Guid GetEnvironmentId()
        {
            return EnvironmentId.ParseGuid();
        }

        public Type GetContainedType()
        {
            return _containedType;
        }
    }

    public static class GuidUtilities
    {
        public static Guid ParseGuid(this string value)
        {
            return Guid.Parse(value);
        }
    }
}
