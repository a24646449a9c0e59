/*
 * Kinds of default item repair, numbered 0 to 3, with None as zero.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum DefaultItemRepairType
	{
		None = 0,
		Geodatabase = 1,
		Toolbox = 2,
		HomeFolder = 3
	}
}
