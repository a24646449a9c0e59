using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This class represents an index on a field, group of fields, or a spatial index on a geometry field (such as an SDE Spatial Index).
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class supports the IDisposable interface. Once it is disposed, all its methods should no longer be called and a new object should be created if necessary.  
  /// </para>
  /// <para>
  /// Some of the methods are specific to the dataset type so use the TableDefinition.CanCreateIndexes() or FeatureClassDefinition.CanCreateIndexes() method to determine the dataset type's capabilities.
  /// </para>
  /// <para>
  /// An index name will be returned for all indexes. You should always specify table index or spatial index in the name to be consistent with Esri indexes.
  /// </para>
  /// </remarks>
  /// <example>
  /// <para><paramref name="Creating an Index"/></para>
  /// <code lang="C#"><![CDATA[
  ///using (Geodatabase geodatabase = new Geodatabase(connectionPath))
  ///{
  ///  using (Table table = geodatabase.OpenDataset<Table>("TestTable"))
  ///  {
  ///    EditOperation createIndexOp = new EditOperation();
  ///    createIndexOp.Name = "Creating an index";
  ///
  ///    IReadOnlyList<Field> fields = table.GetDefinition().GetFields();
  ///
  ///    // Get the objectid field which is not nullable (i.e. no unknown values)
  ///    Field objectIdField = fields.FirstOrDefault(f => f.FieldType == FieldType.OID && f.IsNullable == false);
  ///
  ///    // An index can only be created on a non-nullable field
  ///    if (objectIdField != null)
  ///    {
  ///      createIndexOp.CreateIndex(table, objectIdField);
  ///    }
  ///    else
  ///    {
  ///      createIndexOp.CreateIndex(table, new List<Field>() { fields[0] });
  ///    }
  ///    if (!createIndexOp.Execute())
  ///    {
  ///      // Do something...
  ///    }
  ///  }
  ///}
  ///]]></code>
  /// </example>
  public sealed class Index : CoreObjectsBase
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty CLSID is returned because instances are only made from an existing native handle,
      // never created by class ID.
      return Guid.Empty;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Index(IntPtr indexHandle)
    {
      // Index objects only wrap handles handed out by the native layer; a zero handle is rejected
      // here.
      if (indexHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("indexHandle");
      }

      Attach(indexHandle);
    }

    #region Public Methods

    /// <summary>
    /// Gets the index name, which might possibly be an empty string.
    /// </summary>
    /// <remarks>
    /// Specify the following names and Pro SDK will generate a type specific name to be consistent with indexes created by ArcGIS and the DBMS.
    /// <para>
    ///   - <c>FileGDB or Geodatabase</c> - If blank, the name 'Index_guid' will be created, otherwise 'Index_(nameGiven)_guid'.
    /// </para>
    /// <para>
    ///   - <c>Mobile Geodatabase</c> - If blank, the name '(nameGiven)_guid' will be created.
    /// </para>
    /// <para>
    ///   - <c>SQL Server</c> - to match Esri convention, you should specify 'UPPER_nameGiven' and the Pro SDK will create the name 'UPPER_nameGiven_guid'.
    ///</para>
    /// </remarks>
    /// <returns>
    /// The index name.
    /// </returns>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public string GetName()
    {
      // Each accessor validates the call first so a disposed index throws
      // InvalidOperationException before the handle is used.
      ValidateCall();
      try
      {
        return Core.Internal.Interop.Index.Index_GetName(Handle);
      }
      catch (COMException e)
      {
        // Native COM failures are mapped to the SDK's geodatabase exceptions, the same way in
        // every accessor of this class.
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns a value indicating if the index is unique.
    /// </summary>
    /// <returns>True if index is unique, false otherwise.</returns>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public bool IsUnique()
    {
      ValidateCall();
      try
      {
        return Core.Internal.Interop.Index.Index_IsUnique(Handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns a value indicating if the index sorts attribute values in ascending order.
    /// </summary>
    /// <returns>True if index is ascending, false if descending.</returns>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public bool IsAscending()
    {
      ValidateCall();
      try
      {
        return Core.Internal.Interop.Index.Index_IsAscending(Handle);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Gets the fields that make up this index.
    /// </summary>
    /// <returns>
    /// The fields that make up this index.
    /// </returns>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public IReadOnlyList<Field> GetFields()
    {
      ValidateCall();
      try
      {
        // The native field collection is wrapped in managed Field objects, so each call builds a
        // new list.
        return GeodatabaseUtil.WrapHandleInFieldObject(Core.Internal.Interop.Index.Index_GetFields(Handle));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Finds the position of a field within this index.
    /// </summary>
    /// <returns>
    /// The index of the field specified.
    /// </returns>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public int FindField(string fieldName)
    {
      ValidateCall();
      try
      {
        // A null name becomes an empty string and surrounding spaces are trimmed before the native
        // lookup, so " OBJECTID " and "OBJECTID" find the same field.
        string strippedFieldName = (fieldName != null) ? fieldName.Trim() : string.Empty;
        return Core.Internal.Interop.Index.Index_FindField(Handle, strippedFieldName);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns a value indicating if the index is text based.
    /// </summary>
    /// <returns>True if text indexing.</returns>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="Table.GetIndexes"/> or <see cref="FeatureClass.GetIndexes"/> method.</exception>
    public bool IsFullText()
    {
      ValidateCall();
      // This call has no COM translation, so a native failure here surfaces as a raw COMException.
      return Core.Internal.Interop.Index.Index_IsFullText(Handle);
    }
    #endregion
  }
}
