/*
 * Holds the bindable state of the Summarize tab of an evaluate pane: tab headers, expander flags,
 * combo-box lists and selections, statistics grid rows, threshold inputs, zone layers and their
 * renderers. The pane is split into a suitable-area side and a criterion-area side, and most
 * members come in parallel pairs, one for each side. Nearly every property only stores its value
 * through SetProperty and does no other work. The two function-index setters are the exception:
 * when the index really changes, they call the statistics or query child view model for that side.
 * Those child view models have to be assigned before an index of 1 or 2 is chosen.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using SummarizeSuitabilityAreaHistogramViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeSAHistogramViewModel;
using SummarizeSuitabilityAreaStatisticsViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeSAStatisticsViewModel;
using SummarizeSuitabilityAreaQueryViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeSAQueryViewModel;
using SummarizeCriterionAreaHistogramViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeCAHistogramViewModel;
using SummarizeCriterionAreaStatisticsViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeCAStatisticsViewModel;
using SummarizeCriterionAreaQueryViewModel = ArcGIS.Desktop.GeoProcessing.SAModels.SummarizeCAQueryViewModel;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
	// Summarize tab Evaluate pane
	internal partial class EvaluateSummarizeViewModel : SuitabilityEvaluateViewModel
	{
		#region Summarize group variables
		// Summarize group area headers
		private header_summarize_sa[] _summarizeSuitabilityAreaTabs;
		/// <summary>
		/// Header currently active among _summarizeSuitabilityAreaTabs; it is read and written
		/// through ActiveSummarizeSuitabilityTab, where a value of any other type is stored as null
		/// by the "as" cast.
		/// </summary>
		private header_summarize_sa _activeSummarizeSuitabilityTab;
		/// <summary>
		/// Criterion-side headers. SummarizeCriterionAreaTabs exposes this array only as a
		/// read-only IEnumerable, so the array itself can be replaced only from inside the class.
		/// </summary>
		private header_summarize_ca[] _summarizeCriterionAreaTabs;
		private header_summarize_ca _activeSummarizeCriteriaTab;
		// Parameter help variables
		private string _helpParamName;
		/// <summary>
		/// Backing value of Optional. Like the help name and help XML beside it, it has no logic
		/// beyond the change notification in its property.
		/// </summary>
		private bool _optional;
		private string _samHelpXml;
		// Expander statuses
		private bool _summarizeSuitabilityZonesOpen = false;
		private bool _summarizeSuitabilityPolygonsOpen = false;
		private bool _summarizeSuitabilityFieldOpen = false;
		private bool _summarizeSuitabilityStatisticOpen = false;
		private bool _summarizeCriteriaZonesOpen = false;
		private bool _summarizeCriteriaPolygonsOpen = false;
		private bool _summarizeCriteriaFieldOpen = false;
		private bool _summarizeCriteriaStatisticOpen = false;
		/// <summary>
		/// The HSQ flag exists on the criteria side only, so the criteria side has five expander
		/// flags and the suitable side four. All of them start closed (false).
		/// </summary>
		private bool _summarizeCriteriaHSQOpen = false;

		// Summarize suitability area histogram variables
		private System.Windows.Controls.ComboBox _summarizeSuitabilityAreaCB;
		/// <summary>
		/// Child view models for the suitable side. The statistics and query instances are called
		/// without a null check by ActivateSummarizeSuitabilityAreaFunction, so they must be set
		/// before SelectedSummarizeSuitabilityIndex becomes 1 or 2.
		/// </summary>
		private SummarizeSuitabilityAreaHistogramViewModel _summarizeSuitabilityAreaHistogram;
		private SummarizeSuitabilityAreaStatisticsViewModel _summarizeSuitabilityAreaStatistics;
		private SummarizeSuitabilityAreaQueryViewModel _summarizeSuitabilityAreaQuery;

		// Summarize criterion area zones variables
		private SummarizeCriterionAreaHistogramViewModel _summarizeCriterionAreaHistogram;
		/// <summary>
		/// Criterion-side child view models. The same precondition holds through
		/// ActivateSummarizeCriterionAreaFunction and SelectedSummarizeCriteriaIndex.
		/// </summary>
		private SummarizeCriterionAreaStatisticsViewModel _summarizeCriterionAreaStatistics;
		private SummarizeCriterionAreaQueryViewModel _summarizeCriterionAreaQuery;

		// Summarize combo box variables
		private ObservableCollection<Layer> _summarizeFeatureLayers;
		/// <summary>
		/// Layer names for the suitable-area combo box, kept as strings apart from the Layer
		/// objects in _summarizeFeatureLayers.
		/// </summary>
		private ObservableCollection<string> _summarizeSuitabilityAreaFeatureLayerItems;
		private ObservableCollection<string> _summarizeSuitabilityAreaFeatureFieldItems;
		private string _selectedSummarizeSuitabilityAreaFeatureField;
		private ObservableCollection<SummarizeSA_StatisticItem> _summarizeSuitabilityAreaStatisticItems;
		/// <summary>
		/// The chosen statistic item, held apart from its index. Neither setter keeps the other in
		/// step.
		/// </summary>
		private SummarizeSA_StatisticItem _selectedSummarizeSuitabilityAreaStatisticItem;
		private ObservableCollection<string> _summarizeSuitabilitySumAreaFieldItems;
		private string _selectedSummarizeSuitabilitySumAreaField;
		/// <summary>
		/// Visibility flag for the sum-field list. Setting it does not fill or clear that list.
		/// </summary>
		private bool _showSummarizeSuitabilitySumAreaFields;
		private bool _summarizeSAApplyEnabled;
		private ObservableCollection<string> _summarizeSuitabilityValueAreaFieldItems;
		private string _selectedSummarizeSuitabilityValueAreaField;
		private bool _showSummarizeSuitabilityValueAreaFields;
		private bool _summarizeCAApplyEnabled;
		/// <summary>
		/// One flag shared by both sides for showing the threshold inputs.
		/// </summary>
		private bool _showSummarizeThresholdInputs;
		// Summarize Statistics DataGrid
		private SuitabilityAreaStatInfo _summarizeSuitabilityStatisticRow;
		/// <summary>
		/// Statistics rows for the suitable side. The single row in
		/// _summarizeSuitabilityStatisticRow is not tied to any member of this list.
		/// </summary>
		private ObservableCollection<SuitabilityAreaStatInfo> _suitabilityAreaStatRows;
		// Summarize Criteria zones DataGrid
		private CriterionAreaStatInfo _summarizeCriterionStatisticRow;
		private ObservableCollection<CriterionAreaStatInfo> _criterionAreaStatRows;
		private ObservableCollection<string> _summarizeCriterionAreaFeatureLayerItems;
		private ObservableCollection<string> _summarizeCriterionAreaFeatureFieldItems;
		private string _selectedSummarizeCriterionAreaFeatureField;
		private ObservableCollection<string> _summarizeCriterionAreaCriterionItems;
		private ObservableCollection<SummarizeCA_StatisticItem> _summarizeCriterionAreaStatisticItems;
		/// <summary>
		/// Index for the criterion statistic list. It has no property wrapper here, so changing the
		/// field raises no change notification.
		/// </summary>
		private int _summarizeCriterionAreaStatisticIndex;
		private SummarizeCA_StatisticItem _selectedSummarizeCriterionAreaStatisticItem;
		private ObservableCollection<string> _summarizeCriterionSumAreaFieldItems;
		private string _selectedSummarizeCriterionSumAreaField;
		private bool _showSummarizeCriterionSumAreaFields;
		// Summarize Threshold
		private ObservableCollection<string> _summarizeSAAreaThresholdFieldItems;
		/// <summary>
		/// The two threshold field lists each come with an index and a selected name. The two
		/// threshold value lists that follow have a selected value but no index.
		/// </summary>
		private int _summarizeSAAreaThresholdFieldIndex;
		private string _selectedSummarizeSAAreaThresholdField;
		private ObservableCollection<string> _summarizeSAValueThresholdFieldItems;
		private int _summarizeSAValueThresholdFieldIndex;
		private string _selectedSummarizeSAValueThresholdField;
		private ObservableCollection<string> _summarizeSAAreaThresholdValues;
		private string _selectedSummarizeSAAreaThresholdValue;
		private ObservableCollection<string> _summarizeSAValueThresholdValues;
		private string _selectedSummarizeSAValueThresholdValue;
		/// <summary>
		/// The mean threshold is held as text, not a number, so any parsing has to happen where it
		/// is used.
		/// </summary>
		private string _summarizeMeanThresholdValue;
		// Summarize zone layers
		private Layer _summarizeSuitableAreaZones;
		/// <summary>
		/// Zone layers for the two sides, stored as plain fields with no property or change
		/// notification.
		/// </summary>
		private Layer _summarizeCriterionAreaZones;
		// Summarize zone layer renderers
		internal bool LeftZoneRendered = false;
		internal bool RightZoneRendered = false;
		/// <summary>
		/// CIM renderer definitions kept for the two zone layers, so a layer's drawing can be
		/// described and applied apart from the layer object itself.
		/// </summary>
		internal CIMRenderer SummarizeSuitableAreaRenderer;
		internal CIMRenderer SummarizeCriterionAreaRenderer;
		// Summarize zone layer new renderer update
		private bool _updateOnOpen = false;
		// Summarize zone layer type
		private bool _prevLayerType = false;
		#endregion
		/// <summary>
		/// Short identifier of this pane, returned as a fixed two-letter code.
		/// </summary>
		public override string Tag => "ES"; // Evaluate Summarize
		/// <summary>
		/// The title comes from the localized resources, so it follows the UI language rather than
		/// being fixed text.
		/// </summary>
		public override string Title => SaModelsResources.EvaluateSummarize;

		#region Summarize Areas - -Evaluate Panel

		// Properties  
		#region Evaluate group properties
		#region Summarize Suitable Areas
		// SelectedSummarizeSuitabilityIndex getter and setter. Indicates which function is used to summarize suitable areas
		public int SelectedSummarizeSuitabilityIndex
		{
			get => _selectedSummarizeSuitabilityIndex;
			set
			{
				// Returning early when the value is unchanged means that choosing the option
				// already selected does not call the child view model a second time.
				if (_selectedSummarizeSuitabilityIndex == value)
					return;
				SetProperty(ref _selectedSummarizeSuitabilityIndex, value, () => SelectedSummarizeSuitabilityIndex);
				// Runs after SetProperty, so the index is already stored and announced when the
				// child view model is told to show itself.
				ActivateSummarizeSuitabilityAreaFunction();
			}
		}
		/// <summary>
		/// Dispatches on the stored index. For example, a change from 0 to 1 calls
		/// ShowSuitabilityAreaStatistics, and a change from 1 to 2 calls ShowSuitabilityAreaQuery.
		/// Index 0 and any value other than 1 or 2 fall through with no call.
		/// </summary>
		private void ActivateSummarizeSuitabilityAreaFunction()
		{
			// Returns without hiding anything, so whatever panel a previous choice showed is not
			// closed by this method.
			if (_selectedSummarizeSuitabilityIndex == 0) // default option selected
			{
				return;
			}
			else if (_selectedSummarizeSuitabilityIndex == 1) // Statistics option selected
			{
				_summarizeSuitabilityAreaStatistics.ShowSuitabilityAreaStatistics();
			}
			else if (_selectedSummarizeSuitabilityIndex == 2) // Query option selected
			{
				_summarizeSuitabilityAreaQuery.ShowSuitabilityAreaQuery();
			}
		}
		#endregion

		#region Summarize Criteria Areas
		// SelectedSummarizeCriteriaIndex getter and setter. Indicates which function is used to summarize criterion areas
		public int SelectedSummarizeCriteriaIndex
		{
			get => _selectedSummarizeCriteriaIndex;
			set
			{
				if (_selectedSummarizeCriteriaIndex == value)
					return;
				SetProperty(ref _selectedSummarizeCriteriaIndex, value, () => SelectedSummarizeCriteriaIndex);
				// Same order as the suitable side: store and announce the new index first, then
				// dispatch on it.
				ActivateSummarizeCriterionAreaFunction();
			}
		}
		/// <summary>
		/// Criterion counterpart of the suitable-side dispatcher: 1 shows statistics, 2 shows the
		/// query, and every other value does nothing.
		/// </summary>
		private void ActivateSummarizeCriterionAreaFunction()
		{
			if (_selectedSummarizeCriteriaIndex == 0) // default option selected
			{
				return;
			}
			else if (_selectedSummarizeCriteriaIndex == 1) // Statistics option selected
			{
				_summarizeCriterionAreaStatistics.ShowCriteriaAreaStatistics();
			}
			else if (_selectedSummarizeCriteriaIndex == 2) // Query option selected
			{
				_summarizeCriterionAreaQuery.ShowCriteriaAreaQuery();
			}
		}
		#endregion

		#region Summarize Group Area Headers
		/// <summary>
		/// Returns the array itself, so it is null until the array is assigned.
		/// </summary>
		public IEnumerable<header_summarize_sa> SummarizeSuitabilityAreaTabs => _summarizeSuitabilityAreaTabs;

		public object ActiveSummarizeSuitabilityTab
		{
			get { return _activeSummarizeSuitabilityTab; }
			set
			{
				// The cast turns a binding value of the wrong type into null, so an unexpected
				// item clears the active header rather than throwing.
				SetProperty(ref _activeSummarizeSuitabilityTab, value as header_summarize_sa, "ActiveSummarizeSuitabilityTab");
				_activeSummarizeSuitabilityTab = value as header_summarize_sa;
			}
		}


		public IEnumerable<header_summarize_ca> SummarizeCriterionAreaTabs => _summarizeCriterionAreaTabs;

		public object ActiveSummarizeCriteriaTab
		{
			get { return _activeSummarizeCriteriaTab; }
			set
			{
				// Same cast rule as the suitable side: a value that is not a header_summarize_ca
				// is stored as null.
				SetProperty(ref _activeSummarizeCriteriaTab, value as header_summarize_ca, "ActiveSummarizeCriteriaTab");
				_activeSummarizeCriteriaTab = value as header_summarize_ca;
			}
		}
		#endregion
		#endregion
		#region Summarize group properties
		// Parameter help name
		public string HelpParamName
		{
			get { return _helpParamName; }
			// Parameter help members only store their text. No lookup into the XML happens here.
			set => SetProperty(ref _helpParamName, value, () => HelpParamName);
		}

		// Optional parameter flag
		public bool Optional
		{
			get => _optional;
			set
			{
				SetProperty(ref _optional, value, () => Optional);
			}
		}

		// Parameter help XML
		public string SAMHelpXML
		{
			get { return _samHelpXml; }
			set => SetProperty(ref _samHelpXml, value, () => SAMHelpXML);
		}

		// Expander statuses
		public bool SummarizeSuitabilityZonesOpen
		{
			get => _summarizeSuitabilityZonesOpen;
			set => SetProperty(ref _summarizeSuitabilityZonesOpen, value, () => SummarizeSuitabilityZonesOpen);
		}

		public bool SummarizeSuitabilityPolygonsOpen
		{
			get => _summarizeSuitabilityPolygonsOpen;
			set => SetProperty(ref _summarizeSuitabilityPolygonsOpen, value, () => SummarizeSuitabilityPolygonsOpen);
		}

		public bool SummarizeSuitabilityFieldOpen
		{
			get => _summarizeSuitabilityFieldOpen;
			set => SetProperty(ref _summarizeSuitabilityFieldOpen, value, () => SummarizeSuitabilityFieldOpen);
		}

		public bool SummarizeSuitabilityStatisticOpen
		{
			get => _summarizeSuitabilityStatisticOpen;
			set => SetProperty(ref _summarizeSuitabilityStatisticOpen, value, () => SummarizeSuitabilityStatisticOpen);
		}

		public bool SummarizeCriteriaZonesOpen
		{
			get => _summarizeCriteriaZonesOpen;
			set => SetProperty(ref _summarizeCriteriaZonesOpen, value, () => SummarizeCriteriaZonesOpen);
		}

		public bool SummarizeCriteriaPolygonsOpen
		{
			get => _summarizeCriteriaPolygonsOpen;
			set => SetProperty(ref _summarizeCriteriaPolygonsOpen, value, () => SummarizeCriteriaPolygonsOpen);
		}

		public bool SummarizeCriteriaFieldOpen
		{
			get => _summarizeCriteriaFieldOpen;
			set => SetProperty(ref _summarizeCriteriaFieldOpen, value, () => SummarizeCriteriaFieldOpen);
		}

		public bool SummarizeCriteriaStatisticOpen
		{
			get => _summarizeCriteriaStatisticOpen;
			set => SetProperty(ref _summarizeCriteriaStatisticOpen, value, () => SummarizeCriteriaStatisticOpen);
		}

		public bool SummarizeCriteriaHSQOpen
		{
			get => _summarizeCriteriaHSQOpen;
			set => SetProperty(ref _summarizeCriteriaHSQOpen, value, () => SummarizeCriteriaHSQOpen);
		}

		// Summarize suitability area histogram variables
		// Zone ComboBox
		public System.Windows.Controls.ComboBox SummarizeSuitabilityAreaCB
		{
			// Holds the WPF ComboBox control itself rather than a selected value, so the view
			// model keeps a direct reference to that control.
			get { return _summarizeSuitabilityAreaCB; }
			set => SetProperty(ref _summarizeSuitabilityAreaCB, value, () => SummarizeSuitabilityAreaCB);
		}

		// Zone Histogram view model
		public SummarizeSuitabilityAreaHistogramViewModel SummarizeSuitabilityAreaHistogram
		{
			get => _summarizeSuitabilityAreaHistogram;
			// Replacing a child view model does not run the dispatcher again. The new instance is
			// used only the next time the function index changes.
			set => SetProperty(ref _summarizeSuitabilityAreaHistogram, value, () => SummarizeSuitabilityAreaHistogram);
		}

		// Zone Statistics view model
		public SummarizeSuitabilityAreaStatisticsViewModel SummarizeSuitabilityAreaStatistics
		{
			get => _summarizeSuitabilityAreaStatistics;
			set => SetProperty(ref _summarizeSuitabilityAreaStatistics, value, () => SummarizeSuitabilityAreaStatistics);
		}

		// Zone Query view model
		public SummarizeSuitabilityAreaQueryViewModel SummarizeSuitabilityAreaQuery
		{
			get => _summarizeSuitabilityAreaQuery;
			set => SetProperty(ref _summarizeSuitabilityAreaQuery, value, () => SummarizeSuitabilityAreaQuery);
		}

		// Summarize criteria area histogram variables
		public SummarizeCriterionAreaHistogramViewModel SummarizeCriterionAreaHistogram
		{
			get => _summarizeCriterionAreaHistogram;
			set => SetProperty(ref _summarizeCriterionAreaHistogram, value, () => SummarizeCriterionAreaHistogram);
		}

		// Summarize criterion area statistics variables
		public SummarizeCriterionAreaStatisticsViewModel SummarizeCriterionAreaStatistics
		{
			get => _summarizeCriterionAreaStatistics;
			set => SetProperty(ref _summarizeCriterionAreaStatistics, value, () => SummarizeCriterionAreaStatistics);
		}

		// Summarize criterion area query variables
		public SummarizeCriterionAreaQueryViewModel SummarizeCriterionAreaQuery
		{
			get => _summarizeCriterionAreaQuery;
			set => SetProperty(ref _summarizeCriterionAreaQuery, value, () => SummarizeCriterionAreaQuery);
		}

		// Summarize combo box properties
		#region Summarize Group
		// Summarize layer list
		public ObservableCollection<Layer> SummarizeFeatureLayers
		{
			get { return _summarizeFeatureLayers; }
			// Replacing the whole collection needs the change notification that SetProperty
			// raises. Adding or removing items is reported by ObservableCollection itself.
			set => SetProperty(ref _summarizeFeatureLayers, value, () => SummarizeFeatureLayers);
		}

		// Summarize Area feature layer items
		public ObservableCollection<string> SummarizeSuitabilityAreaFeatureLayerItems
		{
			get { return _summarizeSuitabilityAreaFeatureLayerItems; }
			set => SetProperty(ref _summarizeSuitabilityAreaFeatureLayerItems, value, () => SummarizeSuitabilityAreaFeatureLayerItems);
		}

		// Summarize Area selected feature layer for Statistics
		public string SelectedSummarizeSuitabilityAreaFeatureLayer
		{
			get { return _selectedSummarizeSuitabilityAreaFeatureLayer; }
			// The layer is chosen by name string, not by Layer object.
			set => SetProperty(ref _selectedSummarizeSuitabilityAreaFeatureLayer, value, () => SelectedSummarizeSuitabilityAreaFeatureLayer);
		}

		// Summarize Area feature layers index
		public int SummarizeSuitabilityAreaFeatureLayerIndex
		{
			get => _summarizeSuitabilityAreaFeatureLayerIndex;
			// The index and the selected name are separate properties. Setting one here never
			// updates the other.
			set => SetProperty(ref _summarizeSuitabilityAreaFeatureLayerIndex, value, () => SummarizeSuitabilityAreaFeatureLayerIndex);
		}

		// Summarize Area feature field items
		public ObservableCollection<string> SummarizeSuitabilityAreaFeatureFieldItems
		{
			get { return _summarizeSuitabilityAreaFeatureFieldItems; }
			set => SetProperty(ref _summarizeSuitabilityAreaFeatureFieldItems, value, () => SummarizeSuitabilityAreaFeatureFieldItems);
		}

		// Summarize Area feature field selected
		public string SelectedSummarizeSuitabilityAreaFeatureField
		{
			get { return _selectedSummarizeSuitabilityAreaFeatureField; }
			set => SetProperty(ref _selectedSummarizeSuitabilityAreaFeatureField, value, () => SelectedSummarizeSuitabilityAreaFeatureField);
		}

		// Summarize Area feature fields index
		public int SummarizeSuitabilityAreaFeatureFieldIndex
		{
			get => _summarizeSuitabilityAreaFeatureFieldIndex;
			set => SetProperty(ref _summarizeSuitabilityAreaFeatureFieldIndex, value, () => SummarizeSuitabilityAreaFeatureFieldIndex);
		}

		// Summarize Area statistic items
		public ObservableCollection<SummarizeSA_StatisticItem> SummarizeSuitabilityAreaStatisticItems
		{
			get { return _summarizeSuitabilityAreaStatisticItems; }
			// The statistic list holds SummarizeSA_StatisticItem objects rather than strings,
			// unlike the layer and field lists.
			set => SetProperty(ref _summarizeSuitabilityAreaStatisticItems, value, () => SummarizeSuitabilityAreaStatisticItems);
		}

		// Summarize Area statistics index
		public int SummarizeSuitabilityAreaStatisticIndex
		{
			get => _summarizeSuitabilityAreaStatisticIndex;
			set => SetProperty(ref _summarizeSuitabilityAreaStatisticIndex, value, () => SummarizeSuitabilityAreaStatisticIndex);
		}

		// Summarize Area statistic item selected
		public SummarizeSA_StatisticItem SelectedSummarizeSuitabilityAreaStatisticItem
		{
			get { return _selectedSummarizeSuitabilityAreaStatisticItem; }
			// Item and index can disagree. Code reading the choice must decide which one it
			// trusts.
			set => SetProperty(ref _selectedSummarizeSuitabilityAreaStatisticItem, value, () => SelectedSummarizeSuitabilityAreaStatisticItem);
		}

		// Summarize Area sum statistic fields
		public ObservableCollection<string> SummarizeSuitabilitySumAreaFieldItems
		{
			get { return _summarizeSuitabilitySumAreaFieldItems; }
			set => SetProperty(ref _summarizeSuitabilitySumAreaFieldItems, value, () => SummarizeSuitabilitySumAreaFieldItems);
		}

		// Summarize Area sum statistic field selected
		public string SelectedSummarizeSuitabilitySumAreaField
		{
			get { return _selectedSummarizeSuitabilitySumAreaField; }
			set => SetProperty(ref _selectedSummarizeSuitabilitySumAreaField, value, () => SelectedSummarizeSuitabilitySumAreaField);
		}

		// Summarize Area sum statistic field index
		public int SummarizeSuitabilitySumAreaFieldIndex
		{
			get => _summarizeSuitabilitySumAreaFieldIndex;
			// Sum-field index, kept apart from SelectedSummarizeSuitabilitySumAreaField in the
			// same way as the other index and selection pairs.
			set => SetProperty(ref _summarizeSuitabilitySumAreaFieldIndex, value, () => SummarizeSuitabilitySumAreaFieldIndex);
		}

		// Summarize Area show sum fields items
		public bool ShowSummarizeSuitabilitySumAreaFields
		{
			get => _showSummarizeSuitabilitySumAreaFields;
			set => SetProperty(ref _showSummarizeSuitabilitySumAreaFields, value, () => ShowSummarizeSuitabilitySumAreaFields);
		}

		// Summarize Area statistics Apply button
		public bool SummarizeSAApplyEnabled
		{
			get => _summarizeSAApplyEnabled;
			// Only stores the flag. Nothing in these setters works out whether Apply should be
			// enabled.
			set => SetProperty(ref _summarizeSAApplyEnabled, value, () => SummarizeSAApplyEnabled);
		}
		#endregion

		#region Summarize criterion Area
		// Summarize Area value field items
		public ObservableCollection<string> SummarizeSuitabilityValueAreaFieldItems
		{
			get { return _summarizeSuitabilityValueAreaFieldItems; }
			set => SetProperty(ref _summarizeSuitabilityValueAreaFieldItems, value, () => SummarizeSuitabilityValueAreaFieldItems);
		}

		// Summarize Area value field selected
		public string SelectedSummarizeSuitabilityValueAreaField
		{
			get { return _selectedSummarizeSuitabilityValueAreaField; }
			// Value-field selection. Like the sum field, it comes with an item list, an index and
			// a visibility flag.
			set => SetProperty(ref _selectedSummarizeSuitabilityValueAreaField, value, () => SelectedSummarizeSuitabilityValueAreaField);
		}

		// Summarize Area value field index
		public int SummarizeSuitabilityValueAreaFieldIndex
		{
			get => _summarizeSuitabilityValueAreaFieldIndex;
			set => SetProperty(ref _summarizeSuitabilityValueAreaFieldIndex, value, () => SummarizeSuitabilityValueAreaFieldIndex);
		}

		// Summarize Area show value fields items
		public bool ShowSummarizeSuitabilityValueAreaFields
		{
			get => _showSummarizeSuitabilityValueAreaFields;
			set => SetProperty(ref _showSummarizeSuitabilityValueAreaFields, value, () => ShowSummarizeSuitabilityValueAreaFields);
		}

		// Summarize Criterion Area Apply button
		public bool SummarizeCAApplyEnabled
		{
			get => _summarizeCAApplyEnabled;
			// Criterion-side Apply flag, independent of the suitable-side one.
			set => SetProperty(ref _summarizeCAApplyEnabled, value, () => SummarizeCAApplyEnabled);
		}
		#endregion

		#region Summarize Areas Thresholds
		// Summarize threshold inputs will show
		public bool ShowSummarizeThresholdInputs
		{
			get => _showSummarizeThresholdInputs;
			// Setting this flag does not fill or clear any of the threshold lists.
			set => SetProperty(ref _showSummarizeThresholdInputs, value, () => ShowSummarizeThresholdInputs);
		}
		#endregion
		#endregion
		#region Summarize group DataGrid properties

		public SuitabilityAreaStatInfo SummarizeSuitabilityStatisticRow
		{
			get => _summarizeSuitabilityStatisticRow;
			// Single row held apart from SuitabilityAreaStatRows. Assigning it does not add it to
			// that list.
			set => SetProperty(ref _summarizeSuitabilityStatisticRow, value, () => SummarizeSuitabilityStatisticRow);
		}
		// Summarize zones statistics list
		public ObservableCollection<SuitabilityAreaStatInfo> SuitabilityAreaStatRows
		{
			get { return _suitabilityAreaStatRows; }
			// Swapping in a new collection raises change notification through SetProperty. Editing
			// rows inside the current one relies on ObservableCollection's own events.
			set => SetProperty(ref _suitabilityAreaStatRows, value, () => SuitabilityAreaStatRows);
		}

		public CriterionAreaStatInfo SummarizeCriterionStatisticRow
		{
			get => _summarizeCriterionStatisticRow;
			// Criterion counterpart of the single suitability row, equally unlinked to its list.
			set => SetProperty(ref _summarizeCriterionStatisticRow, value, () => SummarizeCriterionStatisticRow);
		}
		// Summarize criterion areas statistics list
		public ObservableCollection<CriterionAreaStatInfo> CriterionAreaStatRows
		{
			get { return _criterionAreaStatRows; }
			set => SetProperty(ref _criterionAreaStatRows, value, () => CriterionAreaStatRows);
		}

		public ObservableCollection<string> SummarizeCriterionAreaFeatureLayerItems
		{
			get { return _summarizeCriterionAreaFeatureLayerItems; }
			// Criterion-side layer names, as strings, matching the suitable-side pattern of an
			// item list, a selected name and an index.
			set => SetProperty(ref _summarizeCriterionAreaFeatureLayerItems, value, () => SummarizeCriterionAreaFeatureLayerItems);
		}

		public string SelectedSummarizeCriterionAreaFeatureLayer
		{
			get { return _selectedSummarizeCriterionAreaFeatureLayer; }
			set => SetProperty(ref _selectedSummarizeCriterionAreaFeatureLayer, value, () => SelectedSummarizeCriterionAreaFeatureLayer);
		}

		public int SummarizeCriterionAreaFeatureLayerIndex
		{
			get => _summarizeCriterionAreaFeatureLayerIndex;
			set => SetProperty(ref _summarizeCriterionAreaFeatureLayerIndex, value, () => SummarizeCriterionAreaFeatureLayerIndex);
		}

		public ObservableCollection<string> SummarizeCriterionAreaFeatureFieldItems
		{
			get { return _summarizeCriterionAreaFeatureFieldItems; }
			set => SetProperty(ref _summarizeCriterionAreaFeatureFieldItems, value, () => SummarizeCriterionAreaFeatureFieldItems);
		}

		public string SelectedSummarizeCriterionAreaFeatureField
		{
			get { return _selectedSummarizeCriterionAreaFeatureField; }
			// The selected field name and SummarizeCriterionAreaFeatureFieldIndex are stored
			// separately and are not kept in step here.
			set => SetProperty(ref _selectedSummarizeCriterionAreaFeatureField, value, () => SelectedSummarizeCriterionAreaFeatureField);
		}

		public int SummarizeCriterionAreaFeatureFieldIndex
		{
			get => _summarizeCriterionAreaFeatureFieldIndex;
			set => SetProperty(ref _summarizeCriterionAreaFeatureFieldIndex, value, () => SummarizeCriterionAreaFeatureFieldIndex);
		}

		public ObservableCollection<string> SummarizeCriterionAreaCriterionItems
		{
			get { return _summarizeCriterionAreaCriterionItems; }
			set => SetProperty(ref _summarizeCriterionAreaCriterionItems, value, () => SummarizeCriterionAreaCriterionItems);
		}

		public int SummarizeCriterionAreaCriterionIndex
		{
			get { return _summarizeCriterionAreaCriterionIndex; }
			// The criterion list has only an index and no selected-name property, so a consumer
			// must map the index back into SummarizeCriterionAreaCriterionItems.
			set => SetProperty(ref _summarizeCriterionAreaCriterionIndex, value, () => SummarizeCriterionAreaCriterionIndex);
		}
		#endregion
		#endregion
	} // end EvaluateSummarizeViewModel class
} // end ArcGIS.Desktop.GeoProcessing.SAModels namespace
