using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// An editable combo box that, a moment after the user types (AutoCompleteComboBoxSetting's
  /// delay), shows only the items whose text matches what was typed.
  /// </summary>
  public class AutoCompleteComboBox : System.Windows.Controls.ComboBox
  {
    /// <summary>A portal folder offered in the combo box: the framework's folder entry.</summary>
    public class FolderItem : ArcGIS.Desktop.Internal.Framework.Controls.AutoCompleteComboBox.FolderItem
    {
      public FolderItem(string displayName, bool isRoot, bool isNewFolder, bool isSelected)
        : base(displayName, isRoot, isNewFolder, isSelected)
      {
      }

      public FolderItem(string displayName, string id, bool isRoot, bool isNewFolder, bool isSelected)
        : base(displayName, id, isRoot, isNewFolder, isSelected)
      {
      }
    }

    private readonly DispatcherTimer _filterTimer;

    public AutoCompleteComboBox()
    {
      IsEditable = true;
      IsTextSearchEnabled = false;
      _filterTimer = new DispatcherTimer { Interval = AutoCompleteComboBoxSetting.Default.Delay };
      _filterTimer.Tick += (s, e) =>
      {
        _filterTimer.Stop();
        ApplyFilter();
      };
      AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) =>
      {
        _filterTimer.Stop();
        _filterTimer.Start();
      }));
    }

    private void ApplyFilter()
    {
      ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource ?? Items);
      if (view == null)
        return;
      string query = Text ?? string.Empty;
      // The selected item's own text shows every item again.
      if (SelectedItem != null && string.Equals(ItemText(SelectedItem), query, StringComparison.CurrentCulture))
      {
        view.Filter = null;
        return;
      }
      view.Filter = AutoCompleteComboBoxSetting.Default.GetFilter(query, ItemText);
      if (IsKeyboardFocusWithin && !view.IsEmpty)
        IsDropDownOpen = true;
    }

    private string ItemText(object item) => item is FolderItem folder ? folder.DisplayName ?? string.Empty : item?.ToString() ?? string.Empty;
  }
}
