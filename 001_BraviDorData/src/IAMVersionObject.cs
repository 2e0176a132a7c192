/*
 * An IAMObject that also carries a readable and writable AMVersion.
 */
using BraviDor.Data.Types;

namespace BraviDor.Data
{
	public interface IAMVersionObject : IAMObject
	{
		AMVersion Version { get; set; }
	}
}
