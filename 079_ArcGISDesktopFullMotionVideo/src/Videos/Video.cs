/*
 * Wraps one video source opened against a map view and exposes display strings and a footprint
 * color for binding. The constructor checks for an Image Analyst license, records the source URI
 * and map details, and subscribes to map name changes. InitializeAsync must then be awaited: it
 * creates the controller, chooses or restores the footprint color, and starts a status timer. Each
 * timer tick rebuilds the elapsed-time and playback-rate strings from the controller. Dispose
 * undoes the timer, map and controller subscriptions and disposes the controller.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.Base;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.GvPar;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  internal class Video : PropertyChangedBase, IDisposable
  {
    private uint _paneInstanceID;
    private MapViewInternal _mapViewInternal;
    /// <summary>
    /// Both step sizes are four seconds and are copied onto the controller during InitializeAsync.
    /// </summary>
    private readonly TimeSpan _defaultStepForwardIncrement = new TimeSpan(0, 0, 0, 4);
    private readonly TimeSpan _defaultStepBackIncrement = new TimeSpan(0, 0, 0, 4);
    private Color _primaryColor;
    private CIMColor _cimColor;
    private string _elapsedTime = string.Empty;
    private string _mapName = string.Empty;
    private string _mapInformation = FMVResources.MapNotFound;
    private string _playbackRateString = string.Empty;
    /// <summary>
    /// NaN stands for no known rate; the Stopped state handler resets the field to NaN.
    /// </summary>
    private double _playbackRate = double.NaN;
    private DispatcherTimer _videoStatusTimer;
    private Guid _videoID;
    private IVideoController _videoController;
    private VideoPanZoomUtility _videoPanZoomUtility;
    private double _videoWindowHeight;
    private double _videoWindowWidth;
    /// <summary>
    /// Stays -1 until the constructor runs; it is the key for loading and saving the footprint
    /// color.
    /// </summary>
    private int _internalMapMemberID = -1;

    #region Constructors

    /// <summary>
    /// The license check comes first, so without the extension a notification is shown and a
    /// LicenseException is thrown before any state is set. The Uri constructor throws on a
    /// malformed string. Map details and the name-change subscription are only set when both Map
    /// and SpatialReference are non-null; otherwise MapInformation keeps its not-found text.
    /// </summary>
    public Video(string uriString, int internalMapMemberID, MapViewInternal mapViewInternal)
    {
      //Validate an image analyst extension is found and active otherwise throw exception and message.
      if (!LicensingUtilities.HasImageAnalystExtensionLicense(false))
      {
        ArcGIS.Desktop.Framework.FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification() { Title = FMVResources.NoIAELicenseShort, Message = FMVResources.NoIAELicenseLong });
        throw new AvDLL.LicenseException(FMVResources.NoIAELicenseShort);
      }

      this.MapViewInternal = mapViewInternal;
      this.SourceUri = new Uri(uriString);
      if((!(this.MapViewInternal.Map is null)) && !(this.MapViewInternal.SpatialReference is null))
      {
        this.MapInformation = $"{FMVResources.MapNamePrompt}{this.MapViewInternal.Map.Name}{Environment.NewLine}{this.MapViewInternal.SpatialReference.Name}";
        this.MapName = this.MapViewInternal.Map.Name;
        this.MapViewInternal.Map.PropertyChanged += this.Map_PropertyChanged;
      }
      
      _internalMapMemberID = internalMapMemberID;
    }

    internal async Task InitializeAsync()
    {
      // On a failed load the players are destroyed and an ArgumentException is thrown, so the rest
      // of initialization never runs.
      _videoController = new GvParVideoController(this.SourceUri, out bool loadedProperly);
     
      _videoController.OnReceivedState += this.VideoController_OnReceivedState;
      if (!loadedProperly)
      {
         _videoController.DestroyVideoPlayers();
         throw new ArgumentException("Could not load video, invalid Uri.", "uriString");
        
      }
      
      // Assigned only after a successful load, so VideoID is Guid.Empty before that.
      _videoID = Guid.NewGuid();

      // The stored color is looked up by current project ID and map member ID; a null result means
      // none has been saved.
      var cimColorResult = await FullMotionVideoModule.FullMotionVideoHost.FullMotionVideoService.GetCIMFootprintColorAsync(Project.Current.GetID(), _internalMapMemberID);
       
      if (!(cimColorResult is null))
      {
         
        this.CIMColor = cimColorResult;
        this.PrimaryColor = cimColorResult.ConvertCIMColorToMediaColor();
      }
      else
      {
        // Picks random palette entries until one is not transparent, then derives the CIM form
        // from it so both color properties agree.
        do
        {
          PrimaryColor = GeneralUtil.GenerateRandomColor[new Random().Next(GeneralUtil.GenerateRandomColor.Length)];
        } while (PrimaryColor == Brushes.Transparent.Color);
        
        this.CIMColor = PrimaryColor.ConvertMediaColorToCIMColor();
      }

      this._videoController.StepBackwardTimeIncrement = this._defaultStepBackIncrement;
      this._videoController.StepForwardTimeIncrement = this._defaultStepForwardIncrement;
      // Pan and zoom bounds come from the controller's native frame width and height.
      this._videoPanZoomUtility = new VideoPanZoomUtility(this._videoController.Width, this._videoController.Height);

      // Very long videos need to update more often.
      if ((_videoController.EndTime - _videoController.StartTime) > new TimeSpan(0, 0, 2, 0))
      {
        this._videoStatusTimer = new DispatcherTimer
        {
          Interval = new TimeSpan(0, 0, 0, 0, 25)
        };
      }
      else
      {
        this._videoStatusTimer = new DispatcherTimer
        {
          Interval = new TimeSpan(0, 0, 0, 0, 100)
        };
      }

      this._videoStatusTimer.Tick += this.VideoStatusTimer_Tick;      
      this._videoStatusTimer.Start();
    }
    #endregion
    #region Properties

    public string ElapsedTime
    {
      get
      {
        return _elapsedTime;
      }

      private set
      {
        SetProperty(ref _elapsedTime, value, () => ElapsedTime);
      }
    }

    public MapViewInternal MapViewInternal
    {
      get
      {
        return _mapViewInternal;
      }

      private set
      {
        SetProperty(ref _mapViewInternal, value, () => MapViewInternal);
      }
    }

    public string MapInformation
    {
      get
      {
        return _mapInformation;
      }

      set
      {
        SetProperty(ref _mapInformation, value, () => MapInformation);
      }
    }

    public string MapName
    {
      get
      {
        return _mapName;
      }

      set
      {
        SetProperty(ref _mapName, value, () => MapName);
      }
    }

    public uint PaneInstanceID
    {
      get
      {
        return _paneInstanceID;
      }

      set
      {
        _paneInstanceID = value;
      }
    }

    public string PlaybackRateString
    {
      get
      {
        return _playbackRateString;
      }
      set
      {
        SetProperty(ref _playbackRateString, value, () => PlaybackRateString);
      }
    }

    public double PlaybackRate
    {
      get
      {
        return _playbackRate;
      }
      set
      {
        SetProperty(ref _playbackRate, value, () => PlaybackRate);
      }
    }

    public CIMColor CIMColor
    {
      get
      {
        return _cimColor;
      }
      set
      {
        SetProperty(ref _cimColor, value, () => CIMColor);
      }
    }

    public Color PrimaryColor
    {
      get
      {
        return _primaryColor;
      }
      set
      {
        SetProperty(ref _primaryColor, value, () => PrimaryColor);
      }
    }

    public string ShortName
    {
      get
      {
        // A file URI such as C:\clips\flight.ts yields "flight"; a stream yields the URI
        // authority, the host plus any non-default port.
        return this.SourceUri.IsFile ?
          Path.GetFileNameWithoutExtension(this.SourceUri.LocalPath) :
          this.SourceUri.Authority;
      }
    }

    public Uri SourceUri { get; private set; }

    public int InternalMapMemberID
    {
      get
      {
        return _internalMapMemberID;
      }
    }

    public Guid VideoID
    {
      get
      {
        return _videoID;
      }
    }

    public VideoType VideoType
    {
      get
      {
        return this.SourceUri.IsFile ? VideoType.Archive : VideoType.Stream; // file based = not streaming   non-File Based = streaming
      }
    }

    public IVideoController VideoController
    {
      get
      {
        return _videoController;
      }
    }

    public VideoPanZoomUtility VideoPanZoomUtility
    {
      get
      {
        return _videoPanZoomUtility;
      }
    }

    public double VideoWindowHeight
    {
      get
      {
        return _videoWindowHeight;
      }
      set
      {
        _videoWindowHeight = value;
      }
    }

    public double VideoWindowWidth
    {
      get
      {
        return _videoWindowWidth;
      }
      set
      {
        _videoWindowWidth = value;
      }
    }
    #endregion
    /// <summary>
    /// Runs on every timer tick. Archives, and streams whose active player reads a file, show
    /// elapsed over end time; live streams show elapsed time alone. When the elapsed time reaches
    /// one day or more on the first branch, ElapsedTime is left unchanged.
    /// </summary>
    private void UpdateStatusMessage()
    {
      if (VideoType == VideoType.Archive || (VideoType == VideoType.Stream && VideoController.ActivePlayerType == VideoPlayerType.File))
      {
        if (this._videoController.ElapsedTime.Days == 0)
        {
          // Only the hour components are compared. Elapsed 00:01:05 with end 00:03:20 gives
          // "01:05/03:20"; with end 01:02:00 it gives "00:01:05/01:02:00".
          if (this._videoController.ElapsedTime.Hours == 0 && this._videoController.EndTime.Hours == 0)
          {
            // The format is chosen by the elapsed and end times and applied to both elapsed and end
            // times.
            ElapsedTime = string.Copy($"{this._videoController.ElapsedTime.ToString(@"mm\:ss")}/{this._videoController.EndTime.ToString(@"mm\:ss")}");
          }
          else
          {
            ElapsedTime = string.Copy($"{this._videoController.ElapsedTime.ToString(@"hh\:mm\:ss")}/{this._videoController.EndTime.ToString(@"hh\:mm\:ss")}");
          }
        }
      }
      else if (VideoType == VideoType.Stream)
      {
        ElapsedTime = string.Copy($"{this._videoController.ElapsedTime.ToString(@"dd\.hh\:mm\:ss")}");
      }

      // Paused or stopped players show "-" instead of a rate.
      if (this.VideoController.VideoPlayerState == VideoPlayerState.Paused || this.VideoController.VideoPlayerState == VideoPlayerState.Stopped)
      {
        PlaybackRateString = "-";
      }
      else
      {
        var temp = this._videoController.Rate.ToString();
        // Truncates the rate text to four characters, so 1.5 becomes "1.5x", 0.3333 becomes
        // "0.33x" and 12.345 becomes "12.3x".
        temp = temp.Substring(0, Math.Min(temp.Length, 4));
        PlaybackRateString = $"{temp}x";
      }
    }

    /// <summary>
    /// Only a change to the map's Name property is handled; both the name and the combined
    /// information text are rebuilt.
    /// </summary>
    private void Map_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == @"Name")
      {
        this.MapName = this.MapViewInternal.Map.Name;
        this.MapInformation = $"{FMVResources.MapNamePrompt}{this.MapViewInternal.Map.Name}{Environment.NewLine}{this.MapViewInternal.SpatialReference.Name}";
      }
    }

    /// <summary>
    /// The update runs on a thread-pool thread, so the property change notifications it causes are
    /// raised from that thread.
    /// </summary>
    private async void VideoStatusTimer_Tick(object sender, EventArgs e)
    {
      await Task.Run(() => { UpdateStatusMessage(); });
    }

    #region Event Handlers
    /// <summary>
    /// Only the Stopped state is handled. The backing field is written directly, so no PlaybackRate
    /// change notification is raised.
    /// </summary>
    private void VideoController_OnReceivedState(object sender, OnReceivedStateEventsArgs e)
    {
      if (e.VideoState == VideoPlayerState.Stopped)
      {
        _playbackRate = double.NaN;
      }
    }
    #endregion
    #region PropertyChanged Handlers
    /// <summary>
    /// The base notification is sent first. For CIMColor, PrimaryColor is recomputed from it and
    /// the color is saved through the full motion video service under the current project and map
    /// member ID. That includes the color set during InitializeAsync, whether it was restored or
    /// randomly chosen. The save is awaited after this method has returned to its caller.
    /// </summary>
    protected override async void NotifyPropertyChanged([CallerMemberName] string name = "")
    {
      base.NotifyPropertyChanged(name);
      switch (name)
      {
        case "CIMColor":
          PrimaryColor = _cimColor.ConvertCIMColorToMediaColor();
          await FullMotionVideoModule.FullMotionVideoHost.FullMotionVideoService.SetCIMFootprintColorAsync(FullMotionVideoModule.CurrentProjectID, InternalMapMemberID, _cimColor);
          break;
      }
    }
    #endregion
    #region IDisposable
    private bool _disposed = false;

    /// <summary>
    /// Suppresses finalization because all cleanup has already been done on this path.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A second call returns at once. On the finalizer path (disposing false) no handlers or
    /// managed objects are touched; only the disposed flag is set.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
        return;
      if (disposing)
      {
        // The handler is detached before the timer is stopped, so no further tick runs the status
        // update.
        if (_videoStatusTimer != null)
        {
          this._videoStatusTimer.Tick -= this.VideoStatusTimer_Tick;
          this._videoStatusTimer.Stop();
          this._videoStatusTimer = null;
        }
        if (MapViewInternal != null && MapViewInternal.Map != null)
        {
          MapViewInternal.Map.PropertyChanged -= Map_PropertyChanged;
        }
        if(this._videoController != null)
        {
          this.VideoController.OnReceivedState -= this.VideoController_OnReceivedState;
        }
        // The controller is disposed only if it implements IDisposable.
        TryDispose(this.VideoController);
      }

      _disposed = true;
    }

    ~Video()
    {
      Dispose(false);
    }

    private static void TryDispose(object obj)
    {
      if (obj is IDisposable disposable)
        disposable.Dispose();
    }
    #endregion
  }
}
