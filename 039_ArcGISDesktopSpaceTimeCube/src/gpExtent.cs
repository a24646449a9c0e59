/*
 * Holds an extent parameter as four numeric parameters (XMin, YMin, XMax, YMax) plus a raw text
 * value of the form "prefix xmin ymin xmax ymax coordinate-system-text". The commands fill it from
 * the active map view's extent, the extent of all layers, one layer's extent under a feature
 * filter, the virtual clipboard, or the "DEFAULT" reset. Each of these builds the raw string and
 * passes it through SetRawValue to setValueRaw. setValueRaw updates the coordinate system label,
 * rebuilds the layer list, expands the sections and parses the string back into the four
 * parameters while _block is raised. getEnvelope later writes the parameters into baseEnv and can
 * project it to another spatial reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using Envelope = ArcGIS.Core.Geometry.Envelope;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.SpaceTimeCube
{
	internal abstract class gpExtentBase : simpleParamsBase
	{
		public string ExpandText
		{
			get { return Resources.gpExtent_XandY; }
		}

		/// <summary>
		/// Leading token of the raw value: empty here, "VALUE" in gpExtent. copy strips it, and
		/// parse_value skips the first token when it equals it.
		/// </summary>
		protected string _prefix = string.Empty;
		/// <summary>
		/// Coordinate system text placed after the four numbers. It is set from formatGPValueText
		/// or by parse_value in setValueRaw, and cleared by reset.
		/// </summary>
		protected string _wkt = string.Empty;

		protected string[] _splittedClipboardText = null;

		/// <summary>
		/// Set by refresh after a parameter edit, or when no map view is active in
		/// getCurrentExtent; cleared at the end of setValueRaw.
		/// </summary>
		protected bool _dirty = false;

		protected bool _isIntersectOfInputsBtnChecked = false;

		protected bool _isCopyBtnEnabled = true;
		public bool IsCopyBtnEnabled
		{
			get { return _isCopyBtnEnabled; }
			set { _isCopyBtnEnabled = value; }
		}

		protected bool _isXYExtentExpanded = false;
		protected bool _isCoordinateSystemExpanded = false;

		protected ObservableCollection<layer_item> _tempLayers = null;

		/// <summary>
		/// Lower-left corner of the active map extent at the last check, used by
		/// hasCurrentMapViewChanged. Both start at 0, so the first check against any other corner
		/// reports a change.
		/// </summary>
		private double _currentMapExtentXmin;
		private double _currentMapExtentYmin;

		/// <summary>
		/// Last string passed to SetRawValue; copy reads it.
		/// </summary>
		private string rawValue;
		/// <summary>
		/// Envelope from the last extent source. getEnvelope overwrites its coordinates with the
		/// parameter values, and while it is null IsValid returns false.
		/// </summary>
		private EnvelopeN baseEnv;

		protected IInternalMappingModule _mappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
		protected IInternalEditingModule _editingModule = FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule;

		public gpExtentBase()
		{
			// Index order is fixed: 0 XMin, 1 YMin, 2 XMax, 3 YMax. parse_value, ResetTo, IsValid
			// and getEnvelope all rely on it.
			_params = new ParamNumber[] { new simpleNumberT<double> ()
										  { Name = Resources.gpExtent_XMIN, Value = Convert.ToString( 0.0)},
										  new simpleNumberT<double> ()
										  { Name = Resources.gpExtent_YMIN, Value = Convert.ToString( 0.0)},
										  new simpleNumberT<double> ()
										  { Name = Resources.gpExtent_XMAX, Value = Convert.ToString( 0.0)},
										  new simpleNumberT<double> ()
										  { Name = Resources.gpExtent_YMAX, Value = Convert.ToString( 0.0) } };
		}

		public bool IsForceEditingToggled { get; set; }

		public bool IsSettingsEditingEnabledRequired { get; set; }

		public bool IsIntersectOfInputsBtnChecked
		{
			get
			{
				return _isIntersectOfInputsBtnChecked;
			}
			set
			{
				_isIntersectOfInputsBtnChecked = value;
				// Copying is disabled while the intersect-of-inputs option is checked, so both
				// properties are notified.
				_isCopyBtnEnabled = !_isIntersectOfInputsBtnChecked;

				NotifyPropertyChanged(() => IsIntersectOfInputsBtnChecked);
				NotifyPropertyChanged(() => IsCopyBtnEnabled);
			}
		}

		public bool IsMapActive
		{
			get
			{
				var mapView = SpaceTimeCubeModule.MappingInternal.ActiveMapView;
				// True only when there is an active map view and its extent is not null.
				return mapView?.Extent != null ? true : false;
			}
		}

		public bool IsXYExtentExpanded
		{
			get
			{
				return _isXYExtentExpanded;
			}
			set
			{
				_isXYExtentExpanded = value;
				NotifyPropertyChanged(() => IsXYExtentExpanded);
			}
		}

		public bool IsCoordinateSystemExpanded
		{
			get
			{
				return _isCoordinateSystemExpanded;
			}
			set
			{
				_isCoordinateSystemExpanded = value;
				NotifyPropertyChanged(() => IsCoordinateSystemExpanded);
			}
		}

		public ICommand OnCurrentExtentCmd
		{
			get
			{
				// Each read of a command property creates a new RelayCommand.
				return new RelayCommand(() => getCurrentExtent(), true);
			}
		}

		public ICommand OnExtentOfAllLayersCmd
		{
			get
			{
				return new RelayCommand(async () => await getExtentOfDataInAllLayersAsync(), true);
			}
		}

		public ICommand OnLayerClickCmd
		{
			get
			{
				return new RelayCommand(o =>
					{
						refreshButtonsStates();
						layer_item l = o as layer_item;
						// The layer item's _value string becomes the raw value, so the parameters
						// get whatever parse_value finds in that string.
						SetRawValue(l._value);
						expandAllSections();
					}, () => { return true; }, true, true);
			}
		}

		public ICommand OnLayerExtentWithAllFeaturesFromLayerCmd
		{
			get
			{
				return new RelayCommand(async (o) =>
				{
					refreshButtonsStates();
					layer_item l = o as layer_item;
					await getExtentToLayerExtentFromLayer(l, QueryLayerExtentFilter.AllFeatures);
				}, () => { return true; }, true, true);
			}
		}

		public ICommand OnLayerExtentWithSelectedFeaturesFromLayerCmd
		{
			get
			{
				return new RelayCommand(async (o) =>
				{
					refreshButtonsStates();
					layer_item l = o as layer_item;
					await getExtentToLayerExtentFromLayer(l, QueryLayerExtentFilter.SelectedFeatures);
				}, () => { return true; }, true, true);
			}
		}

		public ICommand OnLayerExtentWithVisibleFeaturesFromLayerCmd
		{
			get
			{
				return new RelayCommand(async (o) =>
				{
					refreshButtonsStates();
					layer_item l = o as layer_item;
					await getExtentToLayerExtentFromLayer(l, QueryLayerExtentFilter.VisibleFeatures);
				}, () => { return true; }, true, true);
			}
		}

		public ICommand OnCopyCmd
		{
			get
			{
				return new RelayCommand(() => copy(), true);
			}
		}

		public ICommand OnPasteCmd
		{
			get
			{
				return new RelayCommand(() => paste(), true);
			}
		}

		public ICommand OnResetCmd
		{
			get
			{
				return new RelayCommand(() => reset(), true);
			}
		}

		public void OnCopyPastePopupOpened()
		{
			setPasteBtnState();
		}

		public void OnLayersPopupOpened()
		{
			getLatestLayersState();
		}

		private void getCurrentExtent()
		{
			refreshButtonsStates();

			// _block is raised while setValueRaw writes the parameters, so no new extent is taken
			// during that write.
			if (_block)
			{
				return;
			}

			var mapView = SpaceTimeCubeModule.MappingInternal.ActiveMapView;
			if (mapView != null)
			{
				var env = mapView.Extent as EnvelopeN;
				baseEnv = env;

				_wkt = gpCoordinateSystem.formatGPValueText(mapView.SpatialReference, true) ?? string.Empty;

				// Example: prefix "VALUE", extent 1,2,3,4 and text "GEOGCS[...]" give "VALUE 1 2 3
				// 4 GEOGCS[...]". With an empty prefix and empty text, Trim strips the outer
				// spaces and leaves "1 2 3 4".
				SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix, env.XMin, env.YMin, env.XMax, env.YMax, _wkt).Trim());
				expandAllSections();
			}
			else
			{
				// With no active map view the value stays as it is and is only marked dirty.
				_dirty = true;
			}
		}

		private async Task getExtentOfDataInAllLayersAsync()
		{
			refreshButtonsStates();

			if ((_mappingModule != null) && (_mappingModule.ActiveMapView != null))
			{
				var map = _mappingModule.ActiveMapView.Map;
				var env = await _mappingModule.QueryExtentOfAllLayers(map, true);
				baseEnv = env;

				var mapView = SpaceTimeCubeModule.MappingInternal.ActiveMapView;
				_wkt = gpCoordinateSystem.formatGPValueText(mapView.SpatialReference, true) ?? string.Empty;

				SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix, env.XMin, env.YMin, env.XMax, env.YMax, _wkt).Trim());
				expandAllSections();
			}
		}

		private async Task getExtentToLayerExtentFromLayer(layer_item selectedLayer, QueryLayerExtentFilter extentFilter)
		{
			if ((_mappingModule != null) && (_mappingModule.ActiveMapView != null))
			{
				var map = _mappingModule.ActiveMapView.Map;

				var mapView = SpaceTimeCubeModule.MappingInternal.ActiveMapView;
				var layer = map.FindLayer(selectedLayer._value, true);
				var env = await _mappingModule.QueryLayerExtent(layer, extentFilter);

				// Only the visible-features filter checks the result. A null envelope or a NaN
				// XMin marks that layer as having no visible features and leaves the value
				// unchanged.
				if (extentFilter == QueryLayerExtentFilter.VisibleFeatures)
				{
					if (env != null && !Double.IsNaN(env.XMin))
					{
                        updateLayerVisibleFeaturesBtnState(true, selectedLayer);

                        baseEnv = env;
						_wkt = gpCoordinateSystem.formatGPValueText(mapView.SpatialReference, true) ?? string.Empty;

						SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix, env.XMin, env.YMin, env.XMax, env.YMax, _wkt).Trim());
						expandAllSections();
					}
					else
					{
						updateLayerVisibleFeaturesBtnState(false, selectedLayer);
					}
				}
				else
				{
					_wkt = gpCoordinateSystem.formatGPValueText(mapView.SpatialReference, true) ?? string.Empty;

					baseEnv = env;
					SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix, env.XMin, env.YMin, env.XMax, env.YMax, _wkt).Trim());
					expandAllSections();
				}
			}
		}

		private void copy()
		{
			VirtualClipboard.Clear();

			// Empty text and the sentinels DEFAULT, MINOF and MAXOF are copied as "0 0 0 0"
			// instead of their own text.
			if (rawValue != "DEFAULT" && !String.IsNullOrEmpty(rawValue) && rawValue != "MINOF" && rawValue != "MAXOF")
			{
				String copyText = rawValue;
				// With an empty prefix StartsWith is true, and Substring(0) followed by Trim
				// returns the text unchanged.
				if (copyText.StartsWith(_prefix))
				{
					// Strip value prefix if present.
					copyText = copyText.Substring(_prefix.Length).Trim();
				}
				VirtualClipboard.SetText(copyText);
			}
			else
			{
				VirtualClipboard.SetText("0 0 0 0");
			}

			setPasteBtnState();
		}

		/// <summary>
		/// Needs non-empty text and at least four space-separated tokens. The tokens are not
		/// checked to be numbers here; IsValid checks that later.
		/// </summary>
		private bool canPasteExtent(String virtualClipboardText, String[] splittedClipboardText)
		{
			if (String.IsNullOrEmpty(virtualClipboardText))
			{
				return false;
			}

			if (splittedClipboardText.Length < 4)
			{
				return false;
			}

			return true;
		}

		private void paste()
		{
			_splittedClipboardText = null;

			var virtualClipboardText = VirtualClipboard.GetText();
			// Splitting is on single spaces, so a double space yields an empty token and shifts
			// the later positions.
			_splittedClipboardText = virtualClipboardText.Split(" ");

			if (canPasteExtent(virtualClipboardText, _splittedClipboardText))
			{
				// Tokens 0 to 3 are read as xmin, ymin, xmax, ymax, matching the unprefixed text
				// that copy writes. Only token 4 is carried over as coordinate system text; any
				// later tokens are dropped.
				String xMax = _splittedClipboardText[2];
				String xMin = _splittedClipboardText[0];
				String yMax = _splittedClipboardText[3];
				String yMin = _splittedClipboardText[1];

				String wkt = string.Empty;
				if (_splittedClipboardText.Length > 4)
				{
					wkt = _splittedClipboardText[4];
				}

				SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix,  xMin, yMin, xMax, yMax, wkt).Trim());
				expandAllSections();
			}
		}

		private void reset()
		{
			// "DEFAULT" makes setValueRaw set all four parameters to "0" and skip expanding the
			// sections.
			SetRawValue("DEFAULT");
			// The DEFAULT branch of setValueRaw does not call parse_value, so _wkt is cleared
			// here; otherwise it would keep the previous text.
			_wkt = String.Empty;
		}

		private void refreshButtonsStates()
		{
			NotifyPropertyChanged(() => IsMapActive);
			NotifyPropertyChanged(() => IsMapActiveAndWithLayers);
		}

		private void setPasteBtnState()
		{
			// Paste is enabled whenever the clipboard holds any text, even text that
			// canPasteExtent will reject.
			_isPasteBtnEnabled = VirtualClipboard.ContainsText();
			NotifyPropertyChanged(() => IsPasteBtnEnabled);
		}

		private void getLatestLayersState()
		{
			refreshButtonsStates();
			if (IsMapActiveAndWithLayers && (_mappingModule?.ActiveMapView != null))
			{
				var map = _mappingModule.ActiveMapView.Map;

				// On first use, _layers is built from scratch and _tempLayers starts as a copy of
				// it.
				if (_layers == null)
				{
					_layers = new ObservableCollection<layer_item>(build_layers_list(null));
				}

				if (_tempLayers == null)
                {
					_tempLayers = new ObservableCollection<layer_item>(_layers);
                }

				// The previous _tempLayers is handed to build_layers_list. _tempLayers and _layers
				// then become separate collections holding the same items.
				var tempLayers = new ObservableCollection<layer_item>(build_layers_list(_tempLayers));
				_tempLayers = new ObservableCollection<layer_item>(tempLayers);
				_layers.Clear();
				_layers = new ObservableCollection<layer_item>(tempLayers);

				// After the view extent moves, every feature layer is reset to having visible
				// features. Otherwise only the selected-features state is queried again.
				if(hasCurrentMapViewChanged(_mappingModule))
				{
					foreach (var item in _layers.Where(w => w.IsFeatureLayer))
					{
						item.HasVisibleFeatures = true;
					}
				}
				else
				{
					getSelectedFeaturesForAllLayersBtnState(map);
				}

				NotifyPropertyChanged(() => Layers);
			}
		}

		/// <summary>
		/// Looks up each feature layer in the map by its _value and records whether it has selected
		/// items.
		/// </summary>
		private void getSelectedFeaturesForAllLayersBtnState(Map map)
		{
			foreach (layer_item item in _layers.Where(w => w.IsFeatureLayer))
			{
				var layer = map.FindLayer(item._value, true);
				item.HasSelectedFeatures = SpaceTimeCubeModule.MappingInternal.HasSelectedItems(layer);
			}
		}

		/// <summary>
		/// Finds the layer whose _value matches and sets HasVisibleFeatures and IsDirty to opposite
		/// values. It then replaces _layers with a copy of _tempLayers so both lists reflect the
		/// change.
		/// </summary>
		private void updateLayerVisibleFeaturesBtnState(bool onLayerClickHasVisibleLayers, layer_item selectedLayer)
        {
            foreach (var item in _tempLayers)
            {
				if(item._value == selectedLayer._value)
                {
					item.HasVisibleFeatures = onLayerClickHasVisibleLayers;
					item.IsDirty = !onLayerClickHasVisibleLayers;
					break;
                }
            }

			_layers = new ObservableCollection<layer_item>(_tempLayers);
        }

		/// <summary>
		/// Compares only XMin and YMin with the stored corner, storing the new values when either
		/// differs. Panning changes XMin and returns true. A change that keeps the lower-left
		/// corner, or an extent that is not an EnvelopeN, returns false.
		/// </summary>
		private bool hasCurrentMapViewChanged(IInternalMappingModule mappingInternal)
        {
			var env = mappingInternal.ActiveMapView.Extent as EnvelopeN;
			if (env != null)
			{
				if (_currentMapExtentXmin != env.XMin || _currentMapExtentYmin != env.YMin)
                {
					_currentMapExtentXmin = env.XMin;
					_currentMapExtentYmin = env.YMin;
					return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Writes the backing fields directly and then raises both notifications.
		/// </summary>
		protected void expandAllSections()
		{
			_isXYExtentExpanded = true;
			_isCoordinateSystemExpanded = true;

			NotifyPropertyChanged(() => IsXYExtentExpanded);
			NotifyPropertyChanged(() => IsCoordinateSystemExpanded);
		}

		/// <summary>
		/// Example: "1 2 3 4 PROJCS[\"My_CS\",...]": IndexOf("[") + 2 skips the bracket and the
		/// opening quote. The text up to the last "]" is split on commas, giving My_CS" as the
		/// first piece. Underscores become spaces, and dropping the last character removes the
		/// quote, leaving "My CS". Text without "[", such as DEFAULT or bare numbers, shows the
		/// no-coordinate-system label.
		/// </summary>
		private void setCoordinateSystem(string valxml)
		{
			var valuex = valxml;
			if (valuex.Contains("["))
			{
				var itemy = valuex.IndexOf("[") + 2;
				var itemz = valuex.LastIndexOf("]");
				var coordsplit = valuex.Substring(itemy, itemz - itemy).Split(new string[] { "," }, StringSplitOptions.None);
				String itemname = coordsplit[0].Replace("_", " ");
				_extentCoordinateSystem = itemname.Remove(itemname.Length - 1);
			}
			else
			{
				_extentCoordinateSystem = Resources.gpExtent_NoCoordinateSystem;
			}
		}

		protected override void refresh()
		{
			if (_block)
			{
				return;
			}

			// Reset value first if any of the extent parameter isn't set.
			if (_params.Any(it => string.IsNullOrEmpty(it.Value)) )
			{
				SetRawValue(string.Empty);
				return;
			}

			// Otherwise only the dirty flag is set; the raw string is not rebuilt from the
			// parameters here.
			_dirty = true;
		}
		
		public void ResetTo(EnvelopeN env)
		{
			// SetRawValue("") leaves the parameters untouched, so they are cleared explicitly
			// afterwards, and the sections collapse.
			if (env == null)
			{
				SetRawValue(string.Empty);

				_params[0].setValue_NoValidate(""); // X
				_params[1].setValue_NoValidate(""); // Y
				_params[2].setValue_NoValidate(""); // X
				_params[3].setValue_NoValidate(""); // Y

				IsCoordinateSystemExpanded = false;
				IsXYExtentExpanded = false;
				baseEnv = null;
				return;
			}

			baseEnv = env;

			// Uses the envelope's own spatial reference rather than the map view's.
			_wkt = gpCoordinateSystem.formatGPValueText(env.SpatialReference, true) ?? string.Empty;

			SetRawValue(String.Format("{0} {1} {2} {3} {4} {5}", _prefix, env.XMin, env.YMin, env.XMax, env.YMax,_wkt).Trim());
		}

		/// <summary>
		/// Valid only when an extent source has set baseEnv and all four parameters parse as
		/// doubles under the current culture. So a value pasted before any map or layer extent was
		/// taken stays invalid.
		/// </summary>
		public bool IsValid()
		{
			if (baseEnv == null)
				return false;
			for (int i = 0; i < 4; i++)
			{
				var sx = _params[i].ToString();
				if (string.IsNullOrEmpty(sx))
					return false;
				double d;
				if (!Double.TryParse(sx, out d))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Overwrites baseEnv's coordinates in place, then converts it on a QueuedTask. The first
		/// tuple item is always the updated baseEnv. The second is the XML of the unprojected
		/// envelope, or of the projected one when conversion is given. A failed projection returns
		/// null.
		/// </summary>
		public async Task<Tuple<EnvelopeN, string>> getEnvelope(SpatialReference conversion = null)
		{
			if (!IsValid())
				return null;

			baseEnv.XMin = Double.Parse(_params[0].ToString());
			baseEnv.YMin = Double.Parse(_params[1].ToString());
			baseEnv.XMax = Double.Parse(_params[2].ToString());
			baseEnv.YMax = Double.Parse(_params[3].ToString());

			Envelope geomEnv = null;

			await QueuedTask.Run(() =>
			{
				geomEnv = CIMGeomertyHelper.ToCoreGeometry<Envelope>(baseEnv);
			});
			if (conversion == null)
			{
				return new Tuple<EnvelopeN, string>(baseEnv, geomEnv.ToXml());
			}
			EnvelopeN newEnv = null;
			Envelope newGeomEnv = null;
			await QueuedTask.Run(() =>
			{
				try
				{
					newGeomEnv = GeometryEngine.Instance.Project(geomEnv, conversion) as Envelope;
					newEnv = CIMGeomertyHelper.ToCIMGeometry(newGeomEnv) as EnvelopeN;
				}
				catch (Exception)
				{
					newEnv = null;
				}
			});

			if (newGeomEnv == null)
				return null;
			return new Tuple<EnvelopeN, string>(baseEnv, newGeomEnv.ToXml());
		}

		/// <summary>
		/// Every value change goes through here so that rawValue and the displayed parameters stay
		/// in step.
		/// </summary>
		private void SetRawValue(string rawVal)
		{
			rawValue = rawVal;
			setValueRaw(rawValue);
		}

		public void setValueRaw(String val)
		{
			// The order is fixed: the label is updated and the layers rebuilt, the notifications
			// are raised, and only then are the parameters written under _block.
			setCoordinateSystem(val);
			// Rebuild fresh layers list.
			getLatestLayersState();
			// The sentinels and the all-zero prefixes do not expand the sections. "VALUE 0 0 0 0"
			// does not start with "0 0 0 0", so with the gpExtent prefix it still expands.
			if (val != "DEFAULT" 
				&& !val.StartsWith("0 0 0 0")
				&& !val.StartsWith("0 0 250 250")
				&& !String.IsNullOrEmpty(val) 
				&& val != "MINOF" 
				&& val != "MAXOF")
			{
				expandAllSections();
			}

			NotifyPropertyChanged(() => Layers);
			NotifyPropertyChanged(() => ExtentCoordinateSystem);
			NotifyPropertyChanged(() => IsMapActive);
			NotifyPropertyChanged(() => IsMapActiveAndWithLayers);

			_block = true;

			if (val != "MINOF" && val != "MAXOF" & val != "DEFAULT")
			{
				string X;
				string Y;
				string X2;
				string Y2;
				// parse_value also overwrites _wkt with the text it splits off, or with empty when
				// none is found.
				parse_value(_prefix, val, out X, out Y, out X2, out Y2, out _wkt);
				// Empty tokens do not overwrite, so a value with fewer than four numbers keeps the
				// remaining parameters' previous text.
				if (!String.IsNullOrEmpty(X))
					_params[0].setValue_NoValidate(X);
				if (!String.IsNullOrEmpty(Y))
					_params[1].setValue_NoValidate(Y);
				if (!String.IsNullOrEmpty(X2))
					_params[2].setValue_NoValidate(X2);
				if (!String.IsNullOrEmpty(Y2))
					_params[3].setValue_NoValidate(Y2);
			}
			else
			{
				// Each sentinel value sets all four coordinates to zero.
				_params[0].setValue_NoValidate("0");
				_params[1].setValue_NoValidate("0");
				_params[2].setValue_NoValidate("0");
				_params[3].setValue_NoValidate("0");
			}
			_block = false;

			_dirty = false;
		}

		protected static void parse_value(string prefix, string val, out string X, out string Y, out string X2, out string Y2, out string wkt)
		{
			X = String.Empty;
			Y = String.Empty;
			X2 = String.Empty;
			Y2 = String.Empty;
			wkt = String.Empty;
			if (String.IsNullOrEmpty(val))
				return;
			try
			{
				// The coordinate system text is split off only when "PROJCS" or, failing that,
				// "GEOGCS" appears after index 0. Text that starts with it is treated as tokens.
				int coorDash = val.IndexOf("PROJCS");
				if (coorDash < 0)
					coorDash = val.IndexOf("GEOGCS");
				if (coorDash > 0)
					wkt = val.Substring(coorDash);
				// Example with prefix "VALUE": "VALUE 1 2 3 4 GEOGCS[...]" splits into
				// "VALUE","1","2","3","4","" (the space before GEOGCS gives the empty last token).
				// The offset is 1, so X=1, Y=2, X2=3, Y2=4. With an empty prefix and "1 2 3 4" the
				// first token is "1", so the offset is 0.
				string[] parts = coorDash> 0 ? val.Substring(0, coorDash).Split(' ') : val.Split(' ');
				int offset = parts[0] == prefix ? 1 : 0;
				if (parts.Length - offset >= 1)
					X = parts[offset];
				if (parts.Length - offset >= 2)
					Y = parts[offset + 1];
				if (parts.Length - offset >= 3)
					X2 = parts[offset + 2];
				if (parts.Length - offset >= 4)
					Y2 = parts[offset + 3];
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Differs from the base only in its prefix, so its raw values read "VALUE xmin ymin xmax ymax
	/// ...".
	/// </summary>
	sealed internal class gpExtent : gpExtentBase
	{
		public gpExtent()
		{
			_prefix = "VALUE";
		}
	}
}
