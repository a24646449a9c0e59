/*
 * Lets the presentation pane act as a layout view. It converts between device-independent pixels
 * and page units at the current zoom, and reports the visible page extent in page units. It also
 * hit-tests ruler guides and pastes elements into every selected page. Page activation switches
 * between a page's sub map view and the main map view, copying the page's effects onto the sub
 * view and publishing load and view-change events. Guide moves are published as refresh events
 * from a queued task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using Newtonsoft.Json;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Mouse = System.Windows.Input.Mouse;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class PresentationViewModel : ViewerPaneViewModel, IPresentationPane, IContentsProvider, IPresentationViewFeedback, IPresentationViewDelegate, ILayoutViewInternal
	{
		#region Properties
		private static object CurrentViewPanesLock { get; set; } = new object();

		private static List<PresentationViewModel> CurrentPresentationViewPanes { get; set; } = new List<PresentationViewModel>();

		private static int PageTimerInterval
		{
			get; set;
		} = 100;

		/// <summary>
		/// Builds the visibility overrides only when the active page item is a map page with a map
		/// and at least one override. Otherwise it returns null.
		/// </summary>
		protected override Tuple<ArcGIS.Desktop.Mapping.Map, Dictionary<ArcGIS.Desktop.Mapping.Layer, bool>> ActivatedLayerVisibilityOverrides
		{
			get
			{
				var page = (ActivePageItem as MapPageViewModel)?.Page as MapPresentationPage;
				var map = page?.MapView?.Map;
				if (map == null)
					return null;

				var overrides = page.GetLayerOverrideLookup();
				if (overrides?.Any() != true)
					return null;

				var visibility = new Dictionary<ArcGIS.Desktop.Mapping.Layer, bool>();
				foreach (var pair in overrides)
				{
					// Override keys that resolve to no layer in the map are skipped. An override
					// without a visibility entry counts as visible.
					var layer = map.FindLayer(pair.Key, true);
					if (layer != null)
						visibility[layer] = pair.Value?.Visibility ?? true;
				}
				return new Tuple<ArcGIS.Desktop.Mapping.Map, Dictionary<ArcGIS.Desktop.Mapping.Layer, bool>>(map, visibility);
			}
		}
		#endregion

		#region ILayoutViewInternal Configuration

		/// <summary>
		/// Returns null when called on the worker thread, when there are no guides, or when the
		/// pane has no content. A NaN coordinate falls back to the view's current coordinate.
		/// </summary>
		CIMGuide ILayoutViewInternal.HitTestGuide(double x, double y)
		{
			if (QueuedTask.OnWorker)
				return null;

			var page = Presentation.PageSettings;
			if (page?.Guides?.Any() != true)
				return null;

			if (PaneContent == null)
				return null;
			var worldX = double.IsNaN(x) 
				? _view.CoordX 
				: x;
			var worldY = double.IsNaN(y) 
				? _view.CoordY 
				: y;

			CIMGuide result = null;
			double closest = double.MaxValue;
			foreach (var guide in page.Guides)
			{
				// Both distances are computed, but only the one across the guide's own orientation
				// is compared. Because the comparison is strict, the earlier guide wins a tie.
				var diffY = Math.Abs(guide.Position - worldY);
				if (guide.Orientation == Orientation.Horizontal && diffY < closest)
				{
					result = guide;
					closest = diffY;
				}
				var diffX = Math.Abs(guide.Position - worldX);
				if (guide.Orientation == Orientation.Vertical && diffX < closest)
				{
					result = guide;
					closest = diffX;
				}
			}

			// The nearest guide is returned only if it lies within 8 DIPs in page units. For
			// example, if FromPixels(8) gives 0.1 and the nearest guide is 0.05 away, it is
			// returned; at 0.2 away, the result is null.
			return ((ILayoutViewInternal)this).FromPixels(8, null) < closest
				? null
				: result;
		}

		bool ILayoutViewInternal.IsVisible => true;

		void ILayoutViewInternal.MoveGuide(bool isVertical, double from, double to)
		{
			PublishGuideRefresh(true, isVertical, from, to);
		}

		/// <summary>
		/// Dividing by the zoom fraction keeps the tolerance constant on screen. Doubling the zoom
		/// from 1.0 to 2.0 halves the page distance that 8 DIPs covers. Unknown unit codes are
		/// treated as inches.
		/// </summary>
		double ILayoutViewInternal.FromPixels(double dip, int? units)
		{
			if (!units.HasValue)
			{
				units = Presentation.PageSettings.Units.FactoryCode;
			}

			var scale = StatusBarViewModel.ZoomPercentage;
			switch (units.Value)
			{
				case 109008: // inches
					return PixelUtil.PixelsToIn(dip) / scale;
				case 1033: // centimeters
					return PixelUtil.PixelsToCm(dip) / scale;
				case 1025: // millimeters
					return PixelUtil.PixelsToMm(dip) / scale;
				case 109016: // points
					return PixelUtil.PixelsToPt(dip) / scale;
				default:
					return PixelUtil.PixelsToIn(dip) / scale;
			}
		}

		/// <summary>
		/// This is the inverse of FromPixels: the result is multiplied by the zoom fraction. Unlike
		/// FromPixels, an unknown unit code returns 0 rather than falling back to inches.
		/// </summary>
		double ILayoutViewInternal.ToPixels(double value, int? units)
		{
			var scale = StatusBarViewModel.ZoomPercentage;
			if (!units.HasValue)
			{
				units = Presentation.PageSettings.Units.FactoryCode;
			}
			switch (units.Value)
			{
				case 109008: // inches
					return PixelUtil.InToPixels(value) * scale;
				case 1033: // centimeters
					return PixelUtil.CmToPixels(value) * scale;
				case 1025: // millimeters
					return PixelUtil.MmToPixels(value) * scale;
				case 109016: // points
					return PixelUtil.PtToPixels(value) * scale;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The status bar holds zoom as a fraction, so 1.5 is reported as 150.
		/// </summary>
		double ILayoutViewInternal.ZoomPercentage => StatusBarViewModel.ZoomPercentage * 100.0;


		/// <summary>
		/// Returns null until the pane is initialized, or when the viewer is not an IViewer.
		/// </summary>
		EnvelopeN ILayoutViewInternal.GetExtent(int? units)
		{
			var view = (_view as PresentationViewInternal)?.PresentationViewer as IViewer;
			if (!Initialized || view == null)
				return null;
			var halfWidth = Presentation.CoordinateSystem.PageWidth * 0.5;
			var halfHeight = Presentation.CoordinateSystem.PageHeight * 0.5;

			double west = 0;
			double south = 0;
			double east = 0;
			double north = 0;
			view.GetExtent(ref west, ref south, ref east, ref north);

			// remember, presentation view coordinate are centered on 0
			west += halfWidth;
			// For an 11-inch-wide page, a viewer west edge of -5.5 becomes 0, the page's left
			// edge.
			north += halfHeight;
			east += halfWidth;
			south += halfHeight;

			var page = Presentation.PageSettings;
			if (!units.HasValue)
			{
				units = page.Units.FactoryCode;
			}
			const int baseUnits = 109008; // internal units are in inches
			// The extent is converted only when the requested units differ from inches. The unit
			// code defaults to the page's units.
			if (units != baseUnits)
			{
				west = PageUtil.Convert(west, baseUnits, units.Value);
				south = PageUtil.Convert(south, baseUnits, units.Value);
				east = PageUtil.Convert(east, baseUnits, units.Value);
				north = PageUtil.Convert(north, baseUnits, units.Value);
			}

			return new EnvelopeN()
			{
				XMin = west,
				YMin = south,
				XMax = east,
				YMax = north,
				SpatialReference = _view.CIMSpatialReference
			};
		}

		double ILayoutViewInternal.CursorX => _view.CursorX;
		double ILayoutViewInternal.CursorY => _view.CursorY;
		void ILayoutViewInternal.WorldToClient(double x, double y, ref double clientX, ref double clientY)
		{
			_view.WorldToClient(x, y, ref clientX, ref clientY);
		}

		CIMGuide ILayoutViewInternal.LastRulerClick
		{
			get { return _lastRulerClick; }
			set { _lastRulerClick = value; }
		}

		/// <summary>
		/// The view and container arguments are not used. The paste targets the element containers
		/// of every selected page item, with the active page added if it is not already selected.
		/// The operation manager is read before queuing, and the operation runs on the queued task.
		/// </summary>
		Task ILayoutViewInternal.Paste(Internal.Mapping.View view, IElementContainer container, string srcUri, WKSEnvelope srcExtent, int srcUnitID, CIMElement[] cimElements, string groupElementName)
		{
			var opManager = OperationManager;
			var selectedItems = SelectedPageItems();
			if (!selectedItems.Contains(ActivePageItem))
				selectedItems.Add(ActivePageItem);
			var containers = selectedItems.Select(item => item.Page.ElementContainer).ToList();
			var op = PresentationOperationFactory.CreatePasteElementsOperation(containers, srcUri, srcExtent, srcUnitID, cimElements, groupElementName);
			return QueuedTask.Run(() => opManager.Do(op));
		}

		/// <summary>
		/// Background alignment offset is zero for both orientations.
		/// </summary>
		Func<bool, double> ILayoutViewInternal.BglAlignFunc => isVertical => 0;
		#endregion

		#region Activate Page

		/// <summary>
		/// Describes one page activation. By default it is in page navigation mode, with the mode
		/// treated as changed.
		/// </summary>
		private class ActivatePageRequest
		{
			public bool IsPageNavigationMode { get; set; } = true;

			public bool IsNavigationModeChanged { get; set; } = true;

			public PresentationPageViewModel Page { get; set; }

			public bool IsPageOpened { get; set; }

			public bool IsFullScreen { get; set; }

			public CameraInfo? DefaultPageCamera { get; set; }
		}

		private class DrawingCompletedStamp
		{
			public DateTime Time { get; set; }

			public PresentationPageViewModel Source { get; set; }
		}

		/// <summary>
		/// Acts only when this pane is active and the requested full-screen state matches the
		/// pane's. Any exception ends activation without effect.
		/// </summary>
		private async Task ActivateMapView(PresentationSubView subMapView, ActivatePageRequest request)
		{
			try
			{
				if (IsActivePane() && request.IsFullScreen == IsFullScreen)
				{
					// The page's sub map view becomes active only when one is given and page
					// navigation mode is off. Otherwise the main map view is activated.
					var shouldMapViewChanged = subMapView != null && !request.IsPageNavigationMode;
					var oldActiveMapView = PresentationsModule.Mapping.ActiveMapView;
					// The previously active map view is kept only if it belongs to this pane: the
					// sub view, the pane's own view, or a sub view whose parent is this viewer.
					// Otherwise no view-change event is published.
					if (oldActiveMapView != subMapView && oldActiveMapView != View && (oldActiveMapView as PresentationSubView)?.ParentViewID != View.ViewerID)
						oldActiveMapView = null;

					if (shouldMapViewChanged)
					{
						await ActivateMapView((MapViewInternal)subMapView, request);
						//Get the respective map view
						var mapView = (ActivePage?.Definition as CIMMapPresentationPage)?.MapView?.MapView;
						if (request.IsNavigationModeChanged && mapView != null)
						{
							subMapView.SetTimeRangeToView(mapView);

							CIMVisualEffect cimVisualEffect = null;
							CIMCameraEffect cimCameraEffect = null;
							CIMPostprocessingEffect[] cimPostProcessingEffects = null;

							if (mapView.VisualEffect != null) 
							{
								// Serializing and deserializing gives the sub view its own effect
								// objects rather than sharing the page definition's. An effect the
								// page lacks is set to null, which clears any earlier value.
								cimVisualEffect = (XmlUtil.DeserializeCIMObject(XmlUtil.SerializeCartoXObject(mapView.VisualEffect)) as CIMVisualEffect);
							}

							if (mapView.CameraEffect != null)
							{
								cimCameraEffect = (XmlUtil.DeserializeCIMObject(XmlUtil.SerializeCartoXObject(mapView.CameraEffect)) as CIMCameraEffect);
							}

							if ((mapView.PostprocessingEffects?.Length ?? 0) > 0)
							{
								cimPostProcessingEffects = XmlUtil.DeserializeCIMArray<CIMPostprocessingEffect>(XmlUtil.SerializeCartoXObject(mapView.PostprocessingEffects));
							}

							//Set the visual, camera and post processing effects back to the sub map view
							subMapView.VisualEffect = cimVisualEffect;
							subMapView.CameraEffect = cimCameraEffect;
							subMapView.PostprocessingEffects = cimPostProcessingEffects;
						}
					}
					else
						await ActivateMapView(MapView, request);


					// Full-screen state is checked again because it can change during the awaited
					// activation.
					if (request.IsFullScreen != IsFullScreen)
						return;

					// needed for the pane content to be updated when MapView is changed
					OnPropertiesChanged();

					LockActivePage = CanExitMapNavigation;

					UpdateDamlState();

					ReadoutViewModel.CheckAnimatedSymbols(subMapView?.Map);

					if (ActivePage != null && request.IsPageOpened)
					{
						// The default page camera is applied only when not presenting, so a
						// running presentation keeps its camera.
						if (!IsPresenting && request.DefaultPageCamera.HasValue)
							MapView.Camera = request.DefaultPageCamera.Value;
						ViewController?.OnPageOpened();
						InternalPresentationEvent.Publish(new PresentationPageLoadedEventArgs()
						{
							Page = ActivePage,
							PageURI = ActivePage.URI,
							VM = this
						});
					}
					// Publishes only when the active map view actually changed. The hint says
					// whether a sub map view took over or the previous one was cleared.
					if (oldActiveMapView != null && oldActiveMapView != PresentationsModule.Mapping.ActiveMapView)
					{
						PresentationViewEvent.Publish(new PresentationViewEventArgs()
						{
							PresentationView = PresentationView,
							Hint = shouldMapViewChanged ? PresentationViewEventHint.ActiveMapViewChanged : PresentationViewEventHint.ActiveMapViewCleared
						});
					}
					ElementDockPaneVM.GetElementDockPane().Refresh(true);
					oldActiveMapView = null;
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Guides

		/// <summary>
		/// Show is true only when requested and the page settings enable guides. Missing settings
		/// count as hidden. The event is queued and not awaited.
		/// </summary>
		private void PublishGuideRefresh(bool show, bool isVertical, double from, double to)
		{
			QueuedTask.Run(delegate
			{
				InternalPresentationEvent.Publish(new PresentationGuideRefreshEventArgs()
				{
					VM = this,
					URI = PresentationURI,
					Show = show && (Presentation?.PageSettings?.ShowGuides ?? false),
					IsVertical = isVertical,
					From = from,
					To = to
				});
			});
		}

		#endregion Guides
	}
}
