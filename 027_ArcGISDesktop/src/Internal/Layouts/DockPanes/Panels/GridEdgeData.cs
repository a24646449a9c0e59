/*
 * Holds the state of one numbered map grid edge: its index, whether it is selected, a display
 * label, nullable visibility for north, south, east and west, and whether labels are vertical.
 * Property setters raise change notifications, and a real change of IsSelected also invokes the
 * optional callback given at construction. The Silent methods write the fields with no
 * notification or callback, so a caller doing a bulk load must refresh bindings itself.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  public class GridEdgeData : PropertyChangedBase
  {
    /// <summary>
    /// Optional; invoked only when IsSelected actually changes.
    /// </summary>
    private Action _notifyUpdateAction;

    private int _index;
    private bool _isSelected = true;
    private string _label = "";
    private bool? _isVisibleNorth = true;
    private bool? _isVisibleSouth = true;
    private bool? _isVisibleEast = true;
    private bool? _isVisibleWest = true;
    private bool? _areLabelsVertical = false;

    public GridEdgeData(int index, bool selected = true, Action notifyUpdateAction = null)
    {
      _index = index;
      _isSelected = selected;
      // The label is fixed here from the index, e.g. index 2 gives "3"; setting Index later does
      // not change Label.
      _label = (index + 1).ToString();
      _notifyUpdateAction = notifyUpdateAction;
    }

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        SetProperty(ref _index, value, () => Index);
      }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (SetProperty(ref _isSelected, value, () => IsSelected))
        {
          if (_notifyUpdateAction != null)
            _notifyUpdateAction(); // notify updated
        }
      }
    }

    public string Label
    {
      get { return _label; }
      set { SetProperty(ref _label, value, () => Label); }
    }

    public string Tooltip
    {
      // Built from the label on each read, and raises no change notification of its own when Label
      // changes.
      get { return string.Format(Properties.Resources.SelectedEdgeTipFmt, _label); }
    }

    public bool? IsVisibleNorth
    {
      get
      {
        return _isVisibleNorth;
      }
      set
      {
        SetProperty(ref _isVisibleNorth, value, () => IsVisibleNorth);
      }
    }

    public bool? IsVisibleSouth
    {
      get
      {
        return _isVisibleSouth;
      }
      set
      {
        SetProperty(ref _isVisibleSouth, value, () => IsVisibleSouth);
      }
    }

    public bool? IsVisibleEast
    {
      get
      {
        return _isVisibleEast;
      }
      set
      {
        SetProperty(ref _isVisibleEast, value, () => IsVisibleEast);
      }
    }

    public bool? IsVisibleWest
    {
      get
      {
        return _isVisibleWest;
      }
      set
      {
        SetProperty(ref _isVisibleWest, value, () => IsVisibleWest);
      }
    }

    // Use DIRECTLY settings props from FromList (avoids triggering extra updates)
    public void SetSelectedSilent(bool sel)
    {
      // Bypasses both the change notification and the update callback, so bound views keep the old
      // value.
      _isSelected = sel;
    }
    public void SetVisibleSilent(bool visN, bool visS, bool visE, bool visW)
    {
      _isVisibleNorth = visN;
      _isVisibleSouth = visS;
      _isVisibleEast = visE;
      _isVisibleWest = visW;
    }
    // For if some might be null
    internal void SetVisibleSilent(bool? visN, bool? visS, bool? visE, bool? visW)
    {
      // Accepts null for any side, unlike the bool overload above.
      _isVisibleNorth = visN;
      _isVisibleSouth = visS;
      _isVisibleEast = visE;
      _isVisibleWest = visW;
    }

    public bool? AreLabelsVertical
    {
      get
      {
        return _areLabelsVertical;
      }
      set
      {
        SetProperty(ref _areLabelsVertical, value, () => AreLabelsVertical);
      }
    }

    // Silent setter for bulk updating
    internal void SetVerticalLabelsSilent(bool? vertical)
    {
      // Writes the field without a change notification.
      _areLabelsVertical = vertical;
    }
  }
}
