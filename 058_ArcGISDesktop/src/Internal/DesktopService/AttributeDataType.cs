/*
 * Crosses COM in IUNAttributeInterop as an int: integer 0, float 1, double 2, boolean 3.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	enum AttributeDataType
	{
		esriNADTInteger,
		esriNADTFloat,
		esriNADTDouble,
		esriNADTBoolean
	}
}
