/*
 * Gives a temporary node a full name, key, OID, and small and large preview images with a fallback
 * CIM color.
 */
using ArcGIS.Core.CIM;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	internal interface ITempNode
	{
		string FullName { get; set; }
		string Key { get; set; }
		long OID { get; set; }
		(ImageSource SmallImage, ImageSource LargeImage, CIMColor FallBackColor) PreviewImages { get; set; }
	}
}
