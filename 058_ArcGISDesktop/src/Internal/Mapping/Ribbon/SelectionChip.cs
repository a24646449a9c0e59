using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Point = System.Windows.Point;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The chip a click selection shows at the click when more than one feature is under it: it
  /// lists them, and picking one (or Tab) makes it the selection in the way the click's keys
  /// say (new, add, remove).
  /// </summary>
  internal class SelectionChip
  {
    private readonly MapViewInternal _mapView;
    private readonly Func<Point> _location;
    private readonly Func<bool> _shiftKey;
    private readonly Func<bool> _ctrlKey;
    private SelectionChipViewModel _viewModel;
    private ContentControl _control;

    internal SelectionChip(MapViewInternal mapView, Func<Point> location, Func<bool> shiftKey, Func<bool> ctrlKey)
    {
      _mapView = mapView;
      _location = location;
      _shiftKey = shiftKey;
      _ctrlKey = ctrlKey;
    }

    /// <summary>Whether the chip is shown.</summary>
    internal bool IsShown => _viewModel != null;

    /// <summary>The selection method of the click's keys: shift adds, control removes, else a new selection.</summary>
    internal SelectionCombinationMethod CombinationMethod =>
      _shiftKey?.Invoke() == true ? SelectionCombinationMethod.Add : _ctrlKey?.Invoke() == true ? SelectionCombinationMethod.Subtract : SelectionCombinationMethod.New;

    /// <summary>Shows the chip with the features under the click (<paramref name="pointSelection"/>) at the click.</summary>
    internal void ShowSelectionChip(SelectionSetInternal pointSelection, SelectionSetInternal mapSelection)
    {
      RemoveSelectionChip();
      var location = _location?.Invoke() ?? new Point();
      _viewModel = new SelectionChipViewModel(this, location.X, location.Y) { CombinationMethod = CombinationMethod };
      _viewModel.SetSelectionSetOnChip(pointSelection, mapSelection);
      _control = new ContentControl { Content = _viewModel };
      _viewModel.Control = _control;
      _mapView.AddOverlayControl(_control);
    }

    /// <summary>Removes the chip.</summary>
    public void RemoveSelectionChip()
    {
      if (_control != null)
        _mapView.RemoveOverlayControl(_control);
      _control = null;
      _viewModel = null;
    }

    /// <summary>Selects the chip's next feature.</summary>
    public Task SelectNextItem() => _viewModel?.SelectNextItem() ?? Task.CompletedTask;

    /// <summary>
    /// Makes a feature of the chip the selection by the method (new: the feature alone; add: the
    /// current selection and it; remove: the current selection without it); returns the selection now.
    /// </summary>
    internal Task<SelectionSetInternal> UpdateSelection(SelectionCombinationMethod method, SelectionSetInternal currentSelection, SelectionSetInternal pointSelection, Layer layer, long oid)
    {
      var map = _mapView.Map;
      if (map == null || layer == null)
        return Task.FromResult(currentSelection);
      return QueuedTask.Run(() =>
      {
        var picked = new SelectionSetInternal(map, new Dictionary<MapMember, HashSet<long>> { { layer, new HashSet<long> { oid } } });
        SelectionSetInternal result = method switch
        {
          SelectionCombinationMethod.Add => SelectionSetInternal.Union(currentSelection ?? new SelectionSetInternal(map), picked),
          SelectionCombinationMethod.Subtract => SelectionSetInternal.Difference(currentSelection ?? new SelectionSetInternal(map), picked),
          _ => picked,
        };
        result.Set();
        return result;
      });
    }
  }
}
