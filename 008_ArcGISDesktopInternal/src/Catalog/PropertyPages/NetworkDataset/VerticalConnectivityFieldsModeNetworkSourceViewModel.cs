/*
 * View model for a network source's field mapping in vertical connectivity fields mode. Initialize
 * builds a sorted, grouped and filtered view of the data source fields and records whether enough
 * candidate fields pass the filter. Name adds from-node or to-node text for junction sources. The
 * static property-name arrays and set are built on first access and then reused.
 */
using ArcGIS.Core.Internal.CIM;

using System.Collections.Generic;
using System.Windows.Data;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
	public sealed class VerticalConnectivityFieldsModeNetworkSourceViewModel : FieldMappingNetworkSourceViewModelBase {
		public VerticalConnectivityFieldsModeNetworkSourceViewModel(DataSchemaSourceInfoPackage dataSourceSchemaPackage, bool isEditable, int fieldIndex = -1, PropertyPairedType propertyPairedType = PropertyPairedType.Distinct)
		: base(dataSourceSchemaPackage, isEditable, fieldIndex, propertyPairedType) {
		}


		public override void Initialize() {
			// IsInitialized stays false while the view is rebuilt and becomes true only at the
			// end.
			IsInitialized = false;
			var sourceFieldItems = new CollectionViewSource() { Source = DataSourceFields };
			DataSourceFieldItemsView = sourceFieldItems.View;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(DataSourceFieldItemsView, DataSourceFieldViewModel.OrderedSortPropertyNames, DataSourceFieldViewModel.OrderedGroupPropertyNames, false);
			DataSourceFieldItemsView.Filter = SourceFieldItem_Filter;

			// The count comes after the filter is set, so only fields that pass it are counted. A
			// view that is not a CollectionView counts as zero.
			int count = (DataSourceFieldItemsView as CollectionView)?.Count ?? 0;
			HasAtLeastMinimumCandidateDataSourceFieldItems = count >= MinimumCandidateDataSourceFieldItems;

			IsInitialized = true;
		}


		public override string Name {
			get {
				string name = NetworkSourceName;

				// Only junction sources get the adorned name. PropertyPairedType.Second picks the
				// to-node text, and any other value picks the from-node text.
				if (NetworkElementType == esriNetworkElementType.esriNETElementTypeJunction) {
					var text = Res.SourceSettingsPropertyPageViewRes.VerticalConnectivityFieldsModeSourceNameFormat2Arg;
					var fromNodeText = Res.SourceSettingsPropertyPageViewRes.VerticalConnectivityFieldsModeSourceFromNode;
					var toNodeText = Res.SourceSettingsPropertyPageViewRes.VerticalConnectivityFieldsModeSourceToNode;
					name = StringUtility.AdornBidirectionalPunctuation(string.Format(text, NetworkSourceName, (PropertyPairedType == PropertyPairedType.Second ? toNodeText : fromNodeText)), false);
				}

				return name;
			}
		}


		static string[] _orderedGroupPropertyNames;
		/// <summary>
		/// Built on the first access and cached in the static field after that.
		/// </summary>
		internal static string[] OrderedGroupPropertyNames => _orderedGroupPropertyNames ?? (_orderedGroupPropertyNames = new string[] { "NetworkElementTypeSortOrder" });

		static string[] _orderedSortPropertyNames;
		internal static string[] OrderedSortPropertyNames => _orderedSortPropertyNames ?? (_orderedSortPropertyNames = new string[] { "Name", "IsSecondMappingOfPair" });

		static string[] _orderedFilterPropertyNames;
		internal static string[] OrderedFilterPropertyNames => _orderedFilterPropertyNames ?? (_orderedFilterPropertyNames = new string[] { "IsActive" });


		static HashSet<string> _customSortPropertyNamesSet;
		internal static HashSet<string> CustomSortPropertyNamesSet => (_customSortPropertyNamesSet ?? (_customSortPropertyNamesSet = new HashSet<string>(new string[] { "Name", "DataSourceField" })));

		// Defaults to "Name".
		static string _customSortFallbackPropertyName;
		/// <summary>
		/// Cached like the arrays above.
		/// </summary>
		internal static string CustomSortFallbackPropertyName => _customSortFallbackPropertyName ?? (_customSortFallbackPropertyName = "Name");



		internal override bool SourceFieldItem_Filter(object sourceFieldItem) {
			// Items that are not DataSourceFieldViewModel are rejected. Subtype fields are always
			// excluded. The unmapped placeholder, compared by reference, passes whatever its type,
			// and any other field passes only with an integral field type.
			if (sourceFieldItem is DataSourceFieldViewModel dataSourceFieldItem) {
				return
					!dataSourceFieldItem.IsSubtype
					&& ((object)dataSourceFieldItem == DataSourceFieldViewModel.UnmappedDataSourceField || FieldsUtility.IntegralFieldTypeSet.Contains(dataSourceFieldItem.FieldType));
			}

			return false;
		}
	}
}
