/*
 * Wraps one data source schema with the network source model, its directions model and its group
 * connectivity schema, all looked up or created through a shared NetworkDatasetSchemaProps
 * instance. The constructor must fetch the source model first, because the directions and group
 * connectivity steps both read NetworkSourceModel. The directions field mapping array starts out
 * null. Initializing it replaces it outright, while append and remove each build a new array.
 * Static helpers decide whether a schema qualifies as a spatial or reference landmarks source.
 */
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Internal.DesktopService;

using System.Collections.Generic;
using System.Linq;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
	public sealed class DataSourceSchemaPackage {
		internal DataSourceSchemaPackage(NDSourceSchema/*!is struct!*/ sourceSchema, NetworkDatasetSchemaProps networkDatasetSchemaProps) {
			NetworkDatasetSchemaProps = networkDatasetSchemaProps;

			NetworkSource sourceModel;
			bool isActive;
			ClassUseAsNetworkSourceRequiredReasonEnum required;
			ClassUseAsNetworkSourceProhibitedReasonEnumFlag prohibited;
			// One call fills the source model, the active state and both reason values together,
			// and the steps below read the model it returns.
			NetworkDatasetSchemaProps.QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel(sourceSchema, out sourceModel, out isActive, out required, out prohibited);
			DataSourceSchemaItemStruct = sourceSchema;
			NetworkSourceModel = sourceModel;
			IsActive = isActive;
			ClassUseAsNetworkSourceRequiredReason = required;
			ClassUseAsNetworkSourceProhibitedReasons = prohibited;

			// Note: Query… will create a new SourceDirections model if needed.
			SourceDirectionsModel = NetworkDatasetSchemaProps.QueryNetworkSourceDirectionsModel(NetworkSourceModel, SourceDirectionsQueryType.ForceExists);

			// Reads the NetworkSourceModel assigned above, so it has to stay after the query.
			GroupConnectivitySourceSchema = GroupConnectivityNetworkSourceSchemaPackageManager.ConvertPropertySetToGroupConnectivitySourceSchema(NetworkSourceModel, NetworkDatasetSchemaProps);
		}


		public bool IsActive { get; set; } // active -or- inactive.

		internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get; }

		internal static int RequiredOIDFieldLength => 4;

		public NDSourceSchema/*!is struct!*/ DataSourceSchemaItemStruct { get; }

		public NetworkSource NetworkSourceModel { get; }

		public NetworkSourceDirections SourceDirectionsModel { get; }

		public GroupConnectivityNetworkSource GroupConnectivitySourceSchema { get; }

		public ClassUseAsNetworkSourceRequiredReasonEnum ClassUseAsNetworkSourceRequiredReason { get; set; }
		public ClassUseAsNetworkSourceProhibitedReasonEnumFlag ClassUseAsNetworkSourceProhibitedReasons { get; set; }


		public DirectionsFieldMappingNetworkSource[] DirectionsFieldMappingNetworkSourceArray { get; set; } // Can be null.

		/// <summary>
		/// Replaces whatever array was there, with no merging.
		/// </summary>
		internal void InitializeDirectionsFieldMappingNetworkSources() {
			DirectionsFieldMappingNetworkSourceArray = DirectionsFieldMappingNetworkSource.EnumerableFactory(this).ToArray();
		}

		/// <summary>
		/// Null or empty input leaves the array unchanged, even when it is null. Otherwise a null
		/// array counts as empty, so a first append holds just dfmnsArray's items. Duplicates are
		/// not filtered.
		/// </summary>
		internal void AppendDirectionsFieldMappingNetworkSources(DirectionsFieldMappingNetworkSource[] dfmnsArray) {
			if (dfmnsArray != null && dfmnsArray.Any()) {
				var list = (DirectionsFieldMappingNetworkSourceArray ?? []).ToList();
				list.AddRange(dfmnsArray);
				DirectionsFieldMappingNetworkSourceArray = list.ToArray();
			}
		}

		/// <summary>
		/// Removes every occurrence of each listed item, matched by the HashSet's equality. A null
		/// array with non-empty input becomes an empty array.
		/// </summary>
		internal void RemoveDirectionsFieldMappingNetworkSources(DirectionsFieldMappingNetworkSource[] dfmnsArray) {
			if (dfmnsArray != null && dfmnsArray.Any()) {
				var removeDirectionsFieldMappingNetworkSourceSet = new HashSet<DirectionsFieldMappingNetworkSource>(dfmnsArray);
				var list = (DirectionsFieldMappingNetworkSourceArray ?? []).ToList();
				list.RemoveAll(dfmns => removeDirectionsFieldMappingNetworkSourceSet.Contains(dfmns));
				DirectionsFieldMappingNetworkSourceArray = list.ToArray();
			}
		}


		/// <summary>
		/// Any index outside FieldNames returns an empty string; with two names, index 2 or -1
		/// gives "".
		/// </summary>
		public string QueryFieldName(int fieldIndex) {
			if (fieldIndex < 0 || fieldIndex >= DataSourceSchemaItemStruct.FieldNames.Length) {
				return string.Empty;
			}

			return DataSourceSchemaItemStruct.FieldNames[fieldIndex];
		}


		internal static bool QueryHasLandmarksDataSourceSchema(NDSourceSchema/*!is struct!*/ dataSourceSchemaItemStruct) {
			// Tries the spatial check first, and the reference check runs only if that fails.
			return QueryHasSpatialLandmarksDataSourceSchema(dataSourceSchemaItemStruct) || QueryHasReferenceLandmarksDataSourceSchema(dataSourceSchemaItemStruct);
		}

		internal static bool QueryHasSpatialLandmarksDataSourceSchema(NDSourceSchema/*!is struct!*/ dataSourceSchemaItemStruct) {
			// All three must hold: the point geometry type, OIDBytes equal to
			// RequiredOIDFieldLength (4), and at least one field type equal to 4.
			return dataSourceSchemaItemStruct.GeometryType == (int)mitaDorType.mitaDorPoint
				&& dataSourceSchemaItemStruct.OIDBytes == RequiredOIDFieldLength
				&& dataSourceSchemaItemStruct.FieldTypes.Contains(4);
		}

		internal static bool QueryHasReferenceLandmarksDataSourceSchema(NDSourceSchema/*!is struct!*/ dataSourceSchemaItemStruct) {
			// Casts the int to the flag enum and tests only the Landmarks bit, so other bits do
			// not matter.
			return ((NDSourceAuxiliarySchemaTypesFlag)dataSourceSchemaItemStruct.AuxiliarySchemaTypesFlag).HasFlag(NDSourceAuxiliarySchemaTypesFlag.Landmarks);
		}
	}

	internal static class DataSourceSchemaExtensions {
		public static NDSourceSchema/*!is struct!*/ QueryDefault() {
			return NetworkDatasetSchemaProps.NDSourceSchemaStructFactory();
		}
	}
}
