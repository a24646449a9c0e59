/*
 * Provides a base ribbon tool that inserts layout or graphics elements by sketching, plus three
 * small line-type tools and a point tool built on it. The base stores a sketch geometry type and
 * an element type, and maps the element type to a default CIM symbol on the CIM thread. On
 * activation it subscribes to sketch and default-symbol change events and installs a
 * NewElementFeedback on the active element view; deactivation reverses this. A completed sketch
 * whose geometry type matches is turned into an element by FinishSketch in the view's container,
 * or in a map's target graphics layer, and an ElementAdded event is published. Subclasses
 * customise behaviour through virtual hooks, and static properties remember the most recently
 * activated tool ID per element category.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Layouts.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using ServiceContracts;
using View=ArcGIS.Desktop.Internal.Mapping.View;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Activation and deactivation are paired through OnActivateAsync, which also drives Connect,
    /// so event subscriptions and view feedback exist only while the tool is active.
    /// </summary>
    public class NewElementToolBase : SDKToolBase
    {
        /// <summary>
        /// Compared with the geometry type of each completed sketch in OnSketchFinished, so a tool
        /// reacts only to sketches of its own kind.
        /// </summary>
        protected SketchGeometryType _sketchType;
        /// <summary>
        /// Decides the default symbol category, the static last-tool slot and whether default text
        /// changes are listened to.
        /// </summary>
        protected ServiceContracts.LayoutElementType _elementType;
        /// <summary>
        /// Optional display name; when null or empty, ElementName falls back to the readable type
        /// string.
        /// </summary>
        protected string _elementName;

        /// <summary>
        /// Cached by RefreshFeedback from GetSketchSymRef, so it stays null until feedback has been
        /// built at least once.
        /// </summary>
        private CIMSymbolReference _sketchSymbol;
        /// <summary>
        /// Created on the first Connect(true) and reused across later activations.
        /// </summary>
        private ViewSketchEventHandler _sketchEventHandler;
        /// <summary>
        /// Remembers the last requested activation state so repeated OnActivateAsync calls with the
        /// same value do nothing.
        /// </summary>
        private bool _activated;
        /// <summary>
        /// Re-entrancy flag: true only while SketchCleared is awaiting OnSketchCleared.
        /// </summary>
        private bool _handlingClear = false;

        internal string ElementName
        {
            get
            {
                // This name is used both in the progressor text and as the name passed to
                // ElementFactoryInternal.CreateElement.
                return string.IsNullOrEmpty(_elementName) ? Element.GetHumanReadableTypeString(_elementType) : _elementName;
            }
        }

        /// <summary>
        /// Init runs before the layout view subscription, and OnUpdate runs last so the enabled
        /// state is computed with the types already set.
        /// </summary>
        public NewElementToolBase(SketchGeometryType sketchType, ServiceContracts.LayoutElementType elementType, string cursorUri, string name = null)
        {
            // Records the cursor resource path before Init loads the cursor from it.
            _cursorFile = cursorUri;
            Init(sketchType, elementType, cursorUri, name);
            ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutViewChanged);

            OnUpdate();
        }
        /// <summary>
        /// Removes the layout-view-changed subscription made in the constructor when the object is
        /// finalized.
        /// </summary>
        ~NewElementToolBase()
        {
            ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutViewChanged);
        }
        /// <summary>
        /// Lets internal callers re-run the OnUpdate enabled-state logic on demand.
        /// </summary>
        internal void UpdateEnabled()
        {
            OnUpdate();
        }

        private void OnActiveLayoutViewChanged(LayoutViewEventArgs args)
        {
            // Passes null to the hook when the event carries no layout view, for example when no
            // layout view is active.
            OnActiveLayoutChanged(args.LayoutView?.LayoutViewInternal);
        }

        /// <summary>
        /// Setting the ID stores it and re-initialises the context menu with the current
        /// ContextToolbar.
        /// </summary>
        public string ContextMenuID
        {
            set
            {
                ContextMenu = value;
                InitContextMenu(value, ContextToolbar);
            }
            get
            {
                return ContextMenu;
            }
        }

        /// <summary>
        /// Sets the standard layout context menu first, then the element name and types, then the
        /// cursor.
        /// </summary>
        protected void Init(SketchGeometryType sketchType, ServiceContracts.LayoutElementType elementType, string cursorUri = null, string elementName = null)
        {
            InitContextMenu("esri_layouts_layoutContextMenu", "", LayoutsModule.ContextMenuSelector);
            _elementName = elementName;
            _sketchType = sketchType;
            _elementType = elementType;

            // The cursor is loaded only for a non-empty path, resolved as a relative resource URI;
            // if no stream comes back, _cursor is left as it was.
            if (!string.IsNullOrEmpty(cursorUri))
            {
                StreamResourceInfo res = string.IsNullOrEmpty(cursorUri) ? null : Application.GetResourceStream(new Uri(cursorUri, UriKind.Relative));
                if (res != null)
                    _cursor = new Cursor(res.Stream);
            }
        }

        /// <summary>
        /// The base tool handles the key first, and only an unhandled key is offered to the layouts
        /// module shortcuts, whose return value marks it handled.
        /// </summary>
        protected override async Task OnKeyDownAsync(KeyEventArgs k, System.Windows.Point p)
        {
            await base.OnKeyDownAsync(k, p);
            if (!k.Handled)
                k.Handled = LayoutsModule.OnKeyDown(k.Key, k.KeyboardDevice.Modifiers);
        }

        /// <summary>
        /// Returns the symbol last used for feedback, not a freshly resolved one.
        /// </summary>
        public CIMSymbolReference SketchSymbol
        {
            get
            {
                return _sketchSymbol;
            }
        }
        /// <summary>
        /// Must be called on the CIM thread. It maps each element type to one of the default symbol
        /// categories TEXT, POINT, LINE or POLYGON; types not listed return null.
        /// </summary>
        internal CIMSymbolReference GetSketchSymRef()
        {
            LayoutUtil.EnsureCIMThread();
            switch (_elementType)
            {
                // Text related elements are handled...
                //
                case ServiceContracts.LayoutElementType.PointText:
                case ServiceContracts.LayoutElementType.SplinedText:
                case ServiceContracts.LayoutElementType.PolygonParagraph:
                case ServiceContracts.LayoutElementType.RectangleParagraph:
                case ServiceContracts.LayoutElementType.CircleParagraph:
                case ServiceContracts.LayoutElementType.EllipseParagraph:
                case ServiceContracts.LayoutElementType.AutoText:
                    // All text and paragraph variants share the TEXT default; the null-conditional
                    // yields null when InsertDefaults is not set.
                    return LayoutsModule.InsertDefaults?.GetDefaultSymbolRef("TEXT");

                // Graphic Elements are handled...
                //
                // Point
                case ServiceContracts.LayoutElementType.Point:
                    return LayoutsModule.InsertDefaults?.GetDefaultSymbolRef("POINT");

                // Line & Curve
                case ServiceContracts.LayoutElementType.Line:
                case ServiceContracts.LayoutElementType.BezierCurve:
                case ServiceContracts.LayoutElementType.OpenLasso:
                case ServiceContracts.LayoutElementType.Arc:
                case ServiceContracts.LayoutElementType.OneSidedLinearArrow:
                case ServiceContracts.LayoutElementType.TwoSidedLinearArrow:
                case ServiceContracts.LayoutElementType.OneSidedCurvedArrow:
                case ServiceContracts.LayoutElementType.TwoSidedCurvedArrow:
                    return LayoutsModule.InsertDefaults?.GetDefaultSymbolRef("LINE");

                // Polygon
                case ServiceContracts.LayoutElementType.Polygon:
                case ServiceContracts.LayoutElementType.Rectangle:
                case ServiceContracts.LayoutElementType.Circle:
                case ServiceContracts.LayoutElementType.Ellipse:
                case ServiceContracts.LayoutElementType.Lasso:
                case ServiceContracts.LayoutElementType.Triangle:
                case ServiceContracts.LayoutElementType.RightTriangle:
                case ServiceContracts.LayoutElementType.Cross:
                case ServiceContracts.LayoutElementType.X:
                case ServiceContracts.LayoutElementType.RoundedRectangle:
                case ServiceContracts.LayoutElementType.HalfCircle:
                case ServiceContracts.LayoutElementType.Cloud:
                    return LayoutsModule.InsertDefaults?.GetDefaultSymbolRef("POLYGON");

                // Use the line symbol instead of polygon symbol since we need the backwards arrowhead
                case ServiceContracts.LayoutElementType.OneSidedBlockArrow:
                case ServiceContracts.LayoutElementType.TwoSidedBlockArrow:
                    // This branch assumes InsertDefaults is set and that the LINE default's symbol
                    // is a CIMLineSymbol.
                    var blockArrow = LayoutsModule.InsertDefaults!.GetDefaultSymbolRef("LINE");
                    var line = blockArrow.Symbol as CIMLineSymbol;
                    var arrowEffect = new CIMGeometricEffectArrow()
                    {
                        ArrowType = GeometricEffectArrowType.Block,
                        Width = 20
                    };
                    // Replaces any effects the default line symbol had with the single block arrow
                    // effect of width 20.
                    line!.Effects = new CIMGeometricEffect[] { arrowEffect };
                    blockArrow.Symbol = line;
                    return blockArrow;

                    // Map Frame & Report are handled in Descendents since they don't use CIMSymbols
            }

            // Reached for element types with no case above, such as the map frame types, which the
            // caller then handles without a symbol.
            return null;
        }

        /// <summary>
        /// These static properties are shared by every tool instance and hold the ID of the latest
        /// activated tool in each category.
        /// </summary>
        internal static string LastLineTool
        {
            get;
            set;
        }
        internal static string LastPolygonTool
        {
            get;
            set;
        }
        internal static string LastTextTool
        {
            get;
            set;
        }
        internal static string LastMapFrameTool
        {
            get;
            set;
        }
        /// <summary>
        /// Category membership matches GetSketchSymRef except that block arrows count as polygon
        /// tools here even though they get a line symbol; types outside every list, such as Point,
        /// record nothing.
        /// </summary>
        protected void SyncLastTool()
        {
            // This enables the embedded tool on the toolbar to have the same look as the current item used from the ribbon gallery
            switch(_elementType)
            {
                // Line & Curve
                case ServiceContracts.LayoutElementType.Line:
                case ServiceContracts.LayoutElementType.BezierCurve:
                case ServiceContracts.LayoutElementType.OpenLasso:
                case ServiceContracts.LayoutElementType.Arc:
                case ServiceContracts.LayoutElementType.OneSidedLinearArrow:
                case ServiceContracts.LayoutElementType.TwoSidedLinearArrow:
                case ServiceContracts.LayoutElementType.OneSidedCurvedArrow:
                case ServiceContracts.LayoutElementType.TwoSidedCurvedArrow:
                    LastLineTool = ID;
                    break;

                // Polygon
                case ServiceContracts.LayoutElementType.Polygon:
                case ServiceContracts.LayoutElementType.Rectangle:
                case ServiceContracts.LayoutElementType.Circle:
                case ServiceContracts.LayoutElementType.Ellipse:
                case ServiceContracts.LayoutElementType.Lasso:
                case ServiceContracts.LayoutElementType.Triangle:
                case ServiceContracts.LayoutElementType.RightTriangle:
                case ServiceContracts.LayoutElementType.Cross:
                case ServiceContracts.LayoutElementType.X:
                case ServiceContracts.LayoutElementType.RoundedRectangle:
                case ServiceContracts.LayoutElementType.HalfCircle:
                case ServiceContracts.LayoutElementType.Cloud:
                case ServiceContracts.LayoutElementType.OneSidedBlockArrow:
                case ServiceContracts.LayoutElementType.TwoSidedBlockArrow:
                    LastPolygonTool = ID;
                    break;

                // Text related elements are handled...
                case ServiceContracts.LayoutElementType.PointText:
                case ServiceContracts.LayoutElementType.SplinedText:
                case ServiceContracts.LayoutElementType.PolygonParagraph:
                case ServiceContracts.LayoutElementType.RectangleParagraph:
                case ServiceContracts.LayoutElementType.CircleParagraph:
                case ServiceContracts.LayoutElementType.EllipseParagraph:
                case ServiceContracts.LayoutElementType.AutoText:
                    LastTextTool = ID;
                    break;

                // Map Frame
                case ServiceContracts.LayoutElementType.PolygonMapFrame:
                case ServiceContracts.LayoutElementType.RectangleMapFrame:
                case ServiceContracts.LayoutElementType.CircleMapFrame:
                case ServiceContracts.LayoutElementType.EllipseMapFrame:
                case ServiceContracts.LayoutElementType.LassoMapFrame:
                    LastMapFrameTool = ID;
                    break;
            }
        }
        /// <summary>
        /// Calls must alternate true and false: true subscribes the sketch handler and the relevant
        /// default-change events, and false removes the same ones.
        /// </summary>
        protected void Connect(bool active)
        {
            if (active)
            {
                if (_sketchEventHandler == null)
                {
                    _sketchEventHandler = new ViewSketchEventHandler();
                }
                _sketchEventHandler.SubscribeToSketchEvents(OnSketchCancelled, OnSketchModified, OnSketchFinished);
            }
            else
            {
                // Null-safe because a deactivation can arrive before any activation ever created
                // the handler.
                _sketchEventHandler?.UnSubscribeFromSketchEvents();
            }

            // Text and graphics don't always use the Default Element Style
            //
            switch(_elementType)
            {
                // These aren't tied to the default Element Style
                //
                case ServiceContracts.LayoutElementType.PointText:
                case ServiceContracts.LayoutElementType.SplinedText:
                case ServiceContracts.LayoutElementType.PolygonParagraph:
                case ServiceContracts.LayoutElementType.RectangleParagraph:
                case ServiceContracts.LayoutElementType.CircleParagraph:
                case ServiceContracts.LayoutElementType.EllipseParagraph:
                case ServiceContracts.LayoutElementType.AutoText:
                    if (active)
                        ArcGISDefaultTextChangedEvents.Subscribe(OnDefaultStyleChanged);
                    else
                        ArcGISDefaultTextChangedEvents.Unsubscribe(OnDefaultStyleChanged);
                    break;
            }
            // Turns on / off listening to events for the 4 types of Graphic Elements
            //
            switch (_sketchType)
            {
                case SketchGeometryType.Point:
                case SketchGeometryType.Multipoint:
                    if (active)
                        ArcGISDefaultPointSymbolChangedEvents.Subscribe(OnDefaultStyleChanged);
                    else
                        ArcGISDefaultPointSymbolChangedEvents.Unsubscribe(OnDefaultStyleChanged);
                    break;

                case SketchGeometryType.Line:
                case SketchGeometryType.CubicBezier:
                case SketchGeometryType.Freehand:
                case SketchGeometryType.Arc:
                    if (active)
                        ArcGISDefaultLineSymbolChangedEvents.Subscribe(OnDefaultStyleChanged);
                    else
                        ArcGISDefaultLineSymbolChangedEvents.Unsubscribe(OnDefaultStyleChanged);
                    break;

                case SketchGeometryType.Rectangle:
                case SketchGeometryType.RectangleNoSnapping:
                case SketchGeometryType.RoundedRectangle:
                case SketchGeometryType.Circle:
                case SketchGeometryType.Polygon:
                case SketchGeometryType.PolygonNoSnapping:
                case SketchGeometryType.Lasso:
                case SketchGeometryType.Triangle:
                case SketchGeometryType.Ellipse:
                case SketchGeometryType.HalfCircle:
                    if (active)
                        ArcGISDefaultPolygonSymbolChangedEvents.Subscribe(OnDefaultStyleChanged);
                    else
                        ArcGISDefaultPolygonSymbolChangedEvents.Unsubscribe(OnDefaultStyleChanged);
                    break;
            }
        }
        /// <summary>
        /// The refresh is started without awaiting it, so the handler returns before the new
        /// feedback is in place.
        /// </summary>
        protected void OnDefaultStyleChanged(DefaultStyleChangedEventArgs args)
        {
            RefreshFeedback();
        }

        // Updates the feedback
        //
        private async Task RefreshFeedback()
        {
            // Does nothing without an active element view.
            View view = LayoutsModule.ActiveElementView;
            if (view != null)
            {
                // Runs on the queued CIM thread because GetSketchSymRef requires it; the symbol is
                // passed to the feedback as XML together with the current cursor.
                await QueuedTask.Run(() =>
                {
                    _sketchSymbol = GetSketchSymRef();
                    view.Feedback = null;
                    view.Feedback = new NewElementFeedback(view, _sketchType, _sketchSymbol.ToXml(), (e) => 
                    {
                    }) { Cursor = _cursor };
                });
                // The subclass hook runs only after the queued work has finished and only when a
                // view existed.
                SketchTypeChanged();
            }
        }

        // Explicitly overriding the Cursor so updates can be hooked into automatically
        //
        protected override void UpdateCursor()
        {
            // Copies the base cursor into _cursor so the next feedback built by RefreshFeedback
            // uses it.
            _cursor = base.Cursor as Cursor;
        }

        public SketchGeometryType SketchType
        {
            get
            {
                return _sketchType;
            }
            set
            {
                // SetProperty returns true only when the value actually changed; the existing
                // sketch is cleared and feedback rebuilt only while the tool is active.
                if (SetProperty(ref _sketchType, value))
                {
                    if (IsActive)
                    {
                        ClearSketch();
                        RefreshFeedback();
                    }
                }
            }
        }
        /// <summary>
        /// Called by RefreshFeedback after every feedback rebuild, not only when SketchType
        /// changes.
        /// </summary>
        public virtual void SketchTypeChanged()
        {
            // Nothing to do here. Subclasses can override this.
        }
        protected internal void ClearSketch()
        {
            // No-op when there is no active element view.
            LayoutsModule.ActiveElementView?.ClearEditSketch();
        }
        
        // This exists so we can initiate this tool from our Function tools
        //
        internal Task TestInit()
        {
            // Runs the full activation path, including ShowDialog and the early return when the
            // state is already active.
            return OnActivateAsync(true);
        }

        /// <summary>
        /// Set on every successful activation, regardless of category.
        /// </summary>
        internal static string LastInsertTool { get; set; }

        protected override async Task OnActivateAsync(bool active)
        {
            // Repeated calls with the same state return immediately, so subscriptions are never
            // doubled.
            if (active == _activated)
                return;
            
            _activated = active;
            // When ShowDialog declines, the tool switches to rectangle selection and returns
            // before Connect, so nothing is subscribed; _activated is already true, so the later
            // deactivation still runs and its null-safe unsubscribe copes with the missing
            // handler.
            if (active && !ShowDialog())
            {
                // The tool change is passed to a UI-thread scheduling helper at Normal dispatcher
                // priority instead of being assigned here.
                ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
                {
                    FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
                }, System.Windows.Threading.DispatcherPriority.Normal, true);
                return;
            }
            View view = LayoutsModule.ActiveElementView;
            // Connect runs before SetIsActive, so subscriptions exist by the time IsActive reports
            // true.
            Connect(active);
            SetIsActive(active);
            if (active)
            {
                SyncLastTool();
                if (view != null)
                {
                    // Feedback is awaited before the input mode is set, so the view gets its new
                    // feedback before it accepts clicks, zooming, panning and snapping.
                    await RefreshFeedback();
                    view.UserInputMode = UserInputMode.AllowZooming | UserInputMode.AllowPanning | UserInputMode.AllowSnapping | UserInputMode.ClickSelect;
                }
                LastInsertTool = ID;
                await OnActivateImpl(active);
            }
            else
            {
                if (view != null)
                {
                    // Restores the view's input mode and removes feedback before the subclass
                    // deactivation hook runs.
                    view.ResetUserInputMode();
                    view.Feedback = null;
                }
                await OnDeactivateImpl(active);
            }

            // The base activation runs last in both directions.
            await base.OnActivateAsync(active);
        }
        /// <summary>
        /// Lets subclasses tell whether a cancel is being handled inside SketchCleared.
        /// </summary>
        protected bool HandlingClear
        {
            get
            {
                return _handlingClear;
            }
        }

        // Callback if the user escapes or cancels (a cancel can happen when the esc is pressed - there's no escape event that is sent)
        //
        private async Task OnSketchCancelled(View.ViewSketchCancelledEventArgs e)
        {
            // The flag is read before awaiting the hook, so a cancel raised during SketchCleared
            // does not start a second clear; the cancel hook itself runs only while the tool is
            // active.
            bool wasHandlingClear = _handlingClear;
            if (IsActive)
            {
                await OnSketchCancelled();
            }
            if (!wasHandlingClear)
            {
                await SketchCleared();
            }
        }

        // This generates a sketch cleared that can happen in the case of an element escape where OnSketchCancelled will be called where
        // we don't want to forcefully switch back to the select tool
        //
        internal async Task SketchCleared(bool autoActivateSelect = true, bool isEsc = false)
        {
            // Re-entrant calls return at once, so OnSketchCleared never runs nested within itself.
            if (_handlingClear)
                return;

            _handlingClear = true;
            await OnSketchCleared();
            // The flag is reset only after OnSketchCleared has completed.
            _handlingClear = false;
        }
        protected virtual Task OnSketchCancelled()
        {
            return Task.CompletedTask;
        }
        protected virtual Task OnSketchCleared()
        {
            return Task.CompletedTask;
        }

        // Only for pass-by modification, via mouse, keyboard, or snap drag
        //
        private async Task<bool> OnSketchModified(View.ViewSketchUpdatedEventArgs e)
        {
            // Events from a view other than the active element view, and operations that IsModify
            // rejects, return false without calling the hook.
            View view = LayoutsModule.ActiveElementView;
            if (e.View != view)
                return false;
            if (!IsModify(e.SketchOperationType))
                return false;

            // Returning true tells the sketch handler the update was consumed.
            await SketchModified(e);
            return true;
        }

        // Only for pass-by modification, via mouse, keyboard, or snap drag
        //
        protected virtual Task SketchModified(View.ViewSketchUpdatedEventArgs e)
        {
            return Task.CompletedTask;
        }
        internal static bool IsModify(SketchOperationType type)
        {
            // Compares the raw integer value of the operation type: only the codes in the first
            // group return true, and every other value, whether listed below or not listed at all,
            // such as 33, falls through to false.
            switch ((int)type)
            {
                // Mirror H, V, N
                case 8:
                case 9:
                case 10:

                // Align
                case 11:
                case 12:
                case 13:

                // Rotate
                case 14:
                case 15:
                case 16:
                case 17:

                // Scale
                case 18:
                case 19:
                case 23:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                // Flip
                case 31:

                // Shear
                case 38:
                case 39:

                    // All codes from the mirror group down through shear fall through to this
                    // single return.
                    return true;
                // Create, FinishCreate
                case 0:
                case 1:

                // Explode
                case 2:

                // Omit
                case 3:

                // Place
                case 4:
                case 5:
                case 6:
                case 7:

                // Group
                case 20:

                // Ungroup
                case 21:

                // Disassemble
                case 22:

                // Join
                case 24:

                // Merge Circular Arc
                case 32:

                // Union
                case 34:
                // Intersect
                case 35:
                default:
                    // The cases listed above this default make the non-modify operations explicit;
                    // they behave the same as any unlisted value.
                    return false;
            }
        }

        // When switching between tools, Sketch Finished seems to be called with null results.  Hitting escape / double-click
        // on different sketch based element applications also triggers some inconsistent behavior.  For these reasons and the
        // design decision about how app acts if you hit escape or double-clock, this really needs to be abstract, only allowing
        // the descendant classes to add elements when the sketch finished is triggered.
        //
        protected virtual async Task<bool> OnSketchFinished(View.ViewSketchCompleteEventArgs e)
        {
            // A mismatched geometry type returns false without creating anything; for example, a
            // Line tool ignores a completed Rectangle sketch.
            string geomStr = e.GeometryString;
            if (_sketchType != e.GeometryType)
                return false;

            return await FinishSketch(geomStr, e.Attributes);
        }
        /// <summary>
        /// Returns false only when no usable container exists; once one is found it returns true
        /// even if creation failed, so true means the sketch was consumed.
        /// </summary>
        internal virtual async Task<bool> FinishSketch(string geomStr, INativePropertySet attributes = null)
        {
            View view = LayoutsModule.ActiveElementView;
            if (view == null || view.ElementContainer == null)
                return false;
            
            IElementContainer container = view.ElementContainer;
            ArcGIS.Desktop.Mapping.Map map = container as ArcGIS.Desktop.Mapping.Map;
            if (map != null)
            {
                // Create the graphics layer as it's most likely not created by CreateAndAddTarget.
                //
                ((IInternalMap)map).InitTargetGraphicsLayer();
                container = map.TargetGraphicsLayer;
            }
            // Covers a map whose target graphics layer is still null after initialisation.
            if (container == null)
                return false;

            // The module's own ElementAdded notification is deferred during creation; this method
            // publishes the event itself after the flag is reset.
            LayoutsModule.Current.DeferElementAddedEvent = true;
            Element el = null;
            string graphicLimitReachedMessage = null;
            el = await QueuedTask.Run(() =>
            {
                // Specifying the properties wins over the passed in external properties
                var attrTemp = this.CustomProperty ?? attributes;
                // The progressor is disposed when the queued lambda returns, whether creation
                // succeeded or not.
                using var pd = new ProgressorSource(string.Format(Properties.Resources.CreatingElement, ElementName), true);
                try
                {
                    return ElementFactoryInternal.CreateElement(container, _elementType, ElementName, geomStr, attrTemp, pd.Progressor);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    //We need to process the message shown because of the system limit
                    graphicLimitReachedMessage = invalidOperationException.Message;
                }
                return null;
            });
            LayoutsModule.Current.DeferElementAddedEvent = false;
            // With the LastToolActive setting off, each insert hands control back to rectangle
            // selection; with it on, the insert tool stays current.
            if (!Properties.Settings.Default.LastToolActive)
                FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
            if (el != null)
            {
                // OnInserted runs before ElementAdded is published, so subclasses can adjust the
                // element first.
                OnInserted(view, el);
                ElementEvent.Publish(new ElementEventArgs(ElementEventHint.ElementAdded, container, new Element[] { el }));
            }
            // Show Create Failure if we're not inside a graphics layer
            else if (!(view.ElementContainer is GraphicsLayer))
            {
                DialogManager.ShowMessageBox(
                    string.IsNullOrEmpty(graphicLimitReachedMessage) ? Properties.Resources.CreateFailure : graphicLimitReachedMessage,
                    Properties.Resources.GraphicElements,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }

            return true;
        }
        /// <summary>
        /// Null by default, so the sketch's attributes are used unchanged.
        /// </summary>
        internal virtual object CustomProperty
        {
            get
            {
                // override
                return null;
            }
        }
        /// <summary>
        /// Returning false from an override cancels activation and switches to rectangle selection.
        /// </summary>
        internal virtual bool ShowDialog()
        {
            return true;
        }

        /// <summary>
        /// Hook for subclasses; the base implementation does nothing.
        /// </summary>
        internal virtual void OnCreated(LayoutViewInternal layoutView, CIMElement cimElement, INativePropertySet attributes)
        {
        }
        /// <summary>
        /// Called by FinishSketch after a successful creation; the base implementation does
        /// nothing.
        /// </summary>
        internal virtual void OnInserted(View view, Element element)
        {
        }
        /// <summary>
        /// Called on every active layout view change, with null when no layout view is active.
        /// </summary>
        internal virtual void OnActiveLayoutChanged(LayoutViewInternal layoutView)
        {
        }
    }

    /// <summary>
    /// Places a point element from a rectangle sketch, so OnSketchFinished reacts only to completed
    /// rectangle sketches; the name argument is null, so ElementName uses the type string.
    /// </summary>
    internal class NewPointTool : NewElementToolBase
    {
        public NewPointTool()
            : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.Point, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", null)
        { }
    }

    /// <summary>
    /// Line sketch producing a line element, using the line insertion cursor.
    /// </summary>
    internal class NewLineTool : NewElementToolBase
    {
        public NewLineTool()
            : base(SketchGeometryType.Line, ServiceContracts.LayoutElementType.Line, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }
    }

    /// <summary>
    /// Line sketch producing a one-sided linear arrow; it shares the LINE default symbol and
    /// LastLineTool slot with the plain line tool.
    /// </summary>
    internal class NewOneSidedLinearArrowTool : NewElementToolBase
    {
        public NewOneSidedLinearArrowTool()
            : base(SketchGeometryType.Line, ServiceContracts.LayoutElementType.OneSidedLinearArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }
    }

    /// <summary>
    /// Line sketch producing a two-sided linear arrow, otherwise set up the same as the one-sided
    /// variant.
    /// </summary>
    internal class NewTwoSidedLinearArrowTool : NewElementToolBase
    {
        public NewTwoSidedLinearArrowTool()
            : base(SketchGeometryType.Line, ServiceContracts.LayoutElementType.TwoSidedLinearArrow, "/ArcGIS.Desktop.Resources;component/Cursors/InsertLine.cur")
        { }
    }
}
