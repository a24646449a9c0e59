using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>A row of the table pane's grid: its values in the grid's column order.</summary>
  internal class TableGridRow
  {
    private bool _contingentValuesValidated;

    internal object[] Values { get; set; }

    /// <summary>Whether the row is the grid's row for a new record (not yet in the table).</summary>
    internal bool IsNewRow { get; set; }

    /// <summary>
    /// The check of the row's values against the table's contingent values (the table control sets
    /// it); it gives the value indexes that break them. Null where the table has none.
    /// </summary>
    internal Func<TableGridRow, IEnumerable<int>> ContingentValuesValidator { get; set; }

    /// <summary>The value indexes that break the table's contingent values at the last check.</summary>
    internal HashSet<int> InvalidContingentValues { get; } = new HashSet<int>();

    /// <summary>The field whose edit starts with typed text, and that text (see SetStartEditText).</summary>
    internal TablePaneField StartEditField { get; private set; }

    internal string StartEditText { get; private set; }

    /// <summary>Checks the values against the contingent values once (again with force, after the values changed).</summary>
    internal void ValidateContingentValues(bool force = false)
    {
      if (_contingentValuesValidated && !force)
        return;
      _contingentValuesValidated = true;
      InvalidContingentValues.Clear();
      var invalid = ContingentValuesValidator?.Invoke(this);
      if (invalid != null)
        InvalidContingentValues.UnionWith(invalid);
    }

    /// <summary>
    /// Keeps the text typed on the field's cell to start its edit with; false (nothing kept) for no
    /// field, a field the row has no value for, or a read only field.
    /// </summary>
    internal bool SetStartEditText(TablePaneField field, string text)
    {
      if (field == null || Values == null || field.ValueIndex < 0 || field.ValueIndex >= Values.Length ||
          (field.FieldDescription?.ReadOnly ?? false))
        return false;
      StartEditField = field;
      StartEditText = text;
      return true;
    }

    /// <summary>Takes the text kept to start the field's edit with (null where none is kept for it).</summary>
    internal string TakeStartEditText(TablePaneField field)
    {
      if (field == null || StartEditField != field)
        return null;
      string text = StartEditText;
      StartEditField = null;
      StartEditText = null;
      return text;
    }
  }
}
