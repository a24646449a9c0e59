/*
 * Tree node kinds. Branch is 0 and the default, and Leaf is 1.
 */
namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
	internal enum NodeType
	{
		Branch,
		Leaf
	}
}
