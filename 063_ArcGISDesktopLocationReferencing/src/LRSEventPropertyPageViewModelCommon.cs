using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.LocationReferencing.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Shared view model of the event layer page: the event's name and its LRS properties, filled
  /// once by LoadLRSEventProperties, and the event behaviors the page is given.
  /// </summary>
  public class LRSEventPropertyPageViewModelCommon : PropertyChangedBase
  {
    string _eventNameValue = "";
    ObservableCollection<NameValuePairViewModel> _lrsFields = new ObservableCollection<NameValuePairViewModel>();
    int[,] _behaviors;
    bool _fatalError;
    string _errorText = "";

    public string EventNameLabel => LRSNetworkPropertyPageViewRes.EventNameLabel;

    public string EventNameValue
    {
      get { return _eventNameValue; }
      private set { SetProperty(ref _eventNameValue, value, () => EventNameValue); }
    }

    public ObservableCollection<NameValuePairViewModel> LrsFields
    {
      get { return _lrsFields; }
      private set { SetProperty(ref _lrsFields, value, () => LrsFields); }
    }

    /// <summary>The event behaviors of the layer as the engine gives them (a row an activity).</summary>
    public int[,] Behaviors
    {
      get { return _behaviors; }
      set { SetProperty(ref _behaviors, value, () => Behaviors); }
    }

    public bool FatalError
    {
      get { return _fatalError; }
      set { SetProperty(ref _fatalError, value, () => FatalError); }
    }

    public string ErrorText
    {
      get { return _errorText; }
      set { SetProperty(ref _errorText, value, () => ErrorText); }
    }

    /// <summary>The spatial reference of the event's network, in which the page shows the event.</summary>
    public SpatialReference NetworkSpatialReference { get; private set; }

    internal void LoadLRSEventProperties(LrsLayerInfo lrsLayerInfo, SpatialReference networkSpatialReference)
    {
      // Throws so that the hosting page's catch sets FatalError.
      if (lrsLayerInfo == null || lrsLayerInfo.EventInfo == null)
        throw new Exception("LRSEventPropertyPageViewModel - Initialize failed - missing event");

      var eventInfo = lrsLayerInfo.EventInfo;
      NetworkSpatialReference = networkSpatialReference;
      EventNameValue = lrsLayerInfo.FeatureClassName.GetUnqualifiedFieldName();
      LrsFields = new ObservableCollection<NameValuePairViewModel>
      {
        new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.EventTypeLabel, eventInfo.IsPointEvent ? LRSNetworkPropertyPageViewRes.Point : LRSNetworkPropertyPageViewRes.Line, true),
        new NameValuePairViewModel(LRSNetworkPropertyPageViewRes.SupportsSpanningRoutesLabel, eventInfo.CanSpanRoutes ? LRSNetworkPropertyPageViewRes.Yes : LRSNetworkPropertyPageViewRes.No, true)
      };
    }
  }
}
