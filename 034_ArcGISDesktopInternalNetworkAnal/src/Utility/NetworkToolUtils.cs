/*
 * Helpers for network analysis map tools. AdjustGeometry turns a clicked geometry into a search
 * polygon. It projects the geometry into a 2D view's spatial reference, converts a pixel tolerance
 * into world units, and grows the geometry's extent by that tolerance twice. The nested sketch
 * tool base wires a tool to its target view when activated: input mode, feedback, event
 * subscriptions and the current network data source connection. On deactivation it unwinds these,
 * and it hands sketch, tool and connection events to abstract async handlers. The nested viewer
 * feedback runs a rectangle sketch in map coordinates, or a point sketch in screen coordinates for
 * non-2D views, and restarts it on Escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	public static class NetworkToolUtils
	{
        #region Internal Methods
	    /// <summary>
	    /// Must run on the thread Interop checks first. It returns null for null input. It returns
	    /// the input unchanged when there is no view or the geometry is in screen coordinates.
	    /// Otherwise it returns a new polygon, never the original shape.
	    /// </summary>
	    public static Geometry AdjustGeometry(Geometry geometry, MapViewInternal mapViewInternal)
	    {
	        Interop.ThrowOnWrongThread();

            if (geometry == null)
	            return null;

	        if (mapViewInternal == null)
	            return geometry;

			// mapViewInternal is non-null here, so the result is a plain bool; only false
			// continues, and a true result hands back the geometry untouched.
			if (mapViewInternal?.IsScreenCoordinateSystem(geometry?.SpatialReference) != false)
	            return geometry;

	        var newGeometry = geometry;
	        // Projection happens only for 2D views when the geometry has a spatial reference that
	        // differs from the view's; otherwise the extent below stays in the geometry's own
	        // units.
	        if (mapViewInternal.Is2D && geometry.SpatialReference != null)
	        {
	            SpatialReference viewSR = mapViewInternal.SpatialReference;
	            if (viewSR != null && !viewSR.IsEqual(geometry.SpatialReference))
	                newGeometry = GeometryEngine.Instance.Project(geometry, viewSR);
	        }

	        Envelope extent = newGeometry.Extent;
	        // Half the configured click tolerance is used when click tolerance is enabled,
	        // otherwise half the default, and the next statement raises this to at least 12.
	        // Example: a 10-pixel setting gives 5, which becomes 12.
	        double pixelTolerance = NetworkAnalysisTransportationModule.MappingInternal.SelectionSettings.EnableClickTolerance
	            ? NetworkAnalysisTransportationModule.MappingInternal.SelectionSettings.InteractivePixelTolerance * 0.5
	            : SelectionSettings.DefaultInteractivePixelTolerance * 0.5;

            // TFS Bug 633347: NetworkAnalystTool`2::ClosePopupAndRedrawNextLocation fails in the middle of editing
            // Reduces the chance of this bug by enlarging the tolerance in world units for the hittest
            // Enlarge scale for 2D case because the user can zoom in too far for 2D so that hit tolerance get down to zero.
            pixelTolerance = Math.Max(pixelTolerance, 12);		    
	        // This starts at 1 before conversion. Only a converted size of exactly 0 leaves
	        // pixelTolerance in pixels; any other value replaces it with world units.
	        double worldUnitTolerance = 1;
	        mapViewInternal.ClientToWorldSize(pixelTolerance, ref worldUnitTolerance);
	        if (worldUnitTolerance != 0.0)
            {
	            pixelTolerance = worldUnitTolerance;
            }

            // Expanding twice by the same distance grows each side by two tolerances: with a
            // tolerance of 3, a 10 by 10 extent becomes 22 by 22, and a point becomes a 12 by 12
            // square.
            Envelope buffEnvelope = extent.Expand(pixelTolerance, pixelTolerance, false);
            // Bug172989. Measure out by 1 buffer distance above and below 
		    // the zoom peek to make sure that the displayed polygon
		    // has its edge at least 1 unit away from the picker tolerance.
			buffEnvelope = buffEnvelope.Expand(pixelTolerance, pixelTolerance, false);

            // The return value is always a polygon made from the buffered envelope, so point or
            // line input comes back as an area to hit-test against.
            newGeometry = PolygonBuilder.CreatePolygon(buffEnvelope);

	        return newGeometry;
	    }
        #endregion Internal Methods

        #region NetworkDataSourceSketchToolBase
        /// <summary>
        /// Base for sketch tools on a map view. Subclasses supply the feedback object and the
        /// handlers for sketch-finished, tool-changed and connection-changed events. The base keeps
        /// the current network data source connection and raises a property change only when the
        /// connection data actually differs.
        /// </summary>
        internal abstract class NetworkDataSourceSketchToolBase : ViewerPaneToolBase
        {

            NDDataSourceConnectionModel _ndDataSourceConnection = null;

            protected static View ActiveMapView => NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
            /// <summary>
            /// Subclasses can override this to target another view; activation and deactivation do
            /// nothing when it returns null.
            /// </summary>
            protected virtual View GetTargetView() => ActiveMapView;

            // Indicates here the tool wants to get notifications
            private ArcGIS.Core.Events.SubscriptionToken _mapSketchFinishedToken;
            private ArcGIS.Core.Events.SubscriptionToken _toolChangedToken;
            private ArcGIS.Core.Events.SubscriptionToken _networkConnectionDataChangedToken;

            public NetworkDataSourceSketchToolBase()
            {
            }

            protected override async Task OnActivateAsync(bool isActive)
            {
                await base.OnActivateAsync(isActive);

                View view = GetTargetView();
		        if (view == null)
		            return;

                // The cursor is created once and kept for later activations.
                if (_cursor == null)
                    _cursor = ImageResourceUtility.CreateCursorFromGroup(_cursorFile, 32, Cursors.Arrow);

                if (isActive)
                {
					// Polls up to 15 times at 200 ms, about 3 seconds in all, for the view to
					// become ready; activation is abandoned if it still isn't ready.
					int counter = 0;
		            while (!view.IsReady && counter < 15)
					{
                        ++counter;
			            await Task.Delay(200);
					}

			        if (!view.IsReady)
				        return;

                    view.UserInputMode = UserInputMode.EditSketch | UserInputMode.SelectionReturnAll | UserInputMode.Selection;

                    view.Feedback = await CreateViewerFeedbackAsync(view);

                    // Each subscription is made only while its token is null, so activating again
                    // does not register the same handler twice.
                    if (_mapSketchFinishedToken == null)
                        _mapSketchFinishedToken = MapSketchComplete.Subscribe(OnMapSketchFinished);

                    if (_toolChangedToken == null)
                        _toolChangedToken = ActiveToolChangedEvent.Subscribe(OnActiveToolChanged);

                    if (_networkConnectionDataChangedToken == null)
                        _networkConnectionDataChangedToken = NetworkConnectionDataChangedEvent.Subscribe(OnActiveNetworkConnectionDataChanged);

                    await OnActivatedAsync();
                }
                else
                {
                    // Deactivation first releases subscriptions and runs subclass cleanup, then
                    // restores the view's input mode, clears its sketch and drops the feedback.
                    await OnDeactivateImpl();

                    view.ResetUserInputMode();
                    view.ClearEditSketch();
                    view.Feedback = null;
                }
            }

            protected abstract Task<IViewerFeedback> CreateViewerFeedbackAsync(View view);

            protected virtual Task OnActivatedAsync()
            {
                var ndDataSourceConnectionModel = default(NDDataSourceConnectionModel);
                // A model is built only when the analysis context yields a project, a map and
                // defined connection data; otherwise the property is set to null.
                NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out Project project, out Map map, out IEnumerable<NALayerIdentifier> _, out NASolveType _, out NDDataSourceConnectionData ndDataSourceConnectionData);
                if (project != null && map != null && NDDataSourceConnectionsManager.IsDefined(ndDataSourceConnectionData))
                    ndDataSourceConnectionModel = new NDDataSourceConnectionModel(project.GetID(), ((IInternalMap)map).ID, ndDataSourceConnectionData);
                NDDataSourceConnection = ndDataSourceConnectionModel;

                return Task.CompletedTask;
            }

            protected virtual Task OnDeactivatedAsync()
            {
                return Task.CompletedTask;
            }

            /// <summary>
            /// Releases the sketch-finished and connection-changed subscriptions and nulls their
            /// tokens, so the next activation subscribes again. It then runs the subclass's
            /// deactivation step.
            /// </summary>
            protected override Task OnDeactivateImpl()
            {
                if (_mapSketchFinishedToken != null)
                {
                    MapSketchComplete.Unsubscribe(_mapSketchFinishedToken);
                    _mapSketchFinishedToken = null;
                }

                if (_networkConnectionDataChangedToken != null)
                {
                    NetworkConnectionDataChangedEvent.Unsubscribe(_networkConnectionDataChangedToken);
                    _networkConnectionDataChangedToken = null;
                }

                return OnDeactivatedAsync();
            }

            public NDDataSourceConnectionModel NDDataSourceConnection
            {
                get
                {
                    return _ndDataSourceConnection;
                }

                // Compares connection data rather than model references. A value whose data is
                // equivalent to the current data leaves the old model in place and raises no
                // notification. Going from null to non-null or back always counts as a change;
                // going from null to null does not.
                set
                {
                    var newData = value?.Data;
                    var oldData = _ndDataSourceConnection?.Data;

                    bool shouldUpdate = false;
                    if (newData.HasValue != oldData.HasValue)
                        shouldUpdate = true;
                    else if (newData.HasValue && oldData.HasValue)
                        shouldUpdate = !NDDataSourceConnectionsManager.AreEquivalent(newData.Value, oldData.Value);


                    if (shouldUpdate)
                    {
                        _ndDataSourceConnection = value;
                        NotifyPropertyChanged(() => NDDataSourceConnection);
                    }
                }
            }

            #region GoToMapView

            protected void GoToMapView(MapViewInternal mapViewInternal)
            {
	 
            }

            private void SetFocusToMapView(long viewerID)
            {
                if (viewerID < 0)
                    return;

                // Get the existing view ID, and try and hit the right map pane.
                foreach (var pane in FrameworkApplication.Panes.OfType<ArcGIS.Desktop.Mapping.IMapPane>())
                {
                    var mapViewInternal = MapViewInternal.FromMapView(pane?.MapView);
                    if (mapViewInternal != null && mapViewInternal.ViewerID == viewerID)
                    {
                        var paneContract = pane as ArcGIS.Desktop.Framework.Contracts.Pane;
                        if (paneContract != null)
                        {
                            paneContract.Activate();
                        }
                        break;
                    }
                }
            }

            #endregion
            #region Internal Event Handling

            /// <summary>
            /// Sketches with neither a geometry string nor any attributes are dropped before they
            /// reach the subclass handler, whose task is started but not awaited.
            /// </summary>
            private void OnMapSketchFinished(MapSketchFinishedEventArgs e)
            {
                if (e.GeometryString == null && (e.Attributes?.Count ?? 0) <= 0)
                    return;

                OnMapSketchFinishedAsync(e);
            }

            private void OnActiveToolChanged(ToolEventArgs args)
            {
                OnToolChangedAsync(args);
            }

            private void OnActiveNetworkConnectionDataChanged(NetworkConnectionDataChangedEventArgs args)
            {
                OnActiveNetworkConnectionDataChangedAsync(args);
            }

            protected virtual Task OnSketchFinished(MapSketchFinishedEventArgs e)
            {
                return Task.CompletedTask;
            }

            protected abstract Task OnMapSketchFinishedAsync(MapSketchFinishedEventArgs e);
            protected abstract Task OnToolChangedAsync(ToolEventArgs e);
            protected abstract Task OnActiveNetworkConnectionDataChangedAsync(NetworkConnectionDataChangedEventArgs e);

            #endregion
        }
        #endregion

        #region NetworkExploreItemsViewerFeedback

        /// <summary>
        /// Cursor and sketch behaviour for an explore tool on one view; the sketch kind depends on
        /// whether the view uses screen coordinates.
        /// </summary>
        public sealed class NetworkExploreItemsViewerFeedback : IViewerFeedback
        {
            SketchGeometryType _mapCoordsSketchGeometryType = SketchGeometryType.Rectangle;
            SketchGeometryType _screenCoordsSketchGeometryType;
            bool _useScreenCoordinatesFor3D = true;

            View _view;
            int _sketchId;

            Cursor _defaultCursor;
            Cursor _fallbackCursor;

            #region Constructor

            /// <summary>
            /// Clears any sketch already on the view but starts none; a sketch begins only through
            /// Activate or RestartEditSketch. With no cursor given, the arrow cursor is used.
            /// </summary>
            public NetworkExploreItemsViewerFeedback(View view, bool useScreenCoordinatesFor3D, Cursor defaultCursor = null)
            {
                _view = view;

                _mapCoordsSketchGeometryType = SketchGeometryType.Rectangle;
                _screenCoordsSketchGeometryType = SketchGeometryType.Point;

                _defaultCursor = defaultCursor;
                _fallbackCursor = Cursors.Arrow;

                Cursor = _defaultCursor ?? _fallbackCursor;

                _view?.ClearEditSketch();
            }
            #endregion

            #region Internal Utility

            /// <summary>
            /// A point sketch is used in screen coordinates and a rectangle in map coordinates.
            /// </summary>
            internal SketchGeometryType SketchGeometryType
            {
                get
                {
                    return UseScreenCoordinates ? _screenCoordsSketchGeometryType : _mapCoordsSketchGeometryType;
                }
            }

            internal Task RestartEditSketch()
            {
                if (_view == null)
                    return Task.CompletedTask;

                // Clears and starts the sketch on the QueuedTask thread and keeps the returned
                // sketch ID. The screen or map start call follows UseScreenCoordinates at the time
                // it runs.
                return QueuedTask.Run(() =>
                {
                    _view.ClearEditSketch();
                    if (UseScreenCoordinates)
                        _sketchId = _view.StartEditSketchScreen(SketchGeometryType);
                    else
                        _sketchId = _view.StartEditSketch(SketchGeometryType, null);
				});
			}
			#endregion

			#region Overrides
			public void OnMouseDown(ViewerMouseButtonEventArgs e)
			{
			}

			public void OnKeyDown(Char key, IntPtr lParam)
			{
				// Escape on an internal map view cancels the current selection and then restarts
				// the sketch through Activate.
				if (key == KeyInterop.VirtualKeyFromKey(Key.Escape))
				{
					if (_view is MapViewInternal mapViewInternal)
					{
						mapViewInternal.CancelSelection();
						Activate();
					}
				}
			}

			public Cursor Cursor { get; set; }

			public void Deactivate() => _view?.ClearEditSketch();

	        /// <summary>
	        /// The restart task is not awaited, so Activate returns before the new sketch exists.
	        /// </summary>
	        public void Activate() => RestartEditSketch();

			/// <summary>
			/// Screen coordinates apply only when the flag is set and the view is a MapViewInternal
			/// reporting Is2D false. Any other view, or a null one, yields null or true here and
			/// uses map coordinates.
			/// </summary>
			internal bool UseScreenCoordinates => _useScreenCoordinatesFor3D && (_view as MapViewInternal)?.Is2D == false;

			#endregion
		}
		#endregion
	}
}
