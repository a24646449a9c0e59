/*
 * Exposes a fixed set of WPF routed commands for a table control, such as selection, field, sort,
 * export, refresh, go-to and find actions. Each public property passes its own backing field by
 * reference to EnsureCommand. That method creates the command on first access and returns the same
 * instance on every later read. One shared lock guards creation, so the first access to any
 * command is serialized.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// DataGrid built-in commands
  /// </summary>
  public static class TableControlCommands
  {
    /// <summary>
    /// One lock object for all commands, so first reads of different commands also wait on each
    /// other briefly.
    /// </summary>
    static object _synchronize = new object();
    /// <summary>
    /// Each backing field stays null until its property is first read. It then holds the one
    /// instance that property returns for the rest of the process.
    /// </summary>
    static RoutedUICommand _selectAll;
    static RoutedUICommand _switchSelection;
    static RoutedUICommand _clearSelection;
    static RoutedUICommand _toggleRowSelection;

    static RoutedUICommand _addField;
    static RoutedUICommand _deleteField;
    /// <summary>
    /// This field backs the ToggleFieldAlias property.
    /// </summary>
    static RoutedUICommand _routedUICommand;
    static RoutedUICommand _showAllFields;
    static RoutedUICommand _hideSelectedFields;
    static RoutedUICommand _sortAscending;
    static RoutedUICommand _sortDescending;
    static RoutedUICommand _customSort;
    static RoutedUICommand _export;
    static RoutedUICommand _refresh;
    static RoutedUICommand _goTo;
    static RoutedUICommand _find;

    public static RoutedUICommand SelectAll { get { return EnsureCommand(ref _selectAll, "SelectAll"); } }
    public static RoutedUICommand SwitchSelection { get { return EnsureCommand(ref _switchSelection, "SwitchSelection"); } }
    public static RoutedUICommand ClearSelection { get { return EnsureCommand(ref _clearSelection, "ClearSelection"); } }
    public static RoutedUICommand ToggleRowSelection { get { return EnsureCommand(ref _toggleRowSelection, "ToggleRowSelection"); } }

    public static RoutedUICommand AddField { get { return EnsureCommand(ref _addField, "AddField"); } }
    public static RoutedUICommand DeleteField { get { return EnsureCommand(ref _deleteField, "DeleteField"); } }
    public static RoutedUICommand ToggleFieldAlias { get { return EnsureCommand(ref _routedUICommand, "ToggleFieldAlias"); } }
    public static RoutedUICommand ShowAllFields { get { return EnsureCommand(ref _showAllFields, "ShowAllFields"); } }
    public static RoutedUICommand HideSelectedFields { get { return EnsureCommand(ref _hideSelectedFields, "HideSelectedFields"); } }
    public static RoutedUICommand SortAscending { get { return EnsureCommand(ref _sortAscending, "SortAscending"); } }
    public static RoutedUICommand SortDescending { get { return EnsureCommand(ref _sortDescending, "SortDescending"); } }
    public static RoutedUICommand CustomSort { get { return EnsureCommand(ref _customSort, "CustomSort"); } }
    public static RoutedUICommand Export { get { return EnsureCommand(ref _export, "Export"); } }

    public static RoutedUICommand Refresh { get { return EnsureCommand(ref _refresh, "Refresh"); } }

    public static RoutedUICommand GoTo { get { return EnsureCommand(ref _goTo, "GoTo"); } }

    public static RoutedUICommand Find { get { return EnsureCommand(ref _find, "Find"); } }


    /// <summary>
    /// Receives the field by ref so one helper can fill any backing field. Because the null check
    /// runs inside the lock, two threads reading a property for the first time get the same
    /// instance instead of creating two.
    /// </summary>
    private static RoutedUICommand EnsureCommand(ref RoutedUICommand command, String commandName)
    {
      lock (_synchronize)
      {
        if (null == command)
          command = new RoutedUICommand(commandName, commandName, typeof(TableControlCommands));
      }
      return command;
    }
  }
}
