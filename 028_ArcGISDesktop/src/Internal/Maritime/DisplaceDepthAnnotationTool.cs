/*
 * Implements a map tool that selects feature-linked annotation, drags it, and writes the result in
 * one edit operation when the mouse is released. The edit covers the new shape and, depending on
 * the overlay control's checkboxes, brackets around the text, a leader line to the linked point
 * and a symbol field on the linked feature. Selected ids per annotation layer live in
 * m_objectsSelected, which map selection events and sketch-based selection keep current. While it
 * is empty the tool acts as a rectangle sketch tool. Otherwise a press near the selection loads
 * Anno records, moves offset their shapes and draw overlays, and release calls SaveEdits.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using Cursors = System.Windows.Input.Cursors;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime
{
    /// <summary>
    /// Mouse handlers queue their map and geodatabase work on QueuedTask, so the helpers below run
    /// on that thread and share the fields without further locking.
    /// </summary>
    internal class DisplaceDepthAnnotationTool : MapTool
    {
        /// <summary>
        /// Field on the linked soundings and dangers feature classes that AddSymbology sets and
        /// RemoveSymbology clears.
        /// </summary>
        private const string SYMBOL_C_FIELD = "Symbol_C";
        /// <summary>
        /// Matched as a case-insensitive substring of the linked feature class name, not as an
        /// exact name.
        /// </summary>
        private const string SOUNDINGS_LAYER = "SoundingsP";
        private const string DANGERS_LAYER = "DangersP";

        /// <summary>
        /// Value written into the symbol field for any linked soundings feature.
        /// </summary>
        private const string I11_SOUNDING_OUT_OF_PLACE = "I11 Sounding out of place";
        /// <summary>
        /// Used both as the rule-id value a dangers feature must carry and as the value then
        /// written into the symbol field.
        /// </summary>
        private const string K13A_DANGEROUS_UNDERWATER_ROCK = "K13a Dangerous underwater rock";

        /// <summary>
        /// Attribute on the linked feature that AddSymbology compares against the dangers value.
        /// </summary>
        private const string INT1_RULEID = "INT1_RuleID";
        /// <summary>
        /// Inspector attribute name through which the bracket helpers write the annotation text.
        /// </summary>
        private const string TEXT_STRING = "TextString";

        /// <summary>
        /// The three option flags are copied from the overlay control on each mouse-down and read
        /// by SaveEdits at mouse-up, so checkbox changes during a drag do not apply to that drag.
        /// </summary>
        private bool m_pointerNeeded;
        private bool m_bracketsNeeded;
        private bool m_symbologyNeeded;

        /// <summary>
        /// Selected annotation object ids per layer. It is usually replaced with a new dictionary
        /// rather than cleared, and whether it is empty decides between sketch mode and selection
        /// mode.
        /// </summary>
        private Dictionary<AnnotationLayer, List<long>> m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
        /// <summary>
        /// Annotations captured at the start of a drag. Mouse-move uses the first entry's spatial
        /// reference for all of them.
        /// </summary>
        private List<Anno> m_annoSet = new List<Anno>();

        /// <summary>
        /// Map point where the drag began. It is projected into the annotation spatial reference on
        /// each move update and set to null whenever the selection is dropped.
        /// </summary>
        private MapPoint m_startMouseLocation;
        /// <summary>
        /// Press location recorded only while nothing is selected. SelectFeatures buffers it when
        /// the sketch comes from a single click.
        /// </summary>
        private MapPoint m_mouseClickForSelect;
        /// <summary>
        /// True from the end of SetSelectedAnnotations until mouse-up. It gates both drag updates
        /// and the save.
        /// </summary>
        private bool m_readyToMove;
        /// <summary>
        /// Mouse-move counter used to throttle drag updates. It is never reset, so it only counts
        /// up.
        /// </summary>
        private int m_count;

        /// <summary>
        /// View model of the embedded overlay control, fetched on each mouse-down. Presses are
        /// ignored when it is not available.
        /// </summary>
        private DisplaceDepthAnnotationECVM m_vm;

        /// <summary>
        /// Drag overlay handles keyed by annotation object id alone. SaveEdits disposes and clears
        /// them so that the next drag adds fresh overlays.
        /// </summary>
        private Dictionary<long, IDisposable> m_idGraphicDict = new Dictionary<long, IDisposable>();

        /// <summary>
        /// Selection cursor, shown in sketch mode and while Shift is held.
        /// </summary>
        private Cursor m_cursorEmbeddedResource = null;

        /// <summary>
        /// Linked feature class per annotation layer, filled by PopulateCacheDictionary. The leader
        /// and symbology helpers index it directly, so an entry must exist before they run.
        /// </summary>
        private Dictionary<AnnotationLayer, FeatureClass> m_linkedFeatureClassCache = new Dictionary<AnnotationLayer, FeatureClass>();

        public DisplaceDepthAnnotationTool()
        {
            // Loads the cursor from an embedded pack resource. When the stream cannot be found,
            // the next line falls back to the arrow cursor.
            StreamResourceInfo info = Application.GetResourceStream(
                new Uri(@"/ArcGIS.Desktop.Maritime;component/Cursors/LayoutRectangleSelectTool32.cur", UriKind.Relative));
            m_cursorEmbeddedResource = (info == null) ? Cursors.Arrow : new System.Windows.Input.Cursor(info.Stream);

            //This ID must match the ID of the embeddable control defined in the associated Button class
            OverlayControlID = "esri_maritime_displaceDepthAnnotationControl";


            // Both events re-derive the tool mode from the current map selection.
            MapSelectionChangedEvent.Subscribe(OnMapSelectionChanged, false);
            ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);

            // Handlers are registered for every Window with handledEventsToo set to true, so Shift
            // presses arrive even when another control already handled the key.
            EventManager.RegisterClassHandler(typeof(Window), Keyboard.KeyDownEvent, new KeyEventHandler(OnKeyDown), true);
            EventManager.RegisterClassHandler(typeof(Window), Keyboard.KeyUpEvent, new KeyEventHandler(OnKeyUp), true);

            // Blocks until the current map selection has been read, so the tool starts in the mode
            // that matches it.
            CheckPreviousSelection().Wait();
        }

        //what happens when the active map view has changed.
        private async void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs activeMapViewChangedEventArgs)
        {
            // Exceptions are swallowed because an async void handler has no caller to observe
            // them.
            try
            {
                await CheckPreviousSelection();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Holding Shift shows the selection cursor to indicate that a click will toggle annotation
        /// selection rather than start a drag.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                Cursor = m_cursorEmbeddedResource;
            }
        }

        /// <summary>
        /// Releasing Shift restores the move cursor only when something is selected. Otherwise the
        /// cursor from the Shift press stays.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                if (m_objectsSelected != null && m_objectsSelected.Count > 0)
                {
                    Cursor = Cursors.SizeAll;
                }
            }
        }

        /// <summary>
        /// Keeps only the annotation-layer entries of the active map's selection. For example, a
        /// selection in one feature layer and one annotation layer leaves only the annotation
        /// entry. An empty result, or no active view, switches to sketch mode, and anything else
        /// switches to selection mode.
        /// </summary>
        private Task CheckPreviousSelection()
        {
            return QueuedTask.Run(() =>
            {
                var currentSelection = MapView.Active?.Map.GetSelection().ToDictionary()?.Where(kvp => kvp.Key is AnnotationLayer);
                if (currentSelection == null)
                    currentSelection = Enumerable.Empty<KeyValuePair<MapMember, List<long>>>();
                if (currentSelection == null || currentSelection.Count() == 0)
                {
                    m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
                    SetSketchToolMode();
                    return;
                }
                // Each key comes from the Where filter above, so the cast to AnnotationLayer
                // always succeeds.
                m_objectsSelected = currentSelection.ToDictionary(kvp => kvp.Key as AnnotationLayer, kvp => kvp.Value);
                SetSelectionMode();
            });
        }

        private void SetSketchToolMode()
        {
            // Rectangle sketching drives selection by box or click through OnSketchCompleteAsync.
            ConfigureTool(isSketchTool: true, sketchType: SketchGeometryType.Rectangle, cursor: m_cursorEmbeddedResource);
        }

        private void SetSelectionMode()
        {
            // Clears IsSketchTool so that presses go to the drag and Shift-toggle handlers instead
            // of starting a selection sketch.
            ConfigureTool(isSketchTool: false, sketchType: SketchGeometryType.Rectangle | SketchGeometryType.Point, cursor: Cursors.SizeAll);
        }

        private void ConfigureTool(bool isSketchTool, SketchGeometryType sketchType, Cursor cursor)
        {
            this.IsSketchTool = isSketchTool;
            this.SketchType = sketchType;
            this.SketchOutputMode = SketchOutputMode.Map;
            // Finishing the sketch on release lets a click or a drag complete it immediately.
            this.CompleteSketchOnMouseUp = true;
            this.Cursor = cursor;
        }

        /// <summary>
        /// Any non-empty selection, even one with no annotation, goes through
        /// CheckPreviousSelection, which can still end in sketch mode. An empty selection resets
        /// state directly.
        /// </summary>
        private async void OnMapSelectionChanged(MapSelectionChangedEventArgs args)
        {
            try
            {
                if (args.Selection.ToDictionary().Count > 0)
                {
                    await CheckPreviousSelection();
                    return;
                }
                m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
                SetSketchToolMode();
            }
            catch (Exception) {}
        }

        protected override async Task OnToolActivateAsync(bool active)
        {
            await base.OnToolActivateAsync(active);
        }

        #region Mouse Events
        /// <summary>
        /// Marking the left press as handled is what makes the framework call HandleMouseDownAsync.
        /// Otherwise the sketch proceeds and only the click location is stored for SelectFeatures.
        /// </summary>
        protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if ((m_objectsSelected != null && m_objectsSelected.Count > 0) || m_objectsSelected.Count == 0 && Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    e.Handled = true;
                }
                else
                {
                    // ClientToMap is run on QueuedTask, and the result is written to the field
                    // there.
                    _ = QueuedTask.Run(() =>
                    {
                        m_mouseClickForSelect = MapView.Active?.ClientToMap(e.ClientPoint);
                    });
                }
            }
        }

        /// <summary>
        /// Runs only for presses that OnToolMouseDown marked as handled. A Shift press toggles
        /// selection at the click, while a plain press near the selection prepares a drag.
        /// </summary>
        protected override async Task HandleMouseDownAsync(MapViewMouseButtonEventArgs e)
        {
            try
            {
                m_vm = OverlayEmbeddableControl as DisplaceDepthAnnotationECVM;
                // If embeddable control vm is accessible
                if (m_vm == null)
                    return;

                // Without a selection, only Shift-clicks continue, which lets Shift start a
                // selection from nothing.
                if (m_objectsSelected == null || (m_objectsSelected.Count == 0 && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)))
                    return;

                await QueuedTask.Run(() =>
                {
                    MapPoint clickPoint = null;
                    clickPoint = MapView.Active?.ClientToMap(e.ClientPoint);
                    if (clickPoint == null)
                    {
                        // No map point, for instance when there is no active view, resets the
                        // cursor and ignores the press.
                        Cursor = m_cursorEmbeddedResource;
                        return;
                    }

                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // A Shift press never starts a drag, because m_startMouseLocation and the
                        // Anno set are left as they were.
                        UnselectSelectWithShift(clickPoint);
                    }
                    else if (ClickedNearSelection(clickPoint))
                    {
                        // ClickedNearSelection has already cleared the whole selection when it
                        // returns false, so a press away from the selection drops it.
                        m_startMouseLocation = clickPoint;
                        //when successfully clicking near selection for moving symbol
                        //get all selected layers, oids, properties
                        SetSelectedAnnotations();
                    }

                    // Captured for every handled press and read later by SaveEdits.
                    m_pointerNeeded = m_vm.PointerChecked;
                    m_bracketsNeeded = m_vm.BracketChecked;
                    m_symbologyNeeded = m_vm.SymbologyChecked;
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each update moves the original shapes by the total offset from the drag start, not by
        /// the step since the last update. For example, a start at (100, 200) and a pointer at
        /// (103, 195) give a move of (3, -5) for every selected annotation.
        /// </summary>
        protected override void OnToolMouseMove(MapViewMouseEventArgs e)
        {
            try
            {
                //only update every 8th time to prevent crazy hang & crashes
                if (m_readyToMove && m_objectsSelected != null && m_objectsSelected.Count > 0)
                {
                    m_count++;
                    // Only every eighth move event triggers an update, which limits how many
                    // queued projections and overlay updates pile up.
                    if (m_count % 8 == 0)
                    {
                        _ = QueuedTask.Run(() =>
                        {
                            //moving the selected symbol. adds overlay already.
                            if (m_startMouseLocation != null)
                            {
                                // All annotations are assumed to share the first one's spatial
                                // reference, and both points are projected into it so the offset
                                // is in annotation units.
                                SpatialReference anno_sr = m_annoSet[0].AnnotationProp.Shape.SpatialReference;

                                MapPoint currEndPos = null;
                                currEndPos = MapView.Active?.ClientToMap(e.ClientPoint) as MapPoint;
                                currEndPos = GeometryEngine.Instance.Project(currEndPos, anno_sr) as MapPoint;

                                m_startMouseLocation = GeometryEngine.Instance.Project(m_startMouseLocation,
                                    anno_sr) as MapPoint;

                                double xDist = currEndPos.X - m_startMouseLocation.X;
                                double yDist = currEndPos.Y - m_startMouseLocation.Y;

                                foreach (Anno anno in m_annoSet)
                                {
                                    // AnnotationProp.Shape holds the shape captured in
                                    // SetSelectedAnnotations, so repeated updates never accumulate
                                    // offsets.
                                    Polyline polyline = anno.AnnotationProp.Shape as Polyline;
                                    Polyline moved_pl = GeometryEngine.Instance.Move(polyline, xDist, yDist)
                                        as Polyline;
                                    // SaveEdits writes this geometry when it is set. It stays null
                                    // if no eighth move fired.
                                    anno.NewGeometry = moved_pl;

                                    UpdateDragOverlay(anno, moved_pl);

                                }
                            }
                        });
                        // The base handler is also called only on the throttled events.
                        base.OnToolMouseMove(e);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnToolMouseUp(MapViewMouseButtonEventArgs args)
        {
            try
            {
                if (m_readyToMove && m_objectsSelected != null && m_objectsSelected.Count > 0)
                {
                    // The flag is cleared before queuing the save, so moves that arrive afterwards
                    // no longer update shapes.
                    m_readyToMove = false;
                    _ = QueuedTask.Run(() =>
                    {
                        SaveEdits();
                    });
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A completed sketch only selects when nothing is selected yet. Returning true reports the
        /// sketch as handled either way, and false is returned after an error message.
        /// </summary>
        protected async override Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            try
            {

                if (m_objectsSelected == null || m_objectsSelected.Count == 0)
                {
                    await QueuedTask.Run(async () =>
                    {
                        await SelectFeatures(geometry);
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Toggles selection for the first annotation layer hit within a buffer of 5 map units
        /// around the click. Ids already selected in that layer are removed, and any other hit ids
        /// are added. For example, with {1, 2, 3} selected and {2} clicked, the layer keeps {1, 3}.
        /// </summary>
        private void UnselectSelectWithShift(Geometry clickPoint)
        {
            clickPoint = GeometryEngine.Instance.Buffer(clickPoint, 5);
            var getFeatures = MapView.Active?.GetFeatures(clickPoint, true, false);
            var listFeatures = getFeatures?.ToDictionary();
            if (listFeatures == null || listFeatures.Count == 0) return;
            var annoClicked = listFeatures.Where(kvp => kvp.Key is AnnotationLayer).FirstOrDefault();
            if (annoClicked.Key != null)
            {
                // With nothing selected, the hit ids become both the layer's map selection and the
                // tool's selection.
                if (m_objectsSelected.Count == 0)
                {
                    (annoClicked.Key as AnnotationLayer).Select(new QueryFilter() { ObjectIDs = annoClicked.Value });
                    m_objectsSelected[annoClicked.Key as AnnotationLayer] = annoClicked.Value;
                    return;
                }

                if (m_objectsSelected.ContainsKey(annoClicked.Key as AnnotationLayer) &&
                    m_objectsSelected[annoClicked.Key as AnnotationLayer].Intersect(annoClicked.Value).Any())
                {
                    List<long> selectedFeat = m_objectsSelected[annoClicked.Key as AnnotationLayer];
                    var intersectingFeat = annoClicked.Value.Intersect(selectedFeat);
                    if (intersectingFeat.Count() > 0)
                    {
                        var leftInLayer =
                            selectedFeat.Except(intersectingFeat).ToList();
                        m_objectsSelected[annoClicked.Key as AnnotationLayer] = leftInLayer;
                        // When every layer's list is empty, the whole map selection is cleared and
                        // the selection cursor returns. Otherwise only this layer's map selection
                        // is rewritten.
                        if (!m_objectsSelected.Values.Any(list => list.Any()))
                        {
                            MapView.Active?.Map.ClearSelection();
                            Cursor = m_cursorEmbeddedResource;
                        }
                        else if (leftInLayer.Count == 0)
                        {
                            (annoClicked.Key as AnnotationLayer).ClearSelection();
                        }
                        else
                        {
                            (annoClicked.Key as AnnotationLayer).Select(new QueryFilter() { ObjectIDs = leftInLayer });
                        }

                        return;
                    }
                }
                else
                {
                    // Hit ids are unioned with any ids already held for the layer, and the full
                    // tool selection is then added to the map selection.
                    List<long> unionedFeats = new List<long>();
                    if (m_objectsSelected.ContainsKey(annoClicked.Key as AnnotationLayer))
                    {
                        unionedFeats = annoClicked.Value.Union(m_objectsSelected[annoClicked.Key as AnnotationLayer]).ToList();
                        m_objectsSelected[annoClicked.Key as AnnotationLayer] = unionedFeats;
                    }
                    else
                    {
                        m_objectsSelected[annoClicked.Key as AnnotationLayer] = annoClicked.Value;
                        unionedFeats = annoClicked.Value;
                    }
                    MapView.Active?.Map.SetSelection(SelectionSet.FromDictionary(m_objectsSelected),
                        SelectionCombinationMethod.Add);
                }
            }
        }

        /// <summary>
        /// Returns true when a click buffered by 5 map units hits a selected annotation of the same
        /// layer. A miss clears both the map selection and the tool's state, so a press away from
        /// the selection acts as a deselect.
        /// </summary>
        private bool ClickedNearSelection(Geometry clickPoint)
        {
            clickPoint = GeometryEngine.Instance.Buffer(clickPoint, 5);
            var getFeatures = MapView.Active?.GetFeatures(clickPoint, true, false);
            // Clicked ids are kept only from annotation layers where they match that same layer's
            // selected ids.
            List<long> oIDsClicked = getFeatures.ToDictionary()
                .Where(kvp => kvp.Key is AnnotationLayer al && m_objectsSelected.TryGetValue(al, out var ids) && kvp.Value.Any(ids.Contains))
                .SelectMany(kvp => kvp.Value).ToList();
            List<long> selectedObjectIDs = m_objectsSelected.Values.SelectMany(list => list).ToList();
            if (selectedObjectIDs.Count > 0 && oIDsClicked.Count > 0)
            {
                if (oIDsClicked.Any(element => selectedObjectIDs.Contains(element)))
                {
                    return true;
                }
            }

            // Resets the drag start too, so a later mouse-move cannot reuse a stale origin.
            MapView.Active?.Map.SetSelection(null);
            m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
            Cursor = m_cursorEmbeddedResource;
            m_startMouseLocation = null;
            return false;
        }

        /// <summary>
        /// Finds the linked feature by object id when the id text parses as an integer, and
        /// otherwise treats it as a GUID matched against GlobalID in braces. For example, "42"
        /// queries ObjectIDs {42}. On a hit, the found object id replaces anno.LinkedID, so later
        /// numeric lookups succeed. The caller owns and disposes the returned feature.
        /// </summary>
        private Feature GetLinkedFeature(FeatureClass featureClass, string id, Anno anno)
        {
            Feature linkedFeature = null;
            QueryFilter qf = null;

            if (id != null && int.TryParse(id, out _))
            {
                qf = new QueryFilter { ObjectIDs = new long[] { long.Parse(id) } };
            }
            else
            {
                Guid guid = new Guid(id);
                string formattedGuid = $"{{{guid}}}";
                qf = new QueryFilter { WhereClause = "GlobalID = '" + formattedGuid + "'" };
            }

            using (RowCursor cursor = featureClass.Search(qf))
            {
                if (cursor.MoveNext())
                {
                    linkedFeature = cursor.Current as Feature;
                    long id2 = linkedFeature.GetObjectID();
                    anno.LinkedID = id2.ToString();
                }
            }

            return linkedFeature;
        }

        // Collects the annotation properties of the selected annotations
        private void SetSelectedAnnotations()
        {
            // The set is rebuilt from scratch for each drag, so annotations from an earlier drag
            // never carry over.
            m_annoSet.Clear();

            foreach (var kvp in m_objectsSelected)
            {
                AnnotationLayer layerToModify = kvp.Key;
                List<long> objectIds = kvp.Value;
                try
                {
                    // The linked class must be resolved up front because SaveEdits' helpers read
                    // it from the cache. On failure the selection is dropped and the method
                    // returns before m_readyToMove is set, so no drag starts.
                    PopulateCacheDictionary(layerToModify);
                }
                catch (Exception)
                {
                    MapView.Active?.Map.SetSelection(null);
                    m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
                    Cursor = m_cursorEmbeddedResource;
                    m_startMouseLocation = null;
                    MessageBox.Show("Annotation selection is not feature linked.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                foreach (long oid in objectIds)
                {
                    // The properties captured here, shape included, are the baseline that
                    // mouse-move offsets.
                    Inspector anno_i = new Inspector();
                    anno_i.Load(layerToModify, oid);
                    AnnotationProperties annoProperties = anno_i.GetAnnotationProperties();
                    QueryFilter qf = new QueryFilter { WhereClause = $"OBJECTID = {oid}" };
                    // The row is read only to get its linked feature id, which may be an object id
                    // or a GUID in text form.
                    using (RowCursor rowCursor = (layerToModify as BasicFeatureLayer).Search(qf))
                    {
                        if (rowCursor.MoveNext())
                        {
                            using (Feature feature = (Feature)rowCursor.Current)
                            {
                                Anno annotation = new Anno((feature as AnnotationFeature).GetLinkedFeatureID().ToString(), oid, annoProperties, layerToModify);
                                m_annoSet.Add(annotation);
                            }
                        }
                    }
                }
            }

            // Arms the drag only after every selected annotation has been loaded.
            m_readyToMove = true;
            Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Adds an overlay from the annotation's text graphic the first time an object id is seen,
        /// and afterwards only updates that overlay's geometry. Leaders are cleared on the graphic
        /// before it is added.
        /// </summary>
        private void UpdateDragOverlay(Anno anno, Polyline polyline)
        {
            var mv = MapView.Active;
            CIMTextGraphic cimGraphicAnno = anno.AnnotationProp.TextGraphic;
            if (!m_idGraphicDict.ContainsKey(anno.Oid) || m_idGraphicDict[anno.Oid] == null)
            {
                cimGraphicAnno.Leaders = null;
                cimGraphicAnno.Shape = polyline;
                m_idGraphicDict[anno.Oid] = mv.AddOverlay(cimGraphicAnno);
            }

            IDisposable graphic = m_idGraphicDict[anno.Oid];

            mv.UpdateOverlay(graphic, polyline);
        }

        /// <summary>
        /// Builds one edit operation for every dragged annotation, so a single undo reverses the
        /// move and the bracket, leader and symbology changes together. The finally block removes
        /// the drag overlays even when the edit fails.
        /// </summary>
        private void SaveEdits()
        {
            EditOperation editOperation = new EditOperation();
            editOperation.Name = "Update Annotation";
            // Keeps the edited features selected after Execute.
            editOperation.SelectModifiedFeatures = true;
            editOperation.SelectNewFeatures = false;

            try
            {
                for (int i = 0; i < m_annoSet.Count; i++)
                {
                    AnnotationLayer layerToModify = m_annoSet[i].Layer;
                    long oid = m_annoSet[i].Oid;

                    // The annotation is reloaded rather than taken from m_annoSet, so edits start
                    // from the stored feature. other_insp receives the linked feature in the
                    // symbology helpers.
                    Inspector anno_insp = new Inspector();
                    anno_insp.Load(layerToModify, oid);
                    Inspector other_insp = new Inspector();

                    AnnotationProperties annoProperties = anno_insp.GetAnnotationProperties();

                    // Brackets are applied through anno_insp before SetAnnotationProperties, and
                    // the new text is copied into the annotation properties read above.
                    if (m_bracketsNeeded)
                    {
                        AddBrackets(m_annoSet[i], anno_insp);
                    }
                    else
                    {
                        RemoveBrackets(m_annoSet[i], anno_insp);
                    }
                    // Carries the bracketed or unbracketed text into the properties, since
                    // SetAnnotationProperties below writes those properties back.
                    annoProperties.TextString = anno_insp[TEXT_STRING] as string;

                    //this is our original cimGraphic in this iteration
                    CIMTextGraphic cimGraphicAnno = annoProperties.TextGraphic;

                    if (m_pointerNeeded)
                    {
                        // Adds a leader to the linked feature's point and a black 1-point line
                        // callout to the text symbol.
                        AddLeaderLines(annoProperties, m_annoSet[i]);
                    }
                    else
                    {
                        if (cimGraphicAnno != null)
                        {
                            RemoveLeaderLines(cimGraphicAnno);
                        }
                    }

                    if (m_symbologyNeeded)
                    {
                        AddSymbology(m_annoSet[i], other_insp);
                    }
                    else
                    {
                        RemoveSymbology(m_annoSet[i], other_insp);
                    }


                    // NewGeometry is set only by mouse-move updates. If no eighth move fired, it
                    // is still null and the existing shape is kept.
                    if (m_annoSet[i].NewGeometry != null)
                        annoProperties.Shape = m_annoSet[i].NewGeometry;
                    // Writes text, graphic and shape back through the inspector before both
                    // inspectors are queued for modification.
                    anno_insp.SetAnnotationProperties(annoProperties);

                    editOperation.Modify(anno_insp);
                    editOperation.Modify(other_insp);

                }

                // Executing only a non-empty operation avoids running an edit when there is
                // nothing to apply.
                if (editOperation != null && !editOperation.IsEmpty)
                {
                    editOperation.Execute();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Overlays are disposed and the map cleared after every save attempt, so no drag
                // graphic remains on screen.
                foreach (KeyValuePair<long, IDisposable> kvp in m_idGraphicDict)
                {
                    IDisposable graphic = kvp.Value;
                    if (graphic != null)
                    {
                        graphic.Dispose();
                    }
                }
                m_idGraphicDict.Clear();
            }
        }

        /// <summary>
        /// Replaces the tool selection with the annotation features under the sketch. A click is
        /// buffered by 5 map units around the stored press point. Layers whose linked class cannot
        /// be resolved are skipped with a message, and non-annotation layers are ignored.
        /// </summary>
        private async Task SelectFeatures(Geometry geometry)
        {
            m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();

            var mv = MapView.Active;
            await QueuedTask.Run(() =>
            {
                if (geometry.PointCount == 2) // single click
                {
                    geometry = GeometryEngine.Instance.Buffer(m_mouseClickForSelect, 5);
                }

                // The bare active view captured before the queued task is used here, so a missing
                // view at this point throws and is reported by OnSketchCompleteAsync.
                var dict = mv.GetFeatures(geometry, true, false).ToDictionary();

                foreach (KeyValuePair<MapMember, List<long>> kvp in dict)
                {
                    AnnotationLayer layerToModify = kvp.Key as AnnotationLayer;
                    if (layerToModify != null)
                    {
                        try
                        {
                            PopulateCacheDictionary(layerToModify);
                            m_objectsSelected[layerToModify] = kvp.Value;
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Annotation selection is not feature linked.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }

                // Nothing usable was hit, so the map selection is cleared and the tool stays in
                // sketch mode.
                if (m_objectsSelected.Count == 0)
                {
                    m_objectsSelected = new Dictionary<AnnotationLayer, List<long>>();
                    m_startMouseLocation = null;
                    MapView.Active?.Map.SetSelection(null);
                    return;
                }

                // Setting a new map selection raises the selection event, and
                // OnMapSelectionChanged then switches the tool to selection mode.
                MapView.Active?.Map.SetSelection(SelectionSet.FromDictionary(m_objectsSelected),
                    SelectionCombinationMethod.New);
                Cursor = Cursors.SizeAll;
            });
        }

        /// <summary>
        /// Resolves an annotation layer's linked feature class once, using the name from the
        /// annotation class definition and opening that class from the same geodatabase. For an
        /// annotation class that is not feature-linked this throws, and both callers report that as
        /// a selection that is not feature linked.
        /// </summary>
        private void PopulateCacheDictionary(AnnotationLayer layerToModify)
        {
            FeatureClass linkedFeatClass;
            bool found = m_linkedFeatureClassCache.TryGetValue(layerToModify, out linkedFeatClass);
            if (!found)
            {
                AnnotationFeatureClass anno_fc = layerToModify.GetFeatureClass() as AnnotationFeatureClass;
                string linkedTableName = (new AnnotationFeatureClassDescription
                (anno_fc.GetDefinition()).LinkedFeatureClassDescription).Name;
                linkedFeatClass = ((Geodatabase)anno_fc.GetDatastore()).OpenDataset<FeatureClass>(linkedTableName);
                m_linkedFeatureClassCache[layerToModify] = linkedFeatClass;
            }
        }

        #region Leaders
        //pointerNeeded
   
        private void AddLeaderLines(AnnotationProperties annoProperties, Anno annotation)
        {
            // A graphic without a text graphic gets no leader.
            CIMTextGraphic cimGraphic = annoProperties.TextGraphic;
            if (cimGraphic != null)
            {
                FeatureClass featureClass = m_linkedFeatureClassCache[annotation.Layer];
                string linkedID = annotation.LinkedID;
                MapPoint linkedFeatPoint;
                // GetLinkedFeature also rewrites a GUID LinkedID into an object id, which the
                // symbology helpers rely on later in the same save.
                using (Feature linkedFeature = GetLinkedFeature(featureClass, linkedID, annotation))
                {
                    linkedFeatPoint = linkedFeature.GetShape() as MapPoint;
                }
                CIMLeaderPoint leaderPoint = new CIMLeaderPoint();
                leaderPoint.Point = linkedFeatPoint;
                List<CIMLeader> leaders = new List<CIMLeader>();
                leaders.Add(leaderPoint);
                // Leaves a single leader pointing at the linked feature's point, whatever leaders
                // the graphic had before.
                cimGraphic.Leaders = null;
                cimGraphic.Leaders = leaders.ToArray();
                CIMSimpleLineCallout lineCallout = new CIMSimpleLineCallout();
                lineCallout.LineSymbol = SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.BlackRGB, 1.0, SimpleLineStyle.Solid);

                ((cimGraphic.Symbol.Symbol) as CIMTextSymbol).Callout = lineCallout;
            }
        }

        /// <summary>
        /// Clears both the symbol callout and the leader array, so no pointer remains once the
        /// annotation is saved.
        /// </summary>
        private void RemoveLeaderLines(CIMTextGraphic cimTextGraphic)
        {
            CIMSymbol textSymbol = cimTextGraphic.Symbol.Symbol;
            if (textSymbol != null)
            {
                (textSymbol as CIMTextSymbol).Callout = null;
            }

            //#5382 LAT issue - when annotation selected and pointer created at a display location, then deselected
            //the original annotation disappears
            if (cimTextGraphic.Leaders != null)
            {
                Array.Clear(cimTextGraphic.Leaders);
                cimTextGraphic.Leaders = null;
            }
        }
        #endregion

        #region Symbology
        /// <summary>
        /// Acts only when the linked class name contains the soundings or dangers text,
        /// case-insensitively. Soundings always get the out-of-place value, and dangers get their
        /// value only when their rule id matches it exactly. Errors while reading or writing the
        /// fields are ignored, which leaves the linked feature unchanged.
        /// </summary>
        private void AddSymbology(Anno annotation, Inspector inspector)
        {
            FeatureClass linkedFeatClass = m_linkedFeatureClassCache[annotation.Layer];

            //filter conditions: Only Soundings and Danger Points have a symbols C field
            if (!linkedFeatClass.GetName().Contains(SOUNDINGS_LAYER, StringComparison.OrdinalIgnoreCase) &&
                !linkedFeatClass.GetName().Contains(DANGERS_LAYER, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Resolving a GUID first turns LinkedID into an object id, so the long.Parse below
            // gets digits.
            if (!int.TryParse(annotation.LinkedID, out _))
            {
                //the id is not an objectid but instead a guid
                GetLinkedFeature(linkedFeatClass, annotation.LinkedID, annotation)?.Dispose();
            }

            inspector.Load(linkedFeatClass, long.Parse(annotation.LinkedID));
            try
            {
                var ruleID = inspector[INT1_RULEID];
                //finds linked feature and updates the symbology c field
                if (linkedFeatClass.GetName().Contains(SOUNDINGS_LAYER, StringComparison.OrdinalIgnoreCase))
                {
                    inspector[SYMBOL_C_FIELD] = I11_SOUNDING_OUT_OF_PLACE;
                }
                else if (Convert.ToString(ruleID) == K13A_DANGEROUS_UNDERWATER_ROCK)
                {
                    inspector[SYMBOL_C_FIELD] = K13A_DANGEROUS_UNDERWATER_ROCK;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Loads the linked feature for any class but clears the symbol field only for soundings
        /// and dangers classes. Other linked features are loaded with no change.
        /// </summary>
        private void RemoveSymbology(Anno annotation, Inspector inspector)
        {
            FeatureClass linkedFeatClass = m_linkedFeatureClassCache[annotation.Layer];

            //filter conditions: Only Soundings and Danger Points have a symbols C field
            if (!int.TryParse(annotation.LinkedID, out _))
            {
                //the id is not an objectid but instead a guid
                GetLinkedFeature(linkedFeatClass, annotation.LinkedID, annotation)?.Dispose();
            }

            inspector.Load(linkedFeatClass, long.Parse(annotation.LinkedID));
            if (linkedFeatClass.GetName().Contains(SOUNDINGS_LAYER, StringComparison.OrdinalIgnoreCase) ||
                linkedFeatClass.GetName().Contains(DANGERS_LAYER, StringComparison.OrdinalIgnoreCase))
            {
                inspector[SYMBOL_C_FIELD] = null;
            }
        }
        #endregion

        #region Brackets
        /// <summary>
        /// Reloads the annotation and strips exactly one outer pair of parentheses. For example,
        /// "(12)" becomes "12" and "((12))" becomes "(12)". Text without both ends is written back
        /// unchanged.
        /// </summary>
        private void RemoveBrackets(Anno annotation, Inspector inspector)
        {
            AnnotationLayer layerToModify = annotation.Layer;
            long oid = annotation.Oid;
            inspector.Load(layerToModify, oid);
            string annoText = inspector.GetAnnotationProperties().TextString;
            if (annoText.StartsWith('(') && annoText.EndsWith(')'))
            {
                annoText = annoText.Substring(1, annoText.Length - 2);
            }

            inspector[TEXT_STRING] = annoText;
        }

        /// <summary>
        /// Reads the text through its own inspector and writes to the caller's inspector. Text that
        /// neither starts with '(' nor ends with ')' is wrapped, so "12" becomes "(12)" while
        /// "(12)" stays as it is.
        /// </summary>
        private void AddBrackets(Anno annotation, Inspector inspector)
        {
            AnnotationLayer layerToModify = annotation.Layer;

            Inspector anno_i = new Inspector();
            long oid = annotation.Oid;
            anno_i.Load(layerToModify, oid);
            string annoText = anno_i.GetAnnotationProperties().TextString;
            if (!annoText.StartsWith('(') && !annoText.EndsWith(')'))
            {
                annoText = "(" + annoText + ")";

            }

            inspector[TEXT_STRING] = annoText;

        }
        #endregion

        /// <summary>
        /// Per-annotation drag state. It holds the captured properties used as the move baseline
        /// and the linked id used by the leader and symbology helpers.
        /// </summary>
        private class Anno
        {
            public long Oid { get; set; }
            /// <summary>
            /// Holds the linked feature id as text. GetLinkedFeature replaces a GUID here with the
            /// numeric object id once it has been resolved.
            /// </summary>
            public string LinkedID;
            /// <summary>
            /// Set only by mouse-move updates. Null means SaveEdits keeps the stored shape.
            /// </summary>
            public Polyline NewGeometry { get; set; }
            public AnnotationLayer Layer { get; set; }
            public AnnotationProperties AnnotationProp { get; set; }

            public Anno(string linkedID, long oid, AnnotationProperties annoProperties,
                AnnotationLayer layerToModify)
            {
                LinkedID = linkedID;
                Oid = oid;
                AnnotationProp = annoProperties;
                Layer = layerToModify;
                NewGeometry = null;
            }
        }
    }
}
