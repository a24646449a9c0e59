/*
 * Drives the Model Builder pane's diagram view: zooming around the mouse, automatic layout and
 * link routing, layout direction, and the calls to the model processor that refresh, validate,
 * redraw, reconcile, run and connect model elements. Processor calls run inside QueuedTask.Run and
 * return XML, which RefreshElements or UpdateGraphAsync then apply to the diagram; most of these
 * methods check _disposed after the await so that a closed pane is not touched. Undoable actions
 * build an operation object and finish by handing it to OperationManager.DoAsync. OnModelChanged
 * is the shared dirty path: it marks the pane dirty, notifies the report pane and can queue an
 * idle autosave. Many methods swallow exceptions, so a failure ends quietly and leaves the diagram
 * as it was last updated.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
#region ModelBuilderPaneViewModel
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        /// <summary>
        /// Maps the midpoint of the view's rendered size to screen coordinates; for example, an 800
        /// by 600 view maps local point (400, 300) to the screen.
        /// </summary>
        internal System.Windows.Point GetDiagramViewCenter()
        {
            return DiagramView.PointToScreen(new System.Windows.Point(DiagramView.ActualWidth / 2.0, DiagramView.ActualHeight / 2.0));
        }

        /// <summary>
        /// Returns the view's local origin in screen coordinates.
        /// </summary>
        internal System.Windows.Point GetDiagramViewTopLeft()
        {
            return DiagramView.PointToScreen(new System.Windows.Point(0.0, 0.0));
        }

        /// <summary>
        /// Uses the same computation as GetDiagramViewCenter: the middle of ActualWidth and
        /// ActualHeight, mapped to the screen.
        /// </summary>
        internal System.Windows.Point GetCenter()
        {
            return DiagramView.PointToScreen(new System.Windows.Point(DiagramView.ActualWidth / 2.0, DiagramView.ActualHeight / 2.0));
        }

        /// <summary>
        /// Each call raises the zoom factor by 5 around the point under the mouse, records the new
        /// viewport in extentManager and resets _orginalViewPort to Rect.Empty.
        /// </summary>
        internal void ZoomIn(bool viewportZoom = false)
        {
            // The guard only tests the current value, so a factor of 398 still steps to 403; a
            // factor of 400 or more returns without recording an extent.
            if (DiagramView.ZoomFactor >= 400.0) return;
            DiagramView.SetZoomFactor(DiagramView.ZoomFactor + 5.0, GetZoomPivot());
            extentManager.AddExtent(DiagramView.Viewport, false);
            _orginalViewPort = Rect.Empty;
        }

        /// <summary>
        /// Each call lowers the zoom factor by 5 around the mouse pivot and records the resulting
        /// viewport, like ZoomIn.
        /// </summary>
        internal void ZoomOut(bool viewportZoom = false)
        {
            // At or below ITERATOR_VALUE_OFFSET the call returns with nothing changed.
            if (DiagramView.ZoomFactor <= ITERATOR_VALUE_OFFSET) return;
            DiagramView.SetZoomFactor(DiagramView.ZoomFactor - 5.0, GetZoomPivot());
            extentManager.AddExtent(DiagramView.Viewport, false);
            _orginalViewPort = Rect.Empty;
        }

        /// <summary>
        /// The mouse position relative to DiagramView is converted to diagram coordinates, because
        /// SetZoomFactor takes its pivot in diagram space.
        /// </summary>
        private System.Windows.Point GetZoomPivot()
        {
            return DiagramView.ViewToDiagram(Mouse.GetPosition(DiagramView));
        }

        // Lays out the contents of every group node
        private async Task<bool> AutoLayoutGroups(Layout layout)
        {
            // The caller's MultipleGraphsPlacement is saved and replaced with the group setting
            // only while the groups are arranged, then restored, so the later top-level Arrange
            // uses the caller's value.
            var op = layout.MultipleGraphsPlacement;
            layout.MultipleGraphsPlacement = _GroupMultipleGrapsPlacement;

            // Only nodes that are MBGroupNode are processed here; their contents are laid out by
            // RecursiveAutoLayout.
            foreach (var node in _diagram.Nodes)
            {
                if (node is MBGroupNode n_)
                {
                    await n_.RecursiveAutoLayout(layout);
                }
            }

            layout.MultipleGraphsPlacement = op;
            return true;
        }

        internal async Task<bool> AutoLayoutAsync(bool AddtoUndoStack = true)
        {
            // WaitOne(0) polls the loaded handle without blocking; a pane that isn't loaded, or a
            // missing diagram or view, returns false and changes nothing.
            if (!_isPaneLoaded.WaitOne(0)) return false;
            if (diagram == null || DiagramView == null) return false;

            // When undo is wanted, the operation is created before any node moves.
            AutolayoutOperation op = null;
            if (AddtoUndoStack)
                op = new AutolayoutOperation(this);

            SetModelBuilderOptions();

            // Group interiors are laid out before the whole diagram is arranged, then links are
            // rerouted against the final node positions and the foreground is repainted.
            await AutoLayoutGroups(_layout);
            _layout.Arrange(diagram);
            // force this to be rebound
            LinkShape = LinkShape;
            diagram.RouteAllLinks();
            diagram.InvalidateForeground();

            FitToWindow(true);

            // RedrawDiagramAsync passes false, so a full redraw adds no undo entry for its layout.
            if (AddtoUndoStack)
            {
                await OperationManager.DoAsync(op);
            }

            return true;
        }

        /// <summary>
        /// Only the links of the currently selected group are routed; with no group selected,
        /// nothing is routed but the operation is still passed to OperationManager.
        /// </summary>
        internal async Task<bool> RouteAllGroupLinksAsync()
        {
            RouteGroupLinks op = new RouteGroupLinks(this);
            _SelectedGroupNode?.RouteLinks();

            await OperationManager.DoAsync(op);
            return true;
        }

        internal async Task<bool> RouteAllLinksAsync()
        {
            RouteAllLinks op = new RouteAllLinks(this);

            // _forcedRoute is true only for the duration of the synchronous RouteAllLinks call.
            _forcedRoute = true;
            diagram.RouteAllLinks();
            _forcedRoute = false;

            await OperationManager.DoAsync(op);
            return true;
        }

        internal async Task<bool> RouteSelectedLinksAsync()
        {
            RouteSelectedLinks op = new RouteSelectedLinks(this);

            // Each link in the current selection is routed again before the operation is recorded.
            foreach (var link in diagram.Selection?.Links)
                link.Route();

            await OperationManager.DoAsync(op);
            return true;
        }

        // Helper Rules
        private void AutoLayout_ReplaceNonLockedItems(double delta_x, double delta_y, List<DiagramItem> nodeList = null)
        {
            // A zero shift on both axes returns at once, without building the node list.
            if (delta_x == 0 && delta_y == 0) return;
            void MoveItem(DiagramNode nd, double x, double y)
            {
                // Nodes flagged IgnoreLayout keep their position, and so do nodes inside a master
                // group that carry no Tag.
                if (nd.IgnoreLayout) return;
                if (nd.MasterGroup != null && nd.Tag == null) return;
                // X shifts by delta_x and Y by delta_y. For
                // example, with delta (10, 30) a node at (100, 200) moves to (110, 230).
                nd.Move(nd.Bounds.X + delta_x, nd.Bounds.Y + delta_y);
            }

            // With no list given, the targets are the top-level groups followed by the top-level
            // nodes.
            if (nodeList == null)
            {
                nodeList = get_TopLevelGroups();
                nodeList.AddRange(get_TopLevelNodes());
            }

            foreach (var node in nodeList)
            {
                // Only DiagramNode items are moved; any other items in the list are passed over.
                if (node is DiagramNode d_n)
                    MoveItem(d_n, node.Bounds.X, node.Bounds.Y);
            }
        }

        /// <summary>
        /// Maps TopToBottom to 0 and any other direction to 1, which matches the index that
        /// SetDirectionAsync accepts.
        /// </summary>
        internal int GetDirection()
        {
            if (_layout.Direction == MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom) return 0;
            return 1;
        }

        /// <summary>
        /// Index 1 selects LeftToRight and processor orientation 2; any other index, such as 0 or
        /// 5, selects TopToBottom and orientation 0.
        /// </summary>
        internal async void SetDirectionAsync(int index)
        {
            int direction;
            if (index == 1)
            {
                direction = 2; // "LeftRight"
                _layout.Direction = MindFusion.Diagramming.Wpf.Layout.Direction.LeftToRight;
            }
            else
            {
                direction = 0; // "TopDown";
                _layout.Direction = MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom;
            }

            // The view's layout direction changes at once, while the processor property is written
            // on QueuedTask and any exception from it is discarded.
            try
            {
                await QueuedTask.Run(() =>
                {
                    if (_processor != null)
                        _processor.SetLayoutProperty("orientation", direction);
                });
            }
            catch { }
        }

        // Used to re-evaluate global env variables
        internal async Task RefreshModelAsync(long level)
        {
            _PerfLog.MetricStart("RefreshModelAsync");
            try
            {
                // Refresh(true, level) returns the model XML, or null when there is no processor.
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    if (_processor != null) return _processor.Refresh(true, level);
                    return null;
                });

                // The pane may have been disposed during the await, so nothing is applied to a
                // closed pane.
                if (_disposed) return;
                RefreshElements(xmlcontent, level);

                _DiagramView.InvalidateVisual();
            }
            catch (System.Exception) { }
            // MetricStop runs after the catch, so the timing entry is closed even when the refresh
            // throws.
            _PerfLog.MetricStop("RefreshModelAsync");
        }
        internal async Task ValidateModelAsync(bool reset = true, bool SetDirtyArg = false)
        {
            // An unloaded pane returns before the metric starts and before any opacity change.
            if (!isPaneLoaded) return;

            _PerfLog.MetricStart("ValidateModelAsync");
            // The diagram is dimmed to 0.65 while the processor validates, and full opacity is set
            // again after the catch, so an exception still restores it.
            diagram.Opacity = 0.65;
            try
            {
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    if (_processor != null) return _processor.Validate(reset);
                    return null;
                });

                if (_disposed) return;
                // Validation results are applied at refresh level 2, the same level RunAsync uses.
                RefreshElements(xmlcontent, 2L);
            }
            catch (System.Exception) { }
            diagram.Opacity = 1.0;

            // Clear Errors
            ClearErrors();

            // SetDirtyArg reports a SchemaEdit, which is high enough to start an autosave in
            // OnModelChanged.
            if (SetDirtyArg)
                OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);

            _PerfLog.MetricStop("ValidateModelAsync");
        }

        internal async Task RedrawDiagramAsync(bool autolayout = true)
        {
            _PerfLog.MetricStart("RedrawDiagramAsync");

            // All diagram items are removed before the processor's full diagram XML is requested
            // and rebuilt.
            diagram.ClearAll();

            var xmlcontent = await QueuedTask.Run(() =>
            {
                if (_processor != null) return _processor.RedrawDiagram();
                return null;
            });

            await UpdateGraphAsync(xmlcontent, 0, 0, false);

            // ContainsIterator becomes true when GetHasIterator is above zero; a failure leaves
            // the previous value in place.
            await QueuedTask.Run(() =>
            {
                try
                {
                    if (_processor != null)
                        ContainsIterator = _processor.GetHasIterator() > 0;
                }
                catch { }
            });

            // The optional layout adds no undo entry.
            if (autolayout)
                await AutoLayoutAsync(false);

            _PerfLog.MetricStop("RedrawDiagramAsync");
        }

        internal async Task ReconcileDiagramAsync()
        {
            _PerfLog.MetricStart("ReconcileDiagramAsync");
            try
            {
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    // Unlike RedrawDiagramAsync, nothing is cleared first; the reconciled XML is
                    // merged with the final UpdateGraphAsync argument set to true.
                    if (_processor != null) return _processor.ReconcileDiagram();
                    return null;
                });

                if (_disposed) return;
                await UpdateGraphAsync(xmlcontent, 0, 0, true);
            }
            catch { }
            _PerfLog.MetricStop("ReconcileDiagramAsync");
        }

        internal static void Beep()
        {
            // The sound plays only when the BeepDirty debug option is set.
            if (DebugOptions.BeepDirty)
                Console.Beep();
        }

        internal void OnModelChanged(ModelBuilderReportViewModel.RefreshReason enumReason = ModelBuilderReportViewModel.RefreshReason.DiagramEdit)
        {
            // A disposed pane ignores change notifications entirely.
            if (_disposed) return;

            // This isn't the cleanest code, but we need to fix up the IsNewModel flag
            if (IsNewModel)
                IsNewModel = false;

            Beep();
            _PerfLog.MetricStart("OnModelChanged");
            SetDirty();
            _reportPane?.ModelPaneDirtiedCallback(enumReason);

            // Clear Model suggested fields if reason is write-back to params.  Usually this means a database value has changed and forced a new field pop-up event
            if (enumReason >= ModelBuilderReportViewModel.RefreshReason.ValueEdit)
                ToolSearcherViewModel.MBToolSuggestionsDict.Clear();

            // CompareExchange sets _autosave_pending from 0 to 1 for exactly one caller; while it
            // stays 1, later changes queue no further save. Only SchemaEdit and later reasons
            // qualify.
            if (_autoSave && enumReason >= ModelBuilderReportViewModel.RefreshReason.SchemaEdit && Interlocked.CompareExchange(ref _autosave_pending, 1, 0) == 0)
            {
                // Save once the application is idle
                FrameworkApplication.QueueIdleAction(async () => await SaveModelAsync(false), FrameworkApplication.IdleActionPriority.Low);
            }
            _PerfLog.MetricStop("OnModelChanged");
        }

        /// <summary>
        /// Only the pane flag is set; the project's dirty state is handled separately by
        /// SetProjectDirty.
        /// </summary>
        private void SetDirty()
        {
            _dirty = true;
        }

        private void ClearErrors()
        {
            // Every MBGroupNode in the diagram's node collection has its ErrorCount reset to zero.
            diagram.Nodes.Where((DiagramNode n) => n is MBGroupNode).ToList()
            .ForEach((DiagramNode mn) => { ((mn as MBGroupNode).ErrorCount) = 0; });
        }

        private static void SetProjectDirty()
        {
            // With no open project, the call does nothing.
            if (Project.Current != null)
                Project.Current.SetDirty(true);
        }

        internal bool GetDirty() { return _dirty; }

        internal void RunProcess()
        {
            // Runs only the element named by _elementTag, without awaiting.
            RunAsync(false);
        }

        internal void RunModel()
        {
            // Runs the whole model, without awaiting.
            RunAsync(true);
        }

        protected async void RunAsync(bool asModel)
        {
            if (!isPaneLoaded) return;
            _PerfLog.MetricStart("RunAsync");
            try
            {
                try
                {
                    // The existing progressor is reused unless the caption or the iterator state
                    // has changed; in that case it is shut down and replaced before StartNew.
                    if (m_progressor == null)
                        m_progressor = new ModelProgressor(this.Caption, this);
                    else if (m_progressor.HeaderName != this.Caption ||
                            m_progressor.ContainsIterator != this.ContainsIterator)
                    {
                        m_progressor.Shutdown();
                        m_progressor = new ModelProgressor(this.Caption, this);
                    }
                    m_progressor.StartNew();

                    // This kludge allows multiple dialogues to be manipulated programattically
                    var dialog_id = string.Format("{0}:{1}", GetHashCode(), (asModel ? Caption : _elementTag + "progresor"));
                    // The key joins the pane's hash code with the caption for a model run, or the
                    // element tag plus "progresor" for a single process, so each pane and target
                    // maps to its own window.
                    if (!_dialogs.TryGetValue(dialog_id, out var win))
                    {
                        var m_win = m_progressor._wnd;
                        // The progress window is owned by the window that holds the diagram.
                        m_win.Owner = System.Windows.Window.GetWindow(diagram);
                        // The entry is kept until the window is closed, so a reused window is
                        // wired only once.
                        m_win.Closed += (object s, EventArgs o) => _dialogs.Remove(dialog_id);

                        // Ctrl+Shift+F6 is tested with a mask, so extra modifiers still match,
                        // while Ctrl+F6 needs Control alone; they call CycleDialogs with true and
                        // false.
                        m_win.KeyDown += (object s, KeyEventArgs o) =>
                        {
                            //Ctrl+Shift+F6
                            if (o.Key == Key.F6 && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                            {
                                CycleDialogs(true);
                                o.Handled = true;
                            }
                            //Ctrl+F6
                            if (o.Key == Key.F6 && Keyboard.Modifiers == ModifierKeys.Control)
                            {
                                CycleDialogs(false);
                                o.Handled = true;
                            }
                        };
                        _dialogs[dialog_id] = m_win;
                    }
                    // The processor is refreshed at level 2 with its flag false before the run,
                    // and that result is discarded.
                    var level = 2L;
                    await QueuedTask.Run(() =>
                    {
                        if (_processor != null) return _processor.Refresh(false, level);
                        return null;
                    });

                    if (_disposed) return;

                    string xmlcontent = await QueuedTask.Run(() =>
                    {
                        // A null processor yields a null result instead of an exception.
                        return asModel ? _processor?.Run(m_progressor, false) : _processor?.RunProcess(m_progressor, _elementTag);
                    });
                    xmlContents = xmlcontent;
                    // The catalog refresh is posted before the disposal check, so it happens even
                    // when the pane closes during the run.
                    PostRefreshCatalog(_toolPath, false);

                    if (_disposed) return;

                    _refreshCatalog = false;

                    RefreshElements(xmlContents, 2L);
                    // The progress window is hidden only when it is loaded and set to close on
                    // completion.
                    if (m_progressor?._wnd != null && m_progressor.CloseOnCompletion &&
                        m_progressor._wnd.IsLoaded)
                    {
                        m_progressor._wnd.Hide();
                    }
                    // ValueEdit clears tool suggestions and is also high enough to queue an
                    // autosave.
                    OnModelChanged(ModelBuilderReportViewModel.RefreshReason.ValueEdit);
                }
                catch (System.Exception) { }
            }
            finally
            {
                // The finally block stops the progressor on every path, including an early return
                // after disposal or a swallowed exception.
                m_progressor?.Stop();
            }
            _PerfLog.MetricStop("RunAsync");
        }

        internal void OpenProgressor()
        {
            m_progressor?.Show(true);
        }

        internal bool CanOpenProgressor()
        {
            // A progressor window exists only after the first run has created one.
            return (m_progressor?._wnd != null);
        }

        internal async Task EditProcessToolAsync()
        {
            // With no current element, no processor call is made.
            if (string.IsNullOrEmpty(_elementTag)) return;

            try
            {
                var message = await QueuedTask.Run(() =>
                {
                    if (_processor != null) return _processor.GetToolInfo(_elementTag);
                    return null;
                });

                if (_disposed) return;

                if (!string.IsNullOrEmpty(message))
                {
                    var doc = XDocument.Parse(message);
                    var message_xelement = doc.Root;

                    // Only a root element named gettoolinfo is acted on; its path and type
                    // attributes go to the tool editor, and a missing attribute throws into the
                    // catch.
                    if (message_xelement != null && message_xelement.Name != null && message_xelement.Name.LocalName == "gettoolinfo")
                    {
                        // process-tool
                        var path = message_xelement.Attribute("path").Value;
                        var etype = message_xelement.Attribute("type").Value;

                        await Commands.OnEditToolInternal(path, etype);
                    }
                }
            }
            catch (System.Exception) { }
        }

        internal void OnBeginExecute(string elementTag)
        {
            (diagram.FindNode(elementTag) as MBNode)?.OnBeginExecute();
        }

        internal void OnEndExecute(String element, bool errorflag)
        {
            (diagram.FindNode(element) as MBNode)?.OnEndExecute(errorflag);
        }

        internal async void SwitchModelToolParameterAsync()
        {
            try
            {
                var elementTag = _elementTag;
                var outnode = diagram.FindNode(elementTag) as MBNode;
                if (outnode != null)
                {
                    // A process element is not a toggle target, so a local copy is cleared and
                    // the field keeps its value.
                    if (outnode.ElementType == MdElementTypeEnum.mdETProcess || outnode.ElementType == MdElementTypeEnum.mdETReadOnlyProcess)
                        elementTag = "";
                }

                // Only selected nodes with a Tag whose type is parameter or variable are gathered.
                var items = diagram.Selection.Nodes.Where(node => node.Tag != null && ((node as MBNode).ElementType == MdElementTypeEnum.mdETParameter || (node as MBNode).ElementType == MdElementTypeEnum.mdETVariable))
                                .Select(node => node.Tag.ToString()).ToList();

                if (!string.IsNullOrEmpty(elementTag))
                {
                    // A current element outside the selection replaces it: with A and B selected,
                    // clicking C toggles only C, while clicking A toggles both A and B.
                    if (items.Count() <= 0 || !items.Contains(elementTag))
                    {
                        items.Clear();
                        items.Add(elementTag);
                    }
                }

                // With nothing to toggle, the method returns before any operation is created.
                if (items.Count() <= 0) return;

                var op = new ToggleModelParamaterOperation(this, items);
                await OperationManager.DoAsync(op);
            }
            catch { }
        }

        internal async void AddModelToolAsync(string toolName, bool iterator = true)
        {
            if (iterator)
            {
                // A result of exactly 1 blocks another iterator; a null result from a missing
                // processor lets the tool be added.
                var has_iter = await QueuedTask.Run(() => _processor?.GetHasIterator());

                if (_disposed) return;

                if (has_iter == 1)
                {
                    DialogManager.ShowMessageBox(LocalResources.GpResources.ModelHasIterator, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }

            var op = new CreateToolOperation(this, toolName, iterator);
            // The operation is initialised before it is passed to OperationManager.
            await op.InitAsync();
            await OperationManager.DoAsync(op);
        }

        internal async void AddSystemToolAsync(string toolName)
        {
            var op = new CreateSystemToolOperation(this, toolName);
            await op.InitAsync();
            await OperationManager.DoAsync(op);
        }

        internal async Task AddToolAsync(IEnumerable<ToolInfoViewModel> collection)
        {
            try
            {
                // An empty collection returns before any operation is built.
                if (collection.FirstOrDefault() == null) return;

                // One operation is created for the whole batch, using the item count.
                var op = new ItemsAddedOperation(this, collection.Count());
                await op.InitAsync();

                int offset = 0;
                foreach (var item in collection)
                {
                    // Tools are placed diagonally up and left from the insert point: with insert
                    // point (500, 400), they land at (500, 300), (480, 280) and (460, 260).
                    await AddSystemToolWithXYOpAsync(item.getExecutePathShort(false), ElementInsertPos.X - offset, ElementInsertPos.Y - 100 - offset, false);
                    offset += 20;
                }
                await OperationManager.DoAsync(op);
            }
            catch { }
        }

        internal void SetMode(Behavior index, System.Windows.Input.Cursor cursor = null)
        {
            // Mode is stored even before the pane is loaded; the view is updated only after
            // loading.
            Mode = index;
            if (!_isPaneLoaded.WaitOne(0))
                return;
            // Pan uses the hand cursor and clears the pending zoom selection and stored mouse
            // position.
            if (index == Behavior.Pan)
            {
                DiagramView.Behavior = Behavior.Pan;
                diagram.OverrideCursor = Cursors.Hand;
                ZoomToSelection = null;
                mousePosition = new System.Windows.Point();
            }
            else if (index == Behavior.MagnifierGlass)
            {
                // MagnifierGlass mode maps to the CreateLinks behavior and ZoomTo maps to the
                // MagnifierGlass behavior, each with the cursor the caller passes in.
                DiagramView.Behavior = Behavior.CreateLinks;
                diagram.OverrideCursor = cursor;
            }
            else if (index == Behavior.ZoomTo)
            {
                DiagramView.Behavior = Behavior.MagnifierGlass;
                diagram.OverrideCursor = cursor;
            }
            else
            {
                DiagramView.Behavior = Behavior.CreateLinks;
                diagram.OverrideCursor = null;
                ZoomToSelection = null;
                mousePosition = new System.Windows.Point();
            }
        }

        internal Behavior GetMode()
        {
            // Only Pan or CreateLinks is reported, so a view in MagnifierGlass behavior reads back
            // as CreateLinks.
            if (DiagramView.Behavior == Behavior.Pan) return Behavior.Pan;
            return Behavior.CreateLinks;
        }

        internal async void ElementMessagesAsync()
        {
            // Shows messages for the current element.
            await ElementMessagesAsync(_elementTag);
        }

        internal async Task ElementMessagesAsync(string ElementTag)
        {
            // An open viewer for the same element is brought forward instead of opening a second
            // one.
            var message_viewer = FindGPMessageBoxView(ElementTag);
            if (message_viewer != null)
            {
                message_viewer.Show();
                message_viewer.Activate();
                return;
            }

            string xmlcontent = "";
            try
            {
                xmlcontent = await QueuedTask.Run(() =>
                {
                    if (_processor != null) return _processor.GetMessages(ElementTag);
                    return null;
                });
            }
            catch { }

            if (_disposed) return;

            // A failed or empty processor reply shows nothing.
            if (string.IsNullOrEmpty(xmlcontent))
                return;

            // Each msg child of the root becomes one tool message, in document order.
            var messages = XDocument.Parse(xmlcontent).Root.Elements("msg").Select((XElement it) => new execute_helper.tool_message(it)).ToList();

            var owner_window = System.Windows.Window.GetWindow(diagram);

            // ElementTag goes to the view model; FindGPMessageBoxView later matches windows on
            // their ContentHeader.
            GPMessageBoxView viewer = new GPMessageBoxView(diagram)
            {
                DataContext = GPMessageBoxViewModel.Create(messages, ElementTag, GPMessageBoxStyle.Default, null, null)
            };
            viewer.Show();
        }

        private GPMessageBoxView FindGPMessageBoxView(string contentHeader)
        {
            GPMessageBoxView messageBoxView = null;
            // Every application window is scanned; when several match, the last one found is
            // returned, and null when none match.
            foreach (Window window in Application.Current.Windows)
            {
                if (window is GPMessageBoxView && (window.DataContext as GPMessageBoxViewModel).ContentHeader == contentHeader)
                {
                    messageBoxView = (GPMessageBoxView)window;
                }
            }
            return messageBoxView;
        }

        internal static void ShowErrorMessage(XElement element)
        {
            string strMsg;
            string msgID = element.Attribute("errorid").Value;

            // An empty errorid shows the element's own text; otherwise the message is looked up by
            // that ID in the resources.
            if (string.IsNullOrEmpty(msgID))
                strMsg = element.Value;
            else
                strMsg = LocalResources.GpResources.ResourceManager.GetString(msgID);

            DialogManager.ShowMessageBox(strMsg, "",  MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        internal async Task OnConnectElementAsync(int index, ConnectionInfo ConnInfo)
        {
            try
            {
                // A null diagram or connection info returns before the metric starts.
                if (diagram == null || ConnInfo == null) return;
                _PerfLog.MetricStart("OnConnectElementAsync");

                var originLink = ConnInfo.link;
                if (originLink != null)
                {
                    // The link the user drew is removed, so the diagram shows only what the
                    // processor's reply adds.
                    diagram.Links.Remove(originLink);
                }

                var originName = ConnInfo.FromElementTag;
                var destName = ConnInfo.ToElementTag;
                // index picks the connection choice: Item2 gives the parameter name and Item3 the
                // link type.
                string parameterName = ConnInfo.Params[index].Item2;
                LinkTypeEnum connectionType = (LinkTypeEnum)ConnInfo.Params[index].Item3;

                var op = new CreateLinkOperation(this);
                await op.InitAsync();
                string xmlcontent = "";
                try
                {
                    xmlcontent = await QueuedTask.Run(() =>
                    {
                        if (_processor != null)
                            return _processor.ConnectElements(originName, destName, parameterName, (int)connectionType);
                        return null;
                    });
                }
                catch { }
                if (_disposed) return;

                // An empty reply leaves the drawn link removed and records no operation.
                if (string.IsNullOrEmpty(xmlcontent))
                    return;

                // The new link is merged, then the model is validated without a reset, and only
                // then is the operation recorded.
                await UpdateGraphAsync(xmlcontent, 0.0, 0.0, false);
                await ValidateModelAsync(false);
                await OperationManager.DoAsync(op);
                _PerfLog.MetricStop("OnConnectElementAsync");
            }
            catch (System.Exception) { }
        }
    }
#endregion
}
