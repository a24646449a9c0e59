/*
 * Backs a dialog whose grid lists label scheme rows and shows an add icon only on the trailing
 * blank row. When a row edit ends, each row's icon visibility is recomputed on the QueuedTask
 * worker, and a mouse press on the grid commits the pending edit.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  /// <summary>
  /// Interaction logic for CustomLabelSchemeDialogView.xaml
  /// </summary>
  internal partial class CustomLabelSchemeDialogView : MetroWindow
  {
    public CustomLabelSchemeDialogView()
    {
      InitializeComponent();
    }

    private async void SetIconVisibility()
    {
      await QueuedTask.Run(() =>
      {

        for (int i = 0; i < _list.Items.Count; i++)
        {
          if (_list.Items[i] is SchemeRow item)
          {
            // With three rows where the third has an empty ItemValue, index 2 shows the icon and
            // indices 0 and 1 collapse; once the last row holds a value, every row collapses.
            if (i == _list.Items.Count - 1 && string.IsNullOrEmpty(item.ItemValue))
            {
              // last row &  ItemValue is empty - i.e. its the add row
              item.AddVisibility = Visibility.Visible;
            }
            else
            {
              item.AddVisibility = Visibility.Collapsed;
            }
          }
        }
      });
    }

    private void _list_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
    {
      // Not awaited, so visibility changes land after this handler returns.
      SetIconVisibility();
    }

    private void _list_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
    {
    }

    private void _list_AddingNewItem(object sender, AddingNewItemEventArgs e)
    {
    }

    private void _list_MouseDown(object sender, MouseButtonEventArgs e)
    {
      _list.CommitEdit();
    }
  }
}
