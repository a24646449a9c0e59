/*
 * Base class for results-pane components: each decides whether a layer is supported and supplies
 * its caption and tab view models. It may also react to layer or extent changes through virtual
 * hooks that do nothing by default. Derived classes report layer validity through IsLayerValid,
 * which notifies the owning ResultsPaneViewModel only when the value actually changes.
 */
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  public abstract class ResultsPaneComponent
  {
    public ResultsPaneComponent(ResultsPaneViewModel resultsPaneViewModel)
    {
      ResultsPaneViewModel = resultsPaneViewModel;
    }

    public string ErrorMessage { get; protected set; }
    
    private bool _isLayerValid;
    public bool IsLayerValid
    {
      get { return _isLayerValid; }
      protected set
      {
        if (_isLayerValid == value)
          return;

        _isLayerValid = value;

        ResultsPaneViewModel?.OnIsLayerValidChanged();
      }
    }

    protected ResultsPaneViewModel ResultsPaneViewModel { get; }
    public virtual void OnLayerChanged(Layer layer, MapMemberPropertiesChangedEventArgs ea)
    {
    }

    public virtual void OnViewerExtentChanged(Layer layer)
    {
    }

    /// <summary>
    /// The setter is private, so a derived class can change the start tab only by overriding the
    /// getter.
    /// </summary>
    public virtual int StartTabIndex { get; private set; } = 0;

    public abstract string GetCaption(Layer layer);
    public abstract Task<IEnumerable<ResultsPaneCaptionViewModel>> GetResultPaneTabsAsync(Layer layer);
    public abstract Task<(bool isSupportedLayer, Layer layer)> IsSupportedLayerAsync(Layer layer);
  }

}
