using System;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The row that an edit operation creates: its object id and (where the table has one) its
  /// global id are known once the operation has run; before that they are null.
  /// </summary>
  public sealed class RowToken
  {
    internal RowToken() { }

    /// <summary>The object id of the created row; null until the operation has run.</summary>
    public long? ObjectID { get; internal set; }

    /// <summary>The global id of the created row; null until the operation has run or when the table has none.</summary>
    public Guid? GlobalID { get; internal set; }
  }
}
