/*
 * Shows the selected video's metadata as a list of name/value text pairs that the user can filter
 * with a search term. The view model listens to the host's video pane activation and closing
 * events, which switch it to another video or clear the list. It also listens to the current
 * video's metadata producer, and each change either rebuilds the rows or updates them in place.
 * _video, the observable collection and its collection view are shared by these handlers, and the
 * view exists only after the first metadata update. Dispose removes each of the four subscriptions
 * the constructor makes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.Videos;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.FullMotionVideo.Videos
{
  internal class VideoMetadataDockPaneViewModel : DockPane
  {
    #region Private members

    private string _searchTerm;
    private string _videoName;
    private Video _video;
    /// <summary>
    /// Prefix placed before "map name, short name" in VideoName, and used alone when no video is
    /// selected.
    /// </summary>
    private string _videoNamePrefix = FMVResources.VideoNamePrefix;
    private ICollectionView _videoMetadataCollectionView;
    private CollectionViewSource _videoMetadataCollectionViewSource;
    private ObservableCollection<KeyValuePair<string, string>> _videoMetadataCollection;
    /// <summary>
    /// Custom DateTime pattern for the UNIX time stamp tag: abbreviated month followed by a dot,
    /// two-digit day, four-digit year, then 24-hour time with milliseconds.
    /// </summary>
    private const string UnixTimeStampMISBFormatting = "MMM. dd, yyyy. H:mm:ss.fff";
    private List<TimeSpan> timeSpanAverage = new List<TimeSpan>();
    private bool _disposed;

    #endregion

    #region Public properties

    public string VideoName
    {
      get => _videoName;
      // SetProperty raises PropertyChanged for the property named in the expression, which the
      // bound view listens to.
      set => SetProperty(ref _videoName, value, () => VideoName);
    }

    public string SearchTerm
    {
      get => _searchTerm;
      // Each assignment raises PropertyChanged, and VideoMetadataDockPaneViewModel_PropertyChanged
      // turns that into a new filter on the metadata view.
      set => SetProperty(ref _searchTerm, value, () => SearchTerm);
    }

    public CollectionViewSource VideoMetadataCollectionViewSource
    {
      get => _videoMetadataCollectionViewSource;
      // This source is replaced, not mutated, whenever the row count changes, so the notification
      // makes the view bind to the new source.
      set => SetProperty(ref _videoMetadataCollectionViewSource, value, () => VideoMetadataCollectionViewSource);
    }

    #endregion

    #region Constructors

    internal VideoMetadataDockPaneViewModel()
    {
      // Picks up the video that is already selected when the pane is created; later switches
      // arrive through OnVideoPaneActivated.
      if (FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.SelectedVideo != null)
      {
        _video = FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.SelectedVideo;
        VideoName = _videoNamePrefix + _video.MapName + ", " + _video.ShortName;
        _video.VideoController.MetadataProducer.VideoMetadataChanged += MetadataProducer_VideoMetadataChanged;
      }
      else
      {
        // With no selection the title is the prefix alone, and no metadata subscription is made.
        VideoName = _videoNamePrefix;
      }

      FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.OnVideoPaneActivated += VideosViewModel_OnVideoPaneActivated;
      FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.OnVideoPaneClosing += VideosViewModel_OnVideoPaneClosing;
      PropertyChanged += VideoMetadataDockPaneViewModel_PropertyChanged;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Turns one metadata value into display text. Byte arrays go through ConvertByteArray. The
    /// UNIX time stamp is converted to DateTime and formatted with UnixTimeStampMISBFormatting.
    /// Anything else uses ToString. The byte-array and ToString results become an empty string when
    /// IsMISBMetadataValueInvalid rejects them; the time stamp is not checked. A null ReturnValue
    /// for any tag other than the time stamp throws from ToString.
    /// </summary>
    private string FormatMetadataValue(MetaDataUID metadataUID, MetadataAttribute metadataAttribute)
    {
      var formattedValue = string.Empty;

      if (metadataAttribute.ReturnValue is byte[])
      {
        formattedValue = MetadataAttribute.ConvertByteArray((byte[])metadataAttribute.ReturnValue);
        if (GeneralUtil.IsMISBMetadataValueInvalid(formattedValue))
        {
          formattedValue = string.Empty;
        }
      }
      else if (metadataUID == MetaDataUID.UID_UNIX_TIME_STAMP)
      {
        formattedValue = Convert.ToDateTime(metadataAttribute.ReturnValue).ToString(UnixTimeStampMISBFormatting);
      }
      else
      {
        formattedValue = metadataAttribute.ReturnValue.ToString();
        if (GeneralUtil.IsMISBMetadataValueInvalid(formattedValue))
        {
          formattedValue = string.Empty;
        }
      }
      return formattedValue;
    }

    /// <summary>
    /// Builds the view filter and captures searchTerm when it is created. A blank or whitespace
    /// term lets every row through. Otherwise a row passes when its key or its value contains the
    /// term, with both upper-cased first: "head" matches a key "Platform Heading".
    /// </summary>
    private Predicate<object> GenerateVideoMetadataSearchPredicate(string searchTerm)
    {
      return item =>
      {
        if (String.IsNullOrEmpty(searchTerm) || Equals(String.Empty, searchTerm) || String.IsNullOrWhiteSpace(searchTerm))
        {
          return true;
        }

        if (((KeyValuePair<string, string>)item).Key.ToString().ToUpper().Contains(searchTerm.ToUpper()) ||
           ((KeyValuePair<string, string>)item).Value.ToString().ToUpper().Contains(searchTerm.ToUpper()))
        {
          return true;
        }
        return false;
      };
    }

    /// <summary>
    /// Rebuilds the rows from scratch when there is no collection yet or the attribute count
    /// differs from the row count; otherwise it rewrites matching rows in place. For example, with
    /// 12 rows shown, a packet of 14 attributes gives a fresh, name-sorted collection and a new
    /// CollectionViewSource whose view has no filter until SearchTerm changes again. A packet of 12
    /// attributes only replaces rows whose key equals an attribute's LDSName, and attributes with
    /// no matching row are dropped.
    /// </summary>
    private void UpdateMetadataCollections(MetadataInfo metadataInfo)
    {
      if (_videoMetadataCollection == null || _videoMetadataCollection.Count != metadataInfo.MetadataAttributes.Count)
      {
        _videoMetadataCollection = new ObservableCollection<KeyValuePair<string, string>>(
                  metadataInfo.MetadataAttributes.OrderBy(x => x.Value.LDSName).Select(x =>
                  {
                    var formattedValue = FormatMetadataValue(x.Key, x.Value);
                    return new KeyValuePair<string, string>(x.Value.LDSName, formattedValue);
                  }));
        VideoMetadataCollectionViewSource = new CollectionViewSource { Source = _videoMetadataCollection };
        _videoMetadataCollectionView = VideoMetadataCollectionViewSource.View;
      }
      else
      {
        // DeferRefresh holds the view's refresh until the using block ends, so many row
        // replacements cause one refresh instead of one per row.
        using (VideoMetadataCollectionViewSource.DeferRefresh())
        {
          foreach (var x in metadataInfo.MetadataAttributes)
          {
            // Scans every row for each attribute and replaces each row with this name, so the
            // existing row order is kept rather than re-sorted.
            for (int i = 0; i < _videoMetadataCollection.Count; i++)
            {
              if (_videoMetadataCollection[i].Key == x.Value.LDSName)
              {
                var formattedValue = FormatMetadataValue(x.Key, x.Value);
                // KeyValuePair is immutable, so the row is replaced by index, which raises a
                // Replace notification to the view.
                _videoMetadataCollection[i] = new KeyValuePair<string, string>(x.Value.LDSName, formattedValue);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Needs _videoMetadataCollectionView, which is null before the first UpdateMetadataCollections
    /// and after ResetMetadataCollection; the calling handler's catch absorbs the resulting
    /// exception.
    /// </summary>
    private void SearchVideoMetadata(string searchTerm)
    {
      _videoMetadataCollectionView.Refresh();
      // Assigning Filter makes the view re-evaluate every row against the new predicate.
      _videoMetadataCollectionView.Filter = GenerateVideoMetadataSearchPredicate(searchTerm);
    }

    /// <summary>
    /// Sets the FMV Viewer Instance
    /// </summary>
    /// <param name="video"></param>
    private void SetVideo(Video video)
    {
      // Detaches from the previous video's producer first, so that video's metadata stops reaching
      // this pane.
      if (_video != null)
      {
        _video.VideoController.MetadataProducer.VideoMetadataChanged -= MetadataProducer_VideoMetadataChanged;
      }
      _video = video;
      // If video is null because no ID matched in the activation handler, this line throws after
      // _video has been cleared; the handler catches the exception and the pane is left with no
      // video.
      VideoName = _videoNamePrefix + _video.MapName + ", " + _video.ShortName;
      video.VideoController.MetadataProducer.VideoMetadataChanged += MetadataProducer_VideoMetadataChanged;

      // Fills the rows at once from the active pane's last MetadataInfo instead of waiting for the
      // next metadata event.
      var activeVideoPane = FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.GetActiveVideoPane();
      if (activeVideoPane != null && activeVideoPane.VideoViewModel.MetadataInfo != null)
      {
        UpdateMetadataCollections(activeVideoPane.VideoViewModel.MetadataInfo);
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Detaches from the video and drops the rows, the view and the search term. The backing fields
    /// are written directly, so no PropertyChanged is raised for SearchTerm or
    /// VideoMetadataCollectionViewSource, and VideoName keeps its last text.
    /// </summary>
    public void ResetMetadataCollection()
    {
      if (_video != null)
      {
        _video.VideoController.MetadataProducer.VideoMetadataChanged -= MetadataProducer_VideoMetadataChanged;
        _video = null;
      }

      _searchTerm = null;
      if (_videoMetadataCollection != null)
      {
        // Clearing the collection before dropping the reference empties anything still bound to
        // the old collection.
        _videoMetadataCollection.Clear();
        _videoMetadataCollection = null;
      }
      _videoMetadataCollectionView = null;
      _videoMetadataCollectionViewSource = null;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Runs for each metadata change of the current video. Any exception during the update is
    /// discarded, and later events are still processed.
    /// </summary>
    private void MetadataProducer_VideoMetadataChanged(object sender, VideoMetadataEventArgs e)
    {
      try
      {
        UpdateMetadataCollections(e.MetadataInfo);
      }
      catch (Exception)
      {
      }
    }

    protected override void OnShow(bool isVisible)
    {
      base.OnShow(isVisible);

      if (_video != null)
      {
        if (isVisible)
        {
          // Removing the handler before adding it keeps exactly one subscription even if
          // OnShow(true) repeats; removing a delegate that is not attached does nothing.
          _video.VideoController.MetadataProducer.VideoMetadataChanged -= MetadataProducer_VideoMetadataChanged;
          _video.VideoController.MetadataProducer.VideoMetadataChanged += MetadataProducer_VideoMetadataChanged;
        }
        else
        {
          // No updates are processed while the pane is hidden; the rows catch up on the first
          // metadata event after the pane is shown again.
          _video.VideoController.MetadataProducer.VideoMetadataChanged -= MetadataProducer_VideoMetadataChanged;
        }
      }
    }

    private void VideoMetadataDockPaneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        // Only SearchTerm changes re-filter the view; VideoName and
        // VideoMetadataCollectionViewSource notifications pass through unchanged.
        if (e.PropertyName == "SearchTerm")
        {
          SearchVideoMetadata(SearchTerm);
        }
      }
      catch (Exception)
      {
      }
    }

    private void VideosViewModel_OnVideoPaneActivated(object sender, OnVideoPaneActivatedEventArgs e)
    {
      try
      {
        // SingleOrDefault yields null when no video has the ID and throws when more than one does;
        // both cases end in the catch.
        SetVideo(FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.Videos.SingleOrDefault(x => x.VideoID == e.VideoID));
      }
      catch (Exception)
      {
      }
    }

    private void VideosViewModel_OnVideoPaneClosing(object sender, OnVideoPaneClosingEventArgs e)
    {
      try
      {
        // The pane is cleared whenever any video pane closes, whichever video this pane was
        // showing.
        ResetMetadataCollection();
      }
      catch (Exception)
      {
      }
    }

    #endregion

    #region IDispose implementation

    public void Dispose()
    {
      /*
        Call Dispose(true) to free unmanaged and managed resources.
        Call Dispose(false) to free unmanaged resources only. When both Dispose(Boolean) and the finalizer are called, there may be a concurrency issue in which the object is not completely cleaned up.
      */

      // Dispose of this object unmanaged and managed resources.
      Dispose(true);

      // Tell the garbage collector to not call the finalizer since all resources have been cleaned up.
      // If the garbage collector calls the finalizer, the code in Dispose(Boolean) is simply run again.
      System.GC.SuppressFinalize(this);
    }

    ///    <summary>
    ///      Dispose managed and unmanaged code.
    ///      Pass true if we are disposing.
    ///      It means garbage collector is calling all Dispose method manually from managed code.
    ///      Pass false when we are being called by the finalizer e.g. when the garbage
    ///      collector is being executed.
    ///    </summary>
    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls return here, so cleanup runs at most once.
      if (_disposed)
      {
        return;
      }

      // Other objects are touched only on an explicit Dispose. From the finalizer those event
      // sources may already be collected, so only the flag is set.
      if (disposing)
      {
        if (_video != null)
        {
          _video.VideoController.MetadataProducer.VideoMetadataChanged -= MetadataProducer_VideoMetadataChanged;
          _video = null;
        }
        PropertyChanged -= VideoMetadataDockPaneViewModel_PropertyChanged;
        FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.OnVideoPaneActivated -= VideosViewModel_OnVideoPaneActivated;
        FullMotionVideoModule.FullMotionVideoHost.VideosViewModel.OnVideoPaneClosing -= VideosViewModel_OnVideoPaneClosing;
      }
      _disposed = true;
    }

    ///    <summary>
    ///      This destructor will run only if the Dispose method does not get called.
    ///      It gives your object a chance to clean up properly.
    ///      This is a finalizer method and you should never call it in your code.
    ///    </summary>
    ~VideoMetadataDockPaneViewModel()
    {
      Dispose(false);
    }

    #endregion
  }
}
