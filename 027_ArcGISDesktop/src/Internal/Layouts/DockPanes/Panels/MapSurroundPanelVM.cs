/*
 * A panel view model for selected map surround elements that edits the map frame they follow,
 * their out-beyond and in-beyond scales and whether they hide when empty. Query reads each
 * starting value from the elements into a backing field without committing, and finds the map view
 * of the named frame in the active layout view. Each property setter calls a matching method
 * without awaiting it; that method writes the value to the elements with WriteValue and commits it
 * as a named operation, or returns a completed task when the value did not change. Scale editing
 * also depends on the frame's map and on the active pane.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class MapSurroundPanelVM : GeneralPanelVM
  {
    #region Overrides

    internal override void Create()
    {
      base.Create();
    }

    internal override void Dispose()
    {
      base.Dispose();
    }
 
    internal override string Caption
    {
      get
      {
        return Properties.Resources.MapSurroundOptions;
      }
    }

    #endregion Overrides

    #region Properties

    private ArcGIS.Desktop.Internal.Mapping.Scale _outBeyond;

    public ArcGIS.Desktop.Internal.Mapping.Scale OutBeyond
    {
      get { return _outBeyond; }
      set
      {
        SetOutBeyondAsync(value);
      }
    }

    internal Task SetOutBeyondAsync(ArcGIS.Desktop.Internal.Mapping.Scale scale)
    {
      // Only a changed scale is written, as "MinScale" taken from scale.Value, and then committed.
      if (SetProperty(ref _outBeyond, scale, () => OutBeyond))
      {
        WriteValue<double>("MinScale", scale.Value);
        NotifyPropertyChanged("OutBeyond");
        return CommitAsync(Properties.Resources.OperationUpdateOutBeyond, false);
      }
      return Task.FromResult(0);
    }

    private ArcGIS.Desktop.Internal.Mapping.Scale _inBeyond;

    public ArcGIS.Desktop.Internal.Mapping.Scale InBeyond
    {
      get { return _inBeyond; }
      set
      {
        SetInBeyondAsync(value);
      }
    }

    internal Task SetInBeyondAsync(ArcGIS.Desktop.Internal.Mapping.Scale scale)
    {
      // The in-beyond scale is stored as "MaxScale" on the elements, mirroring the out-beyond path
      // above.
      if (SetProperty(ref _inBeyond, scale, () => InBeyond))
      {
        this.WriteValue<double>("MaxScale", scale.Value);
        NotifyPropertyChanged("InBeyond");
        return CommitAsync(Properties.Resources.OperationUpdateInBeyond, false);
      }
      return Task.FromResult(0);
    }

    private MapViewInternal _mapView;

    public MapViewInternal MapView
    {
      get { return _mapView; }
      set
      {
        SetProperty(ref _mapView, value, () => MapView);
      }
    }

    public bool IsScaleEnabled
    {
      get
      {
        // Scale editing is off when no frame name is set, when the named frame's map is a scene or
        // when a report pane is active; otherwise it is on.
        if (!string.IsNullOrEmpty(_mapFrameName))
        {
          var view = LayoutsModule.ActiveLayoutView;
          MapFrame mapFrame = view?.Layout?.FindElement(_mapFrameName) as MapFrame;
          var mapView = view?.GetMapView(mapFrame);
          if (mapView?.Map is { IsScene: true })
            return false;
        }

        if (!string.IsNullOrEmpty(_mapFrameName) && (!(FrameworkApplication.Panes.ActivePane is ArcGIS.Desktop.Internal.Reports.ReportPaneViewModel)))
          return true;
        else
          return false;
      }
    }

    private string _mapFrameName;

    public virtual string MapFrameName
    {
      get { return _mapFrameName; }
      set
      {
        SetMapFrameNameAsync(value);
      }
    }

    internal virtual Task SetMapFrameNameAsync(string value)
    {
      // A null name is ignored, so this path can change the associated frame but never clear it.
      // IsScaleEnabled is notified too because it depends on the name.
      if (value != null && (SetProperty(ref _mapFrameName, value, () => MapFrameName)))
      {
        WriteValue<string>("MapFrame", value);
        NotifyPropertyChanged("MapFrameName");
        NotifyPropertyChanged("IsScaleEnabled");
        return CommitAsync(Properties.Resources.OperationUpdateAssociatedMapFrame, false);
      }
      return Task.FromResult(0);
    }

    private bool? _hideWhenEmpty = false;

    public bool? HideWhenEmpty
    {
      get { return _hideWhenEmpty; }
      set
      {
        // A null value, meaning mixed states, is ignored, and nothing is applied when no elements
        // are selected.
        if (value.HasValue)
        {
          if (_elements?.Any() == true)
          {
            if (SetProperty(ref _hideWhenEmpty, value.Value, () => HideWhenEmpty))
              SetHideWhenEmpty(value.Value);
          }
        }
      }
    }

    internal virtual async Task SetHideWhenEmpty(bool hideWhenEmpty)
    {
      // The update is queued on the CIM thread, and the setter above does not await it.
      await QueuedTask.Run(() => ElementUtil.SetHideWhenEmptyAsync(_container, _elements, _cimElements, hideWhenEmpty));
    }

    #endregion Properties

    #region Private Methods

    internal override Task Query()
    {
      if (_elements == null || _elements.Length < 1)
        return Task.FromResult(0);

      // The frame name is read before the map view lookup below, which uses it.
      _mapFrameName = this.InitialValue<string>("MapFrame", null);
      NotifyPropertyChanged("MapFrameName");
      NotifyPropertyChanged("IsScaleEnabled");

      // Each element's custom property is converted with Convert.ToBoolean and reduced to distinct
      // values. Exactly one distinct value becomes the state, so true, true gives true, while
      // true, false gives null for mixed.
      var hideWhenEmptyDistinctValues = _elements.Select(e => System.Convert.ToBoolean(e.GetCustomProperty("HideWhenEmpty"))).Distinct();
      _hideWhenEmpty = ((hideWhenEmptyDistinctValues == null) || (hideWhenEmptyDistinctValues.Count() != 1)) ? (bool?)null : hideWhenEmptyDistinctValues.FirstOrDefault();

      NotifyPropertyChanged("HideWhenEmpty");

      var layoutView = LayoutsModule.ActiveLayoutView;
      MapFrame mapFrame = layoutView?.Layout?.FindElement(_mapFrameName) as MapFrame;

      _mapView = layoutView?.GetMapView(mapFrame);
      NotifyPropertyChanged("MapView");

      // NaN is the fallback when no value is found. With more than one CIM element a NaN gives a
      // null scale, shown as mixed, while a single element with NaN still gets a Scale built from
      // NaN and its formatted text.
      double scale = this.InitialValue<double>("MinScale", double.NaN);
      if (((_cimElements != null) && (_cimElements.Length > 1)) && (double.IsNaN(scale)))
        _outBeyond = null;
      else
        _outBeyond = new ArcGIS.Desktop.Internal.Mapping.Scale(scale, ArcGIS.Desktop.Internal.Mapping.ScalesHelper.ScaleToString(scale, ArcGIS.Desktop.Internal.Mapping.ScalesHelper.ProjectDefaultMapScaleFormat, true));
      NotifyPropertyChanged("OutBeyond");

      // The in-beyond scale follows the same NaN and element-count rule, using "MaxScale".
      scale = this.InitialValue<double>("MaxScale", double.NaN);
      if (((_cimElements != null) && (_cimElements.Length > 1)) && (double.IsNaN(scale)))
        _inBeyond = null;
      else
        _inBeyond = new ArcGIS.Desktop.Internal.Mapping.Scale(scale, ArcGIS.Desktop.Internal.Mapping.ScalesHelper.ScaleToString(scale, ArcGIS.Desktop.Internal.Mapping.ScalesHelper.ProjectDefaultMapScaleFormat, true));
      NotifyPropertyChanged("InBeyond");
      
      return base.Query();
    }

    #endregion  Private Methods
  }
}
