/*
 * Attaches a SelectedItemsBehavior to a DataGrid through two bindable attached properties, Items
 * and Command. Each grid keeps one behavior instance in a private attached property. Whichever
 * change callback runs first creates that instance, and the other reuses it. If Command is set
 * before Items, the behavior starts on an empty ArrayList, which a later Items change replaces
 * through ChangeList.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  internal static class DataGridSelectedItemsBehavior
  {
    /// <summary>
    /// Per-grid store for the behavior; both change callbacks read it first, so a grid never gets a
    /// second instance.
    /// </summary>
    private static readonly DependencyProperty SelectedItemsBehaviorProperty =
        DependencyProperty.RegisterAttached(
            "SelectedItemsBehavior",
            typeof(SelectedItemsBehavior),
            typeof(System.Windows.Controls.DataGrid),
            null);

    public static readonly DependencyProperty ItemsProperty =
        DependencyProperty.RegisterAttached(
            "Items",
            typeof(System.Collections.IList),
            typeof(DataGridSelectedItemsBehavior),
            new PropertyMetadata(null, ItemsPropertyChanged));

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached(
            "Command",
            typeof(ICommand),
            typeof(DataGridSelectedItemsBehavior),
            new PropertyMetadata(null, CommandPropertyChanged));

    public static void SetItems(System.Windows.Controls.DataGrid listBox, System.Collections.IList list)
    {
      listBox.SetValue(ItemsProperty, list);
    }

    public static System.Collections.IList GetItems(System.Windows.Controls.DataGrid listBox)
    {
      return listBox.GetValue(ItemsProperty) as System.Collections.IList;
    }

    public static void SetCommand(System.Windows.Controls.DataGrid listBox, ICommand command)
    {
      listBox.SetValue(CommandProperty, command);
    }

    public static ICommand GetCommand(System.Windows.Controls.DataGrid listBox)
    {
      return listBox.GetValue(CommandProperty) as ICommand;
    }

    private static void CommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is System.Windows.Controls.DataGrid dataGrid)
      {
        // A null or non-command value fails this test, so clearing Command leaves the previous
        // command on an existing behavior.
        if (e.NewValue is ICommand command)
        {
          SelectedItemsBehavior selectionObserverBehavior = dataGrid.GetValue(SelectedItemsBehaviorProperty) as SelectedItemsBehavior;
          if (selectionObserverBehavior == null)
          {
            // Placeholder list until Items is set; ItemsPropertyChanged then swaps it out through
            // ChangeList.
            selectionObserverBehavior = new SelectedItemsBehavior(new DataGridWrapper(dataGrid), new System.Collections.ArrayList());
            dataGrid.SetValue(SelectedItemsBehaviorProperty, selectionObserverBehavior);
          }

          selectionObserverBehavior.Command = command;
        }
      }
    }

    private static void ItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Items is ignored unless the grid already has Extended selection when the value changes, so
      // SelectionMode should be set before Items.
      if (d is System.Windows.Controls.DataGrid dataGrid && dataGrid.SelectionMode == DataGridSelectionMode.Extended)
      {
        System.Collections.IList list = (System.Collections.IList)e.NewValue;
        SelectedItemsBehavior selectionObserverBehavior = dataGrid.GetValue(SelectedItemsBehaviorProperty) as SelectedItemsBehavior;
        if (selectionObserverBehavior == null)
        {
          selectionObserverBehavior = new SelectedItemsBehavior(new DataGridWrapper(dataGrid), list);
          dataGrid.SetValue(SelectedItemsBehaviorProperty, selectionObserverBehavior);
        }
        else
        {
          // The behavior already exists, for example created by the Command callback, so only its
          // list is replaced.
          selectionObserverBehavior.ChangeList(list);
        }
      }
    }
  }
}
