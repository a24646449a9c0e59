using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.MotionImagery;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
  /// <summary>
  /// Video Object Tracking class wraps the native IVideoObjectTracker and implements IChippingUtility.
  /// wrapper takes the native object's data and turns it to managed data.
  /// also adds a tools for interacting with a video's tracking objects.
  /// </summary>
  internal class VideoObjectTracker : IObjectTrackerReceiver, IChippingUtility
  {
    //Track Object List
    private List<TrackerObject> _trackerObjects = new();

    //Mutex
    private object _mutex = new();

    //Color Map for a track object's confidence level
    public static readonly System.Drawing.Color ColorTracking = Color.FromArgb(102, 255, 0);
    public static readonly System.Drawing.Color ColorSearching = Color.Yellow;
    public static readonly System.Drawing.Color ColorLost = Color.Red;
    public static readonly System.Drawing.Color ColorAutoDetect = Color.HotPink;
    public static readonly System.Drawing.Color ColorSelected = Color.Aqua;

    //Flag for the Object Tracking native module being loaded
    private static bool _isModuleLoaded = false;

    //Unique Track Object ID
    private static int _nextVideoObjectTrackerID = 1;
    private int _nextTargetId;

    private IVideoPlayer _iPlayer;
    private VideoPlayerInternal _videoPlayer;
    private IVideoObjectTracker _iObjectTracker;

    internal VideoObjectTracker(IVideoPlayer player, VideoPlayerInternal videoplayer)
    {
      _iPlayer = player;
      _videoPlayer = videoplayer;
      // Each tracker instance gets its own block of 10000 target ids, so the first instance starts
      // at 10000 and the second at 20000. Ids from different players stay apart unless one player
      // adds 10000 or more targets.
      _nextTargetId = 10000 * _nextVideoObjectTrackerID++;
    }

    public event EventHandler<List<TrackerObject>> TrackerListUpdated;
    public event EventHandler<bool> TrackerActivationChanged;

    //Targeted Object Tracker under a move or select action
    public int RecquiredTargetID { get; private set; }

    //Export Features
    public bool IsExportEnabled { get; private set; }

    //Current Active Tool
    public VideoObjectTrackerToolType ActiveToolType { get; private set; }

    public bool IsActive { get; private set; }

    public int ActiveTrackerObjectCount { get; private set; }

    public bool IsUserMode { get; private set; }

    public bool CanExport
    {
      get;
      private set;
    }

    //model object provides settings into the MI/Remote Sensing runtime object tracking algorithm
    //from user input via pane
    public VideoObjectTrackerModel Model { get; set; }

    /// <summary>
    /// A model with no name counts as no model, so a null Model and an empty Name are both false
    /// here.
    /// </summary>
    public bool HasModel => !string.IsNullOrEmpty(Model?.Name);

    public string MediaSource => _videoPlayer.Video.Name;

    //The object which holds the currently tracked object info
    public List<TrackerObject> TrackerTargets
    {
      // The lock covers only the read of the reference. Callers get the live list, which
      // UpdateTrackerObjects may replace or change after the lock is released.
      get
      {
        lock (_mutex)
        {
          return _trackerObjects;
        }
      }
    }

    public static bool LoadService()
    {
      try
      {
        if (!_isModuleLoaded)
        {
          var service = MotionImageryModule.MotionImageryService;

          // The assignment inside the condition records success. A false return or a COMException
          // leaves the flag unset, so the next call tries the load again.
          if (service != null && (_isModuleLoaded = service.LoadObjectTrackingModule()))
          {
            //Load deep learning tracking model
            VideoObjectTrackerModel.LoadDLTrackingModel();
          }
        }
      }
      catch (COMException)
      {
      }

      return _isModuleLoaded;
    }

    /// <summary>
    /// Activates / Deactivates the native plugin.
    /// calls an init function with the selected model's meta-data
    /// </summary>
    internal async void InvokeActivate()
    {
      if (_iPlayer == null)
      {
        return;
      }

      // This one method both activates and deactivates. Activation needs Model to be set, or
      // building info below throws before the dialog is created.
      if (!IsActive)
      {
        var errorMsg = string.Empty;

        await QueuedTask.Run(() =>
        {
          var info = new DeepLearningModelInfo()
          {
            Name = Model.Name,
            Path = Model.Path,
            DetectTrackFailureEnable = Model.DetectTrackFailureEnable,
            RecoverTrackEnable = Model.RecoverTrackEnable,
            DetectTrackFailureInterval = Model.DetectTrackFailureInterval,
            AutoDectorModelPath = (Model.AutoDetectorEnable) ? VideoObjectTrackerModel.GetAutoDetectorModelPath(Model.AutoDetectorName) : string.Empty,
            AutoDetectInterval = Model.AutoDetectInterval,
            AutoDetectMinConfidence = Model.AutoDetectMinConfidence,
            RecoverTrackConfidenceLevel = Model.RecoverTrackConfidenceLevel,
            RecoverTrackIOULevel = Model.RecoverTrackIOULevel,
            MinObjectSize = Model.MinObjectSize,
            StatusQueueSize = Model.StatusQueueSize,
            MaxSearchInterval = Model.MaxSearchInterval,
          };

          var progress = new ProgressDialog(LocalResources.VideoObjectTrackingRes.InitializeModel, false);

          try
          {
            //Create and show a progress dialog while initializing the model.
            progress.Show();

            // Exceptions thrown here are caught. IsActive stays false, and the error box below
            // reports errorMsg, which then falls back to the exception message.
            var x = _iPlayer.EnableObjectTracking(info, this, out errorMsg);

            if (x != null)
            {
              //sets the interface to native object 
              _iObjectTracker = x;

              //Flag variables for internal state
              IsActive = true;
              // User mode means no auto detector path was resolved, so targets only come from the
              // user.
              IsUserMode = string.IsNullOrEmpty(info.AutoDectorModelPath);
              CanExport = _videoPlayer.IsCameraTransformValid;
            }
          }
          catch (Exception ex)
          {
            errorMsg = string.IsNullOrEmpty(errorMsg) ? ex.Message : errorMsg;

          }
          finally
          {
            progress?.Hide();
            progress?.Dispose();
          }

        }, TaskCreationOptions.None);

        // Reached only after the queued task has finished, so IsActive reflects the result of the
        // native call.
        if (!IsActive)
        {
          // Display error if Object Tracking Failed
          DialogManager.ShowMessageBox(LocalResources.VideoObjectTrackingRes.ErrorIntializeMessage + " - " + errorMsg, LocalResources.VideoObjectTrackingRes.ErrorInitializeTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      else
      {
        //Disables the manged tracker instance
        _iPlayer.DisableObjectTracking();

        //Clears all our stored tracking objects
        ClearTrackObjects();

        //Turn off internal handler
        ActivateTool(VideoObjectTrackerToolType.None);

        // Export is a toggle, so calling it while enabled turns export off before the native
        // tracker is released.
        if (IsExportEnabled)
        {
          InvokeEnableExportAsync();
        }

        //Do not retain an interface to the native object
        _iObjectTracker = null;

        IsActive = false;
        IsUserMode = false;
        CanExport = false;
      }

      //Fire Event Action to update UI
      TrackerActivationChanged?.Invoke(this, IsActive);
    }

    /// <summary>
    /// Sets the current track object model
    /// </summary>
    /// <param name="model"></param>
    internal void UpdateModel(VideoObjectTrackerModel model)
    {
      Model = model;
    }

    /// <summary>
    /// Clears the list of track objects
    /// </summary>
    private void ClearTrackObjects()
    {
      lock (_mutex)
      {
        _trackerObjects.Clear();
      }
    }

    /// <summary>
    /// Callback from the native tracker object
    /// sets managed track object array and notifies listeners list has changed
    /// </summary>
    /// <param name="trackerObjectArray">native track object</param>
    /// <param name="sz">size of native track object</param>
    public void UpdateTrackerObjects(TrackerObject[] trackerObjectArray, int sz)
    {
      lock (_mutex)
      {
        // Callbacks that arrive after deactivation are dropped, so cleared targets are not
        // repopulated.
        if (!IsActive)
        {
          return;
        }

        var trackingCount = 0;

        //First pass marks all target lost state = TARGET_LOST
        _trackerObjects = _trackerObjects.Select(t =>
        {
          t.State = VideoObjectTrackerStatus.TARGET_LOST;
          t.ConfidenceLevel = 0;
          return t;
        }).ToList();

        if (trackerObjectArray != null && trackerObjectArray.Count() > 0)
        {
          foreach (var td in trackerObjectArray)
          {
            var index = _trackerObjects.FindIndex(t => t.Uid == td.Uid);

            if (index >= 0)
            {
              // Incoming objects replace stored ones by Uid, so the latest native state always
              // wins.
              _trackerObjects[index] = td;
            }
            else
            {
              _trackerObjects.Add(td);
            }

            //track target state is not TARGET_LOST
            if (td.State != VideoObjectTrackerStatus.TARGET_LOST)
            {
              trackingCount++;
            }
          }
        }

        ActiveTrackerObjectCount = trackingCount;

        //Event callback
        TrackerListUpdated?.Invoke(this, _trackerObjects);
      }
    }

    /// <summary>
    /// Toggles a flag for enabling export of tracks via a native call
    /// </summary>
    public async void InvokeEnableExportAsync()
    {
      // The flag flips before any work. The branches below then either stop export or ask the user
      // for parameters.
      IsExportEnabled = !IsExportEnabled;

      try
      {
        if (_iPlayer is not IKLVPlayer player)
        {
          return;
        }

        //Part 1 - disables the export by passing params with any type not equal to the default of None
        if (!IsExportEnabled)
        {
          await BackgroundTask.Run(() =>
          {
            player.Export(new ExportParams() { ExportType = ExportType.TrackersToFeatures });
          });
        }
        else
        {
          //Part 2 - User entered valid parameters, sends export parameters to the player
          //player owns the thread that uses the parameters
          if (IsExportEnabled = ObjectToFeaturesDialogViewModel.GetParams(_videoPlayer.Video, out var p))
          {
            await BackgroundTask.Run(() =>
            {
              player.Export(p);
            });
          }
        }
      }
      catch
      {
        // Any failure leaves export marked off, whichever direction the toggle was going.
        IsExportEnabled = false;
      }
    }

    /// <summary>
    /// Toggle flag on and off if the tool of choice has been activated.
    /// </summary>
    /// <param name="t"></param>
    public void ActivateTool(VideoObjectTrackerToolType t)
    {
      //Turn the tool off
      if (t == VideoObjectTrackerToolType.None || ActiveToolType == t)
      {
        ActiveToolType = VideoObjectTrackerToolType.None;
        _videoPlayer.DisableIsObjectTrackingTool();
      }
      //Toggle state on
      else if (ActiveToolType == VideoObjectTrackerToolType.None)
      {
        ActiveToolType = t;
        _videoPlayer.ToggleObjectTrackingTool((ActiveToolType = t) == VideoObjectTrackerToolType.Move);
      }
      //Toggle from move back to Add, and turn off any object that was selected and move was canceled.
      else
      {
        // Switching between two tools clears any pending selection on the native side. A Uid of 0
        // means nothing is selected.
        if (RecquiredTargetID != 0)
        {
          _iObjectTracker.SelectTrackerObject(new TrackerObject() { Uid = 0 });
          RecquiredTargetID = 0;
        }

        ActiveToolType = t;
      }
    }

    #region IObjectTrackerReceiver

    /// <summary>
    /// Add Action by the Pane with a preset UUID
    /// </summary>
    /// <param name="uid"></param>
    public void AddTarget(int uid)
    {
      RecquiredTargetID = uid;
      ActivateTool(VideoObjectTrackerToolType.Add);
    }

    /// <summary>
    /// Add Target by invoking an action thru the Tool directly 
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void AddTarget(int x, int y, int width, int height)
    {
      var trackerobjects = new TrackerObject[]
        {
          new()
          {
            // A Uid preset by the pane is used only once. Otherwise the next id from this
            // instance's block is taken.
            Uid = RecquiredTargetID > 0 ? RecquiredTargetID : _nextTargetId++,
            ConfidenceLevel = 100,
            State = VideoObjectTrackerStatus.TARGET_ADD,
            TopX = x, TopY = y,  Width = width, Height = height,
          }
        };

      //Native add
      _iObjectTracker.AddTrackerObjects(trackerobjects, 1);

      //Clear UID
      RecquiredTargetID = 0;
    }

    /// <summary>
    /// Move action by the pane with a preset UID
    /// </summary>
    /// <param name="uid"></param>
    public void MoveTarget(int uid)
    {
      SelectTarget(uid);
      ActivateTool(VideoObjectTrackerToolType.Move);
    }

    /// <summary>
    /// Move action sets the active move tool from a move tool event
    /// the pane is used during a select / move operation to set the tool active
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void MoveTarget(int x, int y, int width, int height)
    {
      //Process a click of the tool on a tracker object
      if (RecquiredTargetID == 0)
      {
        //search by click
        var id = SelectTarget(x, y, width, height);
        // FindTarget ignores lost targets, so clicking a lost target does not start a move.
        if (id > 0)
        {
          RecquiredTargetID = id;
          ActiveToolType = VideoObjectTrackerToolType.Move;
        }
      }
      else
      {
        // The first click selects a target and the second call moves it. Both clear the pending id
        // afterward.
        lock (_mutex)
        {
          // Move is already active here, so this call toggles the tool off once the move finishes.
          ActivateTool(VideoObjectTrackerToolType.Move);

          //retrieve a track object, update its size and issue move command via native wrapper.
          var index = _trackerObjects.FindIndex(t => t.Uid == RecquiredTargetID);
          if (index >= 0)
          {
            var target = _trackerObjects[index];
            // The list element is changed in place before it is sent to the native side.
            target.TopY = y;
            target.TopX = x;
            target.Width = width;
            target.Height = height;
            _iObjectTracker.MoveTrackerObject(target);
          }

          //Clear UID for operation for spawning of a track object for triggering a move action
          RecquiredTargetID = 0;
          _iObjectTracker.SelectTrackerObject(new TrackerObject() { Uid = 0 });
        }
      }
    }

    /// <summary>
    /// Intersects a boundary with the tracker geometry list
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>the index first intersected tracker id.</returns>
    private int FindTarget(int x, int y, int width, int height)
    {
      // A zero or negative width or height is raised to 1, so a click with no drag still hits a
      // target.
      var rect = new Rect(x, y, width > 0 ? width : 1, height > 0 ? height : 1);

      lock (_mutex)
      {
        // Returns a list index and not a Uid, or -1 when nothing hits. The first match in list
        // order wins.
        return _trackerObjects.FindIndex(t => rect.IntersectsWith(new Rect(t.TopX, t.TopY, t.Width, t.Height)) && t.State != VideoObjectTrackerStatus.TARGET_LOST);
      }
    }

    /// <summary>
    /// Selects a track object by UUID
    /// </summary>
    /// <param name="uid"></param>
    public void SelectTarget(int uid)
    {
      lock (_mutex)
      {
        var tid = _trackerObjects.FindIndex(t => t.Uid == uid);

        if (tid >= 0)
        {
          RecquiredTargetID = uid;
          _iObjectTracker.SelectTrackerObject(_trackerObjects[tid]);
        }
      }
    }

    /// <summary>
    /// Selects a track object by using a set of parameters that define a 4 point bounding box
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>Returns the track objects UUID</returns>
    public int SelectTarget(int x, int y, int width, int height)
    {
      lock (_mutex)
      {
        // Takes the same lock again. This works because C# monitors are reentrant on one thread.
        var index = FindTarget(x, y, width, height);

        if (index >= 0)
        {
          _iObjectTracker.SelectTrackerObject(_trackerObjects[index]);
          return _trackerObjects[index].Uid;
        }

        // 0 means no hit. Callers rely on generated ids always being positive.
        return 0;
      }
    }

    /// <summary>
    /// Removes tracker targets from a UUID list
    /// </summary>
    /// <param name="uidlist"></param>
    public void RemoveTarget(List<int> uidlist)
    {
      lock (_mutex)
      {
        // Removal is left to the native side, and the next update callback will still report the
        // targets.
        var tlist = _trackerObjects.FindAll(t => uidlist.Contains(t.Uid));

        if (tlist != null && tlist.Count > 0)
        {
          _iObjectTracker.RemoveTrackerObjects(tlist.ToArray(), tlist.Count);
        }
      }
    }

    /// <summary>
    /// Removes tracker target that intersects a boundary
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void RemoveTarget(int x, int y, int width, int height)
    {
      lock (_mutex)
      {
        var index = FindTarget(x, y, width, height);

        if (index >= 0)
        {
          _iObjectTracker.RemoveTrackerObjects(new[] { _trackerObjects[index] }, 1);
        }
      }
    }

    /// <summary>
    /// deletes targets from the native list via an indice list for triggering a callback event.
    /// </summary>
    /// <param name="uidlist"></param>
    public void DeleteTarget(List<int> uidlist)
    {
      // An empty list returns early, so no native call is made with zero targets.
      if (uidlist.Count == 0)
      {
        return;
      }

      lock (_mutex)
      {
        //remove objects from the stored list
        _ = _trackerObjects.RemoveAll(t => uidlist.Contains(t.Uid));

        // The native side matches targets by Uid only, so the other fields can stay at their
        // defaults.
        var targets = uidlist.Select(t => new TrackerObject { Uid = t }).ToArray();

        //remove object from the target sidecar
        _iObjectTracker.RemoveTrackerObjects(targets, targets.Length);
      }
    }

    #endregion IObjectTrackerReceiver

    #region IChippingUtility

    /// <summary>
    /// Creates a chip for a Tracker Object Tool
    /// </summary>
    /// <param name="boundary">Region to chipping utility</param>
    /// <param name="persistant">false returns to default of move mode </param>
    /// <returns></returns>
    Task IChippingUtility.CreateChipAsync(Rect boundary, bool persistant)
    {
      //Get Current Mode
      var activeTool = ActiveToolType;

      //Turn off tool - returns to default mode 
      if (!persistant)
      {
        ActivateTool(VideoObjectTrackerToolType.None);
      }

      return InvokeToolAction(activeTool, boundary);
    }

    internal Task InvokeToolAction(VideoObjectTrackerToolType toolType, Rect boundary)
    {
      // Runs on a background thread. The target methods take _mutex wherever they touch the list.
      return BackgroundTask.Run(() =>
      {
        var xx = boundary.X;
        var xy = boundary.Y;
        var xw = boundary.Width;
        var xh = boundary.Height;

        //transform current chip geometry to the boundary of the image
        _iPlayer.TransformChipGeometry(ref xx, ref xy, ref xw, ref xh);

        //execute tool action
        switch (toolType)
        {
          case VideoObjectTrackerToolType.Add:
            AddTarget((int)xx, (int)xy, (int)xw, (int)xh);
            break;

          case VideoObjectTrackerToolType.Remove:
            RemoveTarget((int)xx, (int)xy, (int)xw, (int)xh);
            break;

          case VideoObjectTrackerToolType.Select:
            SelectTarget((int)xx, (int)xy, (int)xw, (int)xh);
            break;

          case VideoObjectTrackerToolType.Move:
            MoveTarget((int)xx, (int)xy, (int)xw, (int)xh);
            break;

          default:
            break;
        }
      });
    }

    #endregion IChippingUtility
  }
}
