/*
 * Records a change to the minimum and maximum values and the upper and lower labels of an
 * unclassed renderer's histogram as an undoable operation. Do, Redo and Undo each pass either the
 * new set or the old set to UpdateDockPane. UpdateDockPane writes the values through the renderer
 * service on the queued task thread, then refreshes the layer's symbolizer, except after Undo. The
 * operation counts as valid only when a layer is present and the minimum or the maximum has
 * changed.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class UnclassedRendererUpdateHistogramMinMaxValue : Operation
  {
    private Layer _layer;
    private double _oldMinValue;
    private double _oldMaxValue;
    private double _newMinValue;
    private double _newMaxValue;
    private string _identifier;
    private string _oldUpperLabel;
    private string _oldLowerLabel;
    private string _newUpperLabel;
    private string _newLowerLabel;
    private RendererTarget _rendererTarget;

    /// <summary>
    /// Each new value comes before its old one, min before max and upper label before lower, which
    /// differs from the field order and is easy to swap.
    /// </summary>
    public UnclassedRendererUpdateHistogramMinMaxValue(Layer layer, double newMinValue, double oldMinValue, double newMaxValue, double oldMaxValue, string newUpperLabel, string oldUpperLabel, string newLowerLabel, string oldLowerLabel, string identifier, RendererTarget target)
    {
      _layer = layer;
      _oldMinValue = oldMinValue;
      _oldMaxValue = oldMaxValue;
      _newMinValue = newMinValue;
      _newMaxValue = newMaxValue;
      _oldLowerLabel = oldLowerLabel;
      _oldUpperLabel = oldUpperLabel;
      _newUpperLabel = newUpperLabel;
      _newLowerLabel = newLowerLabel;

      _identifier = identifier;
      _rendererTarget = target;
    }

    ~UnclassedRendererUpdateHistogramMinMaxValue()
    {

    }

    public override string Category
    {
      get
      {
        return OperationsRes.CategoryMapping;
      }
    }

    public override string Name
    {
      get
      {
        return string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.UnclassedHistogramOperationMessage, _layer?.Name);
      }
    }

    protected override Task DoAsync()
    {
      if (!IsOperationStillValid)
        return Task.FromResult(0);

      return UpdateDockPane(_newMinValue, _newMaxValue, _newUpperLabel, _newLowerLabel, OperationType.Do);
    }

    protected override Task RedoAsync()
    {
      if (!CanRedo)
        return Task.FromResult(0);

      return UpdateDockPane(_newMinValue, _newMaxValue, _newUpperLabel, _newLowerLabel, OperationType.Redo);
    }

    public override bool CanRedo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    protected override Task UndoAsync()
    {
      if (!CanUndo)
        return Task.FromResult(0);

      return UpdateDockPane(_oldMinValue, _oldMaxValue, _oldUpperLabel, _oldLowerLabel, OperationType.Undo);
    }

    public override bool CanUndo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads as no layer, or both bounds unchanged;
    /// min 0 to 0 with max 100 to 200 stays valid, while a change to the labels alone is invalid.
    /// </summary>
    private bool IsOperationStillValid
    {
      get
      {
        if ((null == _layer) ||
          (_newMinValue == _oldMinValue) && (_newMaxValue == _oldMaxValue))
        {
          return false;
        }
        return true;
      }
    }


    private async Task UpdateDockPane(double minValue, double maxValue, string upperLabel, string lowerLabel, OperationType type)
    {
      // The renderer service call runs inside QueuedTask.Run and is awaited before any refresh.
      await QueuedTask.Run(() =>
      {
        MappingModule.Current.RendererService.UpdateUnclassedRendererHistogramMinMaxValue(_layer.ProjectID, _layer.Map.URI, _layer.URI, minValue, maxValue, upperLabel, lowerLabel, _identifier, _rendererTarget);
      });

      // Undo writes the old values but does not refresh the symbolizer.
      if (type == OperationType.Undo)
        return;

      var lsc = SymbolizerUtils.GetLayerSymbologyContentProvider(_layer);

      if (lsc != null)
      {
        await lsc.SymbolizerBase.Refresh(false);
      }

      return;
    }
  }
}
