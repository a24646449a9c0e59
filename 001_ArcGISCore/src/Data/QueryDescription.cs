using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// What a database makes of a SQL query or table name that a query layer is to show: the table
  /// it reads, among the rest.
  /// </summary>
  public sealed class QueryDescription : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal QueryDescription(IntPtr queryDescriptionHandle)
    {
      if (queryDescriptionHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(queryDescriptionHandle));
      Attach(queryDescriptionHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>The name of the table the query reads.</summary>
    public string TableName
    {
      get
      {
        ValidateCall();
        return Interop.Database.Database_GetTableName(Handle);
      }
    }
  }
}
