/*
 * Backs a report panel that edits how a single map frame in a report layout follows the report's
 * rows: extent fit, scale or camera height, rounding, margin, clipping, rotation, feature filter
 * and highlighting. Query takes the selected map frame, finds its report and active section, works
 * on a CloneAsync copy of the frame's CIM view, and then calls QuerySettings. QuerySettings loads
 * the section's CIMSpatialMapSeries, derives which options are enabled, and rebuilds the three
 * field pickers. Setters change _spatialSeriesProps or the _cimView camera and then call
 * CommitAsync. DoUpdateOperation packages both into an undoable
 * ReportUpdateMapFrameElementOperation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using LocalResources = ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Core;
using static ArcGIS.Core.Internal.CIM.CIMGeomertyHelper;
using static ArcGIS.Desktop.Internal.Layouts.PropertyPages.DisplayUnitEnvironmentExtensions;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class ReportMapFrameDisplayPanelVM : ElementPanelVMBase, IDataErrorInfo
	{
		#region Fields
		/// <summary>
		/// False while QuerySettings rebuilds state; OnFieldChanged and MapPropertiesChanged do
		/// nothing until it turns true at the end of QuerySettings.
		/// </summary>
		private bool _initialized;
		private MapFrame _mapFrame;
		/// <summary>
		/// Working copy of the map frame's view; camera edits made here reach the element only when
		/// DoUpdateOperation assigns it to the CIM map frame.
		/// </summary>
		private CIMMapView _cimView;
		private Report _report;
		private Map _curMap;
		private ReportDataSource _reportDataSource;
		private ReportSectionElement _activeReportSection;
		/// <summary>
		/// Series settings being edited; replaced by the active section's stored series when one
		/// exists for this frame, otherwise the defaults built in Create stay in use.
		/// </summary>
		private CIMSpatialMapSeries _spatialSeriesProps;
		/// <summary>
		/// Ground elevation in the view's height units, subtracted from or added to camera Z so
		/// that 3D heights are measured above ground.
		/// </summary>
		private double _groundElevation;
		private MapViewInternal _mapView;
		/// <summary>
		/// Re-entry guard for DoUpdateOperation, set while an update operation is being built and
		/// run.
		/// </summary>
		private bool _updating;
		/// <summary>
		/// PE code of the linear display unit shown with the margin value, chosen by InitMargin.
		/// </summary>
		private int _marginPECode;
		private FieldsPickerProperties _scaleFieldProperties;
		private bool _isClippingEnabled;
		private FieldsPickerProperties _rotationFieldProperties;
		private FieldsPickerProperties _filterFieldProperties;
		private string _nameField;
		private bool _isFilterFieldEnabled;
		private bool _applyFeatureFilter;
		private bool _isApplyFeatureFilterEnabled;
		private bool _showDataSourceWarningMessage;
		private bool _highlightFeatures;
		#endregion

		internal override Task OnShowAsync(bool show)
		{
			return base.OnShowAsync(show);
		}

		internal override void Create()
		{
			// Defaults used until a stored series is found: enabled, scale rounding 1000, and a
			// margin of 10 percent.
			_spatialSeriesProps = new CIMSpatialMapSeries()
			{
				Enabled = true,
				ScaleRounding = 1000,
				Margin = 10,
				MarginType = ArcGIS.Core.Geometry.UnitType.Percent
			};
			// Starts with an empty camera so scale, height and rotation reads have an object to
			// use before any frame is queried.
			_cimView = new CIMMapView { Camera = new CIMViewCamera() };
			ElementEvent.Subscribe(OnMapFrameViewChanged);
			MapPropertyChangedEvent.Subscribe(MapPropertiesChanged);
		}

		internal override void Dispose()
		{
			// Mirrors Create, and also detaches this panel from any field pickers built by
			// QuerySettings so they stop calling OnFieldChanged.
			ElementEvent.Unsubscribe(OnMapFrameViewChanged);
			MapPropertyChangedEvent.Unsubscribe(MapPropertiesChanged);
			if (_scaleFieldProperties != null)
				_scaleFieldProperties.PropertyChanged -= OnFieldChanged;
			if (_rotationFieldProperties != null)
				_rotationFieldProperties.PropertyChanged -= OnFieldChanged;
			if (_filterFieldProperties != null)
				_filterFieldProperties.PropertyChanged -= OnFieldChanged;
		}

		internal override async Task Query()
		{
			// Works only with exactly one element and one CIM element, and both must be map
			// frames; any other selection leaves the previous state untouched.
			if (_elements == null || _elements.Count() != 1 ||
				_cimElements == null || _cimElements.Count() != 1)
				return;

			MapFrame mapFrame = _elements.FirstOrDefault() as MapFrame;
			CIMMapFrame cimMapFrame = _cimElements.FirstOrDefault() as CIMMapFrame;
			if (mapFrame == null || cimMapFrame == null)
				return;

			// Cleared before any await so field and map-property callbacks are ignored while state
			// is reloaded.
			_initialized = false;
			_mapFrame = mapFrame;
			_curMap = mapFrame.Map;

			// The report is found through the container, so the container must be a Layout; when
			// it is not, or when it has no report, the panel keeps its old settings.
			_report = (_container as Layout)?.FindReport();
			if (_report == null)
				return;

			_activeReportSection = _report.ActiveSection;

			//Update enabled to match the active report section
			NotifyPropertyChanged(() => IsEnabled);

			//Set the MapView
			_mapView = LayoutsModule.ActiveLayoutView?.GetMapView(_mapFrame);
			_groundElevation = 0;
			if (_mapView != null)
				_groundElevation = _mapView.GetCameraGroundElevation() / _mapView.GetHeightMetersPerUnit();
			var cimElement = _cimElements.FirstOrDefault();
			var cimView = cimElement is CIMMapFrame ? (cimElement as CIMMapFrame).View : null;
			if (cimView != null)
			{
				// The copy is edited instead of the element's own view, so camera changes stay
				// local until they are committed.
				_cimView = await Util.CloneAsync(cimView);
			}

			await QuerySettings();

			await base.Query();
		}

		private async Task QuerySettings()
		{
			// Cleared again because MapPropertiesChanged calls this method directly, without going
			// through Query.
			_initialized = false;
			if (_elements == null || _elements.Length != 1 || !(_elements[0] is MapFrame) ||
				_cimElements == null || _cimElements.Length != 1)
				return;

			_reportDataSource = _report.ActiveSectionDataSource;
			if (_reportDataSource == null)
				return;

			// Each old picker is detached before it is replaced, so a stale picker cannot raise
			// OnFieldChanged against the new series.
			if (_scaleFieldProperties != null)
				_scaleFieldProperties.PropertyChanged -= OnFieldChanged;
			_scaleFieldProperties = null;
			if (_rotationFieldProperties != null)
				_rotationFieldProperties.PropertyChanged -= OnFieldChanged;
			_rotationFieldProperties = null;
			if (_filterFieldProperties != null)
				_filterFieldProperties.PropertyChanged -= OnFieldChanged;
			_filterFieldProperties = null;

			// Finds the section's stored properties whose Element equals this map frame's name; a
			// match that is not a map frame entry, or one with no series, leaves
			// _spatialSeriesProps as it was.
			var cimReportElement = _activeReportSection
				?.GetCIMReportElementFieldProperties()
				?.Where(f => f.Element == _mapFrame.Name)
				.FirstOrDefault();
			if (cimReportElement is CIMReportMapFrameElementProperties mapCIM)
			{
				if (mapCIM.SpatialMapSeries != null)
				{
					_spatialSeriesProps = mapCIM.SpatialMapSeries;
				}
			}
			_spatialSeriesProps.MapFrameName = _mapFrame?.Name;

			_highlightFeatures = (cimReportElement as CIMReportMapFrameElementProperties)?.HighlightFeatures ?? false;
			NotifyPropertyChanged(() => HighlightFeatures);

			var sourceType = await ReportUtilities.GetReportSourceGeometryType(_reportDataSource);
		
			//Used to enable the best fit option
			this.IsBestFitEnabled = !(sourceType == mitaDorType.mitaDorPoint && (_activeReportSection is ReportDetails) && _mapView?.MapViewingMode == MapViewingMode.Map);

			//Used to enable the clipping option
			_isClippingEnabled = (sourceType == mitaDorType.mitaDorPolygon && _mapView?.MapViewingMode == MapViewingMode.Map);

			//If we can't enable best fit and it's selected, default back to center and maintain scale
			if (!IsBestFitEnabled && _spatialSeriesProps.ExtentOptions == ExtentFitType.BestFit)
				_spatialSeriesProps.ExtentOptions = ExtentFitType.ExtentCenter;
			NotifyPropertyChanged(() => ExtentOptions);

			if (!(_activeReportSection is ReportDetails) && !(_activeReportSection is ReportGroupHeader) && !(_activeReportSection is ReportGroupFooter))
				_isClippingEnabled = false;
			NotifyPropertyChanged(() => IsClippingEnabled);
			NotifyPropertyChanged(() => ClipMapLabel);

			var mapView = _mapView; //Avoid any re-entrancy issues
			// Setting null first makes the second assignment a real change, so SetProperty
			// notifies bindings even when the map view instance is the same.
			MapView = null;
			MapView = mapView;
			NotifyPropertyChanged(() => MapView);
			NotifyPropertyChanged(() => Is2D);

			_scaleFieldProperties = new FieldsPickerProperties(_reportDataSource.MapMember, true, true, _reportDataSource.DataConnection);
			_scaleFieldProperties.FieldTypesToDisplay = SpatialMapSeries
				.ToCIM(SpatialMapSeries.ScaleFieldTypes);
			// An empty stored field is shown as the picker's NoneString entry, which FromNone
			// turns back into null when the selection is read.
			_scaleFieldProperties.SelectedFieldName = string.IsNullOrEmpty(_spatialSeriesProps.ScaleField) ?
				FieldsPickerProperties.NoneString :
				_spatialSeriesProps.ScaleField;
			// The handler is attached after the initial selection is set, and _initialized is
			// still false, so loading the picker does not commit.
			_scaleFieldProperties.PropertyChanged += this.OnFieldChanged;
			NotifyPropertyChanged(() => ScaleFieldProperties);

			NotifyPropertyChanged(() => MapFrameScale);
			NotifyPropertyChanged(() => ScaleRounding);

			NotifyPropertyChanged(() => CenterScaleHeightRadioLabel);
			NotifyPropertyChanged(() => CenterScaleHeightRadioTooltip);
			NotifyPropertyChanged(() => ScaleHeightLabel);
			NotifyPropertyChanged(() => ScaleHeightTooltip);
			NotifyPropertyChanged(() => ScaleHeightFieldRadioLabel);
			NotifyPropertyChanged(() => ScaleHeightFieldRadioTooltip);
			NotifyPropertyChanged(() => ScaleHeightFieldLabel);
			NotifyPropertyChanged(() => ScaleHeightFieldTooltip);

			NotifyPropertyChanged(() => ClipTaldaFenIndexFeature);

			_rotationFieldProperties = new FieldsPickerProperties(_reportDataSource.MapMember, true, true, _reportDataSource.DataConnection);
			_rotationFieldProperties.FieldTypesToDisplay = SpatialMapSeries
				.ToCIM(SpatialMapSeries.RotationFieldTypes);
			_rotationFieldProperties.SelectedFieldName = string.IsNullOrEmpty(_spatialSeriesProps.RotationField) ?
				FieldsPickerProperties.NoneString :
				_spatialSeriesProps.RotationField;
			_rotationFieldProperties.PropertyChanged += this.OnFieldChanged;
			NotifyPropertyChanged(() => Rotation);
			NotifyPropertyChanged(() => RotationFieldProperties);
			NotifyPropertyChanged(() => IsRotationEnabled);

			//Feature Filter Properties
			//Set defaults
			InitFeatureFilter();

			NotifyPropertyChanged(() => HasSpatialReference);

			await InitMargin();

			_initialized = true;
		}
		#region Feature filter
		/// <summary>
		/// Chooses the name field used for filtering, counts the map's page-query layers, and sets
		/// up the filter picker and the warning message from the result.
		/// </summary>
		private async void InitFeatureFilter()
		{
			string layerPageFieldName = null;
			//Need to get the layer in order to look at its page query
			//For new elements the actual map has not been set yet
			if (_activeReportSection is ReportDetails && _reportDataSource.MapMember != null && _reportDataSource.MapMember.Map == _curMap)
			{
				if (_reportDataSource.MapMember is BasicFeatureLayer layer)
				{
					layerPageFieldName = await QueuedTask.Run(() => (layer.GetDefinition() as CIMBasicFeatureLayer)?.PageDefinition?.PageFieldName);
				}

			}
			// Order of choice: the stored NameField, then the group field of a header or footer,
			// then the layer's page field for details, then the fallback below.
			_nameField = _spatialSeriesProps.NameField;
			//Set the name field -- using the name field only works for group headers/footers
			//If the layer just has a page query and applies to the detail report, the layer's page field
			//should be the name field
			if (string.IsNullOrEmpty(_nameField))
			{
				if (_activeReportSection is ReportGroupHeader header)
					_nameField = header.GroupFieldName;
				else if (_activeReportSection is ReportGroupFooter footer)
					_nameField = footer.GroupFieldName;
				else if (_activeReportSection is ReportDetails  && _reportDataSource.MapMember != null && _reportDataSource.MapMember is BasicFeatureLayer)
					_nameField = layerPageFieldName;
			}

			//Fall back to using the first available string field for the name field
			if (string.IsNullOrEmpty(_nameField) && _activeReportSection is ReportDetails)
			{
				// For details sections only, the first visible field whose type is in
				// NameFieldTypes is used, taken from the map member when present, otherwise from
				// the data connection.
				var fieldTypes = SpatialMapSeries.NameFieldTypes.ToCIM();
				FieldDescription[] fields = null;
				if (_reportDataSource.MapMember != null)
				{
					fields = await FieldUtilities.GetFieldDescriptionsAsync(_reportDataSource.MapMember, true);
				}
				else if (_reportDataSource.DataConnection != null)
				{
					fields = await FieldUtilities.GetFieldDescriptionsAsync(_reportDataSource.DataConnection);
				}
				if (fields != null)
				{
					_nameField = fields
						.Where(p => p.IsVisible && fieldTypes.Contains(p.GetDatabaseField().Type))
						.FirstOrDefault()
						?.Name;
				}

			}

			//Check to see how many layers in the active map would have page queries set if the page query option were enabled
			//Page Queries may set so they don't affect this report section
			int layerCount = 0;
			if (_curMap != null)
			{
				// Counts every BasicFeatureLayer in the flattened layer list whose CIM definition
				// has a non-empty page field name; with no such layers the count stays 0.
				var layers = _curMap.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>();
				if (layers.Any())
				{
					//Query the page field names in a background thread
					layerCount = await QueuedTask.Run(() =>
					{
						foreach (var layer in layers)
						{
							CIMBasicFeatureLayer cimLayer = layer.GetDefinition() as CIMBasicFeatureLayer;
							var pageQuery = cimLayer?.PageDefinition;
							if (!string.IsNullOrEmpty(pageQuery?.PageFieldName))
								layerCount++;
						}
						return layerCount;
					});
				}
			}
			// With no page-query layers, the apply-filter option is disabled.
			this.IsApplyFeatureFilterEnabled = layerCount > 0;
			NotifyPropertyChanged(() => IsApplyFeatureFilterEnabled);

			//Set ApplyFeatureFilter -- field set to non-null means we're applying a feature filter
			_applyFeatureFilter = !string.IsNullOrEmpty(_spatialSeriesProps.NameField);
			NotifyPropertyChanged(() => ApplyFeatureFilter);

			//Feature filter properties need to match options for _nameField
			_isFilterFieldEnabled = _applyFeatureFilter && this.IsApplyFeatureFilterEnabled && !(_activeReportSection is ReportGroupHeader) && !(_activeReportSection is ReportGroupFooter) &&
				(_activeReportSection is ReportDetails) && (((_reportDataSource.MapMember != null) && string.IsNullOrEmpty(layerPageFieldName)) ||
				_reportDataSource.DataConnection != null);
			NotifyPropertyChanged(() => IsFilterFieldEnabled);
			_filterFieldProperties = new FieldsPickerProperties(_reportDataSource.MapMember, true, true, _reportDataSource.DataConnection);
			// Hidden fields are listed only for group header and footer sections, whose group
			// field may be hidden.
			_filterFieldProperties.ShowHiddenFields = _activeReportSection is ReportGroupHeader || _activeReportSection is ReportGroupFooter;
			_filterFieldProperties.FieldTypesToDisplay = SpatialMapSeries
				.ToCIM(SpatialMapSeries.NameFieldTypes);
			// Set before the handler is attached, so loading the picker does not commit a filter
			// field.
			_filterFieldProperties.SelectedFieldName = _nameField;
			_filterFieldProperties.PropertyChanged += this.OnFieldChanged;
			NotifyPropertyChanged(() => FilterFieldProperties);

			NumPageQueryLayersMessage = string.Format(LocalResources.ReportRes.NumPageQueryLayersMessage, layerCount);
			NotifyPropertyChanged(() => NumPageQueryLayersMessage);
			// Shown only in details sections with at least one page-query layer, under the same
			// source condition as IsFilterFieldEnabled.
			ShowDataSourceWarningMessage = _activeReportSection is ReportDetails && layerCount > 0 && (((_reportDataSource.MapMember != null) && string.IsNullOrEmpty(layerPageFieldName)) ||
				_reportDataSource.DataConnection != null);
			NotifyPropertyChanged(() => ShowDataSourceWarningMessage);
			NotifyPropertyChanged(() => DataSourceWarningMessage);
		}
		#endregion
		#region PanelBase members
		internal override string Caption => Resources.MapFrameDisplayOptions;
		#endregion
		#region Bindings
		public bool IsEnabled
		{
			get
			{
				// True only for one selected element in a details, group header or group footer
				// section; other section types disable the panel.
				return _elements.Length == 1 && ((_activeReportSection is ReportDetails) ||
												 (_activeReportSection is ReportGroupHeader) ||
												 (_activeReportSection is ReportGroupFooter));
			}
		}

		/// <summary>
		/// Always reports true.
		/// </summary>
		public bool HasSpatialReference { get { return true; } }

		public MapViewInternal MapView
		{
			get { return _mapView; }
			set
			{
				SetProperty(ref _mapView, value, () => MapView);
			}
		}

		/// <summary>
		/// A missing CIM view counts as 2D, so scale labels and scale values are used by default.
		/// </summary>
		public bool Is2D => _cimView == null || _cimView.ViewingMode == MapViewingMode.Map;
		/// <summary>
		/// Reloads the panel when a map frame navigation event includes this panel's map frame; it
		/// does nothing in test mode or with no elements.
		/// </summary>
		private async void OnMapFrameViewChanged(ElementEventArgs args)
		{
			if (FrameworkApplication.TestMode) return;
			if (_elements == null || _elements.Count() == 0) return;

			if (args?.Hint == ElementEventHint.MapFrameNavigated &&
				(args?.Elements?.Contains(_mapFrame)).GetValueOrDefault())
			{
				await Query();
			}
		}

		/// <summary>
		/// Reloads only the series settings, and only after a load has finished, because
		/// _initialized is false before that.
		/// </summary>
		private async void MapPropertiesChanged(MapPropertyChangedEventArgs eventArgs)
		{
			if (FrameworkApplication.TestMode) return;

			if (_initialized)
			{
				await QuerySettings();
			}
		}
		protected override async Task DoUpdateOperation(IElementContainer container, string description = null)
		{
			// Returns without any change when there is no container or the element list is empty.
			Element[] elements = _elements?.ToArray();
			if (container == null || elements == null || !elements.Any())
				return;

			if (_updating) return;

			_updating = true;
			var layout = container as Layout;
			// Only a Layout container produces an operation.
			if (layout == null) return;

			string[] elementNames = new string[elements.Length];
			for (int i = 0; i < elements.Length; i++)
				elementNames[i] = elements[i].Name;

			CIMMapFrame cimMapFrame = _cimElements?.FirstOrDefault() as CIMMapFrame;

			if (cimMapFrame != null)
			{
				// The panel's edited camera becomes the frame's view through a further clone, so
				// later panel edits do not change the snapshot held by the operation.
				cimMapFrame.View = await Util.CloneAsync(_cimView);
			}

			// The series is cloned so that the undo operation keeps the values as they were at
			// commit time.
			var clonedSeries = await Util.CloneAsync(_spatialSeriesProps);

			Committing = false;
			var undo = new ReportUpdateMapFrameElementOperation(layout, elementNames, this._cimElements, clonedSeries, HighlightFeatures, description, true);
			await (container as IElementContainerInternal).OperationManager.DoAsync(undo);
			_updating = false;
		}
		#region Best Fit
		protected bool _isBestFitEnabled = true;
		public bool IsBestFitEnabled
		{
			get { return _isBestFitEnabled; }
			set
			{
				SetProperty(ref _isBestFitEnabled, value, () => IsBestFitEnabled);
			}
		}
		#endregion
		#region ScaleHeightOptions Radios
		public ExtentFitType ExtentOptions
		{
			get { return _spatialSeriesProps.ExtentOptions; }
			set
			{
				SetExtentOptionsAsync(value);
			}
		}
		/// <summary>
		/// Choosing ExtentCenter also writes the current frame scale back into the camera, so the
		/// fixed scale or height starts from what the frame shows now.
		/// </summary>
		internal Task SetExtentOptionsAsync(ExtentFitType value)
		{
			if (value == _spatialSeriesProps.ExtentOptions)
				return Task.FromResult(0);

			_spatialSeriesProps.ExtentOptions = value;
			//Preset a camera scale or height based on the fixed map frame scale
			if (value == ExtentFitType.ExtentCenter)
			{
				if (Is2D)
					_cimView.Camera.Scale = MapFrameScale.Value;
				else
					_cimView.Camera.Z = ScalesHelper.ToCIMHeight(MapFrameScale.Value, _mapView?.ElevationUnit, true) + _groundElevation;
			}
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		#endregion

		#region De-Linking Scale & Height
		/// <summary>
		/// This property supports the binding for the Margin, including unit and value.
		/// </summary>
		public MultiUnitValue Margin
		{
			get
			{
				// A new MultiUnitValue is built on each read from the series margin, its unit type
				// and the stored PE code; changes made to the returned object are not saved.
				MultiUnitValue marginValue = new MultiUnitValue(null)
				{
					PECode = _marginPECode,
					UnitType = _spatialSeriesProps.MarginType,
					Value = _spatialSeriesProps.Margin
				};
				return marginValue;
			}
			set
			{
				SetMarginAsync(value);
			}
		}
		/// <summary>
		/// Runs on the queued task and commits only if the value, the unit type or the linear unit
		/// differs from the series, waiting on the commit there.
		/// </summary>
		internal Task SetMarginAsync(MultiUnitValue value)
		{
			if (value == null)
				return Task.FromResult(0);

			return QueuedTask.Run(() =>
			{
				var linearUnit = value.LinearDisplayUnit;
				var currLin = _spatialSeriesProps.MarginUnits;
				// Null when the value has no linear display unit, which clears MarginUnits when
				// the change is applied.
				var linearNew = linearUnit?.LinearUnit.ToCoreUnit();
				if (_spatialSeriesProps.Margin != value.Value ||
					_spatialSeriesProps.MarginType != value.UnitType ||
					currLin != linearNew)
				{
					_spatialSeriesProps.Margin = value.Value;
					_spatialSeriesProps.MarginType = value.UnitType;
					_spatialSeriesProps.MarginUnits = linearNew as ArcGIS.Core.Geometry.LinearUnit;
					CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false).Wait();
				}
			});
		}
		/// <summary>
		/// Picks the PE code shown with the margin: the stored margin unit if it maps to a linear
		/// display unit, otherwise the default map unit for Map margins or the default page unit
		/// for Page margins.
		/// </summary>
		private async Task InitMargin()
		{
			await QueuedTask.Run(() =>
			{
				var unit = _spatialSeriesProps?.MarginUnits?.ToCIMUnit();
				int? marginCode = null;
				if (unit != null)
				{
					marginCode = (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(unit) as LinearDisplayUnit)?.PECode;
				}

				if (!marginCode.HasValue && _spatialSeriesProps.MarginType == ArcGIS.Core.Geometry.UnitType.Map)
					marginCode = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.PECode;
				if (!marginCode.HasValue && _spatialSeriesProps.MarginType == ArcGIS.Core.Geometry.UnitType.Page)
					marginCode = DisplayUnitEnvironment.GetEnvironment.DefaultPageUnit.PECode;

				// For Percent margins with no stored unit, no code is found and the previous
				// _marginPECode stays.
				if (marginCode.HasValue)
					_marginPECode = marginCode.Value;
			});
			//Update bindings
			NotifyPropertyChanged(() => Margin);
		}
		public double ScaleRounding
		{
			get { return _spatialSeriesProps.ScaleRounding; }
			set
			{
				SetScaleRoundingAsync(value);
			}
		}
		/// <summary>
		/// Same-value writes return at once, so no commit is made for them.
		/// </summary>
		internal Task SetScaleRoundingAsync(double value)
		{
			if (value == _spatialSeriesProps.ScaleRounding)
				return Task.FromResult(0);

			_spatialSeriesProps.ScaleRounding = value;
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}

		private Scale _mapFrameScale = Scale.Empty;
		public Scale MapFrameScale
		{
			get
			{
				// In 3D the scale comes from camera Z less ground elevation, turned into a height
				// by ScalesHelper.FromCIMHeight.
				double scale = Is2D ? _cimView.Camera.Scale
					: ScalesHelper.FromCIMHeight(_cimView.Camera.Z - _groundElevation, _mapView?.ElevationUnit, true);
				// Without a map view, a plain Scale is built whose text is the number itself.
				Scale mapframeScale = _mapView?.MapScalesManager.FindScale(scale, false) ?? new Scale(scale, scale.ToString(), null);
				return mapframeScale;
			}
			set
			{
				SetMapFrameScaleAsync(value);
			}
		}

		internal Task SetMapFrameScaleAsync(Scale value)
		{
			// Skips when the value is null, when there is no camera, or when the value equals the
			// live map view's current scale, whatever the camera holds.
			if (value == null ||
				MapView?.MapScale?.Value == value.Value ||
				_cimView?.Camera == null)
				return Task.FromResult(0);

			if (Is2D)
				_cimView.Camera.Scale = value.Value;
			else
			{
				if (MapView != null)
					MapView.ApplyZoomString(value.Text);
				_cimView.Camera.Z = ScalesHelper.ToCIMHeight(value.Value, _mapView?.ElevationUnit, true) + _groundElevation;
			}
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}

		/// <summary>
		/// These labels switch between scale and height wording by Is2D, and QuerySettings raises
		/// their change notifications after the view is reset.
		/// </summary>
		public string CenterScaleHeightRadioLabel => Is2D ? Resources.CenterScale : LocalResources.ReportRes.CenterHeight;
		public string CenterScaleHeightRadioTooltip => Is2D ? Resources.CenterScaleTip : LocalResources.ReportRes.CenterHeightTip;
		public string ScaleHeightLabel => Is2D ? Resources.ScaleLabel : Resources.ScaleLabel3D;
		public string ScaleHeightTooltip => Is2D ? Resources.CurrentScaleTip : LocalResources.ReportRes.CurrentHeightTip;
		public string ScaleHeightFieldRadioLabel => Is2D ? Resources.DataDriven : LocalResources.ReportRes.DataDriven;
		public string ScaleHeightFieldRadioTooltip => Is2D ? Resources.DataDrivenTip : LocalResources.ReportRes.DataDrivenTip;
		public string ScaleHeightFieldLabel => Is2D ? Resources.ScaleField : LocalResources.ReportRes.HeightField;
		public string ScaleHeightFieldTooltip => Is2D ? Resources.ScaleFieldTip : LocalResources.ReportRes.HeightFieldTip;

		#region De-Linking Scale & Height Field
		/// <summary>
		/// Turns the picker's NoneString entry into null so the series stores no field.
		/// </summary>
		private string FromNone(string name)
		{
			if (name == FieldsPickerProperties.NoneString)
				return null;
			return name;
		}
		/// <summary>
		/// Handles only SelectedFieldName changes, and only after loading has finished.
		/// </summary>
		private void OnFieldChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName))
			{
				//Scale
				if (sender == _scaleFieldProperties && _initialized)
				{
					//If _scaleFieldProperties.SelectedIndex == 0, we need to change _spatialSeriesProps.ExtentOptions
					//back to modes other than data driven scale
					if (string.IsNullOrEmpty(this.FromNone(_scaleFieldProperties.SelectedFieldName)))
					{
						// Clearing the scale field leaves data-driven mode, falling back to best
						// fit when that is enabled, otherwise to center and keep scale; the series
						// commit below saves it.
						_spatialSeriesProps.ExtentOptions = IsBestFitEnabled ? ExtentFitType.BestFit : ExtentFitType.ExtentCenter;
						NotifyPropertyChanged(() => ExtentOptions);
					}
					SetScaleFieldAsync(this.FromNone(_scaleFieldProperties.SelectedFieldName));
				}

				//Rotation
				if (sender == _rotationFieldProperties && _initialized)
				{
					if (!string.IsNullOrEmpty(this.FromNone(_rotationFieldProperties.SelectedFieldName)))
					{
						// A rotation field takes over rotation, so the fixed camera heading is
						// reset to 0.
						_cimView.Camera.Heading = 0;
						NotifyPropertyChanged(() => Rotation);
					}
					NotifyPropertyChanged(() => IsRotationEnabled);
					SetRotationFieldAsync(this.FromNone(_rotationFieldProperties.SelectedFieldName));
				}

				//Feature Filter
				if (sender == _filterFieldProperties && _initialized)
					SetFilterFieldAsync(this.FromNone(_filterFieldProperties.SelectedFieldName));
			}
		}
		/// <summary>
		/// The field setters store the name, null meaning none, and then commit the whole series.
		/// </summary>
		internal Task SetScaleFieldAsync(string scaleFieldName)
		{
			_spatialSeriesProps.ScaleField = scaleFieldName;
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		internal Task SetRotationFieldAsync(string rotationFieldName)
		{
			_spatialSeriesProps.RotationField = rotationFieldName;
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		internal Task SetFilterFieldAsync(string filterFieldName)
		{
			_spatialSeriesProps.NameField = filterFieldName;
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		#endregion
		#endregion

		#region Scale Field
		public FieldsPickerProperties ScaleFieldProperties
		{
			get { return _scaleFieldProperties; }
		}
		#endregion


		#region Clip Map to Index Feature
		/// <summary>
		/// Clip option stored directly on the series.
		/// </summary>
		public bool ClipTaldaFenIndexFeature
		{
			get { return _spatialSeriesProps.ClipTaldaFenIndexFeature; }
			set
			{
				SetClipMapAsync(value);
			}
		}
		internal Task SetClipMapAsync(bool value)
		{
			if (_spatialSeriesProps.ClipTaldaFenIndexFeature == value)
				return Task.FromResult(0);

			_spatialSeriesProps.ClipTaldaFenIndexFeature = value;
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		public bool IsClippingEnabled
		{
			get { return _isClippingEnabled; }
			private set
			{
				SetProperty(ref _isClippingEnabled, value, () => IsClippingEnabled);
			}
		}

		/// <summary>
		/// Details sections use the singular label and group sections the plural, matching one
		/// index feature against many.
		/// </summary>
		public string ClipMapLabel => (_activeReportSection is ReportDetails) ?
			Resources.ClipTaldaFenIndexFeature :
			LocalResources.ReportRes.ClipTaldaFenIndexFeatures;
		#endregion

		#region Rotate Map To Index
		public FieldsPickerProperties RotationFieldProperties
		{
			get { return _rotationFieldProperties; }
		}

		/// <summary>
		/// Returns true if rotation field not set; rotation controls got enabled/disabled depending on whether rotationfieldproperties
		/// are pointing to the none field
		/// </summary>
		public bool IsRotationEnabled
		{
			// True when no rotation field is stored, and manual rotation is then allowed.
			get { return string.IsNullOrEmpty(_spatialSeriesProps.RotationField); }
		}
		public double Rotation
		{
			// 2D rotation is the negated heading, so heading 30 reads as -30; 3D goes through
			// FromAzimuth.
			get { return Is2D ? -_cimView.Camera.Heading : FromAzimuth(_cimView.Camera.Heading); }
			set
			{
				// The setter does not commit itself; the value goes to _deAngle.Execute with 400,
				// which calls SetRotation with it boxed as an object.
				_deAngle.Execute(400, SetRotation, value);
			}
		}
		private DelayedExecute _deAngle = new DelayedExecute();
		private void SetRotation(object value)
		{
			SetRotationAsync((double)value);
		}

		internal Task SetRotationAsync(double value)
		{
			// Skips when the value equals the current Rotation or there is no camera.
			if (value == Rotation || _cimView?.Camera == null)
				return Task.FromResult(0);

			_cimView.Camera.Heading = Is2D ? -value : ToAzimuth(value);
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		/// <summary>
		/// Wraps the heading into 0 up to but not including 360 and mirrors it: -90 becomes 270 and
		/// then azimuth 90, and 0 gives 360, which is mapped to 0.
		/// </summary>
		private double ToAzimuth(double heading)
		{
			if (double.IsNaN(heading)) return heading;
			while (heading < 0) heading += 360;
			for (; heading >= 360; heading -= 360) ;
			double azimuth = 360 - heading;
			if (azimuth == 360)
				azimuth = 0;
			return azimuth;
		}

		/// <summary>
		/// Wraps values below 0 upward and values above 360 downward, then mirrors them: 90 gives
		/// 270, 0 gives 360 and 360 gives 0.
		/// </summary>
		private double FromAzimuth(double azimuth)
		{
			if (double.IsNaN(azimuth)) return azimuth;
			while (azimuth < 0) azimuth += 360;
			for (; azimuth > 360; azimuth -= 360) ;
			return 360 - azimuth;
		}
		#endregion

		#region Feature Filter

		public FieldsPickerProperties FilterFieldProperties
		{
			get { return _filterFieldProperties; }
		}
		public bool IsFilterFieldEnabled
		{
			get { return _isFilterFieldEnabled; }
			private set
			{
				SetProperty(ref _isFilterFieldEnabled, value, nameof(IsFilterFieldEnabled));
			}
		}

		public bool ApplyFeatureFilter
		{
			get { return _applyFeatureFilter; }
			set
			{
				// Only a real change commits: turning the filter on stores the chosen _nameField
				// as the series NameField, and turning it off stores null.
				if (SetProperty(ref _applyFeatureFilter, value, nameof(ApplyFeatureFilter)))
					SetFilterFieldAsync(value ? _nameField : null);
			}
		}

		private string _numPageQueryLayersMessage = string.Empty;
		public bool IsApplyFeatureFilterEnabled
		{
			get { return _isApplyFeatureFilterEnabled; }
			set
			{
				SetProperty(ref _isApplyFeatureFilterEnabled, value, nameof(IsApplyFeatureFilterEnabled));
			}
		}

		public string NumPageQueryLayersMessage
		{
			get
			{
				return _numPageQueryLayersMessage;
			}
			set
			{
				SetProperty(ref _numPageQueryLayersMessage, value, nameof(NumPageQueryLayersMessage));
			}
		}

		public bool ShowDataSourceWarningMessage
		{
			get { return _showDataSourceWarningMessage; }
			set
			{
				SetProperty(ref _showDataSourceWarningMessage, value, nameof(ShowDataSourceWarningMessage));
			}
		}
		public string DataSourceWarningMessage
		{
			get
			{
				// The data-connection message is used whenever there is no map member, including
				// when there is no data source.
				if (_reportDataSource?.MapMember == null)
					return LocalResources.ReportRes.FeatureFilterNoPageQueryDataConnectionMessage;
				return LocalResources.ReportRes.FeatureFilterNoPageQueryMapMemberMessage;
			}
		}
		#endregion

		#region Highlight
		public bool HighlightFeatures
		{
			get { return _highlightFeatures; }
			set
			{
				// Commits only when the value actually changes; the operation built in
				// DoUpdateOperation reads HighlightFeatures.
				if (SetProperty(ref _highlightFeatures, value, nameof(HighlightFeatures)))
					SetHighlightOptionAsync(value);
			}
		}
		/// <summary>
		/// The value is already held in _highlightFeatures, so this only commits.
		/// </summary>
		internal Task SetHighlightOptionAsync(bool value)
		{
			return CommitAsync(LocalResources.ReportRes.ReportMapFrameDisplayOptions, false);
		}
		#endregion
		#endregion
	}
}
