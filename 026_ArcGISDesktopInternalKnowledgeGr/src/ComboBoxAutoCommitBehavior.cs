/*
 * Setting IsEnabled to true on a ComboBox subscribes a DropDownClosed handler, and any other value
 * unsubscribes it. Each time the dropdown closes, the handler commits the row being edited in the
 * nearest DataGrid above the ComboBox. It then ends editing on the ComboBox's DataContext if that
 * object implements IEditableObject. A choice made in the list is therefore written back as soon
 * as the list closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public static class ComboBoxAutoCommitBehavior
  {
    public static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(ComboBoxAutoCommitBehavior),
        new PropertyMetadata(false, OnIsEnabledPropertyChanged));

    public static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    public static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }

    private static void
    OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      if (dp is ComboBox comboBox)
      {
        // The callback fires only on a real change of value, so this path never adds the handler
        // twice in a row.
        if (e.NewValue is bool && (bool)e.NewValue == true)
        {
          comboBox.DropDownClosed += ComboBoxOnDropDownClosed;
        }
        else
        {
          comboBox.DropDownClosed -= ComboBoxOnDropDownClosed;
        }
      }
    }

    private static void ComboBoxOnDropDownClosed(object sender, EventArgs e)
    {
      var cb = sender as ComboBox;
      if (cb is not null)
      {
        var dataGrid = cb.FindVisualParent<DataGrid>();
        // The second argument makes the grid leave editing mode after committing. With no DataGrid
        // above the ComboBox, this step is skipped.
        dataGrid?.CommitEdit(DataGridEditingUnit.Row, true);

        // This runs whether or not a DataGrid was found.
        if (cb.DataContext is IEditableObject editableObject) // End editing manually
        {
          editableObject.EndEdit();
        }
      }
    }
  }
}
