using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;
using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// One timeline row showing the items of one layer, optionally narrowed to a single FilterValue.
  /// </summary>
  internal sealed class TimelineSwimlane : PropertyChangedBase, ITimelineSwimlane
  {
    #region fields
    private string _id;
    private string _layerUri;
    private string _layerName;
    private int _maxTemporalItemHeight = 72;
    private bool _showLayerName = false;
    private object _filterValue = null;
    private ICollectionView _collectionView;
    #endregion

    #region public properties

    /// <summary>
    /// Unique Id for TimelineSwimlane UI
    /// </summary>
    public string Id
    {
      get
      {
        return _id;
      }

      set
      {
        SetProperty(ref _id, value, nameof(Id));
      }
    }

    /// <summary>
    /// TrackTemporalInfo LayerUri that TimelineTracks are associated with
    /// </summary>

    public string LayerUri
    {
      get
      {
        return _layerUri;
      }
      set
      {
        SetProperty(ref _layerUri, value, nameof(LayerUri));
      }
    }

    /// <summary>
    /// TrackTemporalInfo LayerName that TimelineTracks are associated with
    /// </summary>
    public string LayerName
    {
      get
      {
        return _layerName;
      }
      set
      {
        SetProperty(ref _layerName, value, nameof(LayerName));
        // SwimlaneText is derived from LayerName, so bindings to it must be told too.
        NotifyPropertyChanged("SwimlaneText");
      }
    }

    /// <summary>
    /// Flag to show LayerName as a timeline track header.
    /// </summary>
    public bool ShowLayerName
    {
      get
      {
        return _showLayerName;
      }

      set
      {
        SetProperty(ref _showLayerName,value,nameof(ShowLayerName));
      }
    }
    /// <summary>
    /// Text used to show the sub types
    /// </summary>
    public string SwimlaneText 
    { 
      get
      {
        if(FilterValue!= null)
        {
          // Keeps the leading space. Example: LayerName "Roads" with FilterValue 2 gives " Roads -
          // 2".
          return $" {LayerName} - {FilterValue}";
        }
        return LayerName;
      } 
    }

    /// <summary>
    /// Maximum track height i.e. number of track items on a single track
    /// </summary>
    public int MaxTemporalItemHeight
    {
      get
      {
        return _maxTemporalItemHeight;
      }
      set
      {
        SetProperty(ref _maxTemporalItemHeight, value, nameof(MaxTemporalItemHeight));
      }
    }

    /// <summary>
    /// Value that this swimlane is intended to show the temporal item for.
    /// </summary>
    public object FilterValue
    {
      get
      {
        return _filterValue;
      }
      set
      {
        SetProperty(ref _filterValue, value, nameof(FilterValue));
        // SwimlaneText is derived from FilterValue, so bindings to it must be told too.
        NotifyPropertyChanged("SwimlaneText");
      }
    }

    /// <summary>
    /// Collection of <see cref="ITemporalItem"/> to be shown in the swimlane
    /// </summary>
    public ICollectionView TemporalItemsView
    {
      get 
      { 
        return _collectionView; 
      }
      set 
      {
        // Value must not be null. A filter already on the view is kept; only a view without one
        // gets TemporalItemFilter.
        if(value.Filter == null)
        {
          value.Filter = new Predicate<object>(TemporalItemFilter);
        }
        SetProperty(ref _collectionView, value, nameof(TemporalItemsView)); 
      }
    }

    #endregion

    #region private member

    /// <summary>
    /// An item passes when its layer URI matches and its FilterValue matches this swimlane's; null
    /// matches only null.
    /// </summary>
    private bool TemporalItemFilter(object item)
    {
      var temporalItem = item as ITemporalItem;

      if (temporalItem == null)
      {
        return false;
      }

      // A missing LayerInfo or URI compares as an empty string. Matching ignores case using the
      // current culture.
      if (!(temporalItem.LayerInfo?.URI??"").Equals(LayerUri, StringComparison.CurrentCultureIgnoreCase))
      {
        return false;
      }

      if(FilterValue == null && temporalItem.FilterValue == null)
      {
        return true;
      }

      // Uses the item value's Equals, so a swimlane with a null FilterValue rejects every item
      // that has one.
      return(temporalItem.FilterValue != null && temporalItem.FilterValue.Equals(FilterValue));


    }
    #endregion

  }
}
