using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents a row in a realtime table of geodatabase.
  /// </summary>
  public class RealtimeRow : CoreObjectsBase
  {
    #region Private Variables
    /// <summary>
    /// Field metadata is shared through the cursor, so rows do not query their fields natively; it
    /// is never null after construction.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal readonly RowInfo _rowInfo;
    #endregion Private Variables

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeRow"/> class.
    /// </summary>
    /// <param name="realtimeRowHandle">Row handle.</param>
    /// <param name="rowInfo">Table information cached in RealtimeCursor.</param>
    /// <remarks>internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeRow(IntPtr realtimeRowHandle, RowInfo rowInfo)
    {
      // This is checked before Attach so that a zero handle is never attached.
      if (realtimeRowHandle == IntPtr.Zero)
        throw new ArgumentNullException("realtimeRowHandle");

      // The handle is attached before rowInfo is validated, so a null rowInfo throws after the
      // handle has already been taken.
      Attach(realtimeRowHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(rowInfo, "rowInfo");

      _rowInfo = rowInfo;
    }
    #endregion Constructors

    #region Overrides

    /// <summary>
    /// Realtime rows are not created through a class ID, so an empty GUID is returned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return System.Guid.Empty;
    }

    /// <summary>
    /// A reader-writer lock for each row: value reads share it, while shape access, field lookup
    /// and Dispose take it exclusively.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly ReaderWriterLockSlim _stateMutex = new ReaderWriterLockSlim();

    /// <summary>
    /// Runs func under the row lock, in read mode by default or in write mode when exclusive is
    /// true. The lock is not recursive, so func must not call SafeCall on the same row again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal T SafeCall<T>(Func<T> func, bool exclusive = false)
    {
      if (!exclusive)
        _stateMutex.EnterReadLock();
      else
        _stateMutex.EnterWriteLock();

      try
      {
        return func();
      }
      finally
      {
        if (!exclusive)
          _stateMutex.ExitReadLock();
        else
          _stateMutex.ExitWriteLock();
      }
    }

    /// <summary>
    /// This is the void form of SafeCall, with the same locking rules and the same ban on reentrant
    /// calls.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SafeCall(Action func, bool exclusive = false)
    {
      if (!exclusive)
        _stateMutex.EnterReadLock();
      else
        _stateMutex.EnterWriteLock();

      try
      {
        func();
      }
      finally
      {
        if (!exclusive)
          _stateMutex.ExitReadLock();
        else
          _stateMutex.ExitWriteLock();
      }
    }

    /// <summary>
    /// Disposal waits for every read in progress on the row, so the handle is not released during a
    /// native call.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      SafeCall(() => base.Dispose(disposing), exclusive: true);
    }
    #endregion Overrides

    #region Public Methods

    /// <summary>
    /// The properties of the fields in this row.
    /// </summary>
    /// <returns>A read-only list of Field objects.</returns>
    public System.Collections.Generic.IReadOnlyList<Field> GetFields()
    {
      // This is answered from cached metadata, with no lock or native call.
      return _rowInfo.Fields;
    }

    /// <summary>
    /// Gets the object ID.
    /// </summary>
    /// <returns>The object ID.</returns>
    /// <exception cref="COMException">Thrown when an unexpected COM error code is returned that was not translated.</exception>
    /// <exception cref="GeodatabaseException"> When an error occurs on the geodatabase.</exception>
    public System.Int64 GetObjectID()
    {
      return SafeCall(() =>
      {
        return GeodatabaseUtil.GetObjectID(Handle);
      });
    }
    #endregion Public Methods

    #region Indexers

    /// <summary>
    /// Value of the field at the given index.
    /// </summary>
    /// <remarks>
    ///   The following list shows the primitive types returned, depending on the field's geodatabase field type:
    ///   <list type="table">
    ///     <listheader>
    ///     <term>FieldType</term>
    ///     <term>.NET Type</term>
    ///     </listheader>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Integer</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.SmallInteger</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Double</term>
    ///       <term><see cref="System.Double"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Single</term>
    ///       <term><see cref="System.Single"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.String</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GUID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Date</term>
    ///       <term><see cref="System.DateTime"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Raster</term>
    ///       <term><see cref="ArcGIS.Core.Data.Raster.RasterValue"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Blob</term>
    ///       <term><see cref="System.IO.Stream"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.OID</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Geometry</term>
    ///       <term><see cref="ArcGIS.Core.Geometry.Geometry"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.BigInteger</term>
    ///       <term><see cref="System.Int64"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.XML</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GlobalID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///   </list>
    /// </remarks>
    public virtual object this[int index]
    {
      get
      {
        return GetRowValue(index);
      }
    }

    /// <summary>
    /// Gets the value at the given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The value.</returns>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal object GetRowValue(int index)
    {
      // The read lock lets many threads read values at once while blocking Dispose.
      return SafeCall(() =>
      {
        object value = null;

        // Blob values are handed over as a MemoryStream over the returned bytes, or as null when
        // the field is empty.
        if (IsFieldAtIndexOfType(index, FieldType.Blob))
        {
          byte[] bValue = GeodatabaseUtil.GetRowValue(Handle, index, FieldType.Blob) as byte[];
          // Wrap with a readonly memory stream
          value = bValue == null ? null : new MemoryStream(bValue);
        }
        else if (IsFieldAtIndexOfType(index, FieldType.Raster))
        {
          // A zero raster handle means no value and gives null.
          var rasterHandle = ArcGIS.Core.Internal.Interop.Row.Row_GetRasterValue(Handle, index);
          value = rasterHandle == IntPtr.Zero ? null : new RasterValue(rasterHandle);
        }
        else
        {
          value = GeodatabaseUtil.GetRowValue(Handle, index);
        }

        return value;
      });
    }

    /// <summary>
    /// Returns false for an index outside the cached fields instead of throwing, so a bad index
    /// falls through to the generic reader, which reports its own error.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool IsFieldAtIndexOfType(int index, FieldType type)
    {
      try
      {
        return type == _rowInfo.Fields[index].FieldType;
      }
      catch (Exception) { }
      return false;
    }

    /// <summary>
    /// Gets the value of the field with the specified name.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>Value of field with the specified name.</returns>
    /// <remarks>
    ///   The following list shows the primitive types returned, depending on the field's geodatabase field type:
    ///   <list type="table">
    ///     <listheader>
    ///     <term>FieldType</term>
    ///     <term>.NET Type</term>
    ///     </listheader>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Integer</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.SmallInteger</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Double</term>
    ///       <term><see cref="System.Double"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Single</term>
    ///       <term><see cref="System.Single"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.String</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GUID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Date</term>
    ///       <term><see cref="System.DateTime"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Raster</term>
    ///       <term><see cref="ArcGIS.Core.Data.Raster.RasterValue"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Blob</term>
    ///       <term><see cref="System.IO.Stream"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.OID</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Geometry</term>
    ///       <term><see cref="ArcGIS.Core.Geometry.Geometry"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.BigInteger</term>
    ///       <term><see cref="System.Int64"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.XML</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GlobalID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///   </list>
    /// </remarks>
    public object this[string fieldName]
    {
      // FindField takes the write lock and releases it before the indexer takes the read lock, so
      // the two calls do not nest.
      get { return this[FindField(fieldName)]; }
    }

    #endregion Indexers

    #region Field and Source Methods
    /// <summary>
    /// Gets the index of the field.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>Index of the field.</returns>
    /// <exception cref="COMException">Thrown when an unexpected COM error code is returned that was not translated.</exception>
    /// <exception cref="GeodatabaseException"> When an error occurs on the geodatabase.</exception>
    public int FindField(string fieldName)
    {
      return SafeCall(() =>
      {
        try
        {
          // A null name becomes an empty string and surrounding spaces are removed before the
          // lookup.
          string trimmedName = fieldName != null ? fieldName.Trim() : string.Empty;

          return ArcGIS.Core.Internal.Interop.Row.Row_FindField(Handle, trimmedName);
        }
        catch (COMException exception)
        {
          throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
      }, exclusive: true);
    }

    /// <summary>
    /// Gets the realtime row source.
    /// </summary>
    /// <returns>Source of the realtime row.</returns>
    /// <exception cref="COMException">Thrown when an unexpected COM error code is returned that was not translated.</exception>
    /// <exception cref="GeodatabaseException"> When an error occurs on the geodatabase.</exception>
    public RealtimeRowSource GetRowSource()
    {
      // This reports whether the row came from the initial search or from the stream, under a read
      // lock.
      return SafeCall(() =>
      {
        try
        {
          return ArcGIS.Core.Internal.Interop.RealtimeRowEvent.RealtimeRowEvent_GetSource(Handle);
        }
        catch (COMException exception)
        {
          throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
      });
    }
    #endregion Field and Source Methods
  }
}
