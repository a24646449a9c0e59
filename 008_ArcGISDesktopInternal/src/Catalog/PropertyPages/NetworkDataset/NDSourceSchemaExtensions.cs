/*
 * Returns an NDSourceSchema to a blank state in place. Text fields become empty strings, the array
 * fields become zero-length arrays rather than null, and the subtype indices become -1, which can
 * address no element. The element and geometry types are set to the enum members Invalid and
 * Unknown.
 */
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal static class NDSourceSchemaExtensions
	{
		public static void Reset(this NDSourceSchema subjectNDSourceSchema)
		{
			subjectNDSourceSchema.TableName = string.Empty;
			subjectNDSourceSchema.CandidateUsageTypeFlags = default(
					NDSourceSchemaCandidateUsageTypeFlags);
			subjectNDSourceSchema.NetworkElementType = (int) NDSourceSchemaNetworkElementTypeEnum.
					Invalid;
			subjectNDSourceSchema.OtherControllerNetworkName = string.Empty;
			subjectNDSourceSchema.OtherControllerNetworkTypeName = string.Empty;
			subjectNDSourceSchema.GeometryType = (int) NDSourceSchemaGeometryTypeEnum.Unknown;
			subjectNDSourceSchema.IsSimpleFeatureType = false;
			subjectNDSourceSchema.IsZAware = false;
			subjectNDSourceSchema.IsSupportedZAwarenessStatus = false;
			// Zero-length arrays let callers read Length or enumerate without a null check.
			subjectNDSourceSchema.FieldNames = new string[0];
			subjectNDSourceSchema.FieldTypes = new int[0];
			// Both subtype indices use -1, the same not-found value the lookups in these files
			// return.
			subjectNDSourceSchema.SubtypeFieldIndex = -1;
			subjectNDSourceSchema.DefaultSubtypeCodeIndex = -1;
			subjectNDSourceSchema.SubtypeNames = new string[0];
			subjectNDSourceSchema.SubtypeCodes = new int[0];
			subjectNDSourceSchema.TimeZoneEncodedValues = new string[0];
		}
	}
}
