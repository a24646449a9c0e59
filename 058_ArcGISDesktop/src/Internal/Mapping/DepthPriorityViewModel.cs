using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal class DepthPriorityViewModel : ViewModelBase
  {
    #region private fields
    private Map _map;
    private bool? _dialogResult;
    private ICommand _applyCommand;
    private ICommand _OKCommand;
    private ICommand _showHelpCommand;

    private System.Collections.ObjectModel.ObservableCollection<DepthPriorityInfo> _depthPriorityInfos = new System.Collections.ObjectModel.ObservableCollection<DepthPriorityInfo>();
    #endregion

    public DepthPriorityViewModel()
    {
      // Apply is enabled only while some row's edited value differs from its layer's current
      // DepthPriority.
      _applyCommand = new RelayCommand(() => { OnApply(); }, () => { return DepthPriorityInfos.Any(p => p.Layer.DepthPriority != p.DepthPriority); });
      _OKCommand = new RelayCommand(() => { OnOK(); }, () => { return true; });
      _showHelpCommand = new RelayCommand(() => { OnShowHelp(); }, () => { return true; });
    }

    public void Initialize(Map map)
    {
      // A null map leaves the list empty and _map unset.
      if (map == null)
        return;

      _map = map;

      // Lists only normal scene layers, excluding group layers and GaussianSplatLayer. The list is
      // not cleared first, so calling this twice duplicates the rows.
      foreach (var layer in map.GetLayersAsFlattenedList().Where(p => p.SceneLayerType == CIMLayerDocument.LayerDocumentType.Normal && p.LayerType != typeof(CIMGroupLayer).Name && !(p is GaussianSplatLayer)))
        DepthPriorityInfos.Add(new DepthPriorityInfo(layer));
    }

    /// <summary>
    /// Command to apply the changed depth priorities.
    /// </summary>
    public ICommand ApplyCommand
    {
      get
      {
        return _applyCommand;
      }
    }

    /// <summary>
    /// Command to Close the Window
    /// </summary>
    public ICommand OKCommand
    {
      get
      {
        return _OKCommand;
      }
    }

    /// <summary>
    /// Command to invoke show the help.
    /// </summary>
    public ICommand ShowHelpCommand
    {
      get
      {
        return _showHelpCommand;
      }
    }



    // returns True if the OK button was clicked to close the dialog
    public bool? DialogResult
    {
      get
      {
        return _dialogResult;
      }
      set
      {
        SetProperty<bool?>(ref _dialogResult, value, () => DialogResult);
      }
    }

    public System.Collections.ObjectModel.ObservableCollection<DepthPriorityInfo> DepthPriorityInfos
    {
      get
      {
        return _depthPriorityInfos;
      }
    }
    #region Methods

    /// <summary>
    /// OK command handler
    /// </summary>
    public void OnOK()
    {
      // ok gets applied then close
      Util.NonAwaitCall(() => { return InvokeApply(); });
      // Set without waiting for the apply task, so the dialog can close while the operation is
      // still running.
      DialogResult = true;
    }

    /// <summary>
    /// Apply command handler
    /// </summary>
    public void OnApply()
    {
      // Task not awaited but come out of this implementation
      Util.NonAwaitCall(() => { return InvokeApply(); });
    }

    /// <summary>
    /// ShowHelp command handler
    /// </summary>
    public void OnShowHelp()
    {
      FrameworkApplication.ShowHelpTopic("120001064");
    }

    /// <summary>
    /// This is used to actually do the work of what Apply does
    /// </summary>
    /// <returns>Task that will complete after the operation is run</returns>
    public Task InvokeApply()
    {
      // zero means there are no pending changes so there's nothing to apply
      var changed = DepthPriorityInfos.Where(p => p.Layer.DepthPriority != p.DepthPriority);
      // changed is a lazy query that is re-run by Count and by each Select below. The layers and
      // the values stay paired by index because both come from the same source order.
      if (changed.Count() == 0)
        return Task.CompletedTask;

      // The update runs against the active map view's map through its operation manager, with all
      // changed layers in one operation.
      return MappingModule.ActiveMapViewInternal.Map.OperationManager.DoAsync(new UpdateMapMemberOperation(MappingModule.ActiveMapViewInternal.Map, changed.Select(p => (Layer)p.Layer).ToArray(), LayerProperty.DepthPriority, changed.Select(p => (object)p.DepthPriority).ToArray()));
    }
    #endregion Methods
    #region internal class

    internal class DepthPriorityInfo : PropertyChangedBase
    {
      Layer _layer;
      int _depthPriority;

      public DepthPriorityInfo(Layer layer)
      {
        _layer = layer;
        // A snapshot of the layer's value. Comparing it with the live Layer.DepthPriority is how
        // pending changes are detected.
        _depthPriority = layer.DepthPriority;
      }

      public Layer Layer
      {
        get { return _layer; }
      }
      public int DepthPriority
      {
        get => _depthPriority;
        set => SetProperty<int>(ref _depthPriority, value, () => DepthPriority);
      }
    }
    #endregion
  }
}
