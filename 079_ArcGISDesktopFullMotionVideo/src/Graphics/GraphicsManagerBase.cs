/*
 * Base class for graphics managers that draw graphics for a video pane onto the associated map,
 * onto a bitmap overlaid on the video, and into feature classes, all through the FMV service.
 * Subclasses override the protected *Impl methods. The public entry points send those methods
 * through two gatekeepers, UpdateAsyncInternal and RunOutsideUpdateInternal. Both claim the single
 * _cts slot with Interlocked.CompareExchange, so at most one update or outside operation runs at a
 * time. A busy slot makes an outside operation wait on the UpdateComplete event, and an immediate
 * update can cancel a cancellable one and wait for it through _updateCancelled. Video view changes
 * store the latest view parameters and start a new update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Hosting.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  /// <summary>
  /// Holds the graphics, cached IDs and overlay bitmap for one video pane. The constructor
  /// subscribes to view changes and UninitializeAsync removes that subscription, so every instance
  /// should be uninitialized once it is no longer used.
  /// </summary>
  internal abstract class GraphicsManagerBase : PropertyChangedBase, IGraphicsManager
  {
    /// <summary>
    /// Sentinel view point with both coordinates at int.MinValue, for derived managers to mark a
    /// point that has no valid position in the view.
    /// </summary>
    protected static readonly Point InvalidVP = new Point { X = (double)int.MinValue, Y = (double)int.MinValue };
    /// <summary>
    /// Sentinel map coordinate with every component NaN, so IsInvalid reports it as invalid.
    /// </summary>
    protected static readonly ArcGIS.Desktop.Internal.DesktopService.WKSPointZ InvalidMC =
                                                      new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ { X = double.NaN, Y = double.NaN, Z = double.NaN };

    /// <summary>
    /// The four IDs below use -1 to mean "not fetched yet". Each property getter fills its field
    /// from its source on first read.
    /// </summary>
    private int _mapID = -1;
    private int _videoID = -1;
    private int _viewerID = -1;
    private int _projectID = -1;
    /// <summary>
    /// Starts hidden. UpdateGraphicsOnVideoOverlay shows or hides it depending on whether there are
    /// graphics to draw.
    /// </summary>
    private Visibility _graphicLayerVisibility = Visibility.Hidden;
    /// <summary>
    /// Only subscribers are the one-shot handlers that RunOutsideUpdateInternal adds while the slot
    /// is busy. A non-null value therefore means at least one outside operation is queued, which
    /// RefreshAsync relies on.
    /// </summary>
    private event EventHandler UpdateComplete;
    /// <summary>
    /// Signalled means no immediate update is waiting. An immediate update resets it before
    /// cancelling the running one, and that run's finally sets it again instead of raising
    /// UpdateComplete.
    /// </summary>
    private readonly ManualResetEvent _updateCancelled = new ManualResetEvent(true);
    /// <summary>
    /// Backing field for IsActive. The base class only stores it and raises change notification.
    /// </summary>
    private bool _isActive;
    /// <summary>
    /// Whether the update now holding the slot may be cancelled by an immediate update. It is set
    /// to the inverse of the running update's immediate flag, so immediate updates cannot be
    /// preempted.
    /// </summary>
    private bool _isCancellable = true;
    /// <summary>
    /// Ensures the ViewerInitialized handler is attached at most once per instance. The flag is
    /// never cleared.
    /// </summary>
    private bool _isListeningForMapViewInitialized;
    /// <summary>
    /// Non-null while an update or outside operation holds the slot. It acts as a lock as well as
    /// the cancellation source, and every finally in this class sets it back to null.
    /// </summary>
    private CancellationTokenSource _cts;

    /// <summary>
    /// Graphics owned by this manager. The default target of the map, feature-class and video
    /// methods when they are given null.
    /// </summary>
    protected List<Graphic> Graphics { get; } = new List<Graphic>();
    protected VideoPaneViewModel VideoPaneVM { get; private set; }
    /// <summary>
    /// NoColor means "use each graphic's own default colour". UpdateColorAsync changes it inside
    /// the serialized section.
    /// </summary>
    protected CIMColor GraphicColor { get; set; } = CIMColor.NoColor();
    protected SpatialReference WGS84 => VideoPaneVM?.Video.WGS84;
    /// <summary>
    /// Spatial reference for graphics sent to the map overlay and to feature classes.
    /// </summary>
    protected SpatialReference MapSR
    {
      get
      {
        // Null when there is no video pane, video association or map, which selects the WGS84
        // fallback below.
        var spatialReference = VideoPaneVM?.Video.AssociatedMap?.SpatialReference;
        if (spatialReference != null)
        {
          // A spatial reference that already carries a vertical coordinate system is used
          // unchanged.
          if (spatialReference.HasVcs)
          {
            return spatialReference;
          }

          // Otherwise a new spatial reference is built from the same horizontal WKID plus the
          // fixed vertical WKID passed here, so the geometry bag always has Z information.
          return SpatialReferenceBuilder.CreateSpatialReference(spatialReference.Wkid, 3855);
        }

        // With no associated map, graphics fall back to the video's WGS84 reference, the one the
        // video overlay path always uses.
        return WGS84;
      }
    }

    /// <summary>
    /// The func passed to UpdateAsyncInternal does not receive a token. Implementations can check
    /// this source, which is null once no operation holds the slot.
    /// </summary>
    protected CancellationTokenSource CancellationTokenSource => _cts;

    /// <summary>
    /// The cast requires the associated map to implement IInternalMap. A null map gives -1, which
    /// is fetched again on the next read.
    /// </summary>
    protected int MapID
    {
      get
      {
        // The -1 check makes this a lazy cache. A map ID that legitimately equals -1 would be
        // re-read every time.
        if (_mapID == -1)
        {
          _mapID = ((IInternalMap)VideoPaneVM.Video.AssociatedMap)?.ID ?? -1;
        }
        return _mapID;
      }
    }

    /// <summary>
    /// Read from the module on first use and then held for the life of the manager.
    /// </summary>
    protected int ProjectID
    {
      get
      {
        if (_projectID == -1)
        {
          _projectID = FullMotionVideoModule.ProjectID;
        }
        return _projectID;
      }
    }

    /// <summary>
    /// The video's map member ID, cached on first read. Unlike the other three IDs there is no null
    /// fallback here.
    /// </summary>
    protected int VideoID
    {
      get
      {
        if (_videoID == -1)
        {
          _videoID = VideoPaneVM.Video.MapMemberID;
        }
        return _videoID;
      }
    }

    /// <summary>
    /// Viewer of the associated map view. It is the first argument of every map overlay service
    /// call.
    /// </summary>
    protected int ViewerID
    {
      get
      {
        if (_viewerID == -1)
        {
          // Without a map view this stays -1 and is retried on the next read.
          _viewerID = VideoPaneVM.Video.AssociatedMapView?.ViewerID ?? -1;
        }
        return _viewerID;
      }
    }

    /// <summary>
    /// Latest view parameters delivered by a VideoViewChanged event. Null until the first event, in
    /// which case drawing asks VideoPanZoomUtility directly.
    /// </summary>
    protected VideoViewParams? VVParams { get; private set; }

    /// <summary>
    /// Subscribing here ties the manager's lifetime to the pan/zoom utility until UninitializeAsync
    /// unsubscribes.
    /// </summary>
    public GraphicsManagerBase(VideoPaneViewModel videoPaneVM)
    {
      VideoPaneVM = videoPaneVM;
      // Every pan or zoom of the video triggers OnVideoViewChanged, which by default starts a
      // non-immediate update.
      VideoPaneVM.VideoPanZoomUtility.VideoViewChanged += OnVideoViewChanged;
    }

    /// <summary>
    /// Teardown entry point. Any dropped handlers and subscriptions must be gone before the derived
    /// cleanup runs.
    /// </summary>
    internal Task UninitializeAsync()
    {
      // Clearing the event drops any queued outside operations, so they never run after teardown.
      UpdateComplete = null;
      VideoPaneVM.VideoPanZoomUtility.VideoViewChanged -= OnVideoViewChanged;
      var mapView = VideoPaneVM.Video.AssociatedMapView;
      if (mapView != null)
      {
        // Harmless when IsMapViewInitialized never subscribed, because removing a handler that is
        // not attached has no effect.
        mapView.ViewerInitialized -= MapView_ViewerInitialized;
      }
      // checkGraphics is false so cleanup runs even with no graphics. canCancel is true so a
      // running update is cancelled and the cleanup follows it.
      return RunOutsideUpdateInternal(false, true, UninitializeAsyncImpl);
    }

    /// <summary>
    /// Derived cleanup hook. It runs while holding the slot, so no update overlaps it.
    /// </summary>
    protected virtual Task UninitializeAsyncImpl() => Task.CompletedTask;

    /// <summary>
    /// Bound by the view to show or hide the video graphics layer. SetProperty raises
    /// PropertyChanged only on a real change.
    /// </summary>
    public System.Windows.Visibility GraphicLayerVisibility
    {
      get { return _graphicLayerVisibility; }
      set { SetProperty(ref _graphicLayerVisibility, value, () => GraphicLayerVisibility); }
    }

    /// <summary>
    /// Virtual so derived managers can react when activated or deactivated. The base only stores
    /// the value and notifies.
    /// </summary>
    public virtual bool IsActive
    {
      get { return _isActive; }
      set { SetProperty(ref _isActive, value, () => IsActive); }
    }

    /// <summary>
    /// Bitmap drawn over the video. It is replaced when the view size changes and cleared by
    /// ResetOverlay. Only the UI-thread code in this class writes it.
    /// </summary>
    public System.Windows.Media.Imaging.WriteableBitmap Overlay { get; private set; }

    /// <summary>Updates the specific win UI overlay, dealing with events.</summary>
    /// <param name="data">The associated data (or null).</param>
    /// <param name="immediate">if set to <c>true</c> [immediate].</param>
    /// <param name="func">The function to perform the work.</param>
    /// <returns></returns>
    protected async Task UpdateAsyncInternal(object data, bool immediate, Func<object, Task> func)
    {
      // Preemption happens only when an update is running, that update allows cancellation, and
      // this call is immediate. A non-immediate call goes straight to the claim below and gives up
      // if the slot is taken.
      if (_cts != null && _isCancellable && immediate)
      {
        // The reset must come before Cancel. The running update's finally then sees the
        // unsignalled event and sets it, waking this waiter rather than raising UpdateComplete.
        _updateCancelled.Reset();
        if (_cts == null) _updateCancelled.Set();
        _cts?.Cancel();
        // The wait is done on a background thread so the calling thread, which may be the UI
        // thread, is not blocked while the cancelled update unwinds.
        await BackgroundTask.Run(() => _updateCancelled.WaitOne(), BackgroundProgressor.None);
      }

      //if a different thread manages to sneak through, then exit.
      if (Interlocked.CompareExchange(ref _cts, new CancellationTokenSource(), null) != null) return;

      try
      {
        // Set only after the slot is claimed. An immediate update marks itself non-cancellable so
        // a later immediate call cannot cut it short.
        _isCancellable = !immediate;
        await func(data);
      }
      finally
      {
        // Releasing the slot before signalling lets the woken waiter or queued operation claim it
        // straight away.
        _cts = null;
        // An unsignalled event means an immediate update is waiting on this run. It is woken
        // instead, and queued outside operations wait for the next completion.
        if (!_updateCancelled.WaitOne(0))
        {
          _updateCancelled.Set();
        }
        else
        {
          // With no immediate waiter, queued outside operations are released. Each handler
          // unsubscribes itself and retries.
          UpdateComplete?.Invoke(this, null);
        }
      }
    }

    /// <summary>Updates the specific win UI overlay based on the video New Viewport message.</summary>
    /// <param name="data">The associated event data.</param>
    /// <param name="immediate">if set to <c>true</c> [immediate].</param>
    internal virtual Task UpdateAsync(object data = null, bool immediate = false) =>
                                        UpdateAsyncInternal(data, immediate, UpdateAsyncImpl);

    /// <summary>
    /// Derived drawing hook. The base does nothing, so a manager that does not override it draws
    /// nothing on updates.
    /// </summary>
    protected virtual Task UpdateAsyncImpl(object data) => Task.CompletedTask;

    /// <summary>If no update is queued, then it waits 'delay' milliseconds (so that quick changes
    /// or callbacks won't...) and fires the update.
    /// </summary>
    /// <param name="data">The callback function to return the updated data object.</param>
    /// <param name="delay">Delay in milliseconds.</param>
    internal Task RefreshAsync(Func<object> data, int delay = 250)
    {
      // While an outside operation is queued the refresh is skipped entirely. The queued operation
      // runs first and a later event can refresh again.
      if (UpdateComplete != null) return Task.CompletedTask;

      // data() is evaluated only after the delay, so the update uses the latest state. It runs as
      // an immediate update, so it can preempt a cancellable update that is already running.
      return Task.Delay(delay).ContinueWith(_ => UpdateAsyncInternal(data(), true, UpdateAsyncImpl));
    }

    /// <summary>Only updates the graphic color.  If a value is not specified then
    /// graphics' default colors are used.
    /// </summary>
    /// <param name="color">The color (or 'null' for none).</param>
    internal Task UpdateColorAsync(CIMColor color = null) =>
                              RunOutsideUpdateInternal(false, false, async () =>
                              {
                                // Assigned inside the serialized section, so a running update
                                // never sees the colour change part way through.
                                GraphicColor = color ?? CIMColor.NoColor();
                                await UpdateColorAsyncImpl();
                              });

    /// <summary>
    /// Derived hook for recolouring graphics already drawn, after GraphicColor has been updated.
    /// </summary>
    protected virtual Task UpdateColorAsyncImpl() => Task.CompletedTask;

    /// <summary>
    /// With checkGraphics true it does nothing when there are no graphics. It cancels a running
    /// update, so removal is not held up behind a long redraw.
    /// </summary>
    internal Task RemoveAsync(bool checkGraphics = true) => RunOutsideUpdateInternal(checkGraphics, true, RemoveAsyncImpl);

    /// <summary>
    /// Derived hook that takes the graphics off their targets.
    /// </summary>
    protected virtual Task RemoveAsyncImpl() => Task.CompletedTask;

    /// <summary>
    /// Skipped when there are no graphics. The list is copied when the operation actually runs, not
    /// when it is queued, so a queued save captures the graphics as they stand at that moment.
    /// </summary>
    internal Task SaveAsync(object data = null) => RunOutsideUpdateInternal(true, false, () => SaveAsyncImpl(data, Graphics.ToList()));

    /// <summary>
    /// Derived hook that receives a private copy of the list, so changes to Graphics during the
    /// save do not affect it.
    /// </summary>
    protected virtual Task SaveAsyncImpl(object data, List<Graphic> graphics) => Task.CompletedTask;

    /// <summary>
    /// Creates a 32-bit BGRA bitmap, 4 bytes per pixel, matching the buffer layout that
    /// UpdateGraphicsOnVideoOverlay fills.
    /// </summary>
    protected System.Windows.Media.Imaging.WriteableBitmap CreateOverlay(int width, int height)
    {
      // A Graphics object for the desktop window (handle zero) supplies the screen's DPI for the
      // bitmap. It is disposed once the DPI has been read.
      using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
      {
        return new System.Windows.Media.Imaging.WriteableBitmap(
                              width, height, g.DpiX, g.DpiY,
                              System.Windows.Media.PixelFormats.Bgra32,
                              null);
      }
    }

    /// <summary>
    /// Clears the bitmap on the UI thread and notifies explicitly, because Overlay has no
    /// SetProperty-based setter.
    /// </summary>
    protected Task ResetOverlay() => RunOnUIThreadAsync(() =>
                                        {
                                          Overlay = null;
                                          NotifyPropertyChanged("Overlay");
                                        });

    /// <summary>
    /// Serializes work that must not overlap an update. checkGraphics skips the work when there are
    /// no graphics. canCancel asks a running update or operation to stop so this one can follow
    /// sooner.
    /// </summary>
    protected async Task RunOutsideUpdateInternal(bool checkGraphics, bool canCancel, Func<Task> function)
    {
      // The early return happens before claiming the slot, so nothing is queued and no completion
      // is raised.
      if (checkGraphics && Graphics.Count == 0) return;

      // Claims the slot atomically. Success runs the function now; failure queues it to retry when
      // the holder finishes.
      if (Interlocked.CompareExchange(ref _cts, new CancellationTokenSource(), null) != null)
      {
        // One-shot handler. It unsubscribes before retrying, so each queued request runs at most
        // once per completion. If the retry finds the slot taken again, for example by another
        // queued handler, it simply queues itself anew.
        async void OnUpdateComplete(object sender, EventArgs e)
        {
          UpdateComplete -= OnUpdateComplete;
          await RunOutsideUpdateInternal(checkGraphics, canCancel, function);
        }
        // Subscribing before cancelling ensures the handler is in place before the running holder
        // can reach its finally.
        UpdateComplete += OnUpdateComplete;
        // Cancel only signals the token. The holder still has to notice it, and the event is not
        // reset, so the holder's finally raises UpdateComplete and runs this queued request.
        if (canCancel)
        {
          _cts?.Cancel();
        }
        // The returned task completes at once. The queued work runs later from the event handler,
        // so callers cannot await its completion.
        return;
      }

      try
      {
        // Exceptions from the function are caught and logged, not rethrown. Callers awaiting this
        // method never observe them.
        await function();
      }
      catch (Exception e)
      {
        // Logs the message, target site, stack trace and Data of the failure as one error entry.
        EventLog.Write(EventLog.EventType.Error, $@"ERROR: GMBase::RunOutsideUpdate {Environment.NewLine}{
                                                                                      $@"{e.Message}{Environment.NewLine}{
                                                                                      e.TargetSite}{Environment.NewLine}{
                                                                                      e.StackTrace}{Environment.NewLine}{
                                                                                      e.Data}"}");
      }
      finally
      {
        // Same release protocol as UpdateAsyncInternal: free the slot, then either wake an
        // immediate waiter or release queued operations.
        _cts = null;
        // Being in this finally means the slot is free again, so queued operations or a waiting
        // immediate update can proceed.
        if (!_updateCancelled.WaitOne(0))
        {
          _updateCancelled.Set();
        }
        else
        {
          // A queued handler may claim the slot synchronously from inside this invoke, because the
          // claim comes before its first await.
          UpdateComplete?.Invoke(this, null);
        }
      }
    }

    /// <summary>
    /// In test mode a QueuedTask worker thread counts as the UI thread. Otherwise the WPF
    /// dispatcher decides, and without an Application this reports false, so work is always
    /// scheduled.
    /// </summary>
    private static bool IsOnUIThread => FrameworkApplication.TestMode
                                          ? QueuedTask.OnWorker
                                          : (System.Windows.Application.Current?.Dispatcher.CheckAccess() ?? false);

    /// <summary>
    /// Runs the action inline when already on the UI thread, so the returned task has finished.
    /// Otherwise it is queued to QueuedTask.UIScheduler.
    /// </summary>
    protected Task RunOnUIThreadAsync(Action action)
    {
      if (IsOnUIThread)
      {
        action();
        return Task.CompletedTask;
      }
      // CancellationToken.None means the scheduled action cannot be cancelled once queued.
      return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, QueuedTask.UIScheduler);
    }

    /// <summary>
    /// Generic form of the same dispatch. An inline call returns a completed task wrapping the
    /// result, and an exception from func is thrown directly instead of through the task.
    /// </summary>
    protected Task<T> RunOnUIThreadAsync<T>(Func<T> func)
    {
      if (IsOnUIThread)
      {
        return Task.FromResult(func());
      }
      return Task.Factory.StartNew(func, CancellationToken.None, TaskCreationOptions.None, QueuedTask.UIScheduler);
    }

    /// <summary>
    /// Reports whether the map view is initialized and, the first time it is not, subscribes so a
    /// derived override of MapView_ViewerInitialized can redraw. The map view must be non-null
    /// here.
    /// </summary>
    protected bool IsMapViewInitialized()
    {
      var mapView = VideoPaneVM.Video.AssociatedMapView;
      // Subscribes only if not already listening and the view is still uninitialized, so repeated
      // checks do not stack handlers.
      if (!_isListeningForMapViewInitialized && !mapView.IsInitialized)
      {
        _isListeningForMapViewInitialized = true;
        mapView.ViewerInitialized += MapView_ViewerInitialized;
      }
      // The caller is expected to skip map work when this is false and rely on the
      // ViewerInitialized callback.
      return mapView.IsInitialized;
    }

    /// <summary>
    /// A coordinate with NaN in any of X, Y or Z counts as invalid, which covers the InvalidMC
    /// sentinel.
    /// </summary>
    protected bool IsInvalid(ArcGIS.Desktop.Internal.DesktopService.WKSPointZ point) => double.IsNaN(point.X) ||
                                                            double.IsNaN(point.Y) || double.IsNaN(point.Z);

    #region "Map Graphics"

    /// <summary>
    /// Adds the graphic to the map overlay (original method).
    /// </summary>
    /// <param name="graphic">The graphic.</param>
    /// <returns></returns>
    protected Task<bool> AddGraphicToMapOverlay(Graphic graphic) => AddGraphicsToMapOverlay(new[] { graphic });


    /// <summary>
    /// Adds the graphics to a particular map overlay.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="useColors">Toggle whether or not to update the colors of the FMV graphics based on
    /// the colors of the symbols on the renderer.</param>
    /// <param name="useLabels">Toggle whether or not to pass along the FMV graphics' label</param>
    /// <returns></returns>
    protected Task<bool> AddGraphicsToMapOverlay(IEnumerable<Graphic> graphics, bool useColors = false, bool useLabels = false) => QueuedWorker.Run(() =>
                                                                                                               {
                                                                                                                 // Count() enumerates the sequence, so a lazily built
                                                                                                                 // sequence is evaluated again by the loop below.
                                                                                                                 if (graphics == null ||
                                                                                                                        graphics.Count() == 0) return false;

                                                                                                                 try
                                                                                                                 {
                                                                                                                   int countGraphics = 0;
                                                                                                                   IEnumerable<long> graphicIDs;
                                                                                                                   var addedGraphics = new List<Graphic>();
                                                                                                                   // The bag is built in MapSR, so geometries are sent
                                                                                                                   // in the map's spatial reference with a vertical
                                                                                                                   // component.
                                                                                                                   using (var builder = new GeometryBagBuilder(MapSR))
                                                                                                                   {
                                                                                                                     var labels = new List<string>();
                                                                                                                     var colors = new List<CIMColor>();
                                                                                                                     var gTypes = new List<GraphicType>();
                                                                                                                     foreach (var graphic in graphics)
                                                                                                                     {
                                                                                                                       // GetGeometry returns whether it appended a
                                                                                                                       // geometry. Types, colours and labels are gathered
                                                                                                                       // only for appended ones, keeping them parallel to
                                                                                                                       // the bag's contents.
                                                                                                                       if (graphic.GetGeometry(builder))
                                                                                                                       {
                                                                                                                         addedGraphics.Add(graphic);
                                                                                                                         gTypes.Add(graphic.GraphicType);
                                                                                                                         if (useColors) colors.Add(graphic.Color);
                                                                                                                         if (useLabels) labels.Add(graphic.Label);
                                                                                                                       }
                                                                                                                     }
                                                                                                                     // If no graphic produced geometry, the service is
                                                                                                                     // not called and nothing is reported as added.
                                                                                                                     if (builder.IsEmpty) return false;

                                                                                                                     countGraphics = builder.CountGeometries;
                                                                                                                     // Colours are sent as CIM XML strings. With
                                                                                                                     // useColors false the array is empty and the service
                                                                                                                     // uses default symbology, and likewise labels.
                                                                                                                     string[] colorXMLs = colors.Select(c => c.ToXml()).ToArray();
                                                                                                                     // The native handle of the bag is passed to the
                                                                                                                     // service. The call sits inside the using block
                                                                                                                     // because the handle belongs to the builder, which
                                                                                                                     // must still be alive.
                                                                                                                     var hGeometries = ArcGIS.Core.Internal.Interop.GetHandle(builder);
                                                                                                                     graphicIDs =
                                                                                                                         FullMotionVideoModule.Current.FMVService.AddGraphicsToMapOverlay(ViewerID, ProjectID,
                                                                                                                                                                                          MapID, VideoID, gTypes.ToArray(), hGeometries,
                                                                                                                                                                                          colorXMLs, labels.ToArray());
                                                                                                                   }

                                                                                                                   //if the number of graphic IDs returned isn't
                                                                                                                   //the same as the number of geometries sent, then
                                                                                                                   //remove what was added.
                                                                                                                   if (graphicIDs == null || graphicIDs.Count() != countGraphics)
                                                                                                                   {
                                                                                                                     FullMotionVideoModule.Current.FMVService.RemoveGraphicsFromMapOverlay(ViewerID, graphicIDs.ToArray());
                                                                                                                     return false;
                                                                                                                   }

                                                                                                                   // IDs are assigned in order to the graphics whose
                                                                                                                   // geometry was added above; skipped graphics
                                                                                                                   // receive no ID.
                                                                                                                   using (IEnumerator<Graphic> enumG = addedGraphics.GetEnumerator())
                                                                                                                   using (var enumID = graphicIDs.GetEnumerator())
                                                                                                                   {
                                                                                                                     // Example: three graphics where the second yields no
                                                                                                                     // geometry. The bag holds two, two IDs come back,
                                                                                                                     // and they go to the first and third graphics,
                                                                                                                     // leaving the second's GraphicID unchanged.
                                                                                                                     while (enumG.MoveNext() && enumID.MoveNext())
                                                                                                                     {
                                                                                                                       enumG.Current.GraphicID = enumID.Current;
                                                                                                                     }
                                                                                                                   }
                                                                                                                   // True only when the bag was non-empty and the
                                                                                                                   // service returned one ID per geometry.
                                                                                                                   return true;
                                                                                                                 }
                                                                                                                 catch (COMException)
                                                                                                                 {
                                                                                                                   // A COM failure from the service is reported as
                                                                                                                   // false, not thrown.
                                                                                                                   return false;
                                                                                                                 }
                                                                                                                 catch (ArgumentException)
                                                                                                                 {
                                                                                                                   //something is amiss, don't bother.
                                                                                                                   // ReSharper disable once UnusedVariable
                                                                                                                   var isClosing = VideoPaneVM.IsClosing;
                                                                                                                   return false;
                                                                                                                 }
                                                                                                               });

    /// <summary>
    /// Updates the graphics on map overlay.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="useColors">Toggle whether or not to update the colors of the FMV graphics based on
    /// the colors of the symbols on the renderer.</param>
    /// <param name="useLabels">Toggle whether or not to pass along the FMV graphics' label</param>
    protected Task UpdateGraphicsOnMapOverlay(IEnumerable<Graphic> graphics = null, bool useColors = false, bool useLabels = false) => QueuedWorker.Run(() =>
                                                                                                                       {
                                                                                                                         // A null argument means all managed graphics. A
                                                                                                                         // graphic's ID, type and colour are sent only when
                                                                                                                         // its geometry was added to the bag.
                                                                                                                         if (graphics == null) graphics = this.Graphics;
                                                                                                                         // After substituting Graphics, an empty collection
                                                                                                                         // means there is nothing to send.
                                                                                                                         if (graphics == null || graphics.Count() == 0) return;
                                                                                                                         try
                                                                                                                         {
                                                                                                                           using (var builder = new GeometryBagBuilder(MapSR))
                                                                                                                           {
                                                                                                                             var graphicIDs = new List<long>();
                                                                                                                             var labels = new List<string>();
                                                                                                                             var colors = new List<CIMColor>();
                                                                                                                             var gTypes = new List<GraphicType>();
                                                                                                                             foreach (var graphic in graphics)
                                                                                                                             {
                                                                                                                               // Skipped graphics contribute nothing to any array,
                                                                                                                               // so the IDs line up index by index with the
                                                                                                                               // geometries in the bag.
                                                                                                                               if (!graphic.GetGeometry(builder)) continue;
                                                                                                                               graphicIDs.Add(graphic.GraphicID);
                                                                                                                               gTypes.Add(graphic.GraphicType);
                                                                                                                               if (useColors) colors.Add(graphic.Color);
                                                                                                                               if (useLabels) labels.Add(graphic.Label);
                                                                                                                             }

                                                                                                                             // With useColors false the colour array is empty and
                                                                                                                             // existing symbol colours stay as they are. The same
                                                                                                                             // applies to labels.
                                                                                                                             string[] colorXMLs = colors.Select(c => c.ToXml()).ToArray();
                                                                                                                             var hGeometries = ArcGIS.Core.Internal.Interop.GetHandle(builder);
                                                                                                                             // Matches each geometry to an existing overlay
                                                                                                                             // graphic by the ID in the same position, so
                                                                                                                             // graphics must already have IDs from
                                                                                                                             // AddGraphicsToMapOverlay.
                                                                                                                             FullMotionVideoModule.Current.FMVService.UpdateGraphicsOnMapOverlay(ViewerID, ProjectID,
                                                                                                                                                                                             MapID, VideoID, gTypes.ToArray(), hGeometries,
                                                                                                                                                                                             colorXMLs, labels.ToArray(), graphicIDs.ToArray());
                                                                                                                           }
                                                                                                                         }
                                                                                                                         catch (ArgumentException)
                                                                                                                         {
                                                                                                                           //something is amiss, don't bother.
                                                                                                                           // ReSharper disable once UnusedVariable
                                                                                                                           var isClosing = VideoPaneVM.IsClosing;
                                                                                                                         }
                                                                                                                         catch (COMException)
                                                                                                                         {
                                                                                                                         }

                                                                                                                       });

    /// <summary>
    /// Removes the graphics from the map.  If 'null' is passed, then all graphics are removed.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    protected void RemoveGraphicsFromMapOverlay(IEnumerable<Graphic> graphics = null)
    {
      // Unlike the add and update methods, this runs synchronously on the caller's thread.
      if (graphics == null) graphics = this.Graphics;
      if (graphics == null || graphics.Count() == 0) return;

      // Every graphic's current ID is sent, whether or not its geometry can currently be built.
      long[] graphicIDs = graphics.Select(g => g.GraphicID).ToArray();
      FullMotionVideoModule.Current.FMVService.RemoveGraphicsFromMapOverlay(ViewerID, graphicIDs);
    }

    #endregion "Map Graphics"

    #region "FeatureClass Graphics"

    /// <summary>
    /// Builds one geometry bag from the graphics and passes it with attribute fields and values to
    /// the service, which writes the features. Returns the service's result, or -1 when there are
    /// no graphics or COM fails. featureID is passed through by reference, so the caller sees the
    /// value the service leaves in it.
    /// </summary>
    protected int ConvertGraphicsToFeatures(IEnumerable<Graphic> graphics, FeatureClassParams fcParams,
                                            string[] mdFields, object[] mdValues, ref int featureID)
    {
      // Null means all of this manager's graphics.
      if (graphics == null) graphics = this.Graphics;
      // The -1 return is also the COM-failure value, so the caller cannot tell the two cases
      // apart.
      if (graphics == null || graphics.Count() == 0) return -1;

      try
      {
        using (var builder = new GeometryBagBuilder(MapSR))
        {
          var fieldNames = new List<string>();
          var featureMetadata = new List<List<object>>();
          foreach (var graphic in graphics)
          {
            // Only graphics whose geometry was added get a metadata row, so rows stay aligned with
            // the geometries in the bag.
            if (graphic.GetGeometry(builder))
            {
              // Metadata is collected from the graphics only when the caller did not supply both
              // fields and values.
              if (mdFields == null || mdValues == null)
              {
                var currentFields = graphic.Metadata.Select(m => m.EsriFieldName).ToList();
                // Byte array values go through MetadataAttribute.ConvertByteArray. All other
                // values are kept as they are.
                var currentValues = graphic.Metadata.Select(m => m.Value is byte[] ? MetadataAttribute.ConvertByteArray((byte[])m.Value) : m.Value).ToList();
                #region "Field Count Defense"
                // When a graphic's field list differs, fields not seen before are appended, in the
                // first order seen, and earlier rows get nulls for them. The graphic's values are
                // then placed in the known field order, with nulls for fields it lacks, so every
                // row has the same width and matches the field names.
                if (!fieldNames.SequenceEqual(currentFields))
                {
                  //In case the metadata across all graphics isn't symmetrical, then adjust the size of
                  //any lists if they need it.
                  var newFields = currentFields.Except(fieldNames).ToList();
                  // Example: a first graphic has fields [a,b] and values [1,2]. A second has [b,c]
                  // and [3,4], so newFields is [c] and the first row becomes [1,2,null].
                  featureMetadata.ForEach(mdList => mdList.AddRange(new object[newFields.Count]));
                  fieldNames.AddRange(newFields);
                  var valuesByField = currentValues;
                  // Continuing: fieldNames is now [a,b,c], so the second graphic's values become
                  // [null,3,4]. IndexOf returns -1 for a, which produces the null.
                  currentValues = fieldNames.Select(f => currentFields.IndexOf(f))
                                            .Select(i => i >= 0 ? valuesByField[i] : null).ToList();
                }
                #endregion "Field Count Defense"
                // Rows are added in graphic order. Flattening below yields [1,2,null,null,3,4] for
                // the example, that is, row-major with fieldNames.Length values per feature.
                featureMetadata.Add(currentValues);
              }
            }
          }

          // Only the missing argument is replaced. A caller-supplied array is kept even when the
          // other one comes from the collected metadata.
          if ((mdFields == null) || (mdValues == null))
          {
            mdFields = mdFields ?? fieldNames.ToArray();
            mdValues = mdValues ?? featureMetadata.SelectMany(i => i).ToArray();
          }

          var hGeometries = ArcGIS.Core.Internal.Interop.GetHandle(builder);
          // The bag's native handle is used while the builder is still alive inside the using
          // block.
          return FullMotionVideoModule.Current.FMVService.ConvertGraphicsToFeatures(fcParams, mdFields, mdValues, hGeometries, ref featureID);
        }
      }
      catch (COMException)
      {
        // A COM failure anywhere in building or writing returns -1 instead of throwing.
        return -1;
      }
    }

    /// <summary>
    /// Saves the graphics to a feature class as points/lines/polygons.  All attributes are added based on
    /// the current metadata field set.  Alternatively, Metadata fields and as well as the values for each
    /// graphic may be passed in; this will take priority over using the collected metadata (as well as ignore
    /// the 'metadataFieldsOnly' flag.)
    /// Function should be called with 'featureID' to indicate the first allowable ID value in the collection of
    /// graphics to be saved.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="fcParams">The fc parameters.</param>
    /// <param name="mdFields">The md fields.</param>
    /// <param name="mdValues">The md values.</param>
    /// <param name="featureID">The feature identifier.</param>
    /// <returns>The maximum FID used.</returns>
    protected int ConvertGraphicsToFeatures(IEnumerable<Graphic> graphics, FeatureClassParams fcParams,
                                            string[] mdFields = null, object[] mdValues = null, int featureID = -1) => ConvertGraphicsToFeatures(graphics, fcParams, mdFields, mdValues, ref featureID);


    /// <summary>
    /// Runs the conversion on a background thread with no progress UI. featureID starts at -1, and
    /// the value the service leaves in it is discarded.
    /// </summary>
    protected Task<int> ConvertGraphicsToFeaturesAsync(IEnumerable<Graphic> graphics, FeatureClassParams fcParams,
                                            string[] mdFields = null, object[] mdValues = null) => BackgroundTask.Run(() => ConvertGraphicsToFeatures(graphics, fcParams, mdFields, mdValues), BackgroundProgressor.None);

    #endregion "FeatureClass Graphics"

    #region "Video Graphics"

    /// <summary>
    /// Allocates an unmanaged pixel buffer, lets func render into it, then copies it into the
    /// Overlay bitmap on the UI thread. Unwrap makes the returned task finish only after the UI
    /// copy and the freeing of the buffer.
    /// </summary>
    protected Task UpdateGraphicsOnVideoOverlay(Action<VideoViewParams, IntPtr> func) => QueuedWorker.Run<Task>(async () =>
                                                                                        {
                                                                                          // Uses the last parameters from a view-change event.
                                                                                          // Before any event, it queries the current view.
                                                                                          VideoViewParams vvParams = (VVParams ?? VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams());
                                                                                          // Assume the worst, so such that the bitmap is bigger than the window proper...
                                                                                          var pbscan0 = Marshal.AllocHGlobal((vvParams.ViewHeight) * (((4 * (vvParams.ViewWidth) - 1) / 64 + 1) * 64));
                                                                                          // Buffer size example: a width of 100 gives a
                                                                                          // 400-byte row, rounded up to 448 bytes (a multiple
                                                                                          // of 64). A height of 50 then gives a 22400-byte
                                                                                          // buffer.
                                                                                          try
                                                                                          {
                                                                                            // func writes BGRA pixels for the given view into
                                                                                            // the buffer. The buffer's contents are not cleared
                                                                                            // first.
                                                                                            func(vvParams, pbscan0);
                                                                                            // Awaiting the UI-thread copy keeps the buffer
                                                                                            // allocated until WritePixels has finished reading
                                                                                            // it.
                                                                                            await RunOnUIThreadAsync(() =>
                                                                                            {
                                                                                              // The bitmap is replaced only when missing or when
                                                                                              // the view size changed, so steady-state frames
                                                                                              // reuse one bitmap.
                                                                                              if (Overlay == null ||
                                                                                                  Overlay.PixelWidth != vvParams.ViewWidth ||
                                                                                                  Overlay.PixelHeight != vvParams.ViewHeight)
                                                                                              {
                                                                                                Overlay = CreateOverlay(vvParams.ViewWidth, vvParams.ViewHeight);
                                                                                              }
                                                                                              // Copies the whole bitmap from the buffer using the
                                                                                              // bitmap's own stride. The buffer was sized with
                                                                                              // 64-byte-rounded rows so that this read fits.
                                                                                              Overlay.WritePixels(new Int32Rect(0, 0, Overlay.PixelWidth, Overlay.PixelHeight),
                                                                                                                  pbscan0, Overlay.PixelHeight * Overlay.BackBufferStride, Overlay.BackBufferStride);

                                                                                              //Forces overlay image to always change (or better said, not bother to check for changed data)
                                                                                              /* //since the graphics overlay is being redrawn over a cached image, the overlay changes regardless
                                                            of the change in the underlying video frame; consequently, the graphic should be redrawn every
                                                            time */
                                                                                              NotifyPropertyChanged("Overlay");
                                                                                            });
                                                                                          }
                                                                                          finally
                                                                                          {
                                                                                            // The buffer is freed even when func or the UI copy
                                                                                            // throws.
                                                                                            Marshal.FreeHGlobal(pbscan0);
                                                                                          }
                                                                                        }).Unwrap();

    /// <summary>
    /// Updates the current win UI with graphics based on the video transform.
    /// Optional parameters will use pre-existing data or filter the geometries used.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="useColors">if set to <c>true</c> [use colors].</param>
    /// <param name="useLabels">if set to <c>true</c> [use labels].</param>
    /// <param name="useVideoGeometry">if set to <c>true</c> [use video geometry].</param>
    protected async Task UpdateGraphicsOnVideoOverlay(IEnumerable<Graphic> graphics = null, bool useColors = false, bool useLabels = false,
                                                bool useVideoGeometry = false)
    {
      // Null means all of this manager's graphics.
      if (graphics == null) graphics = this.Graphics;
      if (graphics == null || graphics.Count() == 0)
      {
        // With nothing to draw the layer is hidden and the existing bitmap is left untouched.
        GraphicLayerVisibility = Visibility.Hidden;
        return;
      }
      GraphicLayerVisibility = Visibility.Visible;

      // Declared outside the try so the finally can dispose it. It must outlive the drawing call,
      // because the native handle refers to it.
      GeometryBagBuilder builder = null;
      try
      {

        IList<GraphicType> gTypes = new List<GraphicType>();
        IList<CIMColor> colors = new List<CIMColor>();
        IList<string> labels = new List<string>();
        string[] colorXMLs = null;
        var hGeometries = IntPtr.Zero;
        // Geometry is built on the QueuedTask thread. The handle and arrays are captured for the
        // drawing call that follows.
        await QueuedTask.Run(() =>
        {
          // Video overlay geometry is always built in WGS84, unlike the map paths, which use
          // MapSR.
          builder = new GeometryBagBuilder(WGS84);
          foreach (var graphic in graphics)
          {
            // useVideoGeometry is passed to GetGeometry as well as to the camera transform, so
            // both sides agree on which geometry is drawn.
            if (!graphic.GetGeometry(builder, useVideoGeometry)) continue;
            gTypes.Add(graphic.GraphicType);
            if (useColors) colors.Add(graphic.Color);
            if (useLabels) labels.Add(graphic.Label);
          }
          colorXMLs = colors.Select(c => c.ToXml()).ToArray();
          // Taken after the loop so it refers to the completed bag.
          hGeometries = ArcGIS.Core.Internal.Interop.GetHandle(builder);

        });


        // The camera transform renders the bag into the pixel buffer for the current view, and the
        // overload above copies the result to Overlay.
        await UpdateGraphicsOnVideoOverlay((vvParams, pbscan0) =>
        {
          VideoPaneVM.Video.CameraTransform.UpdateGraphicsOnVideoOverlay(
                                                ProjectID, MapID, VideoID, vvParams,
                                                gTypes.ToArray(), hGeometries, pbscan0, colorXMLs,
                                                labels.ToArray(), useVideoGeometry);
        });
      }
      catch (ArgumentException)
      {
        //Is closing, make it stop...
        // ReSharper disable once UnusedVariable
        var isClosing = VideoPaneVM.IsClosing;
      }
      finally
      {
        // Disposal happens only after drawing has finished, or after an ArgumentException was
        // swallowed. Other exceptions propagate after disposal.
        builder?.Dispose();
      }
    }

    #endregion "Video Graphics"

    /// <summary>
    /// Exceptions from this async void handler are not returned to the event source.
    /// </summary>
    private async void OnVideoViewChanged(object sender, VideoPanZoomUtility.VideoViewChangedEventArgs e)
    {
      // Stored before the update starts, so drawing in that update uses these parameters and not a
      // fresh query.
      VVParams = e.VVParams;
      await OnVideoViewChangedImpl(e.MousePt);
    }

    /// <summary>
    /// By default a view change starts a non-immediate update. It is dropped if an update already
    /// holds the slot.
    /// </summary>
    protected virtual Task OnVideoViewChangedImpl(object data) => UpdateAsync(data);

    /// <summary>
    /// The handler only unsubscribes itself. An override that does not call this keeps the
    /// subscription until UninitializeAsync.
    /// </summary>
    protected virtual void MapView_ViewerInitialized(object sender, EventArgs e)
      => VideoPaneVM.Video.AssociatedMapView.ViewerInitialized -= MapView_ViewerInitialized;

    /// <summary>
    /// Returns a copy, so callers cannot change the manager's list.
    /// </summary>
    List<Graphic> IGraphicsManager.GetGraphics() => Graphics.ToList();

    /// <summary>
    /// Lets outside code serialize its work with this manager's updates through the same slot and
    /// queue.
    /// </summary>
    Task IGraphicsManager.RunOutsideUpdate(bool checkGraphics, bool canCancel, Func<Task> function) =>
                          RunOutsideUpdateInternal(checkGraphics, canCancel, function);
  }
}
