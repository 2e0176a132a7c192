using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.Mapping;

namespace BraviDor.Data
{
	/// <summary>
	/// Two instances are equal when Vendor, SoftwareName, Language and Version match. Id and
	/// Revisions are ignored, so instances with different Ids can still compare equal.
	/// </summary>
	[Serializable]
	public class MediaInfo
	{
		#region Public Properties

        public Guid Id { get; set; }

		public string Vendor { get; set; }

		public string SoftwareName { get; set; }

		public string Language { get; set; }

		public string Version { get; set; }

        [DoNotMap]
		public List<int> Revisions { get; set; }

        [MappedTo("Revisions")]
        public List<MediaRevision> MediaRevisions => Revisions.Select(r => new MediaRevision(Id, r)).ToList();

	    #endregion Public Properties

	    #region Constructor

	    public MediaInfo()
	    {
	        Id = Guid.NewGuid();
	        Revisions = new List<int>();
	    }

	    #endregion Constructor

	    #region CLR methods

	    /// <summary>
        /// Protected variant of the equality check.
        /// </summary>
        /// <param name="other">What to compare with</param>
        /// <returns>True if other is considered equal</returns>
	    protected bool Equals(MediaInfo other)
	    {
	        // The static string.Equals is ordinal and case-sensitive, and it treats two nulls as
	        // equal. Keep these fields in step with GetHashCode.
	        return string.Equals(Vendor, other.Vendor) && string.Equals(SoftwareName, other.SoftwareName) && string.Equals(Language, other.Language) && string.Equals(Version, other.Version);
	    }

	    /// <summary>
	    /// Returns a hash
	    /// </summary>
	    /// <returns>hash as an int</returns>
	    public override int GetHashCode()
	    {
	        // unchecked lets the multiply-and-xor wrap on overflow instead of throwing in checked
	        // builds. A null field adds 0.
	        unchecked
	        {
	            var hashCode = Vendor != null ? Vendor.GetHashCode() : 0;
	            hashCode = (hashCode*397) ^ (SoftwareName != null ? SoftwareName.GetHashCode() : 0);
	            hashCode = (hashCode*397) ^ (Language != null ? Language.GetHashCode() : 0);
	            hashCode = (hashCode*397) ^ (Version != null ? Version.GetHashCode() : 0);
	            return hashCode;
	        }
	    }

        /// <summary>
        /// Overrides ToString to always return Vendor-Software-Language
        /// </summary>
        /// <returns>String representation of Vendor-Software-Language</returns>
        public override string ToString()
		{
			// Version is left out here; ToStringWithVersion adds it.
			return string.Format("{0}-{1}-{2}", Vendor, SoftwareName, Language);
		}

	    #endregion CLR methods

	    /// <summary>
		/// ToStringWithVersion method.
		/// </summary>
		/// <returns>String representation of Vendor-Software-Language-Version</returns>
		public string ToStringWithVersion()
		{
			return string.Format("{0}-{1}", ToString(), Version);
		}

	    /// <summary>
	    /// ToStringVendorNameLanguageVersion method.
	    /// </summary>
	    /// <returns>String representation of: "Vendor - SoftwareName - Language - Version"</returns>
	    public string ToStringVendorNameLanguageVersion()
	    {
	        return string.Format("{0} - {1} - {2} - {3}", Vendor, SoftwareName, Language, Version);
	    }

	    /// <summary>
	    /// Overrides the object.Equals() method.
	    /// </summary>
	    /// <param name="obj">Object to compare.</param>
	    /// <returns>True if the objects are considered equal. False otherwise.</returns>
	    public override bool Equals(object obj)
	    {
	        if (ReferenceEquals(null, obj)) return false;
	        if (ReferenceEquals(this, obj)) return true;
	        // An exact type match is required, so a subclass instance is never equal to a plain
	        // MediaInfo.
	        if (obj.GetType() != GetType()) return false;
	        return Equals((MediaInfo)obj);
	    }
    }
}
