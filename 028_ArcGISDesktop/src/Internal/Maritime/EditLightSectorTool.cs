/*
 * Lets the user rescale selected light-sector polylines by dragging. Each one is scaled about its
 * own anchor point, can snap to nearby related features, and is saved as one edit. Selection, view
 * and activation events rebuild a cache of selected IDs per light-sector layer
 * (UpdateSelectionCache). SetSelectedLightSectors then turns those rows into LightSector records,
 * each with an anchor and a set of snap candidates. Mouse down records the drag start, and mouse
 * moves feed a single worker loop that calls Resize and draws overlays. Mouse up calls SaveEdits.
 * The state is shared under one static lock, and most geometry and table work runs on the
 * QueuedTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Maritime
{
    internal partial class EditLightSectorTool : MapTool
    {
        /// <summary>
        /// Matched case-insensitively as a substring of each feature class name in
        /// UpdateSelectionCache, so any layer whose class name contains it is treated as a
        /// light-sector layer.
        /// </summary>
        private const string c_strLightSectorsFeatureClassName = "LightSectorsL";
        /// <summary>
        /// SYMBOL value of rows loaded as sectors. Their G_OBJECTID holds a comma-separated list of
        /// integers, and their first vertex is the anchor; the integer field value is compared with
        /// this double.
        /// </summary>
        private const double c_dSectorSymbol = 101;
        /// <summary>
        /// SYMBOL value of rows loaded as arcs. Their G_OBJECTID holds a single integer, and their
        /// anchor comes from a sector row whose list contains that integer.
        /// </summary>
        private const double c_dArcSymbol = 102;

        /// <summary>
        /// Selected object IDs per light-sector layer. The dictionary is only ever replaced as a
        /// whole and is never modified in place.
        /// </summary>
        private Dictionary<MapMember, List<long>> m_lightSectorSelection = new Dictionary<MapMember, List<long>>();
        /// <summary>
        /// One drag preview overlay per object ID. It is created on the first drawing pass and
        /// reused until SaveEdits disposes and clears them all.
        /// </summary>
        private Dictionary<int, IDisposable> m_idGraphicDict = new Dictionary<int, System.IDisposable>();
        /// <summary>
        /// The snap chosen for each object ID in the latest Resize, with the marker overlay drawn
        /// for it. Resize adds entries with a null graphic, and DrawGraphicGeometry fills the
        /// graphic in.
        /// </summary>
        private Dictionary<int, (SnapPoint snapPoint, IDisposable graphic)> m_snapGraphics = new Dictionary<int, (SnapPoint, IDisposable)>();
        /// <summary>
        /// Sectors loaded from the current selection. Resize updates their NewPolyline and
        /// SaveEdits writes it back.
        /// </summary>
        private IList<LightSector> m_oLightSectors = new List<LightSector>();

        /// <summary>
        /// Set on mouse down in move mode and cleared on mouse up; mouse moves are ignored while it
        /// is false.
        /// </summary>
        private bool m_readyToResize;
        /// <summary>
        /// Drag start in map coordinates; the distance from each anchor to this point is the
        /// denominator of the scale ratio.
        /// </summary>
        private MapPoint m_startMouseLocation;
        /// <summary>
        /// Latest mouse position not yet processed. The resize worker takes it and sets it back to
        /// null, so of all moves between two passes only the newest is used.
        /// </summary>
        private System.Windows.Point? m_lastMouseLocation;
        /// <summary>
        /// True while a resize worker loop is running on the queued task, so mouse moves start at
        /// most one loop at a time.
        /// </summary>
        private bool m_bResizingThreadActive;
        private ActiveMode m_activeMode;

        /// <summary>
        /// Static, so it is shared by every instance. It guards the selection cache, the sector
        /// list, the mode and the drag fields across the UI thread and the queued task.
        /// </summary>
        private static readonly object _lock = new object();

        public enum ActiveMode
        {
            /// Active mode for selection of new lights sectors
            SelectionMode,
            /// Active mode for moving light sectors
            MoveMode
        }

        /// <summary>
        /// Sets the tool properties and subscribes to view, selection and edit events and to
        /// window-wide key handlers. It then fills the cache synchronously so that the starting
        /// mode can depend on whether light sectors are already selected.
        /// </summary>
        public EditLightSectorTool()
        {
            try
            {
                IsSketchTool = false;
                Cursor = System.Windows.Input.Cursors.SizeAll;
                KeepControlOpenAfterDeactivation = true;
                ControlID = "esri_maritime_editLightSector_embeddableControl";
                CompleteSketchOnMouseUp = true;

                ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
                MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged);
                ArcGIS.Desktop.Editing.Events.EditCompletedEvent.Subscribe(OnEditCompleteAsync);
                System.Windows.EventManager.RegisterClassHandler(typeof(System.Windows.Window), System.Windows.Input.Keyboard.KeyDownEvent, new System.Windows.Input.KeyEventHandler(OnKeyDown), true);
                System.Windows.EventManager.RegisterClassHandler(typeof(System.Windows.Window), System.Windows.Input.Keyboard.KeyUpEvent, new System.Windows.Input.KeyEventHandler(OnKeyUp), true);

                // Blocks until the queued task has filled the cache, because
                // CanBeginMoveLightSector reads it on the next line.
                UpdateSelectionCache().Wait();

                if (CanBeginMoveLightSector)
                {
                    SetMoveMode();
                }
                else
                {
                    SetSelectionMode();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The tool is enabled only when project editing is on and the cache holds at least one
        /// light-sector layer entry.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            Enabled = Project.Current.IsEditingEnabled && CanBeginMoveLightSector;
        }

        /// <summary>
        /// Setting the property runs the matching mode setup first; a value matching neither case
        /// only stores the field.
        /// </summary>
        public ActiveMode ToolMode
        {
            get { return m_activeMode; }
            set
            {
                switch (value)
                {
                    case ActiveMode.SelectionMode:
                        SetSelectionMode();
                        break;
                    case ActiveMode.MoveMode:
                        SetMoveMode();
                        break;
                }

                m_activeMode = value;
            }
        }

        /// <summary>
        /// True as soon as the cache holds an entry for any layer, whatever number of IDs that
        /// entry lists.
        /// </summary>
        public bool CanBeginMoveLightSector
        {
            get
            {
                return m_lightSectorSelection.Values.Any();
            }
        }

        protected Task OnEditCompleteAsync(EditCompletedEventArgs args)
        {
            // After an undo or a redo, the cached shapes are stale, so the sectors are reloaded
            // from the table.
            if (args.CompletedType == EditCompletedType.Undo || args.CompletedType == EditCompletedType.Redo)
            {
                return SetSelectedLightSectors();
            }
            return Task.CompletedTask;
        }

        private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs activeMapViewChangedEventArgs)
        {
            try
            {
                // The cache is rebuilt from the newly active view before the tool may be switched
                // to rectangle selection.
                await UpdateSelectionCache();

                // A missing incoming view means that no map view is active. The tool then hands
                // over to rectangle selection.
                if (activeMapViewChangedEventArgs.IncomingView == null)
                {
                    _ = FrameworkApplication.SetCurrentToolAsync("esri_mapping_selectByRectangleTool");
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on the queued task. It reads the active map's selection and keeps only the entries
        /// for layers whose feature class name contains the light-sector name. Example: a selection
        /// on layer A, whose class name contains LightSectorsL, and on layer B gives a cache
        /// holding only A and its IDs. With no active view, an empty selection or no matching
        /// selected layer, the cache becomes an empty dictionary.
        /// </summary>
        private Task UpdateSelectionCache()
        {
            return QueuedTask.Run(() =>
            {
                var currSelection = MapView.Active?.Map.GetSelection().ToDictionary();

                var lightSectorsLayers = MapView.Active?.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>()
                    .Where(l => l.GetFeatureClass().GetName().Contains(c_strLightSectorsFeatureClassName, StringComparison.OrdinalIgnoreCase));

                lock (_lock)
                {
                    if (currSelection == null || currSelection.Count == 0 || lightSectorsLayers == null ||
                        !currSelection.Keys.Where(l => lightSectorsLayers.Contains(l)).Any())
                    {
                        m_lightSectorSelection = new Dictionary<MapMember, List<long>>();
                        
                            return;
                    }

                    // The new dictionary is built and assigned under the lock, so other threads
                    // see either the old cache or the complete new one.
                    m_lightSectorSelection = lightSectorsLayers
                        .Where(fl => currSelection.ContainsKey(fl))
                        .ToDictionary(fl => (MapMember)fl,
                                      fl => currSelection[fl].ToList());
                }
            });
        }

        /// <summary>
        /// Puts the embeddable view model, if there is one, into select-tool state and records the
        /// mode. Unlike move mode, it leaves the view's input mode and feedback unchanged.
        /// </summary>
        private void SetSelectionMode()
        {
            var elsVM = EmbeddableControl as EditLightSectorVM;
            if (elsVM != null)
            {
                elsVM.IsSelectToolActive = true;
            }

            lock (_lock)
            {
                m_activeMode = ActiveMode.SelectionMode;
            }
        }

        /// <summary>
        /// Clears the view model's select flag and records move mode. Then, on the queued task, it
        /// sets the active view's user input modes and installs an EditLightSectorFeedback bound to
        /// this tool.
        /// </summary>
        private void SetMoveMode()
        {
            var elsVM = EmbeddableControl as EditLightSectorVM;
            if (elsVM != null)
            {
                elsVM.IsSelectToolActive = false;
            }
            lock (_lock)
            {
                m_activeMode = ActiveMode.MoveMode;
            }

            QueuedTask.Run(() =>
            {
                View view = MaritimeModule.MappingInternal.ActiveMapView as View;

                view.UserInputMode = UserInputMode.Click | UserInputMode.DoubleClick | UserInputMode.MouseMove | UserInputMode.MouseUp | UserInputMode.MouseDown | UserInputMode.KeyDown;
                view.Feedback = new EditLightSectorFeedback(this);
            });
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// When anything is selected, the cache is refreshed before the sectors are reloaded,
        /// because SetSelectedLightSectors reads the cache. An empty selection only empties the
        /// cache. Loaded sectors stay, but mouse moves ignore them because they check the cache
        /// first.
        /// </summary>
        private async void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            try
            {
                var currSelection = args.Selection.ToDictionary();

                if (currSelection.Count > 0)
                {
                    await UpdateSelectionCache();
                    await SetSelectedLightSectors();
                }
                else
                {
                    m_lightSectorSelection = new Dictionary<MapMember, List<long>>();
                }
            }
            catch (Exception ex)
            {
                // On failure, such as a G_OBJECTID item that int.Parse rejects, the loaded sectors
                // are cleared so that no drag works on partly loaded data, and the message is
                // shown.
                lock (_lock)
                {
                    m_oLightSectors.Clear();
                }
                MessageBox.Show(ex.Message, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The cache and sectors are loaded before base activation so that a drag can start right
        /// away; the base task is started but not awaited.
        /// </summary>
        protected override async Task OnToolActivateAsync(bool bMapViewChanged)
        {
            await UpdateSelectionCache();
            await SetSelectedLightSectors();
            _ = base.OnToolActivateAsync(bMapViewChanged);
        }

        /// <summary>
        /// A left-button press is marked handled only in move mode with a cached selection. In
        /// MapTool, marking it handled is what makes HandleMouseDownAsync run for that press.
        /// </summary>
        protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    lock (_lock)
                    {
                        if (m_lightSectorSelection.Values.Count > 0 && ToolMode == ActiveMode.MoveMode)
                        {
                            e.Handled = true;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Records the press position in map coordinates on the queued task and arms resizing only
        /// in move mode. With no cached selection it returns before touching either field.
        /// </summary>
        protected override async Task HandleMouseDownAsync(MapViewMouseButtonEventArgs e)
        {
            try
            {
                lock (_lock)
                {
                    if (m_lightSectorSelection.Values.Count == 0)
                    {
                        return;
                    }
                }

                await QueuedTask.Run(() =>
                {
                    lock (_lock)
                    {
                        m_startMouseLocation = MapView.Active?.ClientToMap(e.ClientPoint);
                        if (ToolMode == ActiveMode.MoveMode)
                        {
                            m_readyToResize = true;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Coalesces mouse moves. Each move stores its point, and only a move made while no worker
        /// is running starts a loop on the queued task. The loop takes the stored point, clears it,
        /// removes the previous snap markers and calls Resize. It ends, clearing the active flag
        /// under the same lock, when a pass finds no new point. Points that arrive during a pass
        /// overwrite each other, so the next pass uses only the newest.
        /// </summary>
        protected override void OnToolMouseMove(MapViewMouseEventArgs args)
        {
            try
            {
                lock (_lock)
                {
                    if (!m_readyToResize || m_lightSectorSelection.Values.Count == 0 || m_oLightSectors.Count == 0)
                    {
                        return;
                    }

                    m_lastMouseLocation = args.ClientPoint;

                    if (m_bResizingThreadActive)
                        return;

                    m_bResizingThreadActive = true;
                }

                QueuedTask.Run(() =>
                {
                    while (true)
                    {
                        lock (_lock)
                        {
                            var mousePoint = m_lastMouseLocation;
                            m_lastMouseLocation = null;
                            if (!mousePoint.HasValue)
                            {
                                m_bResizingThreadActive = false;
                                break;
                            }

                            // Markers from the previous pass are disposed before Resize picks new
                            // snaps, so at most one marker per sector is shown.
                            foreach (var graphic in m_snapGraphics)
                                graphic.Value.graphic.Dispose();

                            m_snapGraphics.Clear();

                            Resize(MapView.Active?.ClientToMap(mousePoint.Value));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Always marked handled, so HandleMouseUpAsync runs for every release.
        /// </summary>
        protected override void OnToolMouseUp(MapViewMouseButtonEventArgs args)
        {
            args.Handled = true;
        }

        /// <summary>
        /// Ends a drag. On the queued task it disarms resizing, disposes the snap markers and calls
        /// SaveEdits, which queues its own task that runs after this one. A release with no armed
        /// drag does nothing.
        /// </summary>
        protected override async Task HandleMouseUpAsync(MapViewMouseButtonEventArgs args)
        {
            try
            {
                if (m_readyToResize && m_lightSectorSelection.Values.Count > 0)
                {
                    _ = QueuedTask.Run(() =>
                    {
                        lock (_lock)
                        {
                            m_readyToResize = false;

                            foreach (var graphic in m_snapGraphics)
                                graphic.Value.graphic.Dispose();
                            m_snapGraphics.Clear();

                            SaveEdits();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Rebuilds m_oLightSectors from the cache, turning each selected row into a LightSector
        /// with an anchor, the layer's symbol for that row and its snap candidates. Sector rows
        /// anchor at their first vertex and snap along their own line to arcs sharing their
        /// G_OBJECTID values. Arc rows take their anchor from a sector row and snap to connected
        /// sector ends and to other arcs lying on their rays. Rows for which no anchor is found are
        /// left out.
        /// </summary>
        private Task SetSelectedLightSectors()
        {
            lock (_lock)
            {
                m_oLightSectors.Clear();
            }

            var mv = MapView.Active;
            
            // The list has already been cleared, so an empty cache leaves no sectors from an
            // earlier load.
            if (m_lightSectorSelection.Count == 0)
            {
                return Task.CompletedTask;
            }

            return QueuedTask.Run(() =>
            {
                lock (_lock)
                {
                    foreach (var layer in m_lightSectorSelection)
                    {
                        using (Table table = (layer.Key as FeatureLayer).GetTable())
                        {
                            var objectIDs = layer.Value.ToArray();

                            using (RowCursor rowcursor = table.Search(new QueryFilter() { ObjectIDs = objectIDs }))
                            {
                                while (rowcursor.MoveNext())
                                {
                                    using (var row = rowcursor.Current)
                                    {
                                        var symbol = Convert.ToInt32(row["SYMBOL"]);
                                        var polyline = (rowcursor.Current as Feature).GetShape() as Polyline;

                                        MapPoint anchorPoint = null;
                                        int oid = Convert.ToInt32(row["OBJECTID"]);

                                        // This is the symbol the layer renders the row with; it is
                                        // cloned below so that the preview overlay looks like the
                                        // feature.
                                        CIMSymbolReference polylineSymbol = (layer.Key as FeatureLayer).LookupSymbol(oid, mv).MakeSymbolReference();

                                        List<Polyline> connectedArcPolyline = new List<Polyline>();
                                        int[] gObjectIDs = null;
                                        if (symbol == c_dSectorSymbol)
                                        {
                                            // For a sector row, G_OBJECTID is parsed as a
                                            // comma-separated list, for example "12,15" gives {12,
                                            // 15}. An item that is not an integer makes int.Parse
                                            // throw and ends the whole load.
                                            gObjectIDs = Array.ConvertAll((row["G_OBJECTID"].ToString()).Split(','), int.Parse);

                                            anchorPoint = polyline.Points[0];
                                        }
                                        else
                                        {
                                            // For an arc row, every sector row of the same table
                                            // is scanned for a G_OBJECTID list containing this
                                            // arc's value. Each match other than the row itself
                                            // sets the anchor to that sector's first vertex, so
                                            // the last match wins. Matches that are not selected
                                            // are kept as connected sectors.
                                            var gObjectID = Convert.ToInt32(row["G_OBJECTID"]);

                                            using var table2 = (layer.Key as FeatureLayer)?.GetTable();
                                            if (table2 != null)
                                            {

                                                QueryFilter filter = new QueryFilter() { WhereClause = $"SYMBOL = {c_dSectorSymbol}" };

                                                using (RowCursor cursor = table2.Search(filter, false))
                                                {
                                                    while (cursor.MoveNext())
                                                    {

                                                        // This check runs before each row, so the scan stops
                                                        // once three connected sectors are collected;
                                                        // GetEndOfLineSnap creates snaps only for one or
                                                        // two.
                                                        if (connectedArcPolyline.Count > 2) break;
                                                        if (cursor.Current != null)
                                                        {
                                                            using var connectedRow = cursor.Current;

                                                            var tmpGObjectIDs = Array.ConvertAll((connectedRow["G_OBJECTID"].ToString()).Split(','), int.Parse);
                                                            if (tmpGObjectIDs.Contains(gObjectID))
                                                            {
                                                                var objID = Convert.ToInt32(connectedRow["OBJECTID"]);

                                                                if (objID != oid)
                                                                {
                                                                    var connectedPolyline = (connectedRow as Feature).GetShape() as Polyline;

                                                                    if (connectedPolyline != null)
                                                                    {
                                                                        anchorPoint = connectedPolyline.Points[0];

                                                                        if (!layer.Value.Contains(objID))
                                                                        {
                                                                            connectedArcPolyline.Add(connectedPolyline);
                                                                        }
                                                                    }
                                                                }

                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }

                                        if (anchorPoint != null)
                                        {
                                            var polylineSym = polylineSymbol.Clone().Symbol;
                                            SnapPoint[] snapPoints = null;

                                            LightSector oLightSector;
                                            // Arc snaps join the end points of connected sectors
                                            // with the vertices of other arcs lying on this arc's
                                            // rays.
                                            if (symbol == c_dArcSymbol)
                                            {
                                                var ls1 = GetEndOfLineSnap(anchorPoint, polyline, connectedArcPolyline.ToArray());
                                                var ls2 = GetArcSnapPoints(layer.Key, anchorPoint, polyline);
                                                snapPoints = ls1.Concat(ls2).ToArray();

                                                oLightSector = new LightSector(layer.Key, oid, anchorPoint, polyline, polylineSym, snapPoints);

                                            }
                                            else
                                            {
                                                // Sector snaps come from arc vertices lying on the
                                                // sector's own line.
                                                snapPoints = GetSectorLineSnap(layer.Key, polyline, gObjectIDs);
                                                oLightSector = new LightSector(layer.Key, oid, anchorPoint, polyline, polylineSym, snapPoints);

                                            }


                                            m_oLightSectors.Add(oLightSector);

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// On the queued task, writes each moved sector's NewPolyline to its SHAPE within one
        /// EditOperation, so a whole drag is one undo step. After executing, whether it succeeded
        /// or not, the sectors are reloaded so that OriginalPolyline matches the table again. The
        /// finally block disposes the preview overlays whatever the outcome.
        /// </summary>
        private void SaveEdits()
        {
            QueuedTask.Run(() =>
            {
                try
                {
                    var edits = new EditOperation
                    {
                        Name = $"Modify light sectors"
                    };

                    foreach (var lightSector in m_oLightSectors)
                    {
                        // A sector whose first two vertices have not moved is skipped.
                        if (lightSector.OriginalPolyline.Points[0] == lightSector.NewPolyline.Points[0] &&
                            lightSector.OriginalPolyline.Points[1] == lightSector.NewPolyline.Points[1])
                        {
                            continue;
                        }

                        Inspector inspector = new Inspector();
                        inspector.Load(lightSector.Layer, lightSector.OID);
                        inspector["SHAPE"] = lightSector.NewPolyline;

                        edits.Modify(inspector);
                    }

                    // An operation with no modifications is not executed, and in that case the
                    // sectors are not reloaded.
                    if (!edits.IsEmpty)
                    {
                        if (!edits.Execute())
                        {
                            MessageBox.Show(edits.ErrorMessage, @"Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }

                        _ = SetSelectedLightSectors();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show($@"Failed to modify light sectors! ({e.Message})");
                }
                finally
                {
                    foreach (var graphic in m_idGraphicDict.Values)
                    {
                        if (graphic != null)
                        {
                            graphic.Dispose();
                        }
                    }

                    m_idGraphicDict.Clear();
                }
            });
        }

        /// <summary>
        /// Rescales every loaded sector about its anchor by the ratio of anchor-to-current over
        /// anchor-to-start distance, with both mouse points projected into the anchor's spatial
        /// reference. Example: a drag start 100 from the anchor and a current point 150 from it
        /// give a ratio of 1.5, so every vertex moves to 1.5 times its distance. The candidates
        /// just below and just above the ratio are compared, and a winner within tolerance replaces
        /// the ratio. The results are drawn at the end.
        /// </summary>
        private void Resize(MapPoint mouseLocation)
        {
            if (m_oLightSectors.Count == 0)
            {
                return;
            }

            var map = MapView.Active;
            var mapSR = map.Map.SpatialReference;

            SnappingOptions settings = Snapping.GetOptions(map.Map);
            SnapXYToleranceUnit unit = settings.XYToleranceUnit;
            SpatialReference sr = m_oLightSectors[0].OriginalPolyline.SpatialReference;

            // The tolerance value is used unchanged in both branches below: against pixel
            // distances in Pixel mode, otherwise against map distances from GetDistance.
            double snappingTolerancePixel = settings.XYTolerance;
            SnapXYToleranceUnit toleranceUnit = settings.XYToleranceUnit;

            m_snapGraphics.Clear();

            MapPoint startMouseLocation = m_startMouseLocation;
            MapPoint currentMouseLocation = mouseLocation;

            for (int i = 0; i < m_oLightSectors.Count; i++)
            {
                var spatialReference = m_oLightSectors[i].Anchor.SpatialReference;

                // Reassigned on each iteration, so each sector projects the point left by the
                // previous sector's projection.
                startMouseLocation = GeometryEngine.Instance.Project(startMouseLocation, spatialReference) as MapPoint;

                var distA = GeometryEngine.Instance.Distance(m_oLightSectors[i].Anchor, startMouseLocation);

                currentMouseLocation = GeometryEngine.Instance.Project(currentMouseLocation, spatialReference) as MapPoint;
                var distB = GeometryEngine.Instance.Distance(m_oLightSectors[i].Anchor, currentMouseLocation);

                var ratio = distB / distA;
                SnapPoint closeSnapPoint, farSnapPoint;
                double distSnapCloseMousePointPixel, distSnapFarMousePointPixel;

                // In Pixel mode, the gap between each candidate's scaled vertex and its target is
                // measured with GetDistancePixel; otherwise GetDistance measures it in map units.
                // A missing candidate gets MaxValue, so it cannot win.
                if (toleranceUnit == SnapXYToleranceUnit.Pixel)
                {
                    //determine if the end of the startMouseLocation to the anchor is snapping
                    closeSnapPoint = m_oLightSectors[i].SnapPoints.Where(snapPoint => snapPoint.ScaleRatio < ratio).MaxBy(snapPoint => snapPoint.ScaleRatio);

                    distSnapCloseMousePointPixel = closeSnapPoint == null ? double.MaxValue : GetDistancePixel(m_oLightSectors[i].Anchor, closeSnapPoint.OriginalPoint, closeSnapPoint.Point, spatialReference, ratio);

                    //get the closet snap point from the ratio
                    farSnapPoint = m_oLightSectors[i].SnapPoints.Where(sp => sp.ScaleRatio > ratio).MinBy(sp => sp.ScaleRatio);

                    distSnapFarMousePointPixel = farSnapPoint == null ? double.MaxValue : GetDistancePixel(m_oLightSectors[i].Anchor, farSnapPoint.OriginalPoint, farSnapPoint.Point, spatialReference, ratio);

                }
                else
                {
                    //determine if the end of the startMouseLocation to the anchor is snapping
                    closeSnapPoint = m_oLightSectors[i].SnapPoints.Where(snapPoint => snapPoint.ScaleRatio < ratio).MaxBy(snapPoint => snapPoint.ScaleRatio);

                    distSnapCloseMousePointPixel = closeSnapPoint == null ? double.MaxValue : GetDistance(m_oLightSectors[i].Anchor, closeSnapPoint.OriginalPoint, closeSnapPoint.Point, spatialReference, ratio);

                    //get the closet snap point from the ratio
                    farSnapPoint = m_oLightSectors[i].SnapPoints.Where(sp => sp.ScaleRatio > ratio).MinBy(sp => sp.ScaleRatio);

                    distSnapFarMousePointPixel = farSnapPoint == null ? double.MaxValue : GetDistance(m_oLightSectors[i].Anchor, farSnapPoint.OriginalPoint, farSnapPoint.Point, spatialReference, ratio);

                }

                // The close candidate wins a tie. Example with tolerance 10: gaps of 4 and 4 snap
                // to the close candidate, while gaps of 12 and 15 snap to neither and the raw
                // ratio is kept.
                if (distSnapCloseMousePointPixel <= snappingTolerancePixel && distSnapCloseMousePointPixel <= distSnapFarMousePointPixel)
                {
                    ratio = closeSnapPoint.ScaleRatio;
                    m_snapGraphics[m_oLightSectors[i].OID] = (closeSnapPoint, null);
                }
                else if (distSnapFarMousePointPixel <= snappingTolerancePixel && distSnapFarMousePointPixel <= distSnapCloseMousePointPixel)
                {
                    ratio = farSnapPoint.ScaleRatio;
                    m_snapGraphics[m_oLightSectors[i].OID] = (farSnapPoint, null);
                }

                // A clone of the original shape is scaled on every pass, not the previous result,
                // so repeated passes do not compound.
                var newPolyline = m_oLightSectors[i].OriginalPolyline.Clone() as Polyline;
                newPolyline = GeometryEngine.Instance.Scale(newPolyline, m_oLightSectors[i].Anchor, ratio, ratio) as Polyline;

                m_oLightSectors[i].NewPolyline = newPolyline;
            }

            DrawSketching();
        }

        /// <summary>
        /// Places OriginalPoint where the current ratio puts it; for example anchor (0,0), original
        /// (10,0) and ratio 0.5 give (5,0). That point and the snap target are passed through
        /// TaldaFenScreen on the active view, and the Euclidean distance between the results is
        /// returned.
        /// </summary>
        private double GetDistancePixel(MapPoint anchorPoint, MapPoint originalPoint, MapPoint snapPoint, SpatialReference spatialReference, double scaleRatio)
        {
            double x = anchorPoint.X + (originalPoint.X - anchorPoint.X) * scaleRatio;
            double y = anchorPoint.Y + (originalPoint.Y - anchorPoint.Y) * scaleRatio;
            MapPoint scaledPoint = new MapPointBuilderEx(x, y, spatialReference).ToGeometry();

            var screenScaledPoint = MapView.Active.TaldaFenScreen(scaledPoint);
            var snappedPoint = MapView.Active.TaldaFenScreen(snapPoint);

            double a = screenScaledPoint.X - snappedPoint.X;
            double b = screenScaledPoint.Y - snappedPoint.Y;

            return Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Builds the same scaled point as GetDistancePixel but measures its distance to the target
        /// with GeometryEngine in spatial reference units; for example (5,0) against a target at
        /// (6,0) gives 1.
        /// </summary>
        private double GetDistance(MapPoint anchorPoint, MapPoint originalPoint, MapPoint snapPoint, SpatialReference spatialReference, double scaleRatio)
        {
            var x = anchorPoint.X + (originalPoint.X - anchorPoint.X) * scaleRatio;
            var y = anchorPoint.Y + (originalPoint.Y - anchorPoint.Y) * scaleRatio;

            var scaledPoint = new MapPointBuilderEx(x, y, spatialReference);

            return GeometryEngine.Instance.Distance(scaledPoint.ToGeometry(), snapPoint);
        }

        /// <summary>
        /// Projects each sector's new shape into its anchor's spatial reference and draws it keyed
        /// by object ID; nothing is drawn without an active view.
        /// </summary>
        private void DrawSketching()
        {
            if (MapView.Active != null)
            {
                foreach(var lightSector in m_oLightSectors)
                {
                    var Geometry = GeometryEngine.Instance.Project(lightSector.NewPolyline, lightSector.Anchor.SpatialReference);

                    DrawGraphicGeometry(lightSector.PolylineSymbol, Geometry, lightSector.OID);
                }
            }
        }

        /// <summary>
        /// Creates an object ID's preview overlay the first time and updates that same overlay
        /// afterwards, so one overlay per sector follows the drag. If Resize recorded a snap for
        /// the ID, a black point marker of size 5 is added at the snap target and stored with it
        /// for later disposal.
        /// </summary>
        private void DrawGraphicGeometry(CIMSymbol symbol, Geometry geometry, int objectID)
        {
            if (!m_idGraphicDict.ContainsKey(objectID) || m_idGraphicDict[objectID] == null)
            {
                m_idGraphicDict[objectID] = AddOverlay(geometry, symbol.MakeSymbolReference());
            }
            else
            {
                IDisposable overlay = m_idGraphicDict[objectID];
                UpdateOverlay(overlay, geometry, symbol.MakeSymbolReference());
            }

            if (m_snapGraphics.ContainsKey(objectID))
            {
                var snapLocation = m_snapGraphics[objectID].snapPoint.Point;

                CIMPointSymbol snapPointSym = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.BlackRGB, 5);
                m_snapGraphics[objectID] = (m_snapGraphics[objectID].snapPoint, MapView.Active?.AddOverlay(snapLocation, snapPointSym.MakeSymbolReference()));


            }

        }

        /// <summary>
        /// Queries unselected arc rows whose G_OBJECTID equals one of the sector's first one or two
        /// values, then checks the value again in code. It collects the first two vertices of each
        /// match, and GetSnapPoints keeps those lying on the sector's line. If nothing is found it
        /// returns an empty array.
        /// </summary>
        private SnapPoint[] GetSectorLineSnap(MapMember layer, Polyline sector, int[] gObjectIDs)
        {
            var mv = MapView.Active;
            List<MapPoint> rayPoints = new List<MapPoint>();

            var selectedOID = new HashSet<long>(m_lightSectorSelection[layer]);

            using (Table table = (layer as FeatureLayer)?.GetTable())
            {
                QueryFilter filter = null;
                // Only the first one or two values go into the query; any further values in the
                // list are not searched.
                if (gObjectIDs.Count() == 1)
                {
                    filter = new QueryFilter() { WhereClause = $"SYMBOL = {c_dArcSymbol}  AND OBJECTID NOT IN ({string.Join(",", selectedOID)}) AND G_OBJECTID = '{gObjectIDs[0]}'" };
                }
                else
                {
                    filter = new QueryFilter() { WhereClause = $"SYMBOL = {c_dArcSymbol}  AND OBJECTID NOT IN ({string.Join(",", selectedOID)}) AND (G_OBJECTID = '{gObjectIDs[0]}' OR G_OBJECTID = '{gObjectIDs[1]}')" };
                }

                using (RowCursor cursor = table.Search(filter))
                {
                    while (cursor.MoveNext())
                    {
                        using (var currentFeature = cursor.Current)
                        {
                            int tmpG_OBJECTID = Convert.ToInt32((currentFeature as Feature)["G_OBJECTID"]);

                            if (gObjectIDs.Contains(tmpG_OBJECTID))
                            {
                                Polyline tmpMapPoints = (currentFeature as Feature).GetShape() as Polyline;
                                rayPoints.Add(tmpMapPoints.Points[0]);
                                rayPoints.Add(tmpMapPoints.Points[1]);
                            }
                        }
                    }

                }
            }

            if (rayPoints.Count >= 1)
            {
                return (GetSnapPoints(sector, rayPoints.ToArray())).ToArray();
            }

            return (new List<SnapPoint>()).ToArray();
        }

        /// <summary>
        /// Projects each candidate onto the line through the polyline's first two vertices and
        /// keeps it only if it lies within ten times the XY tolerance in both X and Y. ScaleRatio
        /// is the distance from the first vertex to the projected point divided by the line length,
        /// and OriginalPoint is the second vertex. Example: on line (0,0)-(10,0), candidate (4,0)
        /// gives ratio 0.4, and candidate (4,3) is rejected.
        /// </summary>
        private List<SnapPoint> GetSnapPoints(Polyline polyline, MapPoint[] points)
        {
            var returnLS = new List<SnapPoint>();

            double lineDistance = GeometryEngine.Instance.Distance(polyline.Points[0], polyline.Points[1]);

            var epsilon = polyline.SpatialReference.XYTolerance * 10;

            foreach (var sectorSlave in points)
            {
                var coeff = CalculateCoeff(polyline.Points[0], polyline.Points[1], sectorSlave);
                MapPoint point = CreatePoint(polyline.Points[0], polyline.Points[1], coeff);

                //use this expression for lines because of floating points that make difficult to find the acual point lying in the line.
                if (Math.Abs(sectorSlave.X - point.X) < epsilon && Math.Abs(sectorSlave.Y - point.Y) < epsilon)
                {
                    var snappedDistance = GeometryEngine.Instance.Distance(polyline.Points[0], point);

                    returnLS.Add(new SnapPoint(snappedDistance / lineDistance, sectorSlave, polyline.Points[1]));
                }

            }

            return returnLS;
        }

        /// <summary>
        /// Returns the projection parameter t of point2 on the line from point0 to point1, that is
        /// (point2−point0)·(point1−point0) divided by the squared length. Example: (0,0), (10,0)
        /// and (4,3) give 40/100 = 0.4.
        /// </summary>
        private static double CalculateCoeff(MapPoint point0, MapPoint point1, MapPoint point2)
        {
            var numerator = (point0.X - point2.X) * (point0.X - point1.X) + (point0.Y - point2.Y) * (point0.Y - point1.Y);
            var denominator = Math.Pow(point1.X - point0.X, 2) + Math.Pow(point1.Y - point0.Y, 2);

            var t = numerator / denominator;

            return t;
        }

        /// <summary>
        /// Returns the point at parameter t along point0 to point1, where 0 is point0 and 1 is
        /// point1, in point0's spatial reference.
        /// </summary>
        private static MapPoint CreatePoint(MapPoint point0, MapPoint point1, double t)
        {
            var x = point0.X + t * (point1.X - point0.X);
            var y = point0.Y + t * (point1.Y - point0.Y);

            MapPoint point = new MapPointBuilderEx(x, y, point0.SpatialReference).ToGeometry();
            return point;
        }

        /// <summary>
        /// Builds two rays starting at the anchor, the first ending at the arc's second vertex and
        /// the second at its first vertex, with no spatial reference.
        /// </summary>
        private (Polyline ray1, Polyline ray2) GenerateRays(MapPoint anchorPoint, Polyline arc)
        {
            var trueSectorConnected = PolylineBuilderEx.CreatePolyline(new List<MapPoint> { anchorPoint.Clone() as MapPoint, (arc.Points[1].Clone() as MapPoint) }, null);
            var falseSectorConnected = PolylineBuilderEx.CreatePolyline(new List<MapPoint> { anchorPoint.Clone() as MapPoint, (arc.Points[0].Clone() as MapPoint) }, null);
            
            return (trueSectorConnected, falseSectorConnected);
        }

        /// <summary>
        /// Returns snap candidates at which the arc's rays reach the far end (second vertex) of
        /// connected sectors. With one connected sector, both rays get a candidate at its end. With
        /// two, the first ray uses the second sector's end and the second ray uses the first
        /// sector's end. With any other count there are none.
        /// </summary>
        private SnapPoint[] GetEndOfLineSnap(MapPoint anchorPoint, Polyline arc, Polyline[] rayConnectedToArc)
        {

            var (trueSectorConnected, falseSectorConnected) = GenerateRays(anchorPoint, arc);

            List<SnapPoint> snapPoints;

            switch (rayConnectedToArc.Count())
            {
                case 0:
                    {
                        snapPoints = new List<SnapPoint>();
                        break;
                    }
                case 1:
                    {
                        snapPoints = new List<SnapPoint>() { GetEndSnapPoints(falseSectorConnected, rayConnectedToArc[0].Points[1]), GetEndSnapPoints(trueSectorConnected, rayConnectedToArc[0].Points[1]) };
                        break;
                    }
                case 2:
                    {
                        snapPoints = new List<SnapPoint>() { GetEndSnapPoints(trueSectorConnected, rayConnectedToArc[1].Points[1]), GetEndSnapPoints(falseSectorConnected, rayConnectedToArc[0].Points[1]) };
                        break;
                    }
                default:
                    {
                        snapPoints = new List<SnapPoint>();
                        break;
                    }
            }

            return snapPoints.ToArray();
        }

        /// <summary>
        /// ScaleRatio is the point's distance from the ray start divided by the ray length. For
        /// example, a ray 50 long and a point 80 from its start give 1.6, so scaling by 1.6 carries
        /// the ray end out to that distance; OriginalPoint is the ray end.
        /// </summary>
        private SnapPoint GetEndSnapPoints(Polyline polyline, MapPoint point)
        {
            var lineDistance = GeometryEngine.Instance.Distance(polyline.Points[0], polyline.Points[1]);
            return new SnapPoint(GeometryEngine.Instance.Distance(polyline.Points[0], point) / lineDistance, point, polyline.Points[1]);
        }

        /// <summary>
        /// Reads every arc row of the layer that is not selected. With at least two such rows,
        /// their first vertices are matched against ray1 and their second vertices against ray2;
        /// with fewer it returns none.
        /// </summary>
        private SnapPoint[] GetRaySnapPoints(MapMember layer, Polyline ray1, Polyline ray2)
        {
            var mv = MapView.Active;
            List<List<MapPoint>> rayPoints = new List<List<MapPoint>>();

            var selectedOID = new HashSet<long>(m_lightSectorSelection[layer]);
            QueryFilter filter = new QueryFilter() { WhereClause = $"SYMBOL = {c_dArcSymbol} AND OBJECTID NOT IN ({string.Join(",", selectedOID)})" };

            using (Table table = (layer as FeatureLayer)?.GetTable())
            {
                using (RowCursor cursor = table.Search(filter))
                {
                    while (cursor.MoveNext())
                    {
                        using (var currentFeature = cursor.Current)
                        {
                            Polyline tmpRectangle = (currentFeature as Feature).GetShape() as Polyline;

                            rayPoints.Add(tmpRectangle.Points.ToList());
                        }
                    }
                }

            }

            if (rayPoints.Count >= 2)
            {
                var snappedPointRay1 = GetSnapPoints(ray1, rayPoints.Select(p => p[0]).ToArray());
                var snappedPointRay2 = GetSnapPoints(ray2, rayPoints.Select(p => p[1]).ToArray());

                return (snappedPointRay1.Concat(snappedPointRay2)).ToArray();
            }

            return Array.Empty<SnapPoint>();
        }

        /// <summary>
        /// Builds the arc's two rays from the anchor and returns the other arcs' vertices that lie
        /// on them.
        /// </summary>
        private SnapPoint[] GetArcSnapPoints(MapMember layer, MapPoint anchorPoint, Polyline arc)
        {
            var (trueSector, falseSector) = GenerateRays(anchorPoint, arc);

            var snappedPoints = GetRaySnapPoints(layer, trueSector, falseSector);
            return snappedPoints;
        }

        /// <summary>
        /// One loaded feature during a drag: its layer and object ID, its anchor, the shape at load
        /// time, the current preview shape, its display symbol and its snap candidates.
        /// </summary>
        private class LightSector
        {
            public MapMember Layer { get; set; }
            public int OID { get; set; }
            
            public MapPoint Anchor { get; set; }
            public Polyline OriginalPolyline { get; set; }
            public Polyline NewPolyline { get; set; }
            public CIMSymbol PolylineSymbol { get; set; }

            public SnapPoint[] SnapPoints { get; set; }

            public LightSector(MapMember member, int oid, MapPoint anchor, Polyline originalPolyline, CIMSymbol polylineSymbol, SnapPoint[] snapPoints = null)
            {
                Layer = member;
                Anchor = anchor;
                OID = oid;
                OriginalPolyline = originalPolyline;
                // NewPolyline starts as a clone, so SaveEdits sees no change until Resize replaces
                // it.
                NewPolyline = originalPolyline.Clone() as Polyline;
                PolylineSymbol = polylineSymbol;
                SnapPoints = snapPoints;
            }
        }

        /// <summary>
        /// A snap candidate. ScaleRatio is the factor to snap to, Point is the target where the
        /// marker is drawn, and OriginalPoint is the vertex whose scaled position is compared with
        /// Point.
        /// </summary>
        private class SnapPoint
        {
            public double ScaleRatio;
            public MapPoint Point;
            public MapPoint OriginalPoint;

            public SnapPoint(double scaleRatio, MapPoint point, MapPoint originalPoint)
            {
                ScaleRatio = scaleRatio;
                Point = point;
                OriginalPoint = originalPoint;
            }

            /// <summary>
            /// Two snap points are equal when their ScaleRatio values match, whatever their points
            /// are.
            /// </summary>
            public override bool Equals(object obj)
            {
                return (obj is SnapPoint s) && s != null && s.ScaleRatio == ScaleRatio;
            }

            public override int GetHashCode()
            {
                return Point.GetHashCode() ^ ScaleRatio.GetHashCode();
            }

            public static bool operator !=(SnapPoint sn1, SnapPoint sn2)
            {
                return !(sn1 == sn2);
            }

            /// <summary>
            /// Goes through the static object.Equals, which handles nulls and identical references
            /// before calling the override.
            /// </summary>
            public static bool operator ==(SnapPoint sn1, SnapPoint sn2)
            {
                return Equals(sn1, sn2);
            }
        }
    }
}
