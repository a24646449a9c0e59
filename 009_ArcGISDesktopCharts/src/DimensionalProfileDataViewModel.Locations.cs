/*
 * Manages the map sketch tools, the location list and the location symbol editing for a
 * dimensional profile chart. InitializeSketchTools builds a toolset whose callback sends each
 * finished sketch to OnLocationSelected. Each Location keeps the ID of its overlay graphic on the
 * map, and every symbol change removes the graphic by that ID, adds a new one and stores the new
 * ID. Symbol editing runs in two steps: a click records the target Location in _symbolItem and
 * opens the color picker, then setting SymbolColor closes the popups and rebuilds that location's
 * graphics. The toolbar commands delete, reorder, reset, resize and drag-drop locations, and most
 * of them finish by calling UpdateLocationToolbarState; in the Error plot type the code treats
 * SeriesCollection and LocationCollection entries at the same index as a pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Charts.ViewModels;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using Polygon = ArcGIS.Core.Geometry.Polygon;
using Polyline = ArcGIS.Core.Geometry.Polyline;
using EnvelopeBuilder = ArcGIS.Core.Geometry.EnvelopeBuilder;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        #region Sketch Tools

        /// <summary>
        /// Builds the toolset only once and returns early while one exists. The tool list is fixed
        /// when the toolset is created, so UninitializeSketchTools must run before a different list
        /// can take effect.
        /// </summary>
        private void InitializeSketchTools()
        {
            if (SketchToolset != null)
            {
                return;
            }

            SketchToolset = new SketchToolset();

            List<SketchToolInfo> lstTools = [];

            // Change detection offers only point picking and feature selection. The other mode
            // adds line, area-shape and segment-selection tools, with separator entries grouping
            // them.
            if (IsChangeDetection)
            {
                lstTools.AddRange(
                    [
                        new SketchToolInfo("point", SketchToolType.Point),
                        new SketchToolInfo("sep_1", SketchToolType.Separator),
                        new SketchToolInfo("selftr", SketchToolType.FeatureSelection),
                    ]);
            }
            else
            {
                lstTools.AddRange(
                    [
                    new SketchToolInfo("point", SketchToolType.Point),

                    new SketchToolInfo("sep_1", SketchToolType.Separator),

                    new SketchToolInfo("line", SketchToolType.Line),

                    new SketchToolInfo("sep_2", SketchToolType.Separator),

                    new SketchToolInfo("circle", SketchToolType.Circle),
                    new SketchToolInfo("rectangle", SketchToolType.Rectangle),
                    new SketchToolInfo("polygon", SketchToolType.Polygon),
                    new SketchToolInfo("lasso", SketchToolType.Lasso),

                    new SketchToolInfo("sep_3", SketchToolType.Separator),
                    new SketchToolInfo("selftr", SketchToolType.FeatureSelection),
		            new SketchToolInfo("selseg", SketchToolType.SegmentSelection),
                    ]);
            }

            // The prefix carries the creation time to the second, so toolsets created in different
            // seconds get different IDs.
            var uniqueid = "dimensionalProfileTools_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_";

            // A null map member or map passes a null URI through. The callback awaits
            // OnLocationSelected once for each completed sketch.
            SketchToolset.Initialize(uniqueid, SelectedMapMember?.Map?.URI, lstTools, async (sketchInfo) =>
            {
                await OnLocationSelected(sketchInfo);
            });

            SketchToolset.Activate();

            // The property was assigned without a setter notification, so bindings are told about
            // the new toolset here.
            NotifyPropertyChanged("SketchToolset");
        }

        private void UninitializeSketchTools()
        {
            // The null-conditional call makes repeated uninitialization harmless. Clearing the
            // field lets InitializeSketchTools build a fresh toolset.
            SketchToolset?.Uninitialize();
            SketchToolset = null;
        }

        #endregion Sketch Tools

        #region Location

        public string LocationLabel
        {
            get
            {
                // In change detection the picked location is a pixel, so the label uses the pixel
                // wording.
                if (IsChangeDetection)
                {
                    return ChartPaneRes.DimensionalProfilePixelLabel;
                }
                else
                {
                    return ChartPaneRes.DimensionalProfileLocationLabel;
                }
            }
        }

        /// <summary>
        /// Current marker symbols for the location symbol picker.
        /// </summary>
        public ObservableCollection<StyleItemInternal> Symbols
        {
            get => _symbols;
            // The setter is private. InitializeSymbols replaces the whole collection instead of
            // editing it in place.
            private set => SetProperty(ref _symbols, value, () => Symbols);
        }


        /// <summary>
        /// Build an initial set of symbols for the location symbol picker
        /// </summary>
        private Task InitializeSymbols()
        {
            // Everything runs inside QueuedTask.Run, and the returned task completes only after
            // Symbols has been assigned. The tipStrings and shapes lists are paired by index and
            // both hold 15 entries, so they must stay the same length and order. Index 9 is the
            // only polyline (the tick, with the tooltip "Rod").
            return QueuedTask.Run(() =>
            {
                //The tooltips
                var tipStrings = new List<string>
                {
                    "Circle", "Square", "Triangle", "Rounded square", "Rounded triangle",
                    "Pushpin", "Diamond", "Star", "Cross", "Rod", "Rectangle", "Rounded rectangle",
                    "Hexagon", "Stretched hexagon", "Disco rectangle"
                };

                //pre-initialize a few shape geometries
                var shapes = new Geometry[]
                {
                    SymbolUtil.ShapeAsCircle().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsSquare().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsTriangle().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsRoundedSquare().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsRoundedTriangle().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsPushpin().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsDiamond().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsStar().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsCross().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsTick().ToCoreGeometry<Polyline>(),
                    SymbolUtil.ShapeAsRectangle().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsRoundedRectangle().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsHexagon().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsStretchedHexagon().ToCoreGeometry<Polygon>(),
                    SymbolUtil.ShapeAsDiscoRectangle().ToCoreGeometry<Polygon>()
                };

                // Both the line symbol and the polygon symbol use the same grey color, so every
                // preview shares one look.
                var outline = ColorFactory.Instance.GreyRGB;
                var coreLine = SymbolUtil.DefaultLineSymbol(outline);
                var corePolygon = SymbolUtil.DefaultPolygonSymbol(outline);

                var lstStyleItems = new List<StyleItemInternal>();

                for (var i = 0; i < shapes.Length; i++)
                {
                    var shape = shapes[i];
                    var layer = new CIMVectorMarker
                    {
                        Enable = true,
                        Size = 10.0d,
                        ScaleSymbolsProportionally = true,
                        MarkerGraphics = new[]
                        {
                            new CIMMarkerGraphic
                            {
                                // Shape 9 is a polyline, so it gets the line symbol; every other
                                // shape is a polygon and gets the polygon symbol.
                                Geometry = shape, Symbol = (i == 9) ? coreLine : corePolygon
                            }
                        }
                    };

                    // The circle gets a fixed 10 by 10 frame that matches Size 10. The vertical
                    // tick gets a narrow 3 by 10 frame. Every other shape uses its own extent as
                    // its frame.
                    if (i == 0)
                    {
                        //Circle
                        layer.Frame = EnvelopeBuilder.CreateEnvelope(-5, -5, 5, 5);
                    }
                    else if (i == 9)
                    {
                        //Tick (vertical)
                        layer.Frame = EnvelopeBuilder.CreateEnvelope(-1.5, -5.0, 1.5, 5.0);
                    }
                    else
                    {
                        layer.Frame = shape.Extent;
                    }

                    // RespectFrame is set only after the frame has been chosen, so each marker is
                    // laid out within the frame picked above.
                    layer.RespectFrame = true;

                    //wrap the marker layer in a marker symbol
                    var coreSymbol = new CIMPointSymbol
                    {
                        ScaleX = 1,
                        SymbolLayers = new CIMSymbolLayer[] { layer }
                    };
                    // tipStrings[i] becomes the tooltip, which is why the two lists must line up
                    // by index.
                    lstStyleItems.Add(new StyleItemInternal(StyleItemType.PointSymbol, coreSymbol, tipStrings[i]));
                }

                // Previews are built at 24 by 24 before the collection is published, so the picker
                // has images as soon as it sees Symbols.
                SymbolUtil.BuildPreviews(lstStyleItems, Height: 24, Width: 24);

                Symbols = new ObservableCollection<StyleItemInternal>(lstStyleItems);
            });
        }

        #endregion Location

        /// <summary>
        /// Symbol Clicked Command.
        /// </summary>
        public ICommand SymbolClickedCommand { get; set; }

        /// <summary>
        /// Symbol Selection Command.
        /// </summary>
        public ICommand SymbolSelectionCommand { get; set; }

        /// <summary>
        /// Symbol Picker Popup Closed Command.
        /// </summary>
        public ICommand SymbolPickerPopupClosed { get; set; }

        /// <summary>
        /// Symbol button clicked.
        /// </summary>
        public UIElement SymbolButton
        {
            get => _symbolButton;
            set => SetProperty(ref _symbolButton, value, () => SymbolButton);
        }

        /// <summary>
        /// Show or hide Symbol Picker Popup.
        /// </summary>
        public bool ShowSymbolPickerPopup
        {
            get => _showSymbolPickerPopup;
            set => SetProperty(ref _showSymbolPickerPopup, value, () => ShowSymbolPickerPopup);
        }

        /// <summary>
        /// Symbol Clicked.
        /// </summary>
        /// <param name="sender"></param>
        private void OnSymbolCliked(object sender)
        {
            // sender is expected to be an object array holding the Location first and the clicked
            // Button second.
            var parameters = sender as object[];

            _symbolItem = parameters[0] as Location;

            // A first element that is not a Location ends the click without opening anything.
            if (_symbolItem == null)
            {
                return;
            }

            var button = parameters[1] as Button;
            // For the map button, the color comes from the map symbol, falling back to the chart
            // symbol when MapSymbol is null. Otherwise it comes from the chart symbol.
            if (button.Name == "MapSymbolButton")
            {
                _symbolColor = SymbolUtil.GetColor(_symbolItem.MapSymbol?.Symbol ?? _symbolItem.Symbol.Symbol, false);
            }
            else
            {
                _symbolColor = SymbolUtil.GetColor(_symbolItem.Symbol.Symbol, false);
            }

            // The field was written directly, bypassing the SymbolColor setter, which would close
            // the popups and rebuild the graphics. The change is therefore raised by hand.
            NotifyPropertyChanged("SymbolColor");
           
            // OnSymbolColorPickerPopupClosed reads the name of this button later to choose between
            // the map branch and the chart branch.
            SymbolButton = parameters[1] as UIElement;

            // Setting false and then true makes SetProperty see a change both times. The popup
            // therefore opens again even if the flag was already true.
            ShowSymbolColorPickerPopup = false;
            ShowSymbolColorPickerPopup = true;
        }

        /// <summary>
        /// Symbol Selected.
        /// </summary>
        /// <param name="sender"></param>
        private async void OnSymbolSelected(object sender)
        {
            // Expects exactly two values: the chosen StyleItemInternal first and the button that
            // anchors the color picker second.
            var values = sender as object[];
            if (values == null || values.Length != 2)
            {
                return;
            }

            var item = values[0] as StyleItemInternal;
            if (item == null)
            {
                return;
            }

            // The item XML is deserialized on the queued task. A result that is not a
            // CIMSymbolReference leaves _symbol null, and OnSymbolPickerPopupClosed then returns
            // early.
            _symbol = await QueuedTask.Run(() =>
            {
                var cimSymbol = XmlUtil.DeserializeCIMObject(item.ItemXml);
                return cimSymbol as CIMSymbolReference;
            });

            SymbolColorButton = values[1] as UIElement;

            // Same false-then-true toggle as in OnSymbolCliked, so the color picker reopens for
            // the new symbol.
            ShowSymbolColorPickerPopup = false;
            ShowSymbolColorPickerPopup = true;
        }

        /// <summary>
        /// Symbol Picker Popup Closed.
        /// </summary>
        private async void OnSymbolPickerPopupClosed()
        {
            // Does nothing until a symbol has been chosen through OnSymbolSelected.
            if (_symbol == null)
            {
                return;
            }

            // Applies the current SymbolColor to the chosen symbol before drawing it, so a new
            // shape keeps the color already picked.
            SymbolUtil.ApplySymbolColor(_symbol.Symbol, false, SymbolColor);

            // Removes the old graphic by its stored ID and then adds the new one. Storing the
            // returned ID lets the next change remove the graphic that is now on the map.
            SketchToolset.RemoveOverlayGraphic(_symbolItem.ID);
            var id = await SketchToolset.AddOverlayGraphicAsync(_symbolItem.Geometry, _symbol);
            _symbolItem.ID = id;
            _symbolItem.Symbol = _symbol;
        }

        /// <summary>
        /// Show or hide Symbol Color Picker Popup.
        /// </summary>
        public bool ShowSymbolColorPickerPopup
        {
            get => _showSymbolColorPickerPopup;
            set => SetProperty(ref _showSymbolColorPickerPopup, value, () => ShowSymbolColorPickerPopup);
        }

        /// <summary>
        /// Symbol button clicked.
        /// </summary>
        public UIElement SymbolColorButton
        {
            get => _symbolColorButton;
            set => SetProperty(ref _symbolColorButton, value, () => SymbolColorButton);
        }

        /// <summary>
        /// Symbol Color.
        /// </summary>
        public CIMColor SymbolColor
        {
            get => _symbolColor;
            set
            {
                // Runs only when the color actually changes, so assigning the same color neither
                // closes the popups nor rebuilds graphics.
                if (SetProperty(ref _symbolColor, value, () => SymbolColor))
                {
                    ShowSymbolColorPickerPopup = false;
                    ShowSymbolPickerPopup = false;
                    OnSymbolColorPickerPopupClosed();
                }
            }
        }

        /// <summary>
        /// Symbol Picker Popup Closed.
        /// </summary>
        private async void OnSymbolColorPickerPopupClosed()
        {
            // No location has been clicked yet, so there is nothing to recolor.
            if (_symbolItem == null)
            {
                return;
            }

            // SymbolButton was set in OnSymbolCliked, so its name tells which of the location's
            // two symbols the user is editing.
            var button = SymbolButton as Button;

            if (button.Name == "MapSymbolButton")
            {
                // The map button recolors only the overlay symbol, at MapSize; the chart Symbol is
                // left unchanged.
                var updatedOverlaySymbol = await ChartUtils.GetSymbol(_symbolItem.Symbol.Symbol, SymbolColor, _symbolItem.MapSize);

                SketchToolset.RemoveOverlayGraphic(_symbolItem.ID);
                var id = await SketchToolset.AddOverlayGraphicAsync(_symbolItem.Geometry, updatedOverlaySymbol);
                _symbolItem.ID = id;
                _symbolItem.MapSymbol = updatedOverlaySymbol;
            }
            else
            {
                // The chart button first recolors the chart symbol at Size. It then derives the
                // overlay symbol from that new chart symbol at MapSize, so both end up with the
                // same color.
                var chartSymbol = await ChartUtils.GetSymbol(_symbolItem.Symbol.Symbol, SymbolColor, _symbolItem.Size);
                _symbolItem.Symbol = chartSymbol;
                var updatedOverlaySymbol = await ChartUtils.GetSymbol(_symbolItem.Symbol.Symbol, SymbolColor, _symbolItem.MapSize);

                // Same replace-by-ID step as in the map branch, keeping ID pointing at the current
                // graphic.
                SketchToolset.RemoveOverlayGraphic(_symbolItem.ID);
                var id = await SketchToolset.AddOverlayGraphicAsync(_symbolItem.Geometry, updatedOverlaySymbol);
                _symbolItem.ID = id;
                _symbolItem.MapSymbol = updatedOverlaySymbol;
            }
        }

        #region Toolbar Commands

        /// <summary>
        /// Command for Deleting a location item from the Locations list
        /// </summary> 
        public ICommand DeleteLocationCommand { get; private set; }
        private void OnDeleteLocation()
        {
            try
            {
                // The deferred query is evaluated again each time it is used, always against the
                // collection instance that existed when it was built.
                var lstLocations = LocationCollection.Where(it => it.IsSelected);

                // In the Error plot the series at a location's index belongs to that location.
                // Going in reverse removes higher indices first, so lower ones stay valid. For
                // example, with locations 1 and 3 selected, series 3 is removed and then series 1;
                // going forward would make ElementAt(3) hit the old entry 4.
                if (this.PlotType == ChartDimensionalProfilePlotType.Error)
                {
                    foreach (Location location in lstLocations.Reverse())
                    {
                        var seriesCollection = SeriesCollection.ElementAt(LocationCollection.IndexOf(location));
                        // Handlers are detached before removal so that removed series no longer
                        // call back into this view model.
                        seriesCollection.CollectionChanged -= OnSeriesCollectionChanged;

                        foreach (Series series in seriesCollection)
                        {
                            ((INotifyPropertyChanged)series).PropertyChanged -= OnSeriesItemChanged;
                        }

                        //Remove series collection
                        SeriesCollection.Remove(seriesCollection);
                    }
                }

                NotifyPropertyChanged("SeriesCollection");

                // The collection handler is detached while the list is replaced. Every location's
                // item handler is also removed, and the overlay graphics of the selected locations
                // are deleted.
                LocationCollection.CollectionChanged -= OnLocationCollectionChanged;

                foreach (Location location in LocationCollection)
                {
                    location.PropertyChanged -= OnLocationItemChanged;

                    //Remove the overlay graphic for the location element
                    if (lstLocations.Contains(location))
                    {
                        SketchToolset.RemoveOverlayGraphic(location.ID);
                    }
                }

                // Except keeps the order of the remaining locations. A new collection instance
                // replaces the old one instead of removing items one by one.
                LocationCollection = new ObservableCollection<Location>(LocationCollection.Except(lstLocations));

                // The handlers are attached again to the new instance. Because all of them were
                // removed above, no location ends up subscribed twice.
                LocationCollection.CollectionChanged += OnLocationCollectionChanged;

                foreach (Location location in LocationCollection)
                {
                    ((INotifyPropertyChanged)location).PropertyChanged += OnLocationItemChanged;
                }

                // The result is false for an empty list. Otherwise it is true only when every
                // remaining location is enabled.
                IsSelectAllLocationsChecked = (LocationCollection.Count > 0) && LocationCollection.All(it => it.IsEnabled == true);

                NotifyPropertyChanged("LocationCollection");
                NotifyPropertyChanged("IsAddSeriesEnabled");

                UpdateLocationToolbarState();

                // The first argument is true when no locations remain.
                UpdateChartProperties(LocationCollection.Count == 0, true);
            }
            catch (Exception ex)
            {
                // Exceptions are written to Trace and not rethrown, so the command never raises to
                // the UI.
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteLocation : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteLocation : end ---");
            }
        }

        /// <summary>
        /// command to move selected items in the Locations list up in order
        /// </summary>
        public ICommand MoveUpLocationCommand { get; private set; }
        private void OnMoveUpLocation()
        {
            try
            {
                // The selection is materialized with ToList so that the set stays fixed while Move
                // reorders the collection.
                var lstLocations = LocationCollection.Where(si => si.IsSelected).ToList();

                if (lstLocations.Count() == 0)
                {
                    return;
                }

                // Selected items move top-first, each by one place. For example, with indices 2
                // and 3 selected, 2 moves to 1 and then 3 moves to 2, keeping the block together.
                // The command's enabled flag requires that the first selected item is not at index
                // 0, which would give a target of -1.
                foreach (Location location in lstLocations)
                {
                    var src = LocationCollection.IndexOf(location);
                    LocationCollection.Move(src, src - 1);
                }

                NotifyPropertyChanged("LocationCollection");

                UpdateLocationToolbarState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpLocation : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpLocation : end ---");
            }
        }

        /// <summary>
        /// command to move selected items in the Locations list down in order
        /// </summary>
        public ICommand MoveDownLocationCommand { get; private set; }
        private void OnMoveDownLocation()
        {
            try
            {
                var lstLocations = LocationCollection.Where(si => si.IsSelected);

                if (lstLocations.Count() == 0)
                {
                    return;
                }

                // Reverse buffers the selection before any Move runs, and items move bottom-first.
                // For example, with indices 1 and 2 selected in a list of 4, 2 moves to 3 and then
                // 1 moves to 2.
                foreach (Location location in lstLocations.Reverse())
                {
                    var src = LocationCollection.IndexOf(location);
                    LocationCollection.Move(src, src + 1);
                }

                NotifyPropertyChanged("LocationCollection");

                UpdateLocationToolbarState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownLocation : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownLocation : end ---");
            }
        }

        /// <summary>
        /// command to reset locations list
        /// </summary>
        public ICommand ResetLocationCommand { get; private set; }
        private void OnResetLocation()
        {
            // Returns early when there is no collection, so nothing is cleared or notified.
            if (LocationCollection == null)
            {
                return;
            }

            ClearLocationCollection();

            // Series are cleared only in the Error plot, where they are paired with locations.
            if (PlotType == ChartDimensionalProfilePlotType.Error)
            {
                ClearSeriesCollection();
                NotifyPropertyChanged("SeriesCollection");
            }

            NotifyPropertyChanged("LocationCollection");
            NotifyPropertyChanged("IsAddSeriesEnabled");

            UpdateLocationToolbarState();

            // Both flags are true because no locations remain after the reset.
            UpdateChartProperties(true, true);
        }

        /// <summary>
        /// enables/disables commands based on the selected items in the Locations list
        /// </summary>
        private void UpdateLocationToolbarState()
        {
            // Deferred query, evaluated on each Count, FirstOrDefault and LastOrDefault call. For
            // example, with 3 locations and only index 2 selected, delete and move-up are enabled
            // and move-down is disabled.
            var lstLocations = LocationCollection.Where(si => si.IsSelected);
            IsDeleteLocationEnabled = lstLocations.Count() != 0;
            IsMoveUpLocationEnabled = lstLocations.Count() != 0
                                              && LocationCollection.IndexOf(lstLocations.FirstOrDefault()) != 0;

            IsMoveDownLocationEnabled = lstLocations.Count() != 0
                                              && LocationCollection.IndexOf(lstLocations.LastOrDefault()) != (LocationCollection.Count() - 1);
            IsResetLocationEnabled = LocationCollection.Count() > 0;
        }

        /// <summary>
        /// Should Delete Location command be enabled.
        /// </summary>
        public bool IsDeleteLocationEnabled
        {
            get => _bDeleteLocationEnabled;
            set => SetProperty(ref _bDeleteLocationEnabled, value, () => IsDeleteLocationEnabled);
        }

        /// <summary>
        /// Should Move Up Location command be enabled.
        /// </summary>
        public bool IsMoveUpLocationEnabled
        {
            get => _bMoveUpLocationEnabled;
            set => SetProperty(ref _bMoveUpLocationEnabled, value, () => IsMoveUpLocationEnabled);
        }

        /// <summary>
        /// Should Move Down Location command be enabled.
        /// </summary>
        public bool IsMoveDownLocationEnabled
        {
            get => _bMoveDownLocationEnabled;
            set => SetProperty(ref _bMoveDownLocationEnabled, value, () => IsMoveDownLocationEnabled);
        }

        /// <summary>
        /// Should Reset Location command be enabled.
        /// </summary>
        public bool IsResetLocationEnabled
        {
            get => _bResetLocationEnabled;
            set => SetProperty(ref _bResetLocationEnabled, value, () => IsResetLocationEnabled);
        }

        public int LocationMaximum { get; set; }

        public int LocationSize
        {
            get => _locationSize;
            set => SetProperty(ref _locationSize, value, () => LocationSize);
        }

        public ICommand LocationSizeChangedCommand { get; private set; }
        /// <summary>
        /// Copies LocationSize to every location's chart Size. MapSize and the overlay graphics are
        /// left unchanged here.
        /// </summary>
        private void OnLocationSizeChanged()
        {
            foreach (var local in LocationCollection)
            {
                local.Size = LocationSize;
            }

            NotifyPropertyChanged("LocationCollection");
        }

        public ICommand LocationDragDropCmd { get; private set; }
        private void OnLocationDragDrop(object sender)
        {
            try
            {
                // sender is expected to be a tuple of the dragged rows and the target index. Any
                // other value ends the drop without changes.
                var param = sender as Tuple<List<IDataGridInfo>, int?>;
                if (param == null)
                {
                    return;
                }

                foreach (Location location in param.Item1)
                {
                    var src = LocationCollection.IndexOf(location);
                    // A target past the end is clamped to the last index. For example, in a 5-item
                    // list a drop at 7 moves the item to 4. Each dragged item is moved to the same
                    // target in turn.
                    var dst = param.Item2.Value;
                    if (dst >= LocationCollection.Count)
                    {
                        dst = LocationCollection.Count - 1;
                    }
                    LocationCollection.Move(src, dst);
                }

                NotifyPropertyChanged("LocationCollection");

                UpdateLocationToolbarState();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Dimensional Profile Chart Properties Data DragDrop : end ---");
            }
        }

        /// <summary>
        /// Location Selection changed.
        /// </summary>
        public ICommand LocationSelectionChangedCommand { get; set; }

        #endregion Toolbar Commands
    }
}
