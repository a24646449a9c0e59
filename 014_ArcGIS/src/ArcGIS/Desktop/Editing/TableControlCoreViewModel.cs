using System;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The core of the table control: here only what the grid asks of it (the rest of the control is
  /// not among the part's files).
  /// </summary>
  internal partial class TableControlCoreViewModel
  {
    /// <summary>Whether cells of subtype and domain fields show the descriptions rather than the values.</summary>
    public bool ShowSubtypeDomainDescriptions { get; set; }

    /// <summary>The grid's check of its shown rows against the contingent values (null while no grid is attached).</summary>
    internal Action VisibleRowsValidation { get; private set; }

    /// <summary>Takes the grid's check of its shown rows (null when the grid lets go of the control).</summary>
    public void VisibleRowsContingentValueValidation(Action validation)
    {
      VisibleRowsValidation = validation;
    }
  }
}
