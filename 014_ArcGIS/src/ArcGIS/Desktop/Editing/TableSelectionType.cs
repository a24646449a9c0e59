namespace ArcGIS.Desktop.Editing
{
  /// <summary>How a select-all command changes the table's row selection (values: no file gives them).</summary>
  internal enum TableSelectionType
  {
    /// <summary>Clears the selection.</summary>
    eClear = 4380,
    /// <summary>Switches the selection (the unselected rows become the selection).</summary>
    eSwitch = 4381,
    /// <summary>Selects all rows.</summary>
    eAll = 4382,
  }
}
