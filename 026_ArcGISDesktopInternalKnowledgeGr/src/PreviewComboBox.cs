using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A combo box that remembers the item highlighted in its open drop-down (PreviewItem), so an
  /// editor can commit the item the user moved to with the keyboard.
  /// </summary>
  internal class PreviewComboBox : ComboBox
  {
    public PreviewComboBox()
    {
      // Focus moving between the drop-down's items bubbles up to the combo box through the
      // popup's logical parent.
      AddHandler(Keyboard.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(Item_GotKeyboardFocus), true);
    }

    /// <summary>
    /// The item highlighted in the drop-down; the selected item when the drop-down opened.
    /// </summary>
    public object PreviewItem { get; private set; }

    protected override void OnDropDownOpened(EventArgs e)
    {
      PreviewItem = SelectedItem;
      base.OnDropDownOpened(e);
    }

    private void Item_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (e.OriginalSource is ComboBoxItem container)
      {
        object item = ItemContainerGenerator.ItemFromContainer(container);
        if (item != DependencyProperty.UnsetValue)
          PreviewItem = item;
      }
    }
  }
}
