using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This class represents a cursor returning Rows from tables and feature classes based on specific criteria. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// This object cannot be instantiated or disposed directly. For more information, go to Remarks section of <see cref="EditOperation.Create(System.Collections.Generic.IReadOnlyList{Row})"/>. To create this object and specify criteria use the <see cref="Table.CreateInsertCursor()"/> or <see cref="FeatureClass.CreateInsertCursor()"/> methods. To support the IDisposable interface, it will automatically dispose after the EditOperation runs.
  /// </para>
  /// <para>
  /// Call <see cref="InsertCursor.Insert"/> to insert the newly created rows into the table or feature class.  The rows are added in a batch. This is more efficient than creating a single row.
  /// </para>
  /// </remarks>
  /// <example>
  /// <para><paramref name="InsertCursor"/></para>
  /// <code lang="C#"><![CDATA[
  ///using (Geodatabase geodatabase = new Geodatabase(connectionPath))
  /// using (Table table = geodatabase.OpenDataset<Table>("TestTable"))
  /// using (RowBuffer rowBuffer = table.CreateRowBuffer())
  /// {
  ///   EditOperation createFeaturesOp = new EditOperation();
  ///   createFeaturesOp.Name = "Creating some rows";
  ///   using (InsertCursor insertCursor = table.CreateInsertCursor())
  ///   {
  ///     // Use the rowbuffer to add values.
  ///     // and call insert cursor
  ///     insertCursor.Insert(rowBuffer);
  ///   }
  ///   if (!createFeaturesOp.Execute())
  ///   {
  ///     // Do something...
  ///   }
  /// }
  ///]]></code>
  /// </example>
  /// <seealso cref="Row"/>
  /// <seealso cref="RowBuffer"/>
  /// <seealso cref="RowCursor"/>
  /// <seealso cref="FeatureClass"/>
  /// <seealso cref="Table"/>
  public sealed class InsertCursor : CoreObjectsBase
  {
    #region Private Constructors

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // The cursor is only built from a native handle, so no CLSID is needed.
      return Guid.Empty;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal InsertCursor(IntPtr cursorHandle)
    {
      // A zero handle means no native cursor, so construction stops before Attach.
      if (cursorHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("cursorHandle");
      }

      Attach(cursorHandle);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Inserts a row.
    /// </summary>
    /// <param name="rowBuffer">The row buffer.</param>
    /// <returns>The ID of the newly inserted row.</returns>
    /// <remarks>
    /// <para>
    /// Insert does not add changes to an edit operation. It will throw an <see cref="ArcGIS.Core.Data.Exceptions.GeodatabaseException"/> if called inside a <see cref="EditOperation"/> object.
    /// </para>
    /// </remarks>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method is run inside an <see cref="EditOperation"/> object.</exception>
    public long Insert(RowBuffer rowBuffer)
    {
      ValidateCall();
      // The buffer is null-checked and then validated itself, since a disposed buffer would pass
      // an invalid handle to native code.
      GeodatabaseUtil.ThrowIfArgumentIsNull(rowBuffer, "rowBuffer");

      rowBuffer.ValidateCall();

      try
      {
        // Returns the object ID the native cursor gives to the new row.
        return Core.Internal.Interop.InsertCursor.InsertCursor_Insert(Handle, rowBuffer.Handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Flushes the current batch of inserted rows to disk.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Call <see cref="InsertCursor.Flush"/> to send the rows to disk immediately as opposed to waiting for the call to the EditOperation <see cref="EditOperation.Execute"/> method.  This is useful after calling many <see cref="InsertCursor.Insert"/> calls and sending the rows over a low bandwidth connection.
    /// </para>
    /// <para>
    /// Flush will also send a constraint edit record for each item added to the batch by <see cref="InsertCursor.Insert"/> until there are either 100,000 rows in the batch or 100Mb.  This is to ensure that editors in a multi-user environment can see edited rows immediately.  Again, only use this flush if network bandwidth is low, and call <see cref="EditOperation.Execute"/> to send all additions at once for best performance.
    /// </para>
    /// </remarks>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">Invalid call due to invocation in OnRowChanged method of <see cref="Table.CreateTableChangedHandler(System.Action{RowChangedEventArgs})"/> or <see cref="Table.CreateTableChangedHandler(System.Action{RowChangedEventArgs})"/> method.</exception>
    public void Flush()
    {
      // Flush only validates this cursor; it pushes rows already given to Insert and takes no
      // buffer.
      ValidateCall();
      try
      {
        Core.Internal.Interop.InsertCursor.InsertCursor_Flush(Handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    #endregion
  }
}
