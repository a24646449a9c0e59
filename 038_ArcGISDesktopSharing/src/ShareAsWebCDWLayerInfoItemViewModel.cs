/*
 * Defines a selectable option item and a per-layer view model that picks the layer's option list,
 * default selection and snapshot label from its layer type string. Each item's KeyValue holds one
 * of the CDWOption constants, and ToString returns the display name.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
	internal class SelectionItemViewMode : PropertyChangedBase
	{
		private string _displayName;
		private string _keyValue;
		private bool _isSelectable;

		public string DisplayName
		{
			get
			{
				return _displayName;
			}

			set
			{
				SetProperty(ref _displayName, value, () => DisplayName);
			}
		}

		public string KeyValue
		{
			get
			{
				return _keyValue;
			}

			set
			{
				SetProperty(ref _keyValue, value, () => KeyValue);
			}
		}

		public bool IsSelectable
		{
			get
			{
				return _isSelectable;
			}

			set
			{
				SetProperty(ref _isSelectable, value, () => IsSelectable);
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}

		public SelectionItemViewMode(string displayName, string keyValue)
		{
			_displayName = displayName;
			_keyValue = keyValue;
			// New items start selectable.
			_isSelectable = true;
		}
	}

	internal class CDWLayerInfoItemViewModel : PropertyChangedBase
	{
		/// <summary>
		/// Key values stored in option items; only CDWOptionMV and CDWOptionBaseTable are assigned
		/// in this file.
		/// </summary>
		internal static string CDWOptionMV = "createMaterializedView";
		internal static string CDWOptionSnapshot = "createSnapshot";
		internal static string CDWOptionBaseTable = "executeDynamically";

		/// <summary>
		/// Layer type strings compared in the constructor to decide which options a layer gets.
		/// </summary>
		internal static string LayerTypeBaseTable = "CDWBaseTable";
		internal static string LayerTypeBindData = "CDWBinedData";
		internal static string LayerTypeFeatureBinned = "CDWBinningData";
		internal static string LayerTypeMaterializedView = "CDWMaterializedView";
		internal static string LayerTypeNotSupportMVQueryData = "CDWNoMVQueryData";
		internal static string LayerTypeNormal = "CDWQueryData";
		internal static string LayerTypeSnowflakeQueryData = "CDWSnowflakeQueryData";

		public string LayerName { get; set; }
		public string LayerURL { get; set; }

		public string LayerType { get; set; }

		public string SnapshotOption { get; set; }

		ObservableCollection<SelectionItemViewMode> _optionItems = new ObservableCollection<SelectionItemViewMode>();

		/// <summary>
		/// Right after construction this is true only for the final constructor branch, which adds
		/// two items; the other branches add one.
		/// </summary>
		public bool HasMultipleOptions
		{
			get { return OptionItems.Count > 1; }
		}

		public ObservableCollection<SelectionItemViewMode> OptionItems
		{
			get { return _optionItems; }
		}

		private SelectionItemViewMode _selectedOption;

		public SelectionItemViewMode SelectedOption
		{
			get
			{
				return _selectedOption;
			}

			set
			{
				SetProperty(ref _selectedOption, value, () => SelectedOption);
			}
		}

		public CDWLayerInfoItemViewModel(string name, string url, string type, bool isSDSFeatureService = false)
		{
			LayerName = name;
			LayerURL = url;
			LayerType = type;
			// Binned data from a feature service gets a single item labeled with the none
			// resource. Binned, feature-binned and base-table layers otherwise get a single item
			// with the other label. Both use the CDWOptionBaseTable key.
			if (type == LayerTypeBindData && isSDSFeatureService)
			{
				OptionItems.Add(new SelectionItemViewMode(Properties.Resources.CDWOptionNone, CDWOptionBaseTable));
				SelectedOption = OptionItems[0];
				SnapshotOption = Properties.Resources.CDWOptionNone;
			}
			else if (type == LayerTypeBindData || type == LayerTypeFeatureBinned || type == LayerTypeBaseTable)
			{
				OptionItems.Add(new SelectionItemViewMode(Properties.Resources.CDWOptionNoMVSnapshot, CDWOptionBaseTable));
				SelectedOption = OptionItems[0];
				SnapshotOption = Properties.Resources.CDWOptionNone;
			}
			else
			{
				OptionItems.Add(new SelectionItemViewMode(Properties.Resources.CDWOptionCreateMV, CDWOptionMV));
				OptionItems.Add(new SelectionItemViewMode(Properties.Resources.CDWOptionNoMVSnapshot, CDWOptionBaseTable));
				// Example: "CDWSnowflakeQueryData" gets both items but defaults to the second
				// (CDWOptionBaseTable). "CDWQueryData" or any unrecognized type defaults to the
				// first (CDWOptionMV).
				SelectedOption = type == LayerTypeNotSupportMVQueryData || type == LayerTypeSnowflakeQueryData ? OptionItems[1] : OptionItems[0];
				SnapshotOption = Properties.Resources.CDWOptionCreateSnapshot;
			}
		}
	}
}
