/*
 * Connects CAD georeferencing actions to the desktop UI. GeoRefSync turns service callbacks, a
 * failed world-file update and location validation warnings, into a toast plus an entry in the
 * notification list. MoveFromToTool lets the user sketch a line with two left clicks on the active
 * map view. When the tool is deactivated, it reads the first two sketch vertices and passes them
 * to GeoRefService.MoveFromTo on the queued worker thread. MoveTool asks the service to draw
 * sketch graphics for the selected layer and finishes the sketch after the first geometry edit. It
 * then passes the "{FEATURE_TRANSFORM}" attribute of the completed sketch to GeoRefService.Move.
 * Both tools capture the active map view and the most recently selected layer on activation, and
 * switch back to the explore tool when done or on Escape.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using Interop = ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Cad.Common;
using ArcGIS.Desktop.Internal.Cad.LocalResource;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using MapPoint = ArcGIS.Core.Geometry.MapPoint;

namespace ArcGIS.Desktop.Internal.Cad.Georeference
{
    /// <summary>
    /// Holds no state; each method that reports something posts both a transient toast through
    /// FrameworkApplication and a persistent item through NotificationManager.
    /// </summary>
    class GeoRefSync : IGeoRefSync
    {
        public void FailedToUpdateWorldFile()
        {
            var etm = new ErrorToastMessage
            {
                Title = Resources.Failed,
                Message = GeoreferenceRes.WorldFileUpdateFailed_ToastMessage
            };
            FrameworkApplication.AddNotification(etm);

            // The ID is a fresh GUID string, so repeated failures each add their own entry instead
            // of sharing one ID.
            var notification = new NotificationItem(
                Guid.NewGuid().ToString(),
                true,
                GeoreferenceRes.GeoReferenceError,
                null,
                NotificationType.Error,
                null,
                null,
                null,
                GeoreferenceRes.WorldFileUpdateFailed_AdditionalInformation);

            NotificationManager.AddNotification(notification);
        }

        /// <summary>
        /// Each handled warning gives a toast whose message is formatted with the item name, and a
        /// notification item whose ID is the item name followed by a new GUID. For example,
        /// itemName "site.dwg" yields "site.dwg" followed by the 36-character GUID text, so the
        /// same item can be reported more than once.
        /// </summary>
        public void NotifyLocationWarning(esriGeoreferenceValidationWarning warning, string itemName)
        {
            switch (warning)
            {
                case esriGeoreferenceValidationWarning.esriGeoreferenceUnknownSpatialReferenceWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.UnknownSpatialReferenceWarning_ToastTitle,
                        Message = string.Format(GeoreferenceRes.UnknownSpatialReferenceWarning_ToastMessage, itemName)
                    });
                    // The toast title resource is reused as the notification title, and the
                    // additional-information text is also formatted with the item name.
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.UnknownSpatialReferenceWarning_ToastTitle, null, NotificationType.Warning, null, null,
                        null,
                        string.Format(GeoreferenceRes.UnknownSpatialReferenceWarning_AdditionalInformation, itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceDefaultSpatialReferenceWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.DefaultSpatialReferenceWarning_ToastTitle,
                        Message = string.Format(GeoreferenceRes.DefaultSpatialReferenceWarning_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.DefaultSpatialReferenceWarning_ToastTitle, null, NotificationType.Warning, null, null,
                        null,
                        string.Format(GeoreferenceRes.DefaultSpatialReferenceWarning_AdditionalInformation, itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceUnableToDetermineSpatialReferenceAreaofUseWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.UnableToDetermineSpatialReferenceAreaofUseWarning_ToastTitle,
                        Message = string.Format(
                            GeoreferenceRes.UnableToDetermineSpatialReferenceAreaofUseWarning_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.UnableToDetermineSpatialReferenceAreaofUseWarning_ToastTitle, null,
                        NotificationType.Warning, null, null, null,
                        string.Format(GeoreferenceRes.UnableToDetermineSpatialReferenceAreaofUseWarning_AdditionalInformation,
                            itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceMissingProjectedCoordinateSystemWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.MissingProjectedCoordinateSystemWarning_ToastTile,
                        Message = string.Format(
                            GeoreferenceRes.MissingProjectedCoordinateSystemWarning_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.MissingProjectedCoordinateSystemWarning_ToastTile, null,
                        NotificationType.Warning, null, null, null,
                        string.Format(GeoreferenceRes.MissingProjectedCoordinateSystemWarning_AdditionalInformation,
                            itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceModelExtentSpatialReferenceMismatchWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.ModelExtentSpatialReferenceMismatch_ToastTitle,
                        Message = string.Format(
                            GeoreferenceRes.ModelExtentSpatialReferenceMismatch_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.ModelExtentSpatialReferenceMismatch_ToastTitle, null, NotificationType.Warning, null, null,
                        null,
                        string.Format(GeoreferenceRes.ModelExtentSpatialReferenceMismatch_AdditionalInformation, itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceModelExtentAddressMismatchWarning:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.AddressModelExtentMismatch_ToastTitle,
                        Message = string.Format(
                            GeoreferenceRes.AddressModelExtentMismatch_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.AddressModelExtentMismatch_ToastTitle, null, NotificationType.Warning, null, null,
                        null,
                        string.Format(GeoreferenceRes.AddressModelExtentMismatch_AdditionalInformation, itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceMissingExpectedLocationAddress:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.MissingExpectedLocationAddress_ToastTitle,
                        Message = string.Format(
                            GeoreferenceRes.MissingExpectedLocationAddress_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.MissingExpectedLocationAddress_ToastTitle, null, NotificationType.Warning, null, null,
                        null,
                        string.Format(GeoreferenceRes.MissingExpectedLocationAddress_AdditionalInformation, itemName)));
                    break;
                case esriGeoreferenceValidationWarning.esriGeoreferenceMissingExpectedLocationPoint:
                    FrameworkApplication.AddNotification(new WarningToastMessage
                    {
                        Title = GeoreferenceRes.MissingExpectedLocationPoint_ToastTitle,
                        Message = string.Format(
                            GeoreferenceRes.MissingExpectedLocationPoint_ToastMessage, itemName)
                    });
                    NotificationManager.AddNotification(new NotificationItem(itemName + Guid.NewGuid(), true,
                        GeoreferenceRes.MissingExpectedLocationPoint_ToastTitle, null, NotificationType.Warning, null, null,
                        null, string.Format(GeoreferenceRes.MissingExpectedLocationPoint_AdditionalInformation, itemName)));
                    break;
                // Empty model extent, linear unit mismatch and any value not listed above all
                // reach the default branch and produce no message.
                case esriGeoreferenceValidationWarning.esriGeoreferenceEmptyModelExtentWarning:
                case esriGeoreferenceValidationWarning.esriGeoreferenceLinearUnitMismatchWarning:
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A two-click "from/to" tool: the sketch collects the points, and the move request is sent
    /// only when the tool is deactivated, which the second click or Escape triggers.
    /// </summary>
    class MoveFromToTool : ViewerPaneToolBase
    {
        /// <summary>
        /// Both fields are refreshed from the mapping module at every activation and deactivation
        /// call, not only when the tool becomes active.
        /// </summary>
        protected Layer _layer;
        protected MapViewInternal _view;
        /// <summary>
        /// Static, so every instance of this tool shares one invoker for switching back to the
        /// explore tool.
        /// </summary>
        private static readonly DelayedInvoker _debouncer = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(25);
        /// <summary>
        /// While C is held, left clicks are not counted toward the two clicks that end the tool.
        /// </summary>
        private bool _isCKeyPressed;
        /// <summary>
        /// Stores the view's snapping state from before activation so deactivation can restore it;
        /// if deactivation runs without a prior activation, true is restored.
        /// </summary>
        private bool _oldSnapping = true;

        /// <summary>
        /// -1 means no sketch was started; deactivation reads and clears the sketch only when this
        /// holds a real ID.
        /// </summary>
        private int _sketchId = -1;
        /// <summary>
        /// Stays -1 until the first activation, then resets to 0 each time the tool activates.
        /// </summary>
        private int _clickCount = -1;

        public MoveFromToTool()
        {
            try
            {
                // Any failure to load or parse the cursor resource falls back to the arrow cursor,
                // so construction does not throw.
                _cursor = new Cursor(System.Windows.Application.GetResourceStream(new Uri("/ArcGIS.Desktop.Resources;component/Images/Crosshair.cur", UriKind.Relative)).Stream);
            }
            catch
            {
                _cursor = Cursors.Arrow;
            }
        }

        protected override async Task OnActivateAsync(bool active)
        {
            await base.OnActivateAsync(active);

            _view = Statics.InternalMappingModule.ActiveMapView;
            _layer = Statics.InternalMappingModule.ActiveTOC.MostRecentlySelectedLayer;
            // Runs before both branches, so with no active map view or no selected layer, neither
            // the setup nor the restore-and-move step happens.
            if (_view == null || _layer == null)
                return;

            if (active)
            {
                // The previous snapping state is saved before the global Snapping setting
                // overrides the view's.
                _oldSnapping = _view.SnapEnabled;
                _view.SnapEnabled = Snapping.IsEnabled;

                _view.Feedback = new MoveFromToToolFeedback { Cursor = _cursor };
                var symbol = SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.BlueRGB, 3);
                // The Begin call is paired with EndEditSketchProperty during deactivation, which
                // runs only when a sketch ID was recorded.
                _view.BeginEditSketchProperty(SketchProperty.Snapping);
                _view.SetEditSketchProperty(SketchProperty.Snapping, true, true);
                // Starts a line sketch drawn with a 3-point blue line symbol passed as XML; each
                // click adds a vertex.
                _view.StartGraphicsEditSketch(SketchGeometryType.Line, symbol.MakeSymbolReference().ToXml());

                _sketchId = _view.GetEditSketchId();
                _clickCount = 0;
            }
            else
            {
                _view.Feedback = null;
                _view.UserInputMode = UserInputMode.None;
                _view.SnapEnabled = _oldSnapping;

                // Deactivation tears down the feedback, input mode and snapping first, then
                // processes the sketch if one exists.
                if (_sketchId > -1)
                {
                    // The geometry is read before the sketch is invalidated and cleared.
                    var geometry = ArcGIS.Core.Geometry.PolylineBuilder.FromXML(_view.GetEditSketchGeometryXML());
                    _view.InvalidateEditSketch(_sketchId);
                    _view.ClearEditSketch();
                    // Resetting the ID means a repeated deactivation will not process the same
                    // sketch twice.
                    _sketchId = -1;
                    _view.EndEditSketchProperty(SketchProperty.Snapping);

                    // With fewer than two vertices, for example Escape after one click, no move is
                    // requested; any vertices after the second are ignored.
                    if (geometry.PointCount >= 2)
                    {
                        var fromPoint = geometry.Points[0];
                        var toPoint = geometry.Points[1];
                        // The points are wrapped as core objects and their handles are passed to
                        // the service on the worker thread; the using blocks dispose both objects
                        // after the call returns or throws.
                        await QueuedTask.Run(() =>
                        {
                            using (var fromCoreObject = Interop.CreateCoreObjectsBaseFromGeometry(fromPoint))
                            using (var toCoreObject = Interop.CreateCoreObjectsBaseFromGeometry(toPoint))
                            {
                                try
                                {
                                    CadModule.Current.GeoRefService.MoveFromTo(Project.Current.GetID(), _layer.URI, _view.MapURI, Interop.GetHandle(fromCoreObject), Interop.GetHandle(toCoreObject));
                                }
                                catch (Exception ex)
                                {
                                    // Errors from the service are only traced, so the tool still
                                    // finishes deactivating.
                                    CadLog.Trace(ex);
                                }
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Counts left clicks. The second counted click switches to the explore tool, which
        /// deactivates this tool and sends the move. For example, click 1 sets the count to 1;
        /// click 2 sets it to 2 and triggers the switch.
        /// </summary>
        protected override async void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (_view == null || e.ChangedButton != MouseButton.Left || _isCKeyPressed)
                return;

            _clickCount++;
            if (_clickCount >= 2)
            {
                // Goes through the shared debouncer rather than calling SetCurrentToolAsync
                // directly.
                await _debouncer.Invoke(() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
            }
        }

        /// <summary>
        /// Escape leaves the tool the same way the second click does, so whatever the sketch holds
        /// is processed only if it has at least two vertices.
        /// </summary>
        protected override async void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Escape)
            {
                await _debouncer.Invoke(() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
            }
            else if (e.Key == Key.C)
            {
                _isCKeyPressed = true;
            }
        }

        /// <summary>
        /// Releasing C lets left clicks count again.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Key == Key.C)
            {
                _isCKeyPressed = false;
            }
        }
    }

    /// <summary>
    /// Provides only the cursor to the view; its activation and input callbacks intentionally do
    /// nothing.
    /// </summary>
    internal class MoveFromToToolFeedback : IViewerFeedback
    {
        public Cursor Cursor { get; set; }

        public void Activate() { }

        public void Deactivate() { }

        public void OnKeyDown(char key, IntPtr lParam)
        {
        }

        public void OnMouseDown(ViewerMouseButtonEventArgs e)
        {
        }
    }

    /// <summary>
    /// Lets the user move the selected layer's graphics with a sketch. The first geometry edit
    /// finishes the sketch, and the completed sketch's transform attribute is sent to the
    /// georeference service.
    /// </summary>
    class MoveTool : ViewerPaneToolBase
    {
        protected Layer _layer;
        protected View _view;
        private static readonly ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker _debouncer = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(25);

        /// <summary>
        /// A null token means that event is not subscribed; the null checks on activation keep
        /// reactivation from adding a second subscription.
        /// </summary>
        private SubscriptionToken _sketchUpdatedToken;
        private SubscriptionToken _sketchFinishedToken;

        public MoveTool()
        {
        }

        protected override async Task OnActivateAsync(bool active)
        {
            _view = Statics.InternalMappingModule.ActiveMapView;
            _layer = Statics.InternalMappingModule.ActiveTOC.MostRecentlySelectedLayer;
            if (_view == null || _layer == null)
                return;

            if (active)
            {
                var counter = 0;
                // Polls up to 15 times at 200 ms, about 3 seconds in all. If the view is still not
                // ready, activation returns without graphics or subscriptions.
                while (!_view.IsReady && counter < 15)
                {
                    counter++;
                    await Task.Delay(200);
                }
                if (!_view.IsReady)
                    return;

                try
                {
                    // Any exception while generating the graphics switches back to the explore
                    // tool and skips subscribing.
                    await QueuedTask.Run(() =>
                    {
                        CadModule.Current.GeoRefService.GenerateSketchGraphics(Project.Current.GetID(), _view.ViewerID,
                            ((MapMember) _layer).URI);
                    });
                }
                catch
                {
                    await _debouncer.Invoke(() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
                    return;
                }

                // Subscriptions are added only after the graphics exist, so the handlers never see
                // a sketch from a failed setup.
                if (_sketchUpdatedToken == null)
                    _sketchUpdatedToken = MapSketchUpdated.Subscribe(OnSketchUpdated, false);
                if (_sketchFinishedToken == null)
                    _sketchFinishedToken = MapSketchComplete.Subscribe(OnSketchFinished, false);
            }
            else
            {
                // Deactivation removes the graphics; if no geometry edit has happened yet, the event
                // subscriptions are dropped too, otherwise each handler unsubscribes itself after
                // its first effective use.
                CadModule.Current.GeoRefService.RemoveSketchGraphics(_view.ViewerID);
                if (_sketchUpdatedToken != null)
                {
                    MapSketchUpdated.Unsubscribe(_sketchUpdatedToken);
                    _sketchUpdatedToken = null;
                    if (_sketchFinishedToken != null)
                    {
                        MapSketchComplete.Unsubscribe(_sketchFinishedToken);
                        _sketchFinishedToken = null;
                    }
                }
            }
        }

        /// <summary>
        /// Only Escape is handled. Switching tools causes deactivation, which removes the sketch
        /// graphics.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs eventArgs)
        {
            if (eventArgs.Key == Key.Escape)
            {
                ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker di =
                    new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(25);

                di.InvokeTask(() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
            }
        }

        /// <summary>
        /// The sketch is invalidated first, so it happens even when the checks below return early.
        /// </summary>
        protected async void OnSketchFinished(MapSketchFinishedEventArgs eventArgs)
        {
            eventArgs.MapView.InvalidateEditSketch(eventArgs.SketchId);
            if (_view == null || _layer == null || eventArgs.Attributes == null)
                return;

            // Unsubscribing here means only the first completed sketch with attributes is
            // processed.
            if (_sketchFinishedToken != null)
            {
                MapSketchComplete.Unsubscribe(_sketchFinishedToken);
                _sketchFinishedToken = null;
            }

            var layerURI = ((MapMember) _layer).URI;
            // The map URI comes from the currently active map view, not from the stored _view.
            var mapURI = Statics.InternalMappingModule.ActiveMapView.MapURI;
            if (string.IsNullOrEmpty(layerURI) || string.IsNullOrEmpty(mapURI))
                return;

            // Only attributes keyed "{FEATURE_TRANSFORM}" are used; each value is cast to string
            // and sent to Move together with the project, viewer, layer and map. Matching
            // attributes are processed one after another.
            foreach (var attribute in eventArgs.Attributes)
                if (attribute.Key == "{FEATURE_TRANSFORM}")
                    try
                    {
                        var projectID = Project.Current.GetID();
                        var viewerId = Statics.InternalMappingModule.ActiveMapView.ViewerID;
                        await QueuedTask.Run(() =>
                            CadModule.Current.GeoRefService.Move(projectID, viewerId, layerURI, mapURI,
                                (string) attribute.Value));
                    }
                    catch (Exception exception)
                    {
                        // Only the exception message is traced, and the loop continues with any
                        // remaining attributes.
                        CadLog.Trace(exception.Message);
                    }
        }

        private async void OnSketchUpdated(MapSketchUpdatedEventArgs eventArgs)
        {
            // Attribute-only updates are ignored and keep the subscription, so a later geometry
            // edit can still end the tool.
            if (eventArgs.SketchOperationType == SketchOperationType.UpdateAttribute)
                return;
            // Cancel switches tools without unsubscribing here; deactivation then drops both
            // subscriptions, because the update token is still set.
            if (eventArgs.SketchOperationType == SketchOperationType.Cancel)
            {
                await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
                return;
            }

            // Only these four operation types count as a geometry edit; any other type is ignored.
            if (eventArgs.SketchOperationType != SketchOperationType.Create &&
                eventArgs.SketchOperationType != SketchOperationType.Move &&
                eventArgs.SketchOperationType != SketchOperationType.Reshape &&
                eventArgs.SketchOperationType != SketchOperationType.ChangeGeometry)
                return;

            // Unsubscribes on the first geometry edit, so later updates do not finish the sketch
            // or switch tools again.
            if (_sketchUpdatedToken != null)
            {
                MapSketchUpdated.Unsubscribe(_sketchUpdatedToken);
                _sketchUpdatedToken = null;
            }

            try
            {
                // Finishing ends the edit. The move itself is applied in OnSketchFinished when the
                // completed sketch arrives.
                eventArgs.MapView.FinishEditSketch();
                await _debouncer.Invoke(() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool"));
            }
            catch (Exception)
            {
            }
        }
    }
}
