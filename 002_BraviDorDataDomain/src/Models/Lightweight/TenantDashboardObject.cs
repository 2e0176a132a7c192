/*
 * Flattens an object's id, name, type and version, plus two metadata entries, into one dashboard
 * row. The factory reads the author and a last-modified value from the metadata properties and
 * treats a missing key as an empty string.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Models.Lightweight
{
    public class TenantDashboardObject
    {
        private const string MetadataLastModifiedKey = "Last modified";
        private const string MetadataAuthorKey = "Author";

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ObjectType { get; set; }

        public AMVersion Version { get; set; }

        public string Author { get; set; }

        public DateTime LastChange { get; set; }

        public static TenantDashboardObject ToTenantDashboardObject(string amObjectType, string name, Guid id,
            Metadata metadata, AMVersion version)
        {
            var author = GetValueFromDictionary(metadata.Properties, MetadataAuthorKey);
            var lastModified = GetValueFromDictionary(metadata.Properties, MetadataLastModifiedKey);
            var lastModifiedDateTime = DateTime.MinValue;

            // The last-modified value is read as a tick count. A missing key leaves LastChange at
            // DateTime.MinValue. A non-numeric value makes Convert.ToInt64 throw a
            // FormatException. For example, "0" also gives DateTime.MinValue, because zero ticks
            // is that date.
            if (lastModified != String.Empty)
                lastModifiedDateTime = new DateTime(Convert.ToInt64(lastModified));

            return new TenantDashboardObject
            {
                Id = id,
                Name = name,
                ObjectType = amObjectType,
                Version = version,
                Author = author,
                LastChange = lastModifiedDateTime
            };
        }

        /// <summary>
        /// A missing key gives an empty string instead of a KeyNotFoundException. A key that is
        /// present returns its stored value unchanged.
        /// </summary>
        private static string GetValueFromDictionary(IDictionary<string, string> dict, string key)
        {
            var value = String.Empty;

            if (dict.ContainsKey(key))
                value = dict[key];

            return value;
        }
    }
}
