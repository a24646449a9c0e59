using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This object represents a join.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This object supports the IDisposable interface. Once it is disposed, all its methods should no longer be called and a new object should be created if necessary.  
  /// </para>
  /// <para>
  /// Note that the join does not apply any symbology or renderer information.  
  /// </para>
  /// </remarks>
  /// <example>
  /// <para><paramref name="joining a table to a featureclass"/></para>
  /// <code lang="C#"><![CDATA[
  ///using (Geodatabase geodatabase = new Geodatabase(connectionPath))
  ///using (Table table = geodatabase.OpenDataset<Table>("TableName"))
  ///using (FeatureClass featureClass = geodatabase.OpenDataset<FeatureClass>("FeatureClassName"))
  ///{
  /// // Create the join.
  /// RelationshipClassDescription relationshipClassDescription 
  ///   = new RelationshipClassDescription("TableWhereAttributeRelateNameIs"
  ///                                      , new List<RelationshipRule>()
  ///                                      { 
  ///                                        new RelationshipRule("Table_with_PK_Key", new List<string>() { "PK_Key" })
  ///                                        , new RelationshipRule("Table_with_FK_Key", new List<string>() { "FK_Key" })
  ///                                      });
  ///SchemaBuilder schemaBuilder = new SchemaBuilder(geodatabase);
  ///schemaBuilder.Create(relationshipClassDescription);
  ///if (schemaBuilder.Build())
  ///{
  ///  using (RelationshipClass relationshipClass
  ///                    = geodatabase.OpenDataset<RelationshipClass>("TableWhereAttributeRelateNameIs"))
  ///  using (QueryFilter queryFilter = new QueryFilter()
  ///                                   {
  ///                                     // QueryFilter is used to limit effected row.
  ///                                     WhereClause = "PK_Key BETWEEN '1' AND '3'"
  ///                                   })
  ///  using (Join join = new Join(new JoinDescription(relationshipClass)
  ///                              {
  ///                                QueryFilter = queryFilter
  ///                              }))
  ///  using (Table joinedTable = join.GetJoinedTable())
  ///  using (TableDefinition tableDefinition = joinedTable.GetDefinition())
  ///  using (RowCursor rowCursor = joinedTable.Search())
  ///  {
  ///    // Do something, for example read values.
  ///    IReadOnlyList<Field> fields = tableDefinition.GetFields();
  ///    while (rowCursor.MoveNext())
  ///    {
  ///      using (Row row = rowCursor.Current)
  ///      {
  ///        object value = row[fields[0].Name];
  ///      }
  ///    }
  ///  }
  ///}
  ///}
  ///]]></code>
  /// </example>
  public sealed class Join : CoreObjectsBase
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isJoinPerformedOnClientSide;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly JoinType _joinType;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // Joins are made from handles or descriptions, never by class ID, so an empty CLSID is
      // returned.
      return Guid.Empty;
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Join(IntPtr relQueryTableHandle, bool isJoinPerformedOnClientSide, JoinType joinType)
    {
      // This internal constructor trusts the caller's client-side flag and join type and only
      // checks the handle.
      if (relQueryTableHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("relQueryTableHandle");
      }

      Attach(relQueryTableHandle);
      _isJoinPerformedOnClientSide = isJoinPerformedOnClientSide;
      _joinType = joinType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Join"/> class.
    /// </summary>
    /// <param name="joinDescription">The join description.</param>
    /// <exception cref="System.ArgumentNullException">If <paramref name="joinDescription"/> is null</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="joinDescription"/> QueryFilter is not formed correctly.</exception>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">Invalid Method Call. Call must first be run on background thread. See remarks section of the class definition for further information.</exception>
    public Join(JoinDescription joinDescription)
    {
      // The thread is checked before the argument so a call on the wrong thread fails even when
      // the description is null.
      ValidateThread();
      GeodatabaseUtil.ThrowIfArgumentIsNull(joinDescription, "joinDescription");

      InternalQueryFilter internalQueryFilter = null;

      try
      {
        bool isForward = joinDescription.JoinDirection == JoinDirection.Forward;
        IntPtr queryFilterHandle = IntPtr.Zero;
        // A null selection is passed as a zero handle, which the native join reads as no
        // selection.
        IntPtr selectionHandle = (joinDescription.Selection != null)
                                 ? joinDescription.Selection.Handle
                                 : IntPtr.Zero;
        string targetFieldsString = GeodatabaseUtil.ConvertFieldNamesToString(joinDescription.TargetFields);
        // Qualified names are always off here, which is why FindFieldIgnoreQualification exists
        // for looking fields up.
        bool useQualifiedFieldNames = false;
        // If there is an issue, the client-side join will throw an exception and this join will fail.
        bool isJoinPerformedOnClientSide = joinDescription.ErrorOnFailureToProcessJoinOnServerSide;
        bool isLeftOuterJoin = joinDescription.JoinType == ArcGIS.Core.Data.JoinType.LeftOuterJoin;

        // The filter is converted for the main thread; a null result means no filter, so a zero
        // handle is passed.
        internalQueryFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(joinDescription.QueryFilter, null);
        if (internalQueryFilter != null)
        {
          queryFilterHandle = internalQueryFilter.Handle;
        }

        IntPtr relQueryTableHandle
          = Core.Internal.Interop.Join.Join_CreateJoin(joinDescription.RelationshipClass.Handle
                                                       , isForward
                                                       , queryFilterHandle
                                                       , selectionHandle
                                                       , targetFieldsString
                                                       , useQualifiedFieldNames
                                                       , isJoinPerformedOnClientSide
                                                       , isLeftOuterJoin
                                                       , out _isJoinPerformedOnClientSide);

        Attach(relQueryTableHandle);
        // The join type is taken from the description, not read back from native code.
        _joinType = joinDescription.JoinType;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
      finally
      {
        // The converted filter is disposed in finally so it is released whether the native join
        // succeeds or throws.
        if (internalQueryFilter != null)
        {
          internalQueryFilter.Dispose();
        }
      }
    }

    /// <summary>
    /// Returns the origin table.
    /// </summary>
    /// <returns>The table that sits at the origin of the join, the Origin Key, or the Primary Key side of the relationship.</returns>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="RelationshipClass.GetJoins"/> method.</exception>
    public Table GetOriginTable()
    {
      ValidateCall();

      try
      {
        bool isNativeGeodatabaseTable, isServiceGeodatabaseTable;
        Guid itemGUID;
        // The wrapper type (table, feature class, annotation or realtime class) is read from the
        // native table.
        return Core.Internal.Interop.CreateWrapperOnDataHandle<Table>(Core.Internal.Interop.Join.Join_GetOriginTable(Handle,
                                                   out isNativeGeodatabaseTable,
                                                   out itemGUID,
                                                   out isServiceGeodatabaseTable));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns the destination table.
    /// </summary>
    /// <returns>The table that sits at the destination of the join, the Foreign Key, or the Destination Key side of the relationship.</returns>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="RelationshipClass.GetJoins"/> method.</exception>
    public Table GetDestinationTable()
    {
      ValidateCall();

      try
      {
        bool isNativeGeodatabaseTable, isServiceGeodatabaseTable;
        Guid itemGUID;
        return Core.Internal.Interop.CreateWrapperOnDataHandle<Table>(Core.Internal.Interop.Join.Join_GetDestinationTable(Handle,
                                                   out isNativeGeodatabaseTable,
                                                   out itemGUID,
                                                   out isServiceGeodatabaseTable));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns the relationship class.
    /// </summary>
    /// <returns>The relationship class in the join.</returns>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="RelationshipClass.GetJoins"/> method.</exception>
    public RelationshipClass GetRelationshipClass()
    {
      ValidateCall();

      try
      {
        // The relationship class is wrapped with a null second argument, unlike tables built
        // through CreateTableWrapper.
        return new RelationshipClass(Core.Internal.Interop.Join.Join_GetRelationshipClass(Handle), null);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Gets the merged (non Esri) joined table.
    /// </summary>
    /// <returns>
    /// table that is the result of the join.
    /// </returns>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="RelationshipClass.GetJoins"/> method.</exception>
    public Table GetJoinedTable()
    {
      ValidateCall();

      // This path has no COM translation here; any error handling lies in GetJoinedTable.
      return GeodatabaseUtil.GetJoinedTable(Handle);
    }

    /// <summary>
    /// Gets the destination or the origin table depending on where the field passed in is found.
    /// </summary>
    /// <param name="field">The field to check for (as part of the destination or origin table).</param>
    /// <returns>
    /// If the field is a member of the destination table, then the destination table. Otherwise if it is a member of the origin table, then the origin table.
    /// </returns>
    /// <exception cref="ArgumentException">If <paramref name="field"/> is neither a member of the origin or destination table.</exception>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">Invalid Method Call. Call must first be run on background thread. See remarks section of the class definition for further information.</exception>
    public Table GetTableAssociatedWithField(Field field)
    {
      ValidateCall();
      // Only the field's name is sent to native code, so any field with a matching name resolves.
      GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");

      try
      {
        bool isNativeGeodatabaseTable, isServiceGeodatabaseTable;
        Guid itemGUID;
        return Core.Internal.Interop.CreateWrapperOnDataHandle<Table>(Core.Internal.Interop.Join.Join_GetTableAssociatedWithField(Handle,
                                                                                            field.Name,
                                                                                            out isNativeGeodatabaseTable,
                                                                                            out itemGUID,
                                                                                            out isServiceGeodatabaseTable));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Finds the index of the field after stripping away its paths or table name.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>This index of the field.</returns>
    /// <exception cref="ArgumentException">If field cannot be found.</exception>
    /// <exception cref="GeodatabaseRelationshipException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">If this method was called outside <see cref="RelationshipClass.GetJoins"/> method.</exception>
    public int FindFieldIgnoreQualification(string fieldName)
    {
      ValidateCall();

      try
      {
        // A null name turns into an empty string and spaces are trimmed before the lookup.
        string strippedFieldName = (fieldName != null) ? fieldName.Trim() : string.Empty;
        return Core.Internal.Interop.Join.Join_FindFieldIgnoreQualification(Handle, strippedFieldName);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    #region Overridden TableJoinDescription

    /// <summary>
    /// Gets the join type.
    /// </summary>
    public JoinType JoinType
    {
      get
      {
        return _joinType;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the join is performed on the client.
    /// </summary>
    public bool IsJoinPerformedOnClientSide
    {
      get
      {
        return _isJoinPerformedOnClientSide;
      }
    }

    #endregion
  }
}
