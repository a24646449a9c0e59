using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// This class represents a single row of the results of a KnowledgeGraph query. The SchemaTable provided
  /// with the result sets provides details as to what/how data can be accessed.
  /// </summary>
  public class KnowledgeGraphRow : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly SpatialReference _spatialReference; // row-specific spatial reference to convert results into

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="rowHandle">A valid ptr for a KnowledgeGraph row. This ptr will in turn hold ptrs 
    /// for KnowledgeGraph objects and values</param>
    /// <param name="spatialReference">spatial reference to assign objects to if they contain 
    /// position data (points, lines, etc)</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphRow(IntPtr rowHandle, SpatialReference spatialReference)
    {
      // A zero handle would leave the row attached to nothing, so it is rejected before Attach is
      // called.
      if (rowHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(rowHandle));

      this.Attach(rowHandle);
      _spatialReference = spatialReference;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>
    /// Returns the count of values that can be obtained by this row.
    /// </summary>
    /// <returns>The row value count or 0 if it has no values</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public UInt64 GetCount()
    {
      ValidateCall();

      try
      {
        // Native failures arrive as COMException and are turned into geodatabase exceptions, a
        // pattern used in all these wrappers.
        return Interop.KnowledgeGraphRow.KnowledgeGraphRow_GetCount(Handle);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Return the value for a column in this row's results set.
    /// </summary>
    /// <param name="index">The index of the column to get the value for (zero-based)</param>
    /// <returns>A .Net native object or a KnowledgeGraphValue by-ref object for types that cannot be
    /// marshalled by value into a .Net native type (eg arrays, objects)</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public object this[Int32 index]
    {
      get
      {
        ValidateCall();

        try
        {
          // varType tells TranslateValue how to read the raw value. Composite values come back as
          // wrapper objects tied to this row's handle.
          var value = Interop.KnowledgeGraphRow.KnowledgeGraphRow_GetValue(Handle, index, out var varType);

          // Passes the column index and the row's spatial reference, so geometry values are
          // converted into that reference.
          return KGDataUtilities.TranslateValue(Handle, GraphHandleType.Row, value, varType, _spatialReference, 0, "", index);
        }
        catch (COMException ce)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ce);
        }
      }
    }
  }
}
