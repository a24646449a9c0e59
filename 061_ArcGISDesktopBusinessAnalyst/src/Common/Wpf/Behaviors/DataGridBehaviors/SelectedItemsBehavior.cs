using System;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  /// <summary>
  /// Provides selected items support in a datagrid that does not natively not support selected items list using MVVM.  
  /// </summary>
  internal class SelectedItemsBehavior
  {
    #region fields

    private IList _list; private readonly IControlWrapper _controlWrapper;

    #endregion fields

    /// <summary>
    /// Constructs an instance of the SelectedItemsBehavior
    /// </summary>
    /// <param name="controlWrapper">The control who's SelectedItems needs controlling</param>
    /// <param name="selectedItems">The SelectedItems that are held in the view-model</param>
    public SelectedItemsBehavior(IControlWrapper controlWrapper, IList selectedItems)
    {
      // Both arguments are required; the selected list is also the target that every selection
      // change rewrites.
      _controlWrapper = controlWrapper ?? throw new ArgumentNullException("controlWrapper");
      _list = selectedItems ?? throw new ArgumentNullException("selectedItems");

      // Initially, sync the list the to the listbox
      ListToListBox(_list, _controlWrapper);
      // The handler is added only after the first sync, so the initial selection neither runs the
      // command nor rewrites the list.
      controlWrapper.Selector.SelectionChanged += OnSelectionChanged;
    }

    public ICommand Command { get; set; }

    /// <summary>
    /// Changes the view-model bound list when the view-model is changed
    /// </summary>
    /// <param name="newList">The new list (could be null or empty)</param>
    public void ChangeList(IList newList)
    {
      // Set the new list
      _list = newList ?? new System.Collections.ArrayList();
      // Remove the change handler
      _controlWrapper.Selector.SelectionChanged -= OnSelectionChanged;
      // Sync the list to the listbox
      ListToListBox(_list, _controlWrapper);
      // Re-add the change handler
      _controlWrapper.Selector.SelectionChanged += OnSelectionChanged;
    }

    #region Private methods 

    /// <summary>
    /// Listens for selection changed event . Then send the list to the view-model using the command
    /// </summary>
    /// <param name="sender">The control that invoked the event</param>
    /// <param name="e">The arguments of the event</param>
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Sync the listbox value to the list
      ListboxToList(_controlWrapper, _list);

      // If we are using commands, call the command
      var cmd = Command;
      // The command gets the same list instance that was just rebuilt, not a copy, and is skipped
      // when CanExecute is false.
      if (cmd != null && cmd.CanExecute(_list))
      {
        cmd.Execute(_list);
      }
    }

    /// <summary>
    /// Converts view-model items to a control selected list
    /// </summary>
    /// <param name="list">view-model list</param>
    /// <param name="controlWrapper">control to contain list items</param>
    private static void ListToListBox(IList list, IControlWrapper controlWrapper)
    {
      // Clear the current selectedItems on the control
      controlWrapper.SelectedItems.Clear();

      // Flag to indicate if we need to clear and reload the list
      bool reloadList = false;

      // Each view-model item is turned into its control item before the lookup, so a row missing
      // from the grid makes ConvertVMToControl throw rather than reach the reload branch.
      foreach (var item in list.Cast<object>().Select(x => controlWrapper.ConvertVMToControl(x)))
      {
        // If the listbox contains the item, add it to the SelectedItems collection.
        if (controlWrapper.Items.IndexOf(item) >= 0)
          controlWrapper.SelectedItems.Add(item);
        else  // Otherwise, the original list contained an item that wasn't in the listbox, so set reload to true
          reloadList = true;
      }

      // If our reload flag is true, reload the list now that we have matched the list to the control list items
      if (reloadList)
        ListboxToList(controlWrapper, list);

      // Focus on the control
      controlWrapper.Selector.Focus();
    }

    /// <summary>
    /// Converts control selected list to view-model items
    /// </summary>
    /// <param name="controlWrapper">Control to contain list items</param>
    /// <param name="list">view-model list</param>
    private static void ListboxToList(IControlWrapper controlWrapper, IList list)
    {
      // Clear the list
      list.Clear();
      // Add the selected items to the list
      list.AddRange(controlWrapper.GetSelectedVMItems());
    }
    #endregion Private methods 
  }
}
