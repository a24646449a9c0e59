/*
 * Holds the settings that series property pages share: the chosen map frame name and the starting
 * page number. InitAsync reads them from the CIM map series and CommitAsync writes them back.
 * Choosing a map frame name finds that frame on the Layout by name, then syncs its map URI, the
 * active layout view's map view for it, and that view's scale. A scale the user edits is only
 * flagged; ApplyMapFrameScale pushes it to the frame's camera later, through an update-elements
 * operation on the queued task. Layout and MapSeries must be set before InitAsync, and edits
 * report to the parent page through SetModified.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  internal class MapSeriesViewModelBase : ViewModelBase
  {
    #region Fields
    private ObservableCollection<string> _mapFrameExclusions;
    private Scale _mapFrameScale = Scale.Empty;
    private string _mapFrameName;
    private string _mapFrameURI;
    private MapViewInternal _mapFrameView;
    private bool _mapFrameScaleChanged = false;
    private int _startingPageNumber;
    #endregion

    #region Initialization & Data Connections
    /// <summary>
    /// The name field is set first because SyncMapFrameInternal resolves the frame through
    /// MapFrame, which looks up MapFrameName. Fields are assigned directly rather than through
    /// setters, so loading never marks the page modified; change notifications are raised
    /// explicitly instead.
    /// </summary>
    internal virtual async Task InitAsync()
    {
      // map frame name
      _mapFrameName = InitialValue<string>("MapFrameName", null);
      NotifyPropertyChanged(() => MapFrameName);
      SyncMapFrameInternal(MapFrame);

      // starting page number
      _startingPageNumber = InitialValue<int>("StartingPageNumber", 1);
      NotifyPropertyChanged(() => StartingPageNumber);

      // get list of mf's to exclude in the combo
      await FindMapFrameExclusions();
    }

    /// <summary>
    /// Writes only the name and the page number; the map frame scale is applied separately by
    /// ApplyMapFrameScale.
    /// </summary>
    internal virtual Task CommitAsync()
    {
      // map frame name
      WriteValue<string>("MapFrameName", _mapFrameName);

      // starting page number
      WriteValue<int>("StartingPageNumber", _startingPageNumber);

      return Task.FromResult(0);
    }

    /// <summary>
    /// Returns a completed task when there is no frame or map view, when the scale was not edited
    /// since the last sync, or when the scale is zero or less, as with the 0 fallback set by
    /// SyncMapFrameInternal.
    /// </summary>
    internal Task ApplyMapFrameScale()
    {
      var mapFrame = MapFrame;
      if (mapFrame != null && _mapFrameView != null)
      {
        var mfGeom = mapFrame.CIMElement;
        if (_mapFrameScaleChanged && _mapFrameScale.Value > 0d)
          return QueuedTask.Run(() =>
          {
            // The frame's CIM element is edited in place and then handed to the operation that
            // updates the layout.
            var mf = mapFrame.CIMElement as CIMMapFrame;
            mf.View.Camera.Scale = _mapFrameScale.Value;
            var element = new UpdateElementsOperation(
                                Layout,
                                new[] { mapFrame.Name },
                                new CIMElement[] { mapFrame.CIMElement },
                                Resources.OperationNavigateMapFrame,
                                addToHistory: false,
                                suppressLayersSync:true);
            return Layout.OperationManager.DoAsync(element);
          });
      }
      return Task.FromResult(0);
    }

    internal void SetModified()
    {
      if (Parent != null)
        Parent.SetModified();
    }

    internal BasePageViewModel Parent { get; set; }

    internal Layout Layout { get; set; }

    internal CIMMapSeries MapSeries { get; set; }
    #endregion

    #region Common Serie Properties
    public ObservableCollection<string> MapFrameExclusions
    {
      get { return _mapFrameExclusions; }
      set
      {
        SetProperty(ref _mapFrameExclusions, value, () => MapFrameExclusions);
      }
    }
    /// <summary>
    /// Exclude the layout's map frames the series can't use so they're not showing up in the combo list
    /// </summary>
    protected Task FindMapFrameExclusions()
    {
      // Runs on the QueuedTask worker thread, where the layout's elements and the series query
      // type are read.
      return QueuedTask.Run(() =>
      {
        var mfList = Layout?.GetFlattenedElements().OfType<MapFrame>();
        var queryType = ArcGIS.Desktop.Layouts.MapSeries.QueryType(MapSeries);
        var exclusions = mfList?.Where(mf => !ArcGIS.Desktop.Layouts.MapSeries.IsEnabled(queryType, mf)).Select(mf => mf.Name);
        // An empty result is stored as null rather than as an empty collection, so the combo gets
        // null when every frame is usable or when Layout is null.
        if (exclusions == null || !exclusions.Any())
          MapFrameExclusions = null;
        else
          MapFrameExclusions = new ObservableCollection<string>(exclusions);
      });
    }
    public string MapFrameName
    {
      get { return _mapFrameName; }
      set
      {
        // Null or empty names are ignored, so this setter can never clear the frame selection.
        if (string.IsNullOrEmpty(value))
          return;
        // Only a real change triggers a resync; the returned task is not awaited.
        if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
          // requery the uri.
          SetMapFrameAsync(MapFrame);
      }
    }
    /// <summary>
    /// Looked up by name on every access, so it is null when Layout is null or when no element with
    /// that name is a MapFrame.
    /// </summary>
    protected MapFrame MapFrame
    {
      get
      {
        return Layout?.FindElement(MapFrameName) as MapFrame;
      }
    }

    public string MapFrameURI
    {
      get { return _mapFrameURI; }
      set
      {
        SetProperty(ref _mapFrameURI, value, () => MapFrameURI);
      }
    }

    public MapViewInternal MapFrameView
    {
      get { return _mapFrameView; }
      set
      {
        SetProperty(ref _mapFrameView, value, () => MapFrameView);
      }
    }

    public Scale MapFrameScale
    {
      get { return _mapFrameScale; }
      set
      {
        // Flags the value as a user edit so that ApplyMapFrameScale will push it to the camera.
        if (SetProperty(ref _mapFrameScale, value, () => MapFrameScale))
        {
          SetModified();
          _mapFrameScaleChanged = true;
        }
      }
    }

    /// <summary>
    /// Derived pages can override this to react to a newly chosen frame; the base version resyncs
    /// and marks the page modified.
    /// </summary>
    protected virtual Task SetMapFrameAsync(MapFrame mapFrame)
    {
      SyncMapFrameInternal(mapFrame);

      SetModified();
      return Task.FromResult(0);
    }

    /// <summary>
    /// Writes the scale field directly and clears the changed flag, so a sync never counts as a
    /// user edit.
    /// </summary>
    private void SyncMapFrameInternal(MapFrame mapFrame)
    {
      // The URI becomes an empty string when the frame or its map is null.
      MapFrameURI = mapFrame != null && mapFrame.Map != null ? mapFrame.Map.URI : string.Empty;
      MapViewInternal mvi = null;
      if (LayoutsModule.ActiveLayoutView != null)
        mvi = LayoutsModule.ActiveLayoutView.GetMapView(mapFrame);
      MapFrameView = mvi;
      // With no active layout view or map view, the scale falls back to new Scale(0, "0"), which
      // ApplyMapFrameScale then skips.
      _mapFrameScale = MapFrameView?.MapScale ?? new Scale(0d, "0");
      NotifyPropertyChanged(() => MapFrameScale);
      _mapFrameScaleChanged = false;
    }

    public int StartingPageNumber
    {
      get { return _startingPageNumber; }
      set
      {
        if (SetProperty(ref _startingPageNumber, value, () => StartingPageNumber))
          SetModified();
      }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Reads a common serie property
    /// </summary>
    protected virtual T InitialValue<T>(string propertyName, T emptyVal)
    {
      // Returns emptyVal when MapSeries is null, when the lookup yields null, or when it throws.
      // For example, reading StartingPageNumber with a default of 1 gives 1 on any failure.
      try
      {
        var val = emptyVal;
        if (MapSeries != null)
        {
          val = LayoutUtil.GetValue<T>(MapSeries, propertyName);
          if (val == null)
            val = emptyVal;
        }
        return val;
      }
      catch (Exception)
      {
        return emptyVal;
      }
    }

    /// <summary>
    /// Writes a common serie property
    /// </summary>
    protected virtual void WriteValue<T>(string propertyName, T value)
    {
      // Nothing is written when MapSeries is null, and any exception is swallowed.
      try
      {
        if (MapSeries != null)
        {
          LayoutUtil.SetValue<T>(MapSeries, propertyName, value);
        }
      }
      catch (Exception)
      {
      }
    }
    #endregion Private Methods
  }
}
