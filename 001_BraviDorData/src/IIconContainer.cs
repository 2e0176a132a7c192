/*
 * Exposes the path of an icon and a method that returns it as an Image.
 */
using System.Drawing;

namespace BraviDor.Data
{
	public interface IIconContainer
	{
		string IconPath { get; }
		Image GetIcon();
	}
}
