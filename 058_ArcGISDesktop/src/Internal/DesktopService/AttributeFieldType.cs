/*
 * Field types used by IUNAttributeInterop, numbered implicitly from 0 (small integer) to 13 (big
 * integer). Values cross COM as ints, so inserting a member would renumber every later one.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	enum AttributeFieldType
	{
		esriFieldTypeSmallInteger,
		esriFieldTypeInteger,
		esriFieldTypeSingle,
		esriFieldTypeDouble,
		esriFieldTypeString,
		esriFieldTypeDate,
		esriFieldTypeOID,
		esriFieldTypeGeometry,
		esriFieldTypeBlob,
		esriFieldTypeRaster,
		esriFieldTypeGUID,
		esriFieldTypeGlobalID,
		esriFieldTypeXML,
		esriFieldTypeBigInteger
	}
}
