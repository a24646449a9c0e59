/*
 * Bundles one schema source of a network dataset with the network source model that the schema
 * properties return for it, and with the reasons its use as a network source is required or
 * prohibited. The constructor does these lookups once, together with the directions model and
 * group connectivity source. The directions field-mapping array is filled later through the
 * Initialize, Append and Remove methods. Static queries classify a schema source as a spatial
 * landmarks source or a reference landmarks source.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region Public Structs and Enums Section

	public sealed class DataSchemaSourceInfoPackage
	{
		#region Constructors

		internal DataSchemaSourceInfoPackage(NDSchemaSource ndSchemaSource, NetworkDatasetSchemaProps networkDatasetSchemaProps)
		{
			this.NetworkDatasetSchemaProps = networkDatasetSchemaProps;

			NetworkSource networkSourceModel; bool isNetworkSource;
			ClassUseAsNetworkSourceRequiredReasonEnum ridReason; ClassUseAsNetworkSourceProhibitedReasonEnumFlag ipEnumFlags;
			// The model, the active flag and both reason values all come from this one query on
			// the schema properties. IsActive starts as the reported isNetworkSource and can be
			// changed later.
			this.NetworkDatasetSchemaProps.QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel(ndSchemaSource,
				out networkSourceModel, out isNetworkSource, out ridReason, out ipEnumFlags);

			this.SchemaSourceItemStruct = ndSchemaSource;
			this.NetworkSourceModel = networkSourceModel;
			this.IsActive = isNetworkSource;
			this.ClassUseAsNetworkSourceRequiredReason = ridReason;
			this.ClassUseAsNetworkSourceProhibitedReasons = ipEnumFlags;

			// The ForceExists query type is passed with the model just obtained.
			this.SourceDirectionsModel = NetworkDatasetSchemaProps.QueryNetworkSourceDirectionsModel(networkSourceModel, SourceDirectionsQueryType.ForceExists);
			this.GroupConnectivitySource = GroupConnectivityNetworkSourcePackageManager.ConvertPropertySetToGroupConnectivitySource(networkSourceModel, this.NetworkDatasetSchemaProps);
		}

		#endregion

		#region Public and Internal Properties

		public bool IsActive { get; set; }

		internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get; }

		internal static int RequiredOIDFieldLength
		{
			get { return 4; }
		}

		public NDSchemaSource SchemaSourceItemStruct
		{ get; }

		public NetworkSource NetworkSourceModel { get; }

		public NetworkSourceDirections SourceDirectionsModel { get; }

		public GroupConnectivityNetworkSource GroupConnectivitySource { get; }

		public ClassUseAsNetworkSourceRequiredReasonEnum ClassUseAsNetworkSourceRequiredReason
		{ get; set; }

		public ClassUseAsNetworkSourceProhibitedReasonEnumFlag ClassUseAsNetworkSourceProhibitedReasons
		{ get; set; }

		public DirectionsFieldMappingNetworkSource[] DirectionsFieldMappingNetworkSourceArray
		{ get; set; }

		#endregion

		#region Helper Methods

		internal void InitializeDirectionsFieldMappingNetworkSources()
		{
			// Replaces any existing array with the entries produced for this package.
			DirectionsFieldMappingNetworkSourceArray = DirectionsFieldMappingNetworkSource.EnumerableFactory(this).ToArray();
		}

		internal void AppendDirectionsFieldMappingNetworkSources(DirectionsFieldMappingNetworkSource[] dfmnsArray)
		{
			if ((dfmnsArray != null) && dfmnsArray.Any())
			{
				// A null current array is treated as empty. New entries go at the end, and no
				// duplicate check is made.
				var dfmnsList = (DirectionsFieldMappingNetworkSourceArray ?? Array.Empty<DirectionsFieldMappingNetworkSource>()).ToList();
				dfmnsList.AddRange(dfmnsArray);
				DirectionsFieldMappingNetworkSourceArray = dfmnsList.ToArray();
			}
		}

		internal void RemoveDirectionsFieldMappingNetworkSources(DirectionsFieldMappingNetworkSource[] dfmnsArray)
		{
			if ((dfmnsArray != null) && dfmnsArray.Any())
			{
				var dfmnsList = (DirectionsFieldMappingNetworkSourceArray ?? Array.Empty<DirectionsFieldMappingNetworkSource>()).ToList();
				// Matching uses the element type's equality through a HashSet, and every
				// occurrence of a listed entry is removed. Null or empty input leaves the array
				// untouched.
				var removeDirectionsFieldMappingNetworkSourceSet = new System.Collections.Generic.HashSet<DirectionsFieldMappingNetworkSource>(dfmnsArray);
				dfmnsList.RemoveAll((dfmns) => { return removeDirectionsFieldMappingNetworkSourceSet.Contains(dfmns); });
				DirectionsFieldMappingNetworkSourceArray = dfmnsList.ToArray();
			}
		}

		#endregion

		#region Dataset Schema Methods (General Public)

		public string QueryFieldName(int fieldIndex)
		{
			// An index outside the field name array gives an empty string, for example index 3
			// when there are three names.
			if ((fieldIndex < 0) || (fieldIndex >= this.SchemaSourceItemStruct.FieldNames.Length))
			{
				return String.Empty;
			}

			return this.SchemaSourceItemStruct.FieldNames[fieldIndex];
		}

		internal static bool QueryHasLandmarksDataSource(NDSchemaSource dataSchemaSourceItemStruct)
		{
			return QueryHasSpatialLandmarksDataSource(dataSchemaSourceItemStruct) || QueryHasReferenceLandmarksDataSource(dataSchemaSourceItemStruct);
		}

		internal static bool QueryHasSpatialLandmarksDataSource(NDSchemaSource dataSchemaSourceItemStruct)
		{
			// Point geometry is required, and both OIDBytes and one of the FieldTypes values must
			// equal RequiredOIDFieldLength (4).
			return (dataSchemaSourceItemStruct.GeometryTypeEnumValue == mitaDorType.mitaDorPoint)
				&& (dataSchemaSourceItemStruct.OIDBytes == RequiredOIDFieldLength)
				&& dataSchemaSourceItemStruct.FieldTypes.Contains(RequiredOIDFieldLength);
		}

		internal static bool QueryHasReferenceLandmarksDataSource(NDSchemaSource dataSchemaSourceItemStruct)
		{
			// Decided only by the DirectionsStreetsLandmarksTable flag, whatever the geometry
			// type.
			return dataSchemaSourceItemStruct.SchemaSourceAuxiliaryTypesEnumFlag.HasFlag(NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsStreetsLandmarksTable);
		}

		#endregion
	}

	#endregion
}
