/*
 * Commits the current DataGrid row when a DateTimePicker whose IsEnabled attached property is true
 * closes its popup. Setting the property to true subscribes to PopupClosed, and setting it to
 * false unsubscribes. The change callback runs only when the value actually changes, so the
 * handler is never added twice. Elements that are not a DateTimePicker are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class DateTimePickerAutoCommitBehavior
  {
    private static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(DateTimePickerAutoCommitBehavior), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

    internal static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    internal static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }

    private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      var dateTimePicker = dp as DateTimePicker;
      if (dateTimePicker != null)
      {
        if (e.NewValue is bool && (bool)e.NewValue)
        {
          dateTimePicker.PopupClosed += DateTimePicker_PopupClosed;
        }
        else
        {
          dateTimePicker.PopupClosed -= DateTimePicker_PopupClosed;
        }
      }
    }

    private static void DateTimePicker_PopupClosed(object sender, System.EventArgs e)
    {
      var dateTimePicker = sender as DateTimePicker;
      if (dateTimePicker != null)
      {
        var dataGrid = dateTimePicker.FindVisualParent<DataGrid>();
        if (dataGrid != null)
        {
          // This commits the whole row, not just the cell, and leaves edit mode; with no DataGrid
          // ancestor, closing the popup does nothing.
          dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
        }
      }
    }
  }
}
