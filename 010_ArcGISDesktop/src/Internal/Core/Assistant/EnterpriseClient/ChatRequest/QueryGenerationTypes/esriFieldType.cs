/*
 * Lists field types numbered 0 through 17 with no gaps. SmallInteger is 0 and therefore the
 * default, and esriFieldTypeNull is the highest at 17.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public enum esriFieldType
{
	esriFieldTypeSmallInteger = 0,
	esriFieldTypeInteger = 1,
	esriFieldTypeSingle = 2,
	esriFieldTypeDouble = 3,
	esriFieldTypeString = 4,
	esriFieldTypeDate = 5,
	esriFieldTypeOID = 6,
	esriFieldTypeGeometry = 7,
	esriFieldTypeBlob = 8,
	esriFieldTypeRaster = 9,
	esriFieldTypeGUID = 10,
	esriFieldTypeGlobalID = 11,
	esriFieldTypeXML = 12,
	esriFieldTypeBigInteger = 13,
	esriFieldTypeDateOnly = 14,
	esriFieldTypeTimeOnly = 15,
	esriFieldTypeTimestampOffset = 16,
	esriFieldTypeNull = 17
}
