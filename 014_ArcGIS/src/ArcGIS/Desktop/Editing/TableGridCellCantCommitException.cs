using System;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Thrown when a cell edit of the table grid still fails to commit after its retries.</summary>
  internal sealed class TableGridCellCantCommitException : Exception
  {
    public TableGridCellCantCommitException(string source, Exception innerException)
      : base(string.Format("{0}: the cell edit could not be committed.", source), innerException)
    {
    }
  }
}
