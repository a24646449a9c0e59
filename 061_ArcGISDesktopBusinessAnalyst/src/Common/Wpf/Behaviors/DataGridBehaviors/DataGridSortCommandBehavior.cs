using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.DataGridBehaviors
{
  /// <summary>
  /// General Purpose Attached Command for DataGrid Sorting that Avoids Double Execution
  /// </summary>
  internal class DataGridSortCommandBehavior
  {
    #region fields

    /// <summary>
    /// Keeps a single SortCommandBehavior per grid, so setting Command again reuses it instead of
    /// hooking Sorting a second time.
    /// </summary>
    private static readonly DependencyProperty SortCommandBehaviorProperty =
                                   DependencyProperty.RegisterAttached("SortCommandBehavior", typeof(SortCommandBehavior), typeof(DataGrid));

    #endregion fields

    /// <summary>
    /// Assigns a Command to a DataGrid control
    /// </summary>
    /// <param name="grid">control to assign the command to</param>
    /// <param name="command">the Command to assign to the control</param>
    public static void SetCommand(DataGrid grid, ICommand command) { grid.SetValue(CommandProperty, command); }

    /// <summary>
    /// Retrieve the Command
    /// </summary>
    /// <param name="grid">control to retrieve the command from</param>
    /// <returns>The command assigned to the control</returns>
    public static ICommand GetCommand(DataGrid grid)
    {
      return grid.GetValue(CommandProperty) as ICommand;
    }

    /// <summary>
    /// The registered CommandProperty attached to a control
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(DataGridSortCommandBehavior), new PropertyMetadata(null, CommandPropertyChanged));

    #region Private Methods
    /// <summary>
    /// Handles when the Command property changes on the control
    /// </summary>
    /// <param name="d">The dependency object the property changed on</param>
    /// <param name="e">The Event Args</param>
    private static void CommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var grid = d as DataGrid;
      if (grid != null)
      {
        var command = e.NewValue as ICommand;
        // A null new value leaves the existing behavior in place with its previous command, so
        // sorting keeps running that command.
        if (command != null)
        {
          SortCommandBehavior sortCommandBehavior = grid.GetValue(SortCommandBehaviorProperty) as SortCommandBehavior;

          if (sortCommandBehavior == null)
          {
            sortCommandBehavior = new SortCommandBehavior(grid);
            grid.SetValue(SortCommandBehaviorProperty, sortCommandBehavior);
          }
          // Only the command is swapped, so the Sorting handler attached in the constructor
          // remains the only one.
          sortCommandBehavior.SortCommand = command;
        }
      }
    }

    #endregion Private Methods
  }

  /// <summary>
  /// Behavior for the DataGrid Sort
  /// </summary>
  internal class SortCommandBehavior
  {
    #region constructors 
    /// <summary>
    /// Constructs an instance of the SortCommandBehavior object and initializes the Sort Command to use
    /// </summary>
    /// <param name="grid">The DataGrid the Sort Command is bound to</param>
    /// <param name="sortCommand">The Command to execute when the Sort is clicked</param>
    public SortCommandBehavior(DataGrid grid, ICommand sortCommand = null)
    {
      SortCommand = sortCommand;
      if (grid == null) throw new System.ArgumentNullException("grid");
      // The handler is never removed, so the behavior stays alive as long as the grid does.
      grid.Sorting += new DataGridSortingEventHandler(GridSorting);
    }
    #endregion constructors 

    /// <summary>
    /// Gets or sets the sort command.
    /// </summary>
    public ICommand SortCommand { get; set; }

    #region private methods 
    void GridSorting(object sender, DataGridSortingEventArgs e)
    {
      var cmd = SortCommand;
      if (cmd != null)
      {
        // With either Shift key held the command is skipped, yet the event is still marked
        // handled, so the grid does not sort by itself either.
        if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
        {
          cmd.Execute(e);
        }
        // Setting Handled stops the grid's built-in sort whenever a command is set, so the command
        // alone sorts and no sort runs twice.
        e.Handled = true;
      }
    }
    #endregion private methods 
  }
}
