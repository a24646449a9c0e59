/*
 * Keeps a dialog window's size across sessions and passes its units grid's selection and row-edit
 * events to the view model in its data context. The saved size is applied once the window source
 * is initialised, and the current size is written back and saved when the window closes. Each grid
 * handler does nothing unless the sender's DataContext implements the expected interface.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  /// <summary>
  /// Interaction logic for XYUnitsView.xaml
  /// </summary>
  internal partial class XYUnitsView : MetroWindow
  {
    public XYUnitsView()
    {
      InitializeComponent();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);

      double width = Properties.Settings.Default.LXT_XYUnits_Width;
      // A saved width of zero or less, as before any size has been stored, keeps the width set by
      // the XAML.
      Width = width > 0 ? width : Width;

      double height = Properties.Settings.Default.LXT_XYUnits_Height;
      Height = height > 0 ? height : Height;
    }

    private void MetroWindow_Closing(object sender, CancelEventArgs e)
    {
      Properties.Settings.Default.LXT_XYUnits_Width = Width;
      Properties.Settings.Default.LXT_XYUnits_Height = Height;
      Properties.Settings.Default.Save();
    }

    private void unitsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (sender is FrameworkElement frameworkElement &&
        frameworkElement.DataContext is IItemSelectionBatch item)
      {
        // Added and removed items are applied within one batch, so the view model can treat a
        // selection change as a single update.
        item.SelectionBatchStart();
        item.SetItemsSelection(e.AddedItems, true);
        item.SetItemsSelection(e.RemovedItems, false);
        item.SelectionBatchFinish();
      }
    }

    private void unitsGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
      if (sender is FrameworkElement frameworkElement &&
        frameworkElement.DataContext is IItemEditing item)
      {
        item.setItemEditing(e?.Row?.Item);
      }
    }

    private void unitsGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
    {
      if (sender is FrameworkElement frameworkElement &&
        frameworkElement.DataContext is IItemEditing item)
      {
        // Passes true only for Commit; a cancelled edit, or a null event argument, passes false.
        item.itemEditingEnding(e?.EditAction == DataGridEditAction.Commit);
      }
    }
  }
}
