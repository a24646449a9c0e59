using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The banner a view shows while a mode that the user leaves with a close button is on (profile
  /// viewing, a color vision simulation): one item a mode, bound to a <see cref="CloseControlVM"/>.
  /// </summary>
  public class CloseControl : ContentControl
  {
  }

  /// <summary>
  /// The items of the close banner, kept in the order of their sort priority. A mode has at most
  /// one item: adding an item of a mode that is already shown replaces it.
  /// </summary>
  public class CloseControlVM : PropertyChangedBase
  {
    public ObservableCollection<CloseControlItem> Items { get; } = new ObservableCollection<CloseControlItem>();

    /// <summary>
    /// Adds the item; false when an item of its mode was already shown and has been replaced
    /// (the item list then did not grow).
    /// </summary>
    public bool AddItem(CloseControlItem item)
    {
      if (item == null)
        return false;
      var existing = Items.FirstOrDefault(i => i.Type == item.Type);
      if (existing != null)
      {
        Items[Items.IndexOf(existing)] = item;
        return false;
      }
      int index = 0;
      while (index < Items.Count && Items[index].SortPriority <= item.SortPriority)
        index++;
      Items.Insert(index, item);
      return true;
    }

    /// <summary>Removes the item, calling its close action first when <paramref name="close"/> is set.</summary>
    public void RemoveItem(CloseControlItem item, bool close)
    {
      if (item == null || !Items.Remove(item))
        return;
      if (close)
        item.CloseAction?.Invoke();
    }

    /// <summary>Removes the item of the mode, calling its close action first when <paramref name="close"/> is set.</summary>
    public void RemoveItem(CloseControlType type, bool close) => RemoveItem(Items.FirstOrDefault(i => i.Type == type), close);

    /// <summary>Removes every item, calling their close actions when <paramref name="close"/> is set.</summary>
    public void ClearItems(bool close)
    {
      foreach (var item in Items.ToList())
        RemoveItem(item, close);
    }
  }

  /// <summary>One item of the close banner: its label and tooltip, and what closing it does.</summary>
  public class CloseControlItem : PropertyChangedBase
  {
    private string _label;

    public CloseControlItem(string label, string toolTip, Action closeAction, CloseControlType type = CloseControlType.Default)
    {
      _label = label;
      ToolTip = toolTip;
      CloseAction = closeAction;
      Type = type;
    }

    public string Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public string ToolTip { get; }

    public Action CloseAction { get; }

    public CloseControlType Type { get; }

    /// <summary>Items with a smaller priority stand first.</summary>
    public int SortPriority { get; set; }
  }
}
