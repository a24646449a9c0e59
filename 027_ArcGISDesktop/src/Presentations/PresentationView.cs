using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Point = System.Windows.Point;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using Task = System.Threading.Tasks.Task;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using POINT = ArcGIS.Desktop.Internal.Mapping.Win32.POINT;
using RECT = ArcGIS.Desktop.Internal.Mapping.Win32.RECT;
using Win32Helper = ArcGIS.Desktop.Internal.Mapping.Win32.Win32Helper;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Exposes operations to be performed in the UI on the active Presentation View.
  /// </summary>
  /// <remarks>
  /// <para><c>PresentationView</c> instances for the active presentation view can be accessed by the <c>PresentationView.Active</c> property.</para>
  /// </remarks>
  public sealed class PresentationView
  {
    /// <summary>
    /// Gets the active presentation view.
    /// </summary>
    /// <returns>The <c>PresentationView</c>.</returns>
    public static PresentationView Active => PresentationsModule.ActiveVM?.PresentationView;

    #region Properties
    /// <summary>
    /// Gets the active presentation.
    /// </summary>
    /// <remarks>Can be null if there is no active presentation.</remarks>
    public Presentation Presentation => PresentationViewModel?.Presentation;

    /// <summary>
    /// Gets the active presentation page.
    /// </summary>
    /// <remarks>Can be null if there is no active page.</remarks>
    public PresentationPage ActivePage => PresentationViewModel?.ActivePage;

    /// <summary>
    /// Gets or sets whether or not the presentation display should pause active updates for the active page.
    /// </summary>
    public bool DrawingPaused
    {
      // With no view the getter reports false rather than throwing.
      get => ((MapViewInternal)View)?.PauseDrawing ?? false;
      set
      {
        // Setting while there is no view is silently ignored, so the value is not remembered for a
        // later view.
        if (View != null)
          ((MapViewInternal)View).PauseDrawing = value;
      }
    }

    /// <summary>
    /// Gets the extent of active presentation display.
    /// </summary>
    public Envelope Extent
    {
      get
      {
        // The viewer reports world coordinates; null is returned when there is no viewer to ask.
        if (View?.PresentationViewer is not IViewer mapView)
          return null;

        double xmin = 0, ymin = 0, xmax = 0, ymax = 0;
        mapView.GetExtent(ref xmin, ref ymin, ref xmax, ref ymax);
        // pass these world coords to the virtual page (0,0,1) plane to give us the page coordinates that display is looking at
        var ll = this.Presentation.CoordinateSystem.ToVirtualPageUnits((xmin, ymin));
        // Each corner is converted separately, so the envelope keeps the page axes of the two
        // world corners.
        var tr = this.Presentation.CoordinateSystem.ToVirtualPageUnits((xmax, ymax));

        var envCore = CIMGeomertyHelper.ConstructCoreEnvelope(new EnvelopeN { XMin = ll.Item1, YMin = ll.Item2, XMax = tr.Item1, YMax = tr.Item2 });
        return envCore;
      }
    }

    /// <summary>
    /// Gets the current presentation display zoom. The zoom shows the zoom percentage of the underlying container control of the active presentation display.
    /// </summary>
    /// <remarks>
    /// <para><c>ZoomPercentage</c> is not the zoom of the presentation.</para>
    /// <para><c>ZoomPercentage</c> is the zoom percentage of the underlying container control of the active presentation display.</para>
    /// </remarks>
    public double ZoomPercentage => ((ILayoutViewInternal)PresentationViewModel)?.ZoomPercentage ?? 0;

    /// <summary>
    /// Gets a value that indicates if the presenation view is ready.
    /// </summary>
    public bool IsReady => PresentationViewModel?.IsInitialized ?? false;
    #endregion

    #region Internal

    /// <summary>
    /// Internal so only this module creates views.
    /// </summary>
    internal PresentationView() { }

    internal PresentationView(PresentationViewModel presentationViewModel)
    {
      PresentationViewModel = presentationViewModel;
    }

    /// <summary>
    /// Dropping the view model makes every property and guard below behave as if no view is ready.
    /// </summary>
    internal void Uninitialize()
    {
      PresentationViewModel = null;
    }

    private PresentationViewModel PresentationViewModel { get; set; }

    private PresentationViewInternal View => PresentationViewModel?.View as PresentationViewInternal;

    private GraphicsLayer ElementContainer => PresentationViewModel?.ActivePage?.ElementContainer;

    /// <summary>
    /// Zooming needs a ready, windowed view in page navigation mode with an element container on
    /// the active page; full screen or map interaction mode disables it.
    /// </summary>
    private bool CanZoomPage => IsReady && !PresentationViewModel.IsFullScreen && PresentationViewModel.IsPageNavigationMode &&
                                (View != null) && (ElementContainer != null);

    /// <summary>
    /// Same conditions as CanZoomPage, kept separate so selection and zoom rules can differ.
    /// </summary>
    private bool CanSelect => IsReady && !PresentationViewModel.IsFullScreen && PresentationViewModel.IsPageNavigationMode &&
                              (View != null) && (ElementContainer != null);
    #endregion

    #region Zoom
    /// <summary>
    /// Zooms the view to the extent of the specified Geometry.
    /// </summary>
    /// <param name="geometry">The geometry used to zoom.</param>
    /// <returns>True if the zoom to geometry was successful, false if the geometry is not valid.</returns>
    public bool ZoomTo(Geometry geometry)
    {
      // Geometry is checked before the thread check, so a null geometry returns false even on the
      // wrong thread.
      if (geometry?.Extent is null)
        return false;

      if (!CanZoomPage)
        return false;

      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var envelope = geometry?.Extent;

      // envelope is in page coords so convert to world coords for setting the extent on the view
      var ll = this.Presentation.CoordinateSystem.FromVirtualPageUnits((envelope.XMin, envelope.YMin));
      // The page envelope is converted corner by corner into world units, which is what
      // ZoomToPageExtent expects.
      var tr = this.Presentation.CoordinateSystem.FromVirtualPageUnits((envelope.XMax, envelope.YMax));
      WKSEnvelope env = new WKSEnvelope { XMin = ll.Item1, YMin = ll.Item2, XMax = tr.Item1, YMax = tr.Item2 };

      PresentationViewModel.ZoomToPageExtent(env);
      return true;
    }

    /// <summary>
    /// Zooms the view to the max extent of the page.
    /// </summary>
    /// <returns>True if the zoom to was successful, otherwise False if the active page is null.</returns>
    public bool ZoomToWholePage()
    {
      if (!CanZoomPage)
        return false;

      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return (PresentationViewModel.ZoomToFullPageExtent());
    }

    /// <summary>
    /// Zooms the view to the width extent of the page.
    /// </summary>
    /// <returns>True if the zoom to was successful, otherwise False if the active page is null.</returns>
    public bool ZoomToPageWidth()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanZoomPage)
        return false;

      if (View?.PresentationViewer is not IViewer mapView || Presentation is null)
        return false;

      double worldXMin = 0, worldYMin = 0, worldXMax = 0, worldYMax = 0;
      mapView.GetExtent(ref worldXMin, ref worldYMin, ref worldXMax, ref worldYMax);
      // Width over height of what the display shows, e.g. 200 by 100 world units gives 2.0; a zero
      // height would make this infinite.
      var displayAspectRatio = (worldXMax - worldXMin) / (worldYMax - worldYMin);

      // use base-Z page coordinates instead of Presentation.PageWidth/PageHeight which may include margins
      var pageWidth = Presentation.CoordinateSystem.PageWidth;
      // The height is derived from the page width so the zoom fills the display width; with width
      // 10 and ratio 2.0 the height is 5.
      var pageHeight = pageWidth / displayAspectRatio;

      var halfPageWidth = pageWidth * 0.5;
      var halfPageHeight = pageHeight * 0.5;
      // The envelope is centered on the origin, so the page coordinate system is assumed centered
      // at 0,0.
      WKSEnvelope env = new WKSEnvelope { XMin = -halfPageWidth, YMin = -halfPageHeight, XMax = halfPageWidth, YMax = halfPageHeight };
      PresentationViewModel.ZoomToPageExtent(env);
      return true;
    }

    /// <summary>
    /// Zooms the display to the extent of all selected elements.
    /// </summary>
    /// <returns>True if the zoom to was successful, otherwise False if there are no selected elements.</returns>
    public bool ZoomToSelectedElements()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanZoomPage)
        return false;

      if (View is null || ElementContainer is null)
        return false;

      // Uses the container directly rather than GetSelectedElements, which already gets the same
      // list under CanSelect.
      IReadOnlyList<Element> selElements = ElementContainer.GetSelectedElements();
      // zero selected elements isn't an error
      if (selElements is null || !selElements.Any())
        return false;

      return ZoomToElements(selElements);
    }

    /// <summary>
    /// Zooms the display to the extent of the specified element.
    /// </summary>
    /// <param name="element">The element to zoom to.</param>
    /// <returns>True if the zoom to was successful, otherwise False if <paramref name="element"/> does not belong to this view.</returns>
    public bool ZoomToElement(Element element)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanZoomPage)
        return false;

      // Blocks on the async query with Result, so this waits on the calling thread.
      var placements = Element.QueryPlacementsAsync(new Element[] { element }).Result;

      // An element with no placement cannot be zoomed to, so false is returned.
      if (!placements.Any())
        return false;

      var bounds = Element.PlacementToBounds(placements.First(), true);
      WKSEnvelope env = new WKSEnvelope { XMin = bounds.XMin, YMin = bounds.YMin, XMax = bounds.XMax, YMax = bounds.YMax };
      PresentationViewModel.ZoomToPageExtent(env);
      return true;
    }

    /// <summary>
    /// Zooms the display to the extent of the specified elements.
    /// </summary>
    /// <param name="elements">The enumeration of elements to select.</param>
    /// <returns>True if the zoom to was successful, otherwise False if one or more elements do not belong to this view.</returns>
    public bool ZoomToElements(IEnumerable<Element> elements)
    {
      // Checked before the thread check; a null sequence throws here rather than returning false.
      if (!elements.Any())
        return false;

      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanZoomPage)
        return false;

      // Starts inverted so the first placement sets every bound; if no placements come back the
      // envelope stays inverted.
      var bounds = new WKSEnvelope()
      {
        XMin = Double.MaxValue,
        YMin = Double.MaxValue,
        XMax = Double.MinValue,
        YMax = Double.MinValue
      };
      var placements = Element.QueryPlacementsAsync(elements.ToArray()).Result;
      foreach (var placement in placements)
      {
        var curBounds = Element.PlacementToBounds(placement, true);
        if (curBounds.XMin < bounds.XMin)
          bounds.XMin = curBounds.XMin;
        if (curBounds.YMin < bounds.YMin)
          bounds.YMin = curBounds.YMin;
        if (bounds.XMax < curBounds.XMax)
          bounds.XMax = curBounds.XMax;
        if (bounds.YMax < curBounds.YMax)
          bounds.YMax = curBounds.YMax;
      }

      // Unlike the single element zoom, this returns the view model's own result.
      return PresentationViewModel.ZoomToPageExtent(bounds);
    }
    #endregion

    #region Selection
    /// <summary>
    /// Get all selected elements .
    /// </summary>
    /// <returns>An enumeration of selected elements or an empty enumeration if nothing is selected.</returns>
    public IReadOnlyList<Element> GetSelectedElements()
    {
      // A fresh empty list is returned rather than null whenever selection is not possible.
      if (!CanSelect)
        return new List<Element>();

      return PresentationViewModel?.ActivePage?.ElementContainer?.GetSelectedElements() ?? new List<Element>();
    }

    /// <summary>
    /// Select an element.
    /// </summary>
    /// <param name="element">The element to select.</param>
    public void SelectElement(Element element)
    {
      if (!CanSelect)
        return;

      // CanSelect has already ensured ElementContainer is not null.
      ElementContainer.SelectElement(element);
    }

    /// <summary>
    /// Select elements.
    /// </summary>
    /// <param name="elements">The elements to select.</param>
    public void SelectElements(IReadOnlyList<Element> elements)
    {
      if (!CanSelect)
        return;

      ElementContainer.SelectElements(elements);
    }

    /// <summary>
    /// Select all elements.
    /// </summary>
    public void SelectAllElements()
    {
      if (!CanSelect)
        return;

      // Selects everything the container holds, on the active page only.
      ElementContainer.SelectElements(ElementContainer.GetElements().OfType<Element>());
    }

    /// <summary>
    /// Clear the element selection.
    /// </summary>
    public void ClearElementSelection()
    {
      if (!CanSelect)
        return;

      ElementContainer.ClearSelection();
    }

    /// <summary>
    /// Unselect an element.
    /// </summary>
    /// <param name="element">The element to unselect.</param>
    public void UnSelectElement(Element element)
    {
      // Null is rejected here, unlike UnSelectElements where null means all selected elements.
      if (element is null)
        throw new ArgumentNullException(nameof(element));

      if (!CanSelect)
        return;

      ElementContainer.UnSelectElements(new List<Element> { element });
    }

    /// <summary>
    /// Unselect elements.
    /// </summary>
    /// <param name="elements">The elements to unselect (Optional, if null all selected elements are unselected).</param>
    public void UnSelectElements(IEnumerable<Element> elements = null)
    {
      if (!CanSelect)
        return;

      // A null argument is passed through and unselects all selected elements.
      ElementContainer.UnSelectElements(elements);
    }
    #endregion

    #region Coordinate Transformations
    /// <summary>
    /// Returns the client coordinate of a Presentation View given a page coordinate.
    /// </summary>
    /// <param name="pageCoord">The virtual page coordinate to query.</param>
    /// <returns>The client coordinate or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.PageToScreen"/>
    public Point PageToClient(Coordinate2D pageCoord)
    {
      PresentationUtils.EnsureWorkerThread();
      // Not ready or NaN input both give NaN, so callers test for NaN rather than catching
      // exceptions.
      if (!IsReady)
        return new System.Windows.Point(Double.NaN, Double.NaN);
      if (Double.IsNaN(pageCoord.X) || Double.IsNaN(pageCoord.Y))
        return new Point(Double.NaN, Double.NaN);

      double clientX = 0.0, clientY = 0.0;
      // Page units go to world units first, because the view only maps between world and client.
      var worldXY = this.Presentation.CoordinateSystem.FromVirtualPageUnits((pageCoord.X, pageCoord.Y));
      View.WorldToClient(worldXY.Item1, worldXY.Item2, ref clientX, ref clientY);

      return new Point(clientX, clientY);
    }

    /// <summary>
    /// Returns the page coordinate of a Presentation View given a client coordinate.
    /// </summary>
    /// <param name="clientPoint">The client point to query.</param>
    /// <returns>The page coordinate or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.ScreenToPage"/>
    public Coordinate2D ClientToPage(Point clientPoint)
    {
      PresentationUtils.EnsureWorkerThread();
      if (!IsReady)
        return new ArcGIS.Core.Geometry.Coordinate2D(double.NaN, double.NaN);
      if (double.IsNaN(clientPoint.X) || double.IsNaN(clientPoint.Y))
        return new ArcGIS.Core.Geometry.Coordinate2D(double.NaN, double.NaN);

      double mapX = 0.0, mapY = 0.0;
      // Client coordinates are truncated to whole pixels, so fractional positions are lost.
      View.ClientToWorld((int)clientPoint.X, (int)clientPoint.Y, ref mapX, ref mapY);
      var pageXY = this.Presentation.CoordinateSystem.ToVirtualPageUnits((mapX, mapY));

      return new ArcGIS.Core.Geometry.Coordinate2D(pageXY.Item1, pageXY.Item2);
    }

    /// <summary>
    /// Returns the screen coordinate of a Presentation View given a page coordinate.
    /// </summary>
    /// <param name="pageCoord">The virtual page coordinate to query.</param>
    /// <returns>The screen coordinate or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.PageToClient"/>
    public Point PageToScreen(Coordinate2D pageCoord)
    {
      Point clientPoint = this.PageToClient(pageCoord);
      // A NaN result from PageToClient is passed back unchanged instead of converting it to screen
      // space.
      if (Double.IsNaN(clientPoint.X) || Double.IsNaN(clientPoint.Y))
        return clientPoint;

      return this.ClientToScreen(clientPoint);
    }

    /// <summary>
    /// Returns the page coordinate of a Presentation View given a screen coordinate.
    /// </summary>
    /// <param name="screenPoint">The screen point to query.</param>
    /// <returns>The page coordinate or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.ClientToPage"/>
    public Coordinate2D ScreenToPage(Point screenPoint)
    {
      // A NaN from ScreenToClient is handled by the NaN check in ClientToPage.
      Point clientPoint = this.ScreenToClient(screenPoint);
      return this.ClientToPage(clientPoint);
    }

    /// <summary>
    /// Returns the screen coordinates of a Presentation View given a client coordinate.
    /// </summary>
    /// <param name="clientPoint">The client point to query.</param>
    /// <returns>The screen coordinates or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.ScreenToClient"/>
    public Point ClientToScreen(Point clientPoint)
    {
      PresentationUtils.EnsureWorkerThread();
      if (!IsReady)
        return new System.Windows.Point(Double.NaN, Double.NaN);
      if (Double.IsNaN(clientPoint.X) || Double.IsNaN(clientPoint.Y))
        return new Point(Double.NaN, Double.NaN);

      // Win32 works in whole pixels, so the client point is truncated before conversion.
      POINT p;
      try
      {
        p.X = (int)clientPoint.X;
        p.Y = (int)clientPoint.Y;
        Win32Helper.ClientToScreen(View.GetWindowHandle(IntPtr.Zero), ref p);
      }
      catch
      {
        // Any failure getting the window or converting becomes NaN, the same as not ready.
        return new Point(Double.NaN, Double.NaN);
      }

      return new System.Windows.Point(p.X, p.Y);
    }

    /// <summary>
    /// Returns the client coordinates of a Presentation View given a screen coordinate.
    /// </summary>
    /// <param name="screenPoint">The screen point to query.</param>
    /// <returns>The client coordinates or Point(NaN, NaN) if the active view is null or not initialized.</returns>
    /// <seealso cref="PresentationView.ClientToScreen"/>
    public Point ScreenToClient(Point screenPoint)
    {
      PresentationUtils.EnsureWorkerThread();
      if (!IsReady)
        return new System.Windows.Point(Double.NaN, Double.NaN);

      // No NaN check here; the conversion is left to ViewUtils.
      return ViewUtils.ScreenToClient(View, screenPoint);
    }
    #endregion

    #region Display Operations
    /// <summary>
    /// Returns the <c>Size</c> of the visual display for the active presentation view (when available).
    /// </summary>
    public Size GetViewSize()
    {
      // With no active view, or one not yet initialized, a NaN size is returned.
      if (View is null || !View.IsInitialized)
        return new Size(Double.NaN, Double.NaN);

      RECT r;
      // The window rectangle is in screen pixels; the size is right minus left and bottom minus
      // top.
      Win32Helper.GetWindowRect(View.GetWindowHandle(IntPtr.Zero), out r);
      double width = r.Right - r.Left;
      double height = r.Bottom - r.Top;
      return new Size(width, height);
    }

    /// <summary>
    /// Generates a new visual display for the active presentation.
    /// </summary>
    /// <remarks>
    /// <para>Redraw should be called whenever the state of the active presentation layout has changed.</para>
    /// </remarks>
    public void Refresh()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanZoomPage)
        return;

      ((MapViewInternal)View).Redraw(true);
    }
    #endregion

    #region Advanced

    /// <summary>
    /// Activates the active map page and controls on the visual display.
    /// </summary>
    /// <remarks>
    /// This method has no effect unless certain prerequisites are satisfied. They are:
    /// <ol>
    /// <li>There is no full screen mode map</li>
    /// <li>The active page is a map page</li>
    /// <li>The presentation is NOT currently in the desired display mode.</li>
    /// </ol>
    /// </remarks>
    /// <returns>True if the action was taken.</returns>
    /// <seealso cref="PresentationView.DeactivateMapPageAsync"/>
    public async System.Threading.Tasks.Task<bool> ActivateMapPageAsync()
    {
      // Only applies to a map page while it is still in page navigation mode; leaving that mode
      // hands input to the map.
      if (!IsReady || PresentationViewModel.IsFullScreen || !PresentationViewModel.IsMapPage ||
          !PresentationViewModel.IsPageNavigationMode)
        return false;

      // Success is read back from the mode after the await rather than assumed.
      await PresentationViewModel.SetPageNavigationMode(false);
      return (!PresentationViewModel.IsPageNavigationMode);
    }

    /// <summary>
    /// Deactivates the active map page and controls on the visual display.
    /// </summary>
    /// <remarks>
    /// This method has no effect unless certain prerequisites are satisfied. They are:
    /// <ol>
    /// <li>There is no full screen mode map</li>
    /// <li>The active page is a map page</li>
    /// <li>The presentation is NOT currently in the desired display mode.</li>
    /// </ol>
    /// </remarks>
    /// <returns>True if the action was taken.</returns>
    /// <seealso cref="PresentationView.ActivateMapPageAsync"/>
    public async System.Threading.Tasks.Task<bool> DeactivateMapPageAsync()
    {
      // Mirror of the activate check: it only acts when the map page is currently interactive.
      if (!IsReady || PresentationViewModel.IsFullScreen || !PresentationViewModel.IsMapPage ||
          PresentationViewModel.IsPageNavigationMode)
        return false;

      // Returning to page navigation mode turns map interaction off again.
      await PresentationViewModel.SetPageNavigationMode(true);
      return PresentationViewModel.IsPageNavigationMode;
    }

    /// <summary>
    /// Captures the visual display for the active presentation.
    /// Only layers, graphics and page elements within the view's extent are rendered.
    /// Layer properties such as transparency and blending are respected and
    /// Annotation and Editing schematics are supported.
    /// </summary>
    /// <param name="width">The requested image width.  It may be reset.</param>
    /// <param name="height">The requested image height.  it may be reset.</param>
    /// <returns>The active presentation rendering as a <seealso cref="System.Windows.Media.Imaging.BitmapSource"/></returns>
    /// <remarks>
    /// <para>The request for image size is NOT guaranteed.  The actual size can be less than what is requested
    /// to keep the source and rendered images aligned perfectly.</para>
    /// </remarks>
    public BitmapSource CaptureThumbnail(int width, int height)
    {
      // Non-positive sizes and no active page give null before any window is queried.
      if (!IsReady || PresentationViewModel.ActivePageItem is null ||
            width < 1 || height < 1)
        return null;

      BitmapSource thumb = null;
      var ps = PresentationsModule.PresentationService;
      var mapViewId = View.ViewerID;
      // Start at 1 and are replaced by the window size below.
      int viewWidth = 1, viewHeight = 1;

      // get the view size
      RECT r;
      Win32Helper.GetWindowRect(View.GetWindowHandle(IntPtr.Zero), out r);
      viewWidth = r.Right - r.Left;
      viewHeight = r.Bottom - r.Top;
      // A collapsed or hidden window gives no image.
      if (viewWidth < 1 || viewHeight < 1)
        return null;

      // The request is clamped to the window, e.g. 2000 by 1000 on an 800 by 600 view becomes 800
      // by 600.
      width = Math.Min(width, viewWidth);
      height = Math.Min(height, viewHeight);

      try
      {
        // request a BGRA32 pixel array        
        var rasterFormat = String.Empty;
        // The service may change width and height, so the stride and bitmap below use the returned
        // values.
        var pixelArray = ps.CaptureView(mapViewId, ref width, ref height, ref rasterFormat);

        System.Windows.Media.PixelFormat pf = System.Windows.Media.PixelFormats.Bgra32;
        // For example, a width of 800 gives a stride of 3200 bytes.
        int stride = width * 4; // 4 bytes per pixel for Bgra32

        // Any failure here leaves thumb null, so callers get null rather than an exception.
        thumb = BitmapSource.Create(width, height, 96, 96, pf, null, pixelArray, stride);
      }
      catch (Exception) { }

      return thumb;
    }

    /// <summary>
    /// Captures the visual display for the active presentation.
    /// Only layers, graphics and page elements within the view's extent are rendered.
    /// Layer properties such as transparency and blending are respected and
    /// Annotation and Editing schematics are supported.
    /// </summary>
    /// <param name="dpi">The dpi to use for the map capture.</param>
    /// <returns>The active presentation rendering as a <seealso cref="System.Windows.Media.Imaging.BitmapSource"/></returns>
    /// <remarks>
    /// <para>The request for image size is NOT guaranteed.  The actual size can be less than what is requested
    /// to keep the source and rendered images aligned perfectly.</para>
    /// </remarks>
    public BitmapSource CaptureThumbnail(int dpi)
    {
      // Non-positive dpi returns null before the page size is read.
      if (!IsReady || PresentationViewModel.ActivePageItem is null ||
            dpi < 1)
        return null;

      // width and height based on the dpi and page size
      var width = (int)(Presentation.CoordinateSystem.PageWidth * dpi);
      // Page size times dpi, truncated, e.g. 10 by 7.5 at 96 dpi gives 960 by 720; the other
      // overload clamps this to the window size.
      var height = (int)(Presentation.CoordinateSystem.PageHeight * dpi);

      return CaptureThumbnail(width, height);
    }

    #endregion
  }
}
