/*
 * Gathers per-layer raster metadata for the surface profile chart, manages the sketch tools that
 * produce profile locations, and edits the resulting location list. UpdateInfo fills caches keyed
 * by layer URI. For a multidimensional layer these hold the display definition, the parsed JSON
 * info, the variable list, the dimensions and their value arrays; for any other raster they hold
 * band names. New locations reach OnLocationSelected from the sketch toolset, which builds symbols
 * and adds them to LocationCollection. The delete, move, drag and selection commands reorder or
 * remove entries and then call UpdateLocationToolbarState so button enablement follows the current
 * selection. Recoloring takes two steps: OnColorClicked records the target item and opens the
 * picker, then the Color setter applies the choice through OnColorPickerPopupClosed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Dynamic;
using System.ComponentModel;
using System.Windows.Media;
using Path = System.IO.Path;
using System.Collections.Generic;
using System.Text.Json;
using System.IO;
using System.Diagnostics;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Charts
{
	internal partial class SurfaceProfileDataViewModel : ChartViewModelBase
	{
		#region MultiDimensionalViewModel

		/// <summary>
		/// Skips all work for an empty URI or when the raster data source service is unavailable.
		/// The first-time caches use TryAdd, so a URI that is already present keeps its earlier
		/// entry. The defaults and value arrays are resolved only when the URI is the selected map
		/// member's.
		/// </summary>
		private async Task UpdateInfo (string uri)
		{
			if (string.IsNullOrEmpty(uri))
			{
				return;
			}

			var datasourcesRaster = ChartsModule.DataSourceRasterInternal;
			if (datasourcesRaster == null)
			{
				return;
			}
			var projectId = ((IInternalProject)Project.Current).ID;
			if (IsMultidimensional)
			{
				// The layer is found by URI among the rasters that GetLayers returns; if none
				// matches, the cast yields null and that null is what gets passed on.
				_activeSliceDef.TryAdd(uri, await ChartUtils.GetMdimDisplayDefAsync(GetLayers().FirstOrDefault(it => it.URI == uri) as BasicRasterLayer));

				var layerURI = new LayerURI
				{
					ProjectID = Project.Current.GetID(),
					MapURI = SelectedMapMember.Map?.URI,
					URI = uri
				};
				// An empty JSON reply ends the call before any variable or dimension data is
				// cached for this URI.
				var jsonStr = await datasourcesRaster.QueryLayerMultidimensionalInfoAsync(layerURI);
				if (string.IsNullOrEmpty(jsonStr))
				{
					return;
				}

				// If the URI was already cached, TryAdd keeps the older document, and the lookup
				// that follows reads whichever document is stored.
				_multidimensionalInfo.TryAdd(uri, JsonDocument.Parse(jsonStr));

				if (!_multidimensionalInfo.TryGetValue(uri, out var multidimensionalInfo))
				{
					// no multidimensional info
					return;
				}

				var variables = new ObservableCollection<VariableInfo>();
				// The list starts with a blank entry, so real variables start at index 1 and index
				// 0 stands for no variable.
				variables.Add(new VariableInfo("", "", ""));
				// The code expects a "variables" array at the root of the multidimensional info
				// JSON.
				var varList = multidimensionalInfo.RootElement.EnumerateObject().Where(it => it.Name == "variables").FirstOrDefault();
				foreach (var elem in varList.Value.EnumerateArray())
				{
					elem.TryGetProperty("name", out var name);
					JsonElement desc;
					// A variable named "*" takes its label text from attributes.TemplateName;
					// every other variable takes it from its description property.
					if (name.ToString() == "*")
					{
						elem.TryGetProperty("attributes", out var attrs);
						attrs.TryGetProperty("TemplateName", out desc);
					}
					else
					{
						elem.TryGetProperty("description", out desc);
					}

					// A "*" variable whose TemplateName is a string displays that string, and one
					// without it displays "*". Any other variable displays its own name, so two
					// variables can share a display name but differ in description.
					var varName = name.GetString() == "*" ? desc.ValueKind == JsonValueKind.String ? desc.GetString() : name.GetString() : name.GetString();

					var varInfo = new VariableInfo("", "", "");
					varInfo.DisplayName = varName;
					varInfo.Name = name.GetString();
					// When the label source isn't a JSON string, Description stays at the empty
					// value the constructor set.
					if (desc.ValueKind == JsonValueKind.String)
					{
						varInfo.Description = desc.GetString();
					}

					variables.Add(varInfo);
				}

				_variables.TryAdd(uri, variables);
				NotifyPropertyChanged("VariableList");
				NotifyPropertyChanged("IsVariableVisible");

				if (uri == SelectedMapMember.URI)
				{
					GetDefaultVariable(uri, out var varName, out var varDesc);
					if (!string.IsNullOrEmpty(varName))
					{
						// The matching uses both name and description, and the index is taken
						// within VariableList by display name, so the blank first entry counts as
						// index 0.
						_variableSelectedIndex = VariableList.IndexOf(variables.Where(it => it.Name == varName && it.Description == varDesc).FirstOrDefault().DisplayName);
					}
					NotifyPropertyChanged("VariableSelectedIndex");

					// The selected index is mapped back through VariableList to a display name,
					// and then to the variable's real name for the dimension query.
					Dictionary<string, string> dimensions = QueryDimensions(uri, variables.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name);

					if (dimensions != null)
					{
						// Remove then TryAdd replaces the entry on every call, unlike the
						// first-time caches above, so the dimensions follow the currently selected
						// variable.
						if (_dimensions.ContainsKey(uri))
						{
							_dimensions.Remove(uri);
						}
						_dimensions.TryAdd(uri, dimensions);

					}
					NotifyPropertyChanged("DimensionList");
					NotifyPropertyChanged("IsDimensionVisible");
					GetDefaultDimension(uri, out var dimName, out var dimDesc);
					// The dimension index is set only when a default dimension exists and the
					// dimension query returned a result.
					if (!string.IsNullOrEmpty(dimName) && dimensions != null)
					{
						DimensionSelectedIndex = DimensionList.IndexOf(dimensions.Where(it => it.Key == dimName).FirstOrDefault().Key);
					}
					NotifyPropertyChanged("DimensionSelectedIndex");

					string[] dimensionValues = QueryDimensionValues(uri, variables.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name, DimensionList.ElementAtOrDefault(DimensionSelectedIndex));
					if (dimensionValues != null)
					{
						if (_stdDimensionValues.ContainsKey(uri))
						{
							_stdDimensionValues.Remove(uri);
						}
						_stdDimensionValues.TryAdd(uri, dimensionValues);
					}

					// Time values are queried separately under the fixed dimension name "StdTime",
					// whatever dimension is selected.
					string[] timeValues = QueryDimensionValues(uri, variables.FirstOrDefault(it => it.DisplayName == VariableList.ElementAtOrDefault(VariableSelectedIndex)).Name, "StdTime");
					if (timeValues != null)
					{
						if (_stdTimeValues.ContainsKey(uri))
						{
							_stdTimeValues.Remove(uri);
						}
						_stdTimeValues.TryAdd(uri, timeValues);
					}
				}
			}
			else
			{
				// For a raster that isn't multidimensional, only band names are cached, through
				// the mapping service.
				_bands.TryAdd(uri, await ChartsModule.MappingInternal.QueryRasterBandNamesAsync(projectId, SelectedMapMember.Map.URI, uri, Progressor.None));
			}
		}

		/// <summary>
		/// Collects the rasters whose multidimensional flag matches the selected member's, first at
		/// map level or inside the given group, then recursively in each nested group layer. For
		/// example, a map holding raster A and group G, where G contains raster B, yields A and
		/// then B.
		/// </summary>
		private IEnumerable<Layer> GetLayers(GroupLayer groupLayer = null)
		{
			List<Layer> layerList = null;
			layerList = SelectedMapMember.Map.Layers.Where(it => it is BasicRasterLayer && (it as IInternalBasicRasterLayer).IsMultidimensional == (SelectedMapMember as IInternalBasicRasterLayer).IsMultidimensional).ToList();
			if (groupLayer != null)
			{
				layerList = groupLayer.Layers.Where(it => it is BasicRasterLayer && (it as IInternalBasicRasterLayer).IsMultidimensional == (SelectedMapMember as IInternalBasicRasterLayer).IsMultidimensional).ToList();
			}

			var childrenGroups = SelectedMapMember.Map.Layers.Where(it => it is GroupLayer).Cast<GroupLayer>();
			if (groupLayer != null)
			{
				childrenGroups = groupLayer.Layers.Where(it => it is GroupLayer).Cast<GroupLayer>();
			}
			foreach(GroupLayer gl in childrenGroups)
			{
				layerList.AddRange(GetLayers(gl));
			}

			return layerList;
		}

		#endregion

		#region SketchToolset
		public SketchToolset SketchToolset { get; private set; }

		/// <summary>
		/// Does nothing if a toolset already exists, so repeated calls keep one set of tools.
		/// Initialize must run before Activate so the tools are registered before they are enabled.
		/// </summary>
		private void InitializeSketchTools()
		{
			if (SketchToolset != null)
			{
				return;
			}
			SketchToolset = new SketchToolset();
			var tools = new List<SketchToolInfo>();
			tools.AddRange(new List<SketchToolInfo>
				{
					new SketchToolInfo("line", SketchToolType.Polyline),
					new SketchToolInfo("sep_1", SketchToolType.Separator),
					new SketchToolInfo("selftr", SketchToolType.SelFeature),
					new SketchToolInfo("selseg", SketchToolType.SelByRectangle),
				}
			);
			// The prefix carries a timestamp to the second and a unique GUID, which keeps tool IDs
			// apart between toolsets. Each finished sketch goes to OnLocationSelected.
			SketchToolset.Initialize("surfaceProfileTools_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + "_", SelectedMapMember?.Map?.URI, tools, sketchInfo =>
			{
				return OnLocationSelected(sketchInfo);
			});
			SketchToolset.Activate();
			NotifyPropertyChanged("SketchToolset");
		}

		/// <summary>
		/// The toolset is cleared after Uninitialize so a later InitializeSketchTools builds a new
		/// one.
		/// </summary>
		private void UninitializeSketchTools()
		{
			SketchToolset?.Uninitialize();
			SketchToolset = null;
		}
		#endregion

		#region Location

		#region Color
		public UIElement ColorButton
		{
			get => _colorButton;
			set =>
				SetProperty(ref _colorButton, value, () => ColorButton);
		}

		public ICommand ColorClickedCommand { get; set; }
		/// <summary>
		/// Expects an object array with the item at index 0 and the clicked button at index 1. The
		/// item is either a Location or a Series; for a Location, a button named "MapColorButton"
		/// takes the map symbol's color, and any other button takes the chart symbol's color.
		/// </summary>
		private void OnColorClicked(object sender)
		{
			var args = sender as object[];
			_locationItem = args[0] as Location;
			_seriesItem = args[0] as Series;
			if (_locationItem == null && _seriesItem == null)
				return;
			if (_locationItem != null)
			{
				if ((args[1] as Button).Name == "MapColorButton")
				{
					_color = SymbolUtil.GetColor(_locationItem.MapSymbol.Symbol, false);
				}
				else
				{
					_color = SymbolUtil.GetColor(_locationItem.Symbol.Symbol, false);
				}
			}
			else if (_seriesItem != null)
			{
				_color = SymbolUtil.GetColor(_seriesItem.Symbol.Symbol, false);
			}
			NotifyPropertyChanged("Color");

			ColorButton = args[1] as UIElement;
			// Setting false then true raises a change each time, so the popup reopens even if the
			// flag was already true.
			ShowColorPickerPopup = false;
			ShowColorPickerPopup = true;
		}

		public bool ShowColorPickerPopup
		{
			get => _bShowColorPickerPopup;
			set =>
				SetProperty(ref _bShowColorPickerPopup, value, () => ShowColorPickerPopup);
		}
		public CIMColor Color
		{
			get => _color;
			set
			{
				// SetProperty reports true only when the value changes, so choosing the color
				// already shown closes nothing and applies nothing.
				if (SetProperty(ref _color, value, () => Color))
				{
					ShowColorPickerPopup = false;
					OnColorPickerPopupClosed();
				}
			}
		}

		
		/// <summary>
		/// For a Location, the map button recolors only the map symbol, while the other button
		/// recolors both the chart and map symbols. A Series is recolored at its own width.
		/// </summary>
		private async void OnColorPickerPopupClosed()
		{
			if (_locationItem == null && _seriesItem == null)
			{
				return;
			}

			
			if (_locationItem != null)
			{
				CIMSymbolReference updatedOverlaySymbol = null;
				if ((ColorButton as Button).Name == "MapColorButton")
				{
					updatedOverlaySymbol = await ChartUtils.GetSymbol(_locationItem.MapSymbol.Symbol, Color, _locationItem.MapSize);
					// The overlay graphic is replaced rather than edited, and its new ID is stored
					// so later removal and flashing act on the current graphic.
					SketchToolset.RemoveOverlayGraphic(_locationItem.ID);
					var id = await SketchToolset.AddOverlayGraphicAsync(_locationItem.Geometry, updatedOverlaySymbol);
					_locationItem.ID = id;
					_locationItem.MapSymbol = updatedOverlaySymbol;
				}
				else
				{
					var updatedLocationSymbol = await ChartUtils.GetSymbol(_locationItem.Symbol.Symbol, Color, _locationItem.Size);
					_locationItem.Symbol = updatedLocationSymbol;
					updatedOverlaySymbol = await ChartUtils.GetSymbol(_locationItem.MapSymbol.Symbol, Color, _locationItem.MapSize);
					SketchToolset.RemoveOverlayGraphic(_locationItem.ID);
					var id = await SketchToolset.AddOverlayGraphicAsync(_locationItem.Geometry, updatedOverlaySymbol);
					_locationItem.ID = id;
					_locationItem.MapSymbol = updatedOverlaySymbol;
				}
			}
			else if (_seriesItem != null)
			{
				var updatedSeriesSymbol = await ChartUtils.GetSymbol(_seriesItem.Symbol.Symbol, Color, _seriesItem.Width);
				_seriesItem.Symbol = updatedSeriesSymbol;
			}
		}

		#endregion

		#region Delete Location
		/// <summary>
		/// Delete Location
		/// </summary>
		public ICommand DeleteLocationCommand { get; private set; }
		/// <summary>
		/// Event handlers are detached from every item and reattached only to the survivors, so
		/// deleted locations stop raising OnLocationItemChanged. The collection is rebuilt rather
		/// than changed in place, so CollectionChanged is moved from the old instance to the new
		/// one. Select-all stays checked only when locations remain and all of them are enabled.
		/// </summary>
		private void OnDeleteLocation()
		{
			try
			{
				// This query is lazy over the original collection; Except reads it before the new
				// collection is assigned.
				var removeItems = LocationCollection.Where(it => it.IsSelected);

				LocationCollection.CollectionChanged -= OnLocationCollectionChanged;
				foreach (var item in LocationCollection)
				{
					item.PropertyChanged -= OnLocationItemChanged;
					if (removeItems.Contains(item))
					{
						SketchToolset.RemoveOverlayGraphic(item.ID);
					}
				}
				LocationCollection = new ObservableCollection<Location>(LocationCollection.Except(removeItems));
				LocationCollection.CollectionChanged += OnLocationCollectionChanged;
				foreach (var item in LocationCollection)
				{
					item.PropertyChanged += OnLocationItemChanged;
				}
				IsSelectAllLocationsChecked = LocationCollection.Count > 0 && LocationCollection.All(it => it.IsEnabled);

				NotifyPropertyChanged("LocationCollection");
				UpdateLocationToolbarState();

				UpdateChartProperties(LocationCollection.Count == 0, true);
			}
			catch (Exception exception)
			{
				Trace.WriteLine("--- Surface Profile Chart Properties Data DeleteLocation : begin ---");
				Trace.WriteLine(exception.Message);
				Trace.WriteLine("--- Surface Profile Chart Properties Data DeleteLocation : end ---");
			}
		}
		#endregion

		#region Move Up Location
		/// <summary>
		/// Move Up Location
		/// </summary>
		public ICommand MoveUpLocationCommand { get; private set; }
		private void OnMoveUpLocation()
		{
			try
			{
				// Selected items are moved in collection order, so a block keeps its order. For
				// example, with indexes 2 and 3 selected, 2 moves to 1 and then 3 moves to 2. The
				// toolbar state disables this command when the first selected item is at index 0.
				var items = LocationCollection.Where(si => si.IsSelected).ToList();

				if (items.Count() == 0)
				{
					return;
				}

				foreach (var item in items)
				{
					var selectedIndex = LocationCollection.IndexOf(item);
					LocationCollection.Move(selectedIndex, selectedIndex - 1);
				}

				NotifyPropertyChanged("LocationCollection");
				UpdateLocationToolbarState();
			}
			catch (Exception exception)
			{
				Trace.WriteLine("--- Surface Profile Chart Properties Data MoveUpLocation : begin ---");
				Trace.WriteLine(exception.Message);
				Trace.WriteLine("--- Surface Profile Chart Properties Data MoveUpLocation : end ---");
			}
		}
		#endregion

		#region Move Down Location
		/// <summary>
		/// Move Down Location
		/// </summary>
		public ICommand MoveDownLocationCommand { get; private set; }
		private void OnMoveDownLocation()
		{
			try
			{
				var items = LocationCollection.Where(si => si.IsSelected);

				if (items.Count() == 0)
				{
					return;
				}

				// Items are moved bottom first so a lower item clears its slot before the one
				// above moves in. For example, with indexes 1 and 2 of four selected, 2 moves to 3
				// and then 1 moves to 2.
				foreach (var item in items.Reverse())
				{
					var selectedIndex = LocationCollection.IndexOf(item);
					LocationCollection.Move(selectedIndex, selectedIndex + 1);
				}

				NotifyPropertyChanged("LocationCollection");
				UpdateLocationToolbarState();
			}
			catch (Exception exception)
			{
				Trace.WriteLine("--- Surface Profile Chart Properties Data MoveDownLocation : begin ---");
				Trace.WriteLine(exception.Message);
				Trace.WriteLine("--- Surface Profile Chart Properties Data MoveDownLocation : end ---");
			}
		}
		#endregion

		#region Reset Location
		/// <summary>
		/// Reset Location
		/// </summary>
		public ICommand ResetLocationCommand { get; private set; }
		private void OnResetLocation()
		{
			if (LocationCollection == null)
			{
				return;
			}

			ClearLocationCollection();

			NotifyPropertyChanged("LocationCollection");
			UpdateLocationToolbarState();

			UpdateChartProperties(true, true);
		}
		#endregion

		#region Location Toolbar state
		/// <summary>
		/// Move up is disabled when the first selected item is at the top, and move down when the
		/// last selected item is at the bottom. For example, with three locations and index 2
		/// selected, up is enabled and down is disabled. The asterisk is re-notified because its
		/// visibility depends on the count.
		/// </summary>
		private void UpdateLocationToolbarState()
		{
			var selectedItems = LocationCollection.Where(si => si.IsSelected);

			IsDeleteLocationEnabled = selectedItems.Count() != 0;
			IsMoveUpLocationEnabled = selectedItems.Count() != 0 && LocationCollection.IndexOf(selectedItems.FirstOrDefault()) != 0;
			IsMoveDownLocationEnabled = selectedItems.Count() != 0 && LocationCollection.IndexOf(selectedItems.LastOrDefault()) != LocationCollection.Count() - 1;
			IsResetLocationEnabled = LocationCollection.Count() > 0;
			NotifyPropertyChanged("IsLocationAsteriskVisible");
		}
		/// <summary>
		/// Gets and sets whether the delete location button is enabled.
		/// </summary>
		public bool IsDeleteLocationEnabled
		{
			get => _bDeleteLocationEnabled;
			set =>
				SetProperty(ref _bDeleteLocationEnabled, value, () => IsDeleteLocationEnabled);
		}

		/// <summary>
		/// Gets and sets whether the move up location button is enabled.
		/// </summary>
		public bool IsMoveUpLocationEnabled
		{
			get => _bMoveUpLocationEnabled;
			set =>
				SetProperty(ref _bMoveUpLocationEnabled, value, () => IsMoveUpLocationEnabled);
		}

		/// <summary>
		/// Gets and sets whether the move down location button is enabled.
		/// </summary>
		public bool IsMoveDownLocationEnabled
		{
			get => _bMoveDownLocationEnabled;
			set =>
				SetProperty(ref _bMoveDownLocationEnabled, value, () => IsMoveDownLocationEnabled);
		}

		/// <summary>
		/// Gets and sets whether the reset location button is enabled.
		/// </summary>
		public bool IsResetLocationEnabled
		{
			get => _bResetLocationEnabled;
			set =>
				SetProperty(ref _bResetLocationEnabled, value, () => IsResetLocationEnabled);
		}

		/// <summary>
		/// Gets whether the location asterisk is visible.
		/// </summary>
		public bool IsLocationAsteriskVisible => LocationCollection.Count == 0;
		#endregion

		#region Size
		/// <summary>
		/// Size
		/// </summary>
		public int LocationSize
		{
			get => _locationSize;
			set
			{
				SetProperty(ref _locationSize, value, () => LocationSize);
			}
		}
		#endregion

		#region Size Changed
		/// <summary>
		/// Size Changed
		/// </summary>
		public ICommand LocationSizeChangedCommand { get; private set; }
		private void OnLocationSizeChanged()
		{
			// Copying to a list lets the same LocationSize be written to every location.
			LocationCollection.ToList().ForEach(it => { it.Size = LocationSize; });
			NotifyPropertyChanged("LocationCollection");
		}
		#endregion

		#region DragDrop
		public ICommand LocationDragDropCmd { get; private set; }
		private void OnLocationDragDrop(object sender)
		{
			try
			{
				// The argument carries the dragged items and a target index, and a target past the
				// end is clamped to the last index. Each dragged item is moved to that same target
				// in turn.
				var args = sender as Tuple<List<IDataGridInfo>, int?>;
				if (args == null)
					return;
				foreach (Location item in args.Item1)
				{
					var selectedIndex = LocationCollection.IndexOf(item);
					var dragDropIndex = args.Item2.Value;
					if (dragDropIndex >= LocationCollection.Count)
					{
						dragDropIndex = LocationCollection.Count - 1;
					}
					LocationCollection.Move(selectedIndex, dragDropIndex);
				}

				NotifyPropertyChanged("LocationCollection");
				UpdateLocationToolbarState();
			}
			catch (Exception exception)
			{
				Trace.WriteLine("--- Surface Profile Chart Properties Data DragDrop : begin ---");
				Trace.WriteLine(exception.Message);
				Trace.WriteLine("--- Surface Profile Chart Properties Data DragDrop : end ---");
			}
		}
		#endregion

		#region Selected Location
		public ICommand LocationSelectionChangedCommand { get; set; }
		private void OnLocationSelectionChanged(object sender)
		{
			if (sender == null)
			{
				return;
			}

			var locations = sender as System.Collections.IList;

			if (locations == null)
			{
				return;
			}
			foreach (Location loc in locations)
			{
				// Each newly selected location's overlay graphic is flashed on the map, and then
				// IsSelected is synced from the UI selection.
				SketchToolset?.FlashOverlayGraphicAsync(loc.ID, 1000);
			}
			foreach (var location in LocationCollection)
			{
				location.IsSelected = locations.Contains(location);
			}
			UpdateLocationToolbarState();
		}
		#endregion

		#region Location Collection
		public ObservableCollection<Location> LocationCollection
		{
			get => _locationCollection;
			set =>
				SetProperty(ref _locationCollection, value, () => LocationCollection);
		}
		#endregion

		#region Select All Checkbox
		public bool IsSelectAllLocationsChecked
		{
			get => _isSelectAllLocationsChecked;
			set
			{
				SetProperty(ref _isSelectAllLocationsChecked, value, () => IsSelectAllLocationsChecked);
			}
		}
		#endregion

		/// <summary>
		/// Colors the new location from the palette entry at _locationColorIndex with alpha 100.
		/// Two symbols are built from the sketch symbol, one for the chart at size -1 and one for
		/// the map at size 1, and the sketch is dropped if either is null. The image and
		/// initialization are awaited before the location is added, so it appears in the list
		/// already complete.
		/// </summary>
		private async Task OnLocationSelected(SketchInfo sketchInfo)
		{
			if (sketchInfo == null)
			{
				return;
			}

			var locationColor = ChartUtils.GetPaletteColor(_locationColorIndex);
			var locationColor2 = CIMColor.CreateRGBColor(locationColor.Item1, locationColor.Item2, locationColor.Item3, 100);
			var locSymbol = await ChartUtils.GetSymbol(sketchInfo.SketchSymbol?.Symbol, locationColor2, -1);
			var mapSymbol = await ChartUtils.GetSymbol(sketchInfo.SketchSymbol?.Symbol, locationColor2, 1);

			if (locSymbol == null || mapSymbol == null)
			{
				return;
			}


			var loc = new Location();
			loc.IsEnabled = true;
			loc.Geometry = sketchInfo.FinishedSketch;
			loc.MapSymbol = mapSymbol;
			loc.Symbol = locSymbol;
			loc.Maximum = 20;
			await UpdateSymbolImage(loc);
			await InitializeLocation(loc);
			LocationCollection.Add(loc);
			NotifyPropertyChanged("LocationCollection");

			// Select-all mirrors whether every location, including the new one, is enabled.
			if (LocationCollection.All(it => it.IsEnabled))
			{
				IsSelectAllLocationsChecked = true;
			}
			else
			{
				IsSelectAllLocationsChecked = false;
			}
			UpdateLocationToolbarState();
		}

		/// <summary>
		/// Renders a 16 by 16 preview of a default line symbol in the chart symbol's color. If the
		/// preview buffer is empty, the location keeps its previous SymbolImage.
		/// </summary>
		public async Task UpdateSymbolImage(Location loc)
		{
			var symbol = await ChartUtils.GetSymbol(SymbolUtil.DefaultLineSymbol(loc.Symbol.Symbol.GetColor()), null, 1);
			var symbolXML = XmlUtil.SerializeCartoXObject(symbol.Symbol);
			var imgBuffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolXML, 16, 16, false);
			if (imgBuffer != null && imgBuffer.GetSize() != 0)
			{
				loc.SymbolImage = BitmapUtil.CreateBitmapFromBuffer(imgBuffer.GetBuffer(), imgBuffer.GetSize(), 16, 16);
			}
		}

		#endregion
	}
}
