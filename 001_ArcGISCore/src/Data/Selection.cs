using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Internal.Data;
namespace ArcGIS.Core.Data
{
/// <summary>
/// A representation of a record (row or feature) selection.
/// </summary>
public sealed class Selection : CoreObjectsBase
{
    #region Fields

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly SelectionType _selectionType;

    /// <summary>
    /// Shape field name and spatial reference may be null; they are passed unchanged to every
    /// selection and cursor derived from this one.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _shapeFieldName;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly SpatialReference _spatialReference;

    #endregion

    #region Protected methods

    /// <summary>
    /// The CLSID to create a selection set
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Create a Selection Wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Selection(IntPtr selectionHandle, SelectionType selectionType, string shapeFieldName = null, SpatialReference spatialReference = null)
    {
      //Validate selection handle.
      if (selectionHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(selectionHandle));

      //Attach to the native handle.
      Attach(selectionHandle);

      //Set the shape field name
      _selectionType = selectionType;
      _shapeFieldName = shapeFieldName;
      _spatialReference = spatialReference;
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Gets the <see cref="SelectionType" />.
    /// </summary>
    /// <value>The <see cref="SelectionType" />
    /// </value>
    public SelectionType SelectionType => _selectionType;

    #endregion

    #region Public methods

    #region 3.0 API

    /// <summary>
    /// Adds the specified object IDs to this instance of <see cref="Selection"/>
    /// </summary>
    /// <param name="objectIDs">The object IDs to be added to this instance of Selection.</param>
    /// <exception cref="System.ArgumentException">Thrown when an object ID is negative.</exception>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="objectIDs"/> is null.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseNotFoundException">Thrown if <paramref name="objectIDs"/> does not exist in this selection's <see cref="Datastore" />.</exception>
    /// <exception cref="InvalidObjectException">Thrown if the object is not referenced correctly.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public void Add(IEnumerable<long> objectIDs)
    {
      // ValidateCall and the type check run before the null check, so a selection of the wrong
      // type throws InvalidOperationException even when objectIDs is null.
      ValidateCall();
      ThrowIfSelectionTypeIsNotObjectID();

      if (objectIDs == null)
        throw new ArgumentNullException(nameof(objectIDs));

      // The sequence can be enumerated up to three times (Any, the negative check, ToArray), so it
      // must yield the same items each time. An empty one returns without a native call.
      if (!objectIDs.Any())
        return;

      foreach (long id in objectIDs)
      {
        // Every ID is checked before anything is sent, so one negative ID leaves the selection
        // unchanged.
        if (id < 0)
          throw new ArgumentException("An object ID cannot be a negative number.");
      }

      try
      {
        // Only COMException is translated into the geodatabase exception types. Any other
        // exception from the native call propagates as is.
        ArcGIS.Core.Internal.Interop.Selection.Selection_AddObjectIDs(Handle, objectIDs.ToArray());
        return;
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Adds the specified global IDs to this instance of <see cref="Selection"/>
    /// </summary>
    /// <param name="globalIDs">The global IDs to be added to this instance of Selection.</param>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="globalIDs"/> is null.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseNotFoundException">Thrown if <paramref name="globalIDs"/> does not exist in this selection's <see cref="Datastore" />.</exception>
    /// <exception cref="InvalidObjectException">Thrown if the object is not referenced correctly.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public void Add(IEnumerable<Guid> globalIDs)
    {
      ValidateCall();
      ThrowIfSelectionTypeIsNotGlobalID();

      if (globalIDs == null)
        throw new ArgumentNullException(nameof(globalIDs));

      // This count sizes the array. The second pass below must yield exactly that many items, or
      // the fill throws IndexOutOfRangeException or leaves null entries.
      int idCount = globalIDs.Count();

      if (idCount == 0)
        return;

      try
      {
        string[] ids = new string[idCount];
        int index = 0;
        foreach (Guid id in globalIDs)
        {
          // The "B" format wraps the hyphenated digits in braces, so after upper-casing the result
          // looks like {3F2504E0-4F89-11D3-9A0C-0305E82C3301}.
          ids[index] = id.ToString("B").ToUpper(); //Guid as a string must be upper-cased to compare.
          index++;
        }

        ArcGIS.Core.Internal.Interop.Selection.Selection_AddGlobalIDs(Handle, ids);
        return;
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Removes the specified object IDs from this instance of <see cref="Selection"/>
    /// </summary>
    /// <param name="objectIDs">The object IDs to be removed from this instance of Selection.</param>
    /// <exception cref="System.ArgumentException">Thrown when an object ID is negative.</exception>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="objectIDs"/> is null.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseNotFoundException">Thrown if <paramref name="objectIDs"/> does not exist in this selection's <see cref="Datastore" />.</exception>
    /// <exception cref="InvalidObjectException">Thrown if the object is not referenced correctly.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public void Remove(IEnumerable<long> objectIDs)
    {
      // The sequence can be enumerated up to three times, so it must give the same items on each
      // pass.
      ValidateCall();
      ThrowIfSelectionTypeIsNotObjectID();

      if (objectIDs == null)
        throw new ArgumentNullException(nameof(objectIDs));

      if (!objectIDs.Any())
        return;

      foreach (long id in objectIDs)
      {
        if (id < 0)
          throw new ArgumentException("An object ID cannot be a negative number.");
      }

      try
      {
        ArcGIS.Core.Internal.Interop.Selection.Selection_RemoveObjectIDs(Handle, objectIDs.ToArray());
        return;
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Removes the specified global IDs from this instance of <see cref="Selection"/>
    /// </summary>
    /// <param name="globalIDs">The global IDs to be removed from this instance of Selection.</param>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="globalIDs"/> is null.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseNotFoundException">Thrown if <paramref name="globalIDs"/> does not exist in this selection's <see cref="Datastore" />.</exception>
    /// <exception cref="InvalidObjectException">Thrown if the object is not referenced correctly.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public void Remove(IEnumerable<Guid> globalIDs)
    {
      ValidateCall();
      ThrowIfSelectionTypeIsNotGlobalID();

      if (globalIDs == null)
        throw new ArgumentNullException(nameof(globalIDs));

      // As in Add, the count sizes the array, and the loop below must yield exactly that many
      // items.
      int idCount = globalIDs.Count();

      if (idCount == 0)
        return;

      try
      {
        string[] ids = new string[idCount];
        int index = 0;
        foreach (Guid id in globalIDs)
        {
          ids[index] = id.ToString("B").ToUpper(); //Guid as a string must be upper-cased to compare.
          index++;
        }

        ArcGIS.Core.Internal.Interop.Selection.Selection_RemoveGlobalIDs(Handle, ids);
        return;
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Gets the object IDs in this instance of <see cref="Selection"/>
    /// </summary>
    /// <returns>A read-only list of the object IDs in this instance of <see cref="Selection"/></returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public IReadOnlyList<long> GetObjectIDs()
    {
      ValidateCall();
      ThrowIfSelectionTypeIsNotObjectID();

      try
      {
        long[] oids = ArcGIS.Core.Internal.Interop.Selection.Selection_GetObjectIDs(Handle);

        // A null native result means an empty selection and becomes an empty list, so callers
        // never get null.
        if (oids == null)
          return new List<long>(0).AsReadOnly(); //Return an empty list.

        List<long> list = new List<long>(oids.Length);
        for (int i = 0; i < oids.Length; i++)
        {
          list.Add(oids[i]);
        }
        return list.AsReadOnly();
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Gets the global IDs in this instance of <see cref="Selection"/>
    /// </summary>
    /// <returns>A read-only list of the global IDs in this instance of <see cref="Selection"/></returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    /// <exception cref="System.NotSupportedException">Thrown when the underlying Datastore is not an Enterprise geodatabase.</exception>
    public IReadOnlyList<Guid> GetGlobalIDs()
    {
      ValidateCall();
      ThrowIfSelectionTypeIsNotGlobalID();

      try
      {
        string[] ids = ArcGIS.Core.Internal.Interop.Selection.Selection_GetGlobalIDs(Handle);

        if (ids == null)
          return new List<Guid>(0).AsReadOnly(); //Return an empty list.

        List<Guid> list = new List<Guid>(ids.Length);
        for (int i = 0; i < ids.Length; i++)
        {
          // An ID string that does not parse becomes Guid.Empty instead of failing, so the list
          // keeps one entry per native ID.
          list.Add((Guid.TryParse(ids[i], out Guid id)) ? id : Guid.Empty);
        }
        return list.AsReadOnly();
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
      catch (InvalidCastException) //Managed exception
      {
        // An InvalidCastException raised here is reported as NotSupportedException for
        // non-enterprise geodatabases.
        throw new NotSupportedException("This operation is not supported for non-enterprise geodatabases.");
      }
    }
    #endregion

    /// <summary>
    /// Throws an InvalidOperationException if the selectionType is not globalID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfSelectionTypeIsNotGlobalID()
    {
      if (SelectionType != SelectionType.GlobalID)
        throw new InvalidOperationException("Could not invoke this operation.  Reason: The SelectionType of this instance of Selection is not 'GlobalID'.");
    }

    /// <summary>
    /// This is the counterpart of the GlobalID guard. It is used by the ObjectID overloads of Add
    /// and Remove and by GetObjectIDs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfSelectionTypeIsNotObjectID()
    {
      if (SelectionType != SelectionType.ObjectID)
        throw new InvalidOperationException("Could not invoke this operation.  Reason: The SelectionType of this instance of Selection is not 'ObjectID'.");
    }

    /// <summary>
    /// Searches for features or rows in this instance of <see cref="Selection"/>.
    /// </summary>
    /// <param name="queryFilter">Is null by default - see remarks for expected behavior.  </param>
    /// <param name="useRecyclingCursor">Optional. A recycling cursor will be used unless this flag is false. </param>
    /// <returns>A RowCursor to iterate through the rows in this instance of <see cref="Selection"/>. </returns>
    /// <exception cref="System.InvalidOperationException">Thrown if queryFilter.<see cref="QueryFilter.PostfixClause"/> is not empty.</exception>
    /// <remarks>
    /// <para>If queryFilter is null, all rows are searched.</para>
    /// <para>If Dispose() is not called on the RowCursor when you are done with it, your application could run out of memory.</para>
    /// <para><paramref name="useRecyclingCursor"/> should be set to false if the RowCursor is passed across threads.</para>
    /// </remarks>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public RowCursor Search(QueryFilter queryFilter = null, bool useRecyclingCursor = true)
    {
      ValidateCall();

      try
      {
        // The converted filter is disposed when the block ends, after the native search has
        // already been called with its handle.
        using (var cimThreadBoundFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(queryFilter, _shapeFieldName))
        {
         IntPtr cimThreadBoundFilterHandle = IntPtr.Zero;
          // A null filter converts to null, and a zero handle is passed so that all rows are
          // searched.
          if (cimThreadBoundFilter != null) { cimThreadBoundFilterHandle = cimThreadBoundFilter.Handle; }

          // The cursor receives this selection's spatial reference, which may be null.
          return new RowCursor(ArcGIS.Core.Internal.Interop.Selection.Selection_Search(Handle, cimThreadBoundFilterHandle, useRecyclingCursor), _spatialReference);
        }
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Applies a QueryFilter to this instance of Selection
    /// </summary>
    /// <param name="queryFilter">The query filter to apply to this instance of Selection.</param>
    /// <param name="selectionOption">The selection option</param>
    /// <returns>A new instance of Selection</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    public Selection Select(QueryFilter queryFilter = null, SelectionOption selectionOption = SelectionOption.Normal)
    {
      // The new selection keeps this selection's type.
      return Select(queryFilter, SelectionType, selectionOption);
    }

    /// <summary>
    /// Applies a QueryFilter to this instance of Selection
    /// </summary>
    /// <param name="queryFilter">The query filter to apply to this instance of Selection.</param>
    /// <param name="selectionType">The selection type of the new selection.</param>
    /// <param name="selectionOption">The selection option</param>
    /// <returns>A new instance of Selection</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    /// <exception cref="GeodatabaseFeatureException">Thrown if there is a problem accessing the feature.</exception>
    /// <exception cref="GeodatabaseFieldException">Thrown if any field (column) operation failed.</exception>
    /// <exception cref="GeodatabaseSchemaException">Thrown if there was a problem operating against a geodatabase schema.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Selection Select(QueryFilter queryFilter, SelectionType selectionType, SelectionOption selectionOption)
    {
      ValidateCall();

      try
      {
        using (var cimThreadBoundFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(queryFilter, _shapeFieldName))
        {
          IntPtr cimThreadBoundFilterHandle = IntPtr.Zero;
          if (cimThreadBoundFilter != null) { cimThreadBoundFilterHandle = cimThreadBoundFilter.Handle; }

          // selectionType may differ from this selection's type. The result is built with the
          // requested type plus this selection's shape field name and spatial reference.
          IntPtr selectionHandle = ArcGIS.Core.Internal.Interop.Selection.Selection_Select(Handle, cimThreadBoundFilterHandle, selectionType, selectionOption);
          return new Selection(selectionHandle, selectionType, _shapeFieldName, _spatialReference);
        }
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Combines other selection and this selection. This selection remains unchanged.
    /// </summary>
    /// <param name="otherSelection">A selection to combine</param>
    /// <param name="setOperation">The selection logic to apply.</param>
    /// <returns>A selection object with the result of the operation.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    public Selection Combine(Selection otherSelection, SetOperation setOperation)
    {
      ValidateCall();

      if(otherSelection == null)
        throw new ArgumentNullException(nameof(otherSelection));

      // Both selections must pass ValidateCall before their handles reach native code.
      otherSelection.ValidateCall();

      try
      {
        IntPtr selectionHandle = ArcGIS.Core.Internal.Interop.Selection.Selection_Combine(Handle, otherSelection.Handle, setOperation);
        // The result takes this selection's type, shape field name and spatial reference, whatever
        // those of otherSelection are.
        return new Selection(selectionHandle, SelectionType, _shapeFieldName, _spatialReference);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Gets the number of records in this instance of <see cref="Selection"/>
    /// </summary>
    /// <returns>The number of records in this instance of <see cref="Selection"/></returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseTableException">Thrown if there is an underlying <see cref="Datastore"/> error.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with selections.</exception>
    public long GetCount()
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.Selection.Selection_GetCount(Handle);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }
    #endregion
  }
}
