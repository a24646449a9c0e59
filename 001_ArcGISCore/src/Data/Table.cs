using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Data.Parcels;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data;
namespace ArcGIS.Core.Data
{
    /// <summary>
    /// Represents a data table in an ArcGIS database.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="Table"/> may be a miscellaneous table, a feature class, a joined table, or a table from a remote database.
    /// </para>
    /// <para class="note">
    /// <b>Note: </b>
    /// Do not dispose any object obtained from a <see cref="ArcGIS.Core.Data.Table"/> object before disposing the <see cref="ArcGIS.Core.Data.Table"/> object.
    /// </para>
    /// </remarks>
    public class Table : Dataset, IInternalTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _disposed;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected TableDefinition _tableDefinition = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly QueryLayerInfo _queryLayerInfo = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _isJoinedTableVariableSet = false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _isJoinedTable = false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _isControllerDatasetSupportedVariableSet = false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _isControllerDatasetSupported = false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool? _isDatastoreFileGDB = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool? _isDBMSOracle = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<Subtype> _contingencySubtypes = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary<string, Tuple<Field, StatisticsFunction>> _resultFieldNameToStatisticsFunctionLookupTable = null;

        #region Constructor

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Guid GetCLSID()
        {
            return Guid.Empty;
        }


        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Table()
        {
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="tableHandle"></param>
        /// <param name="datastore"></param>
        /// <param name="queryLayerInfo"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Table(IntPtr tableHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
            : base(tableHandle, datastore)
        {
            _queryLayerInfo = queryLayerInfo;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal QueryLayerInfo QueryLayerInfo
        {
            get {
                return _queryLayerInfo;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Definition CreateWrapperForDefinitionHandle()
        {
            return GetDefinition();
        }

        /// <summary>
        /// Returns the <see cref="ArcGIS.Core.Data.TableDefinition"></see> of the table.
        /// </summary>
        /// <returns></returns>
        public new TableDefinition GetDefinition()
        {
            return CreateDefinition() as TableDefinition;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Definition CreateDefinition()
        {
            return new TableDefinition(GetDefinitionHandle(), GetDatastoreInternal(), true);
        }
        #endregion

        #region Overrides

        ///<inheritdoc/>
        public override DatasetType Type
        {
            get
            {
                return DatasetType.Table;
            }
        }
        #endregion

        #region Table Methods

        #region Differences
        /// <summary>
        /// Calculates the set of rows that are different between an origin table and a destination table.
        /// </summary>
        /// <param name="targetTable">
        /// The table to which differences are computed.
        /// </param>
        /// <param name="differenceType">
        /// Determines which differences to compute.
        /// </param>
        /// <param name="queryFilter">
        /// Optional. Used to specify what subset of rows should be checked for differences. If NULL is specified, all rows will be included.
        /// In the enterprise geodatabase in client-server mode, any rows not present in the specified table referenced in "from" clause of
        /// the query filter will be excluded from the returned DifferenceCursor.
        /// </param>
        /// <returns>
        /// The invoked object is the source/origin table and the input parameter is the destination/target table.
        /// In general, all input parameters are symmetric. Since the return value is the list of rows in the origin table
        /// that differ from the target table, a single diff cursor can be used to resolve those differences in the target
        /// table through applying the changes contained within it. The only exceptions to this symmetry involve
        /// definitions of "update/*" and "*/update" changes. Update-Update returns difftypes of updates. Using Update-Update in these scenarios:
        ///    <para> - enterprise geodatabase from a branch to DEFAULT, by default, the difftype is inserts. Set the diff type and diffupdatecolumns to compare updates.</para>
        ///    <para> - file or sqlite geodatabase, the difftype is inserts. User can use it to compare updates. Set the diff type and diffupdatecolumns to compare updates.</para>
        /// <br />
        /// </returns>
        public DifferenceCursor Differences(Table targetTable, DifferenceType differenceType, QueryFilter queryFilter = null)
        {
            return Differences(targetTable, differenceType, queryFilter,
                               ServiceSynchronizationType.Synchronous);
        }

        /// <summary>
        /// Calculates the set of rows that are different between an origin table and a destination table.
        /// </summary>
        /// <param name="targetTable">
        /// The table to which differences are computed.
        /// </param>
        /// <param name="differenceType">
        /// Determines which differences to compute.
        /// </param>
        /// <param name="queryFilter">
        /// Optional. Used to specify what subset of rows should be checked for differences. If NULL is specified, all rows will be included.
        /// In the enterprise geodatabase in client-server mode, any rows not present in the specified table referenced in "from" clause of
        /// the query filter will be excluded from the returned DifferenceCursor.
        /// </param>
        /// <param name="serviceSynchronizationType">
        /// Indicates how this call interacts with the other geodatabase connections accessing the same branch in the server.
        /// </param>
        /// <returns>
        /// The invoked object is the source/origin table and the input parameter is the destination/target table.
        /// In general, all input parameters are symmetric. Since the return value is the list of rows in the origin table
        /// that differ from the target table, a single diff cursor can be used to resolve those differences in the target
        /// table through applying the changes contained within it. The only exceptions to this symmetry involve
        /// definitions of "update/*" and "*/update" changes. Update-Update returns difftypes of updates. Using Update-Update in these scenarios:
        ///    <para> - enterprise geodatabase from a branch to DEFAULT, by default, the difftype is inserts. Set the diff type and diffupdatecolumns to compare updates.</para>
        ///    <para> - file or sqlite geodatabase, the difftype is inserts. User can use it to compare updates. Set the diff type and diffupdatecolumns to compare updates.</para>
        /// <br />
        /// </returns>
        public DifferenceCursor Differences(Table targetTable, DifferenceType differenceType, QueryFilter queryFilter,
                                            ServiceSynchronizationType serviceSynchronizationType)
        {
            ValidateCall();

            if (serviceSynchronizationType < ServiceSynchronizationType.Synchronous || serviceSynchronizationType > ServiceSynchronizationType.Asynchronous)
            {
                throw new ArgumentOutOfRangeException("serviceSynchronizationType");
            }

            // The branch-versioning check runs before the null check on targetTable, so a
            // client-server branch workspace fails even when targetTable is null.
            GeodatabaseUtil.EnsureBranchVersioningWorkspaceNotRunningInClientServerMode(GetDatastoreInternal().Handle);

            GeodatabaseUtil.ThrowIfArgumentIsNull(targetTable, "targetTable");

            try
            {
                // The internal filter is disposed when this block exits. The native cursor is
                // created inside the block, while the filter handle is still alive.
                using (InternalQueryFilter internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
                {
                    IntPtr internalQueryFilterHandle = IntPtr.Zero;

                    if (internalQueryFilter != null)
                    {
                        internalQueryFilterHandle = internalQueryFilter.Handle;
                    }

                    bool synchronous = serviceSynchronizationType == ServiceSynchronizationType.Asynchronous;

                    return new DifferenceCursor(
                        ArcGIS.Core.Internal.Interop.Table.Table_Differences(Handle, targetTable.Handle, (int)differenceType,
                        internalQueryFilterHandle, synchronous),
                        CreateRowHandleWrapper());
                }
            }
            catch (NullReferenceException)
            {
                // The native layer reports unsupported sources, such as non-enterprise or joined
                // tables, as a null reference. This turns that into a clearer
                // NotSupportedException.
                throw new NotSupportedException(@"This operation is not supported for non-enterprise geodatabases or tables/feature classes that are virtual in nature, e.g., a joined table.");
            }
            catch (ArgumentException)
            {
                // Only these three difference types are remapped. Any other ArgumentException is
                // rethrown unchanged.
                if (differenceType == DifferenceType.UpdateUpdate
                    || differenceType == DifferenceType.UpdateDelete
                    || differenceType == DifferenceType.DeleteUpdate)
                {
                    throw new NotSupportedException(string.Format(
                        @"Multi-branch versioning does not support {0}, {1} and {2} as difference type for the Differences operation.",
                        DifferenceType.UpdateUpdate, DifferenceType.UpdateDelete, DifferenceType.DeleteUpdate));
                }

                throw;
            }
            catch (COMException comException)
            {
                // SCode 515 from the native layer means the source table is on DEFAULT rather than
                // a child branch.
                if (GeodatabaseExceptionUtil.ParseSCodeFromHResult(comException.HResult) == 515)
                {
                    throw new NotSupportedException("The source table must be from a child branch and cannot be from DEFAULT.");
                }
                
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Wraps the public filter in an internal filter bound to this table's shape field. Returns
        /// null for a null filter, and callers then pass IntPtr.Zero. The caller owns the result
        /// and must dispose it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private InternalQueryFilter ConvertToMainCIMThreadBoundFilter(QueryFilter queryFilter)
        {
            if (queryFilter == null)
            {
                return null;
            }

            // Spatial filters are validated first and get the spatial wrapper. Any other filter
            // gets the plain wrapper.
            SpatialQueryFilter spatialQueryFilter = queryFilter as SpatialQueryFilter;
            if (spatialQueryFilter != null)
            {
                GeodatabaseUtil.ValidateSpatialQueryFilter(spatialQueryFilter);
                return new InternalSpatialQueryFilter(spatialQueryFilter, GetShapeFieldName());
            }

            return new InternalQueryFilter(queryFilter, GetShapeFieldName());
        }

        /// <summary>
        /// Invokes error checking on rows in a selection set.
        /// </summary>
        /// <param name="selection">
        /// The selection set to check.
        /// </param>
        /// <returns>
        /// Collection of records with errors (key = OID, value = error message).
        /// </returns>
        public IReadOnlyDictionary<long, string> Validate(Selection selection)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(selection, "selection");

            selection.ValidateCall();

            // The selection is searched with a non-recycling cursor, because every row is kept in
            // a list until validation finishes.
            return CollectAndValidate(selection.Search(null, false));
        }

        /// <summary>
        /// Invokes error checking on the rows that satisfy the filter.
        /// </summary>
        /// <param name="filter">
        /// The filter selecting the rows to check.
        /// </param>
        /// <returns>
        /// Collection of records with errors (key = OID, value = error message).
        /// </returns>
        public IReadOnlyDictionary<long, string> Validate(QueryFilter filter)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(filter, "filter");

            return CollectAndValidate(Search(filter, false));
        }

        /// <summary>
        /// Takes ownership of the cursor. It buffers every row, since Table_Validate needs all
        /// object ids at once. All rows and the cursor are disposed whether validation succeeds or
        /// throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyDictionary<long, string> CollectAndValidate(RowCursor rowCursor)
        {
            var rows = new List<Row>();

            try
            {
                while (rowCursor.MoveNext())
                {
                    rows.Add(rowCursor.Current);
                }

                return ValidateRows(rows);
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot hide the result or the exception
                // from ValidateRows.
                try
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].Dispose();
                        rows[i] = null;
                    }

                    rowCursor.Dispose();
                    rowCursor = null;
                    rows = null;
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Invokes error checking on the input rows.
        /// </summary>
        /// <param name="rows">
        /// The rows to check.
        /// </param>
        /// <returns>
        /// Collection of records with errors (key = OID, value = error message).
        /// </returns>
        public IReadOnlyDictionary<long, string> Validate(IEnumerable<Row> rows)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(rows, "rows");

            return ValidateRows(rows);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyDictionary<long, string> ValidateRows(IEnumerable<Row> rows)
        {
            try
            {
                var validateMessages = new Dictionary<long, string>();

                // Count() enumerates the sequence once, and the foreach below enumerates it again.
                // A sequence that cannot be enumerated twice gives wrong ids here.
                int rowCount = rows.Count();
                // An empty input returns an empty dictionary without calling the native layer.
                if (rowCount == 0)
                {
                    return validateMessages;
                }

                long[] invalidRecordIDs = null;
                string[] errorMessages = null;

                long[] objectIDs = new long[rowCount];

                int index = 0;
                foreach (var row in rows)
                {
                    objectIDs[index] = row.GetObjectID();
                    index++;
                }
                ArcGIS.Core.Internal.Interop.Table.Table_Validate(Handle, objectIDs, out invalidRecordIDs,
                                         out errorMessages);

                // A null id array from the native call means no row failed.
                if (invalidRecordIDs == null)
                {
                    return validateMessages;
                }

                index = 0;
                for (; index < invalidRecordIDs.Length; index++)
                {
                    // invalidRecordIDs and errorMessages are paired by index. Dictionary.Add
                    // throws if the native layer reports the same id twice.
                    validateMessages.Add(invalidRecordIDs[index],
                                         TranslateHResultIntoMeaningfulMessageIfNecessary(
                                             errorMessages[index]));
                }

                return validateMessages;
            }
            catch (InvalidCastException)
            {
                throw new NotSupportedException(
                    @"This table/feature class does not support this operation.");
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Some native messages are only a numeric HRESULT, for example "-2147467259". Those are
        /// mapped to known text by SCode. Any other string, or an unknown code, is returned as is.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string TranslateHResultIntoMeaningfulMessageIfNecessary(string errorMessage)
        {
            int hResult;

            if (!Int32.TryParse(errorMessage, out hResult))
            {
                return errorMessage;
            }

            int hResultCode = GeodatabaseExceptionUtil.ParseSCodeFromHResult(hResult);
            string translatedErrorMessage;

            if (!GeodatabaseExceptionUtil.ErrorCodeToMessageLookupTable.TryGetValue(hResultCode,
                                                                                    out
                                                                                        translatedErrorMessage))
            {
                return errorMessage;
            }

            return translatedErrorMessage;
        }

        #endregion

        #region Creation
        /// <summary>
        /// Removes all rows in the table.
        /// </summary>
        private void Truncate()
        {
            ValidateCall();

            try
            {
                ArcGIS.Core.Internal.Interop.Table.Table_Truncate(Handle);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Creates an instance of the <see cref="ArcGIS.Core.Data.Row"/> class using the <see cref="ArcGIS.Core.Data.RowBuffer"/> object.
        /// </summary>
        /// <param name="rowBuffer">
        /// The row buffer object.
        /// </param>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.Row"/> object.
        /// </returns>
        public Row CreateRow(RowBuffer rowBuffer)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(rowBuffer, "rowBuffer");
            rowBuffer.ValidateCall();

            // NotImplementedException from a specialised row type means this table kind cannot
            // create rows.
            try
            {
                return CreateSpecificRow(rowBuffer);
            }
            catch (NotImplementedException)
            {
                throw new NotSupportedException(@"This table/feature class does not support this operation.");
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Row CreateSpecificRow(RowBuffer rowBuffer)
        {
            return new Row(ArcGIS.Core.Internal.Interop.Table.Table_CreateRow(Handle, rowBuffer.Handle), Definition);
        }

        /// <summary>
        /// Create a new table row buffer without any attribute information.
        /// </summary>
        /// <returns>The <see cref="ArcGIS.Core.Data.RowBuffer"/></returns>
        public RowBuffer CreateRowBuffer()
        {
            return CreateRowBuffer((Subtype)null);
        }

        /// <summary>
        /// Create a new table row buffer without any attribute information and with the subtype value set
        /// </summary>
        /// <param name="subtype">
        /// The subtype of the row buffer. This allows the row buffer to be validated.
        /// </param>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.RowBuffer"/>
        /// </returns>
        public RowBuffer CreateRowBuffer(Subtype subtype)
        {
            ValidateCall();

            try
            {
                return CreateSpecificRowBuffer(subtype);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual RowBuffer CreateSpecificRowBuffer(Subtype subtype)
        {
            IntPtr subtypeHandle = IntPtr.Zero;

            if (subtype != null)
            {
                subtype.ValidateCall();
                subtypeHandle = subtype.Handle;
            }

            IntPtr rowBufferHandle = ArcGIS.Core.Internal.Interop.Table.Table_CreateRowBuffer(Handle, subtypeHandle);

            // With no cached definition, the row layout is read from the table handle. Otherwise
            // the cached definition's fields are used.
            return Definition == null ? new RowBuffer(rowBufferHandle, GeodatabaseUtil.CreateRowInfo(Handle))
                       : new RowBuffer(rowBufferHandle, GeodatabaseUtil.CreateRowInfo(Definition.GetFieldsInternal()));
        }


        /// <summary>
        /// Creates a new table row buffer using an existing row to initialize all attributes.
        /// </summary>
        /// <param name="row">
        /// A row that belongs to this table.
        /// </param>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.RowBuffer"/>
        /// </returns>
        public RowBuffer CreateRowBuffer(Row row)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(row, "row");
            row.ValidateCall();

            try
            {
                using (Table table = row.GetTableInternal())
                {
                    // Validate that the table is the same
                    if (Handle != table.Handle)
                    {
                        throw new InvalidOperationException("The template row must belong to the same table.");
                    }
                    IntPtr rowBufferHandle = ArcGIS.Core.Internal.Interop.Table.Table_CreateRowBufferFromRow(Handle, row.Handle);

                    return Definition == null ? new RowBuffer(rowBufferHandle, GeodatabaseUtil.CreateRowInfo(Handle))
                                : new RowBuffer(rowBufferHandle, GeodatabaseUtil.CreateRowInfo(Definition.GetFieldsInternal()));
                }
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Creates an InsertCursor.
        /// </summary>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.InsertCursor"/>
        /// </returns>
        public InsertCursor CreateInsertCursor()
        {
            ValidateCall();

            try
            {
                return new InsertCursor(ArcGIS.Core.Internal.Interop.Table.Table_CreateInsertCursor(Handle));
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Creates an UpdateCursor.
        /// </summary>
        /// <param name="queryFilter">
        /// The filter to use to query the table.
        /// </param>
        /// <param name="useRecyclingCursor">
        /// A flag specifying whether the update cursor should be recycling (true) or buffering (false).
        /// </param>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.UpdateCursor"/>.
        /// </returns>
        public UpdateCursor CreateUpdateCursor(QueryFilter queryFilter, bool useRecyclingCursor)
        {
            ValidateCall();

            try
            {
                using (InternalQueryFilter internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
                {
                    IntPtr queryFilterHandle = internalQueryFilter != null ? internalQueryFilter.Handle : IntPtr.Zero;
                    IntPtr updateCursorHandle = ArcGIS.Core.Internal.Interop.Table.Table_CreateUpdateCursor(Handle, queryFilterHandle,
                                                                                   useRecyclingCursor);
                    // This is virtual so derived tables can return their own update cursor type
                    // for the same handle.
                    return GetUpdateCursor(updateCursorHandle);
                }
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual UpdateCursor GetUpdateCursor(IntPtr updateCursorHandle) => new UpdateCursor(updateCursorHandle, null);

        /// <summary>
        /// Gets a RowCursor based on the filter passed in.
        /// </summary>
        /// <param name="queryFilter">
        /// Filter to use to query the table (<see cref="ArcGIS.Core.Data.QueryFilter"/> or <see cref="ArcGIS.Core.Data.SpatialQueryFilter"/>).
        /// Omit or pass null to include all rows of the table.
        /// </param>
        /// <param name="useRecyclingCursor">
        /// Optional. A flag specifying whether the RowCursor should be recycling (if true) or buffering (if false). The default is
        /// true. Set to false if the caller will hold references to the returned rows acrosss calls to MoveNext().
        /// </param>
        /// <returns>
        /// Row Cursor iterates the Row Objects of the table, and returns true when more Row Object are available.
        /// </returns>
        public RowCursor Search(QueryFilter queryFilter = null, bool useRecyclingCursor = true)
        {
            ValidateCall();

            try
            {
                using (InternalQueryFilter internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
                {
                    IntPtr queryFilterHandle = internalQueryFilter != null ? internalQueryFilter.Handle : IntPtr.Zero;
                    IntPtr rowCursorHandle = ArcGIS.Core.Internal.Interop.Table.Table_Search(Handle, queryFilterHandle, useRecyclingCursor);
                    // With no definition, the cursor gets no field list and reads its fields on
                    // its own.
                    return Definition == null ? new RowCursor(rowCursorHandle, GetSpatialReference(internalQueryFilter))
                               : new RowCursor(rowCursorHandle, Definition.GetFieldsInternal(), GetSpatialReference(internalQueryFilter));
                }
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual CreateWrapperForRowHandle CreateRowHandleWrapper()
        {
            // This is virtual so derived tables can wrap difference rows as their own row type.
            return WrapRowHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Row WrapRowHandle(IntPtr rowHandle)
        {
            return new Row(rowHandle, Definition);
        }

        /// <summary>
        /// Creates a server-side selection set for a table.
        /// </summary>
        /// <param name="queryFilter">
        /// This specifies which rows in the Table to select based on the query.
        ///
        /// If NULL is specified, all rows will be included in the selection set.
        /// </param>
        /// <param name="selectionType">
        /// The type of selection to create.
        /// </param>
        /// <param name="selectionOption">
        /// The selection option to use.
        /// </param>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.Selection"/> created.
        /// </returns>
        public Selection Select(QueryFilter queryFilter, SelectionType selectionType, SelectionOption selectionOption)
        {
            ValidateCall();
            ThrowIfArgumentsAreInvalid(selectionType, selectionOption);

            using (var internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
            {
                return Select(internalQueryFilter, selectionType, selectionOption);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Selection Select(InternalQueryFilter internalQueryFilter, SelectionType selectionType,
                                 SelectionOption selectionOption)
        {
            try
            {
                IntPtr queryFilterHandle = internalQueryFilter != null ? internalQueryFilter.Handle : IntPtr.Zero;
                return new Selection(
                    ArcGIS.Core.Internal.Interop.Table.Table_Select(Handle, queryFilterHandle, selectionType, selectionOption),
                    selectionType, GetShapeFieldName(), GetSpatialReference());
            }
            catch (COMException comException)
            {
                // -2147467259 is the generic E_FAIL HRESULT. For Select, it is reported as a
                // datastore that cannot build selections.
                if (comException.HResult == -2147467259)
                {
                    throw new NotSupportedException("The underlying Datastore does not support this operation.");
                }

                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ThrowIfArgumentsAreInvalid(SelectionType selectionType, SelectionOption selectionOption)
        {
            // These range checks depend on the enum members being declared in order from ObjectID
            // to GlobalID and from Normal to Empty.
            if (selectionType < SelectionType.ObjectID || selectionType > SelectionType.GlobalID)
            {
                throw new ArgumentOutOfRangeException("selectionType");
            }

            if (selectionOption < SelectionOption.Normal || selectionOption > SelectionOption.Empty)
            {
                throw new ArgumentOutOfRangeException("selectionOption");
            }
        }

        /// <summary>
        /// The base table has no shape field or spatial reference. Feature tables override these.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string GetShapeFieldName()
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual SpatialReference GetSpatialReference()
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private protected virtual SpatialReference GetSpatialReference(InternalQueryFilter internalQueryFilter)
        {
            return null;
        }

        #endregion

        #region Relationships
        /// <summary>
        /// Indicates whether or not the table has a one-to-many relationship configured for attachments.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the table has a one-to-many relationship configured for attachments, <c>false</c> otherwise.
        /// </returns>
        public bool IsAttachmentEnabled()
        {
            ValidateCall();

            try
            {
                return ArcGIS.Core.Internal.Interop.Table.Table_IsAttachmentsEnabled(Handle);
            }
            catch (COMException)
            {
                // Any COM failure is treated as attachments not enabled instead of being raised.
                return false;
            }
        }
        #endregion

        #region DeleteRows
        /// <summary>
        /// Deletes all records satisfying the input query filter.
        /// </summary>
        /// <param name="queryFilter">
        /// The filter to use when deleting rows.
        /// </param>
        public void DeleteRows(QueryFilter queryFilter)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(queryFilter, "queryFilter");

            try
            {
                // queryFilter was checked for null above, so a null filter cannot delete every row
                // through this method.
                using (InternalQueryFilter internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
                {
                    IntPtr internalQueryFilterHandle = IntPtr.Zero;

                    if (internalQueryFilter != null)
                    {
                        internalQueryFilterHandle = internalQueryFilter.Handle;
                    }

                    ArcGIS.Core.Internal.Interop.Table.Table_DeleteRows(Handle, internalQueryFilterHandle);
                }
            }
            catch (NotImplementedException)
            {
                throw new NotSupportedException(@"This table/feature class does not support this operation.");
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }
        #endregion
        #region IsJoinedTable/GetJoin/RelateTo/GetControllerDatasets/GetCount/GetID

        /// <summary>
        /// Determines whether or not this table is a joined table.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this table is a joined table, <c>false</c> otherwise.
        /// </returns>
        public bool IsJoinedTable()
        {
            ValidateCall();

            return IsJoinedTableInternal();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsJoinedTableInternal()
        {
            try
            {
                // The joined-table flag is fetched once and then cached for the life of this
                // object. A COM failure leaves it unset, so the next call tries again.
                if (!_isJoinedTableVariableSet)
                {
                    _isJoinedTable = ArcGIS.Core.Internal.Interop.Join.Join_IsJoinedTable(Handle);
                    _isJoinedTableVariableSet = true;
                }

                return _isJoinedTable;
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }
        /// <summary>
        /// Returns the join described when a joined table was opened.
        /// </summary>
        /// <returns>
        /// The <see cref="ArcGIS.Core.Data.Join"/>
        /// </returns>
        /// <remarks>
        /// This method throws an <see cref="System.InvalidOperationException"/> if the table is not a joined table. You can use IsJoinedTable() to
        /// determine if it's one.
        /// </remarks>
        public Join GetJoin()
        {
            ValidateCall();

            // This goes through the cached check, so repeated GetJoin calls make only one native
            // lookup.
            if (!IsJoinedTableInternal())
            {
                throw new InvalidOperationException(string.Format("'{0}' is not a joined table.", GetName()));
            }

            try
            {
                bool isLeftJoin;
                JoinType joinType;
                return new Join(ArcGIS.Core.Internal.Interop.Join.Join_GetRelQueryTable(Handle, out isLeftJoin, out joinType), isLeftJoin,
                                joinType);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Creates a new, stand-alone relationship class with origin and destination Tables, that is not stored in the geodatabase.
        /// </summary>
        /// <param name="destinationTable">
        /// The destination table.
        /// </param>
        /// <param name="description">
        /// The description of the virtual relationship class.
        /// </param>
        public RelationshipClass RelateTo(Table destinationTable, VirtualRelationshipClassDescription description)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(destinationTable, "destinationTable");
            GeodatabaseUtil.ThrowIfArgumentIsNull(description, "description");

            try
            {
                return RelateToCore(destinationTable, description);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual RelationshipClass RelateToCore(Table destinationTable, VirtualRelationshipClassDescription description)
        {
            // Null names and labels become empty strings. Others are trimmed before they reach the
            // native call.
            string name = description.Name != null ? description.Name.Trim() : string.Empty;
            string forwardPathLabel = description.ForwardPathLabel != null ? description.ForwardPathLabel.Trim() : string.Empty;
            string backwardPathLabel = description.BackwardPathLabel != null ? description.BackwardPathLabel.Trim() : string.Empty;

            return new RelationshipClass(ArcGIS.Core.Internal.Interop.Geodatabase.Geodatabase_CreateVirtualRelationshipClass(name, Handle, description.PrimaryKeyInOriginTable.Name, destinationTable.Handle, description.ForeignKeyInDestinationTable.Name, forwardPathLabel, backwardPathLabel, description.Cardinality), null);
        }
        /// <summary>
        /// Determines whether or not the table or feature class is associated with one or more controller datasets.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the table or feature class is associated with one or more <see cref="ArcGIS.Core.Data.Dataset"></see>
        /// </returns>
        public bool IsControllerDatasetSupported()
        {
            ValidateCall();

            return IsControllerDatasetSupportedInternal();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsControllerDatasetSupportedInternal()
        {
            // The result is cached after the first attempt, even when it fails. Any exception
            // leaves the flag false for good.
            if (!_isControllerDatasetSupportedVariableSet)
            {
                try
                {
                    ArcGIS.Core.Internal.Interop.Table.Table_IsControllerDatasetSupported(Handle, out _isControllerDatasetSupported);
                }
                catch (Exception)
                {
                    // Do Nothing
                }

                _isControllerDatasetSupportedVariableSet = true;
            }

            return _isControllerDatasetSupported;
        }

        /// <summary>
        /// Returns the collection of controller datasets which manage the table or feature class.
        /// </summary>
        /// <returns>
        /// The read-only list of <see cref="ArcGIS.Core.Data.Dataset"></see>
        /// </returns>
        /// <remarks>
        /// The returned controller datasets may be various object types including <see cref="ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork"></see>,
        /// <see cref="ArcGIS.Core.Data.Topology.Topology"></see> or <see cref="ArcGIS.Core.Data.Parcels.ParcelFabric"></see>.
        /// </remarks>
        public IReadOnlyList<Dataset> GetControllerDatasets()
        {
            ValidateCall();

            if (!IsControllerDatasetSupportedInternal())
            {
                throw new InvalidOperationException(string.Format("The table/feature class '{0}' does not support controller dataset.", GetName()));
            }

            try
            {

                // With no definition, there are no memberships to read, so an empty list is
                // returned instead of throwing.
                if (Definition == null)
                {
                    return new List<Dataset>(0).AsReadOnly();
                }

                DatasetType[] datasetTypes;
                string[] datasetNames;
                ArcGIS.Core.Internal.Interop.Table.Table_GetControllerMemberships(Definition.Handle, out datasetTypes, out datasetNames);
                // Type and name arrays are paired by index. Missing or mismatched arrays give an
                // empty result.
                if (datasetTypes == null || datasetNames == null || (datasetTypes.Length != datasetNames.Length))
                {
                    return new List<Dataset>(0).AsReadOnly();
                }

                // can only have controller datasets for database datastores
                var geodatabase = GetDatastoreInternal() as Geodatabase;
                // Only Geodatabase datastores can open controller datasets.
                if (geodatabase == null)
                {
                    return new List<Dataset>(0).AsReadOnly();
                }

                var controllerDatasets = new List<Dataset>(datasetTypes.Length);
                for (int iDataset = 0; iDataset < datasetTypes.Length; ++iDataset)
                {
                    DatasetType eDatasetType = datasetTypes[iDataset];
                    if (eDatasetType == DatasetType.UtilityNetwork)
                    {
                        try
                        {
                            controllerDatasets.Add(geodatabase.OpenDataset<ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork>(datasetNames[iDataset]));
                        }
                        catch (GeodatabaseException geodbException)
                        {
                            // A controller that fails to open is traced and skipped. The returned
                            // list can then be shorter than the number of memberships.
                            Trace.WriteLine(geodbException);
                        }
                    }
                    else if (eDatasetType == DatasetType.Topology)
                    {
                        try
                        {
                            // Service geodatabases look the controller up through this table's
                            // name, not the membership name.
                            if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
                            {
                                IntPtr topology_ptr = ArcGIS.Core.Internal.Interop.FeatureService.FeatureService_GetTopologyControllerDataset(geodatabase.Handle, GetName());
                                controllerDatasets.Add(new ArcGIS.Core.Data.Topology.Topology(topology_ptr, geodatabase));
                            }
                            else
                            {
                                controllerDatasets.Add(geodatabase.OpenDataset<ArcGIS.Core.Data.Topology.Topology>(datasetNames[iDataset]));
                            }
                        }
                        catch (GeodatabaseException geodbException)
                        {
                            Trace.WriteLine(geodbException);
                        }
                    }
                    else if (eDatasetType == DatasetType.ParcelFabric)
                    {
                        try
                        {
                            if (geodatabase.GetGeodatabaseType() == GeodatabaseType.Service)
                            {
                                IntPtr parcelFabric_ptr = ArcGIS.Core.Internal.Interop.FeatureService.FeatureService_GetParcelFabricControllerDataset(geodatabase.Handle, GetName());
                                controllerDatasets.Add(new ArcGIS.Core.Data.Parcels.ParcelFabric(parcelFabric_ptr, geodatabase));
                            }
                            else
                            {
                                controllerDatasets.Add(geodatabase.OpenDataset<ArcGIS.Core.Data.Parcels.ParcelFabric>(datasetNames[iDataset]));
                            }
                        }
                        catch (GeodatabaseException geodbException)
                        {
                            Trace.WriteLine(geodbException);
                        }
                    }
                }

                return controllerDatasets.AsReadOnly();
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }
        /// <summary>
        /// Returns a row count with no query filter.
        /// </summary>
        public long GetCount()
        {
            return GetCount(null);
        }

        /// <summary>
        /// Returns the number of rows that would be returned given the query filter.
        /// </summary>
        /// <param name="queryFilter">
        /// Filter to use to query the Table (<see cref="ArcGIS.Core.Data.QueryFilter"/> or <see cref="ArcGIS.Core.Data.SpatialQueryFilter"/>).
        /// </param>
        public long GetCount(QueryFilter queryFilter)
        {
            ValidateCall();

            try
            {
                using (InternalQueryFilter internalQueryFilter = ConvertToMainCIMThreadBoundFilter(queryFilter))
                {
                    IntPtr queryFilterHandle = IntPtr.Zero;

                    if (internalQueryFilter != null)
                    {
                        queryFilterHandle = internalQueryFilter.Handle;
                    }

                    return ArcGIS.Core.Internal.Interop.Table.Table_GetCount(Handle, queryFilterHandle);
                }
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Gets the DBMS table id.
        /// </summary>
        public long GetID()
        {
            ValidateCall();

            try
            {
                return ArcGIS.Core.Internal.Interop.Table.Table_GetID(Handle);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }
        #endregion

        #region Sort

        /// <summary>
        /// Executes a Sort Query on the table. This function can be used to execute a query consisting of a sort. The query must refer to a single table.
        /// </summary>
        /// <param name="tableSortDescription">
        /// A <see cref="ArcGIS.Core.Data.TableSortDescription"/> object that describes the sort criteria to be used in this method.
        /// </param>
        /// <returns>
        /// A <see cref="ArcGIS.Core.Data.RowCursor"/> object.
        /// </returns>
        public RowCursor Sort(TableSortDescription tableSortDescription)
        {
            ValidateCall();
            GeodatabaseUtil.ThrowIfArgumentIsNull(tableSortDescription, "tableSortDescription");

            InternalQueryFilter internalQueryFilter = null;
            IntPtr queryFilterHandle = IntPtr.Zero;

            try
            {
                internalQueryFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(tableSortDescription.QueryFilter, null);

                if (internalQueryFilter != null)
                {
                    queryFilterHandle = internalQueryFilter.Handle;
                }

                var sortByFields = new List<Field>();
                var ascendingOrder = new List<bool>();
                var caseSensitiveOrder = new List<bool>();

                // The three lists are kept parallel: index i in each describes the same sort
                // field.
                foreach (SortDescription sortDescription in tableSortDescription.SortDescriptions)
                {
                    sortByFields.Add(sortDescription.Field);
                    ascendingOrder.Add(sortDescription.SortOrder == SortOrder.Ascending);

                    // Case sensitivity applies only to string fields. Every other field type,
                    // including a null field, is passed as case-sensitive.
                    bool isStringType = sortDescription.Field != null &&
                                        sortDescription.Field.FieldType == FieldType.String;
                    caseSensitiveOrder.Add(!isStringType ||
                                           sortDescription.CaseSensitivity == CaseSensitivity.Sensitive);
                }

                string sortByFieldString = GeodatabaseUtil.ConvertFieldNamesToString(sortByFields);

                // The joined field-name string is split back on commas. This assumes
                // ConvertFieldNamesToString separates names with commas and that no field name
                // contains one.
                return new RowCursor(ArcGIS.Core.Internal.Interop.Table.Table_Sort(Handle, queryFilterHandle, sortByFieldString,
                                                          sortByFieldString.Split(','),
                                                          ascendingOrder.ToArray(), caseSensitiveOrder.ToArray()),
                                     GetSpatialReference());
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
            finally
            {
                if (internalQueryFilter != null)
                {
                    internalQueryFilter.Dispose();
                }
            }
        }
        #endregion
        #region Statistics
        /// <summary>
        /// Executes a sql SELECT query in the form of a RowCursor on the table that calculates statistics on the table.
        /// </summary>
        /// <param name="tableStatisticsDescription">
        /// The description of the statistical calculations to perform.
        /// </param>
        /// <returns>
        /// A <see cref="System.Collections.Generic.IReadOnlyList{TableStatisticsResult}"/>.
        ///
        /// </returns>
        public IReadOnlyList<TableStatisticsResult> CalculateStatistics(TableStatisticsDescription tableStatisticsDescription)
        {
            ValidateCall();

            ValidateTableStatisticsDescription(tableStatisticsDescription);

            try
            {
                // The native layer decides which path to use. The advanced path supports GroupBy
                // and OrderBy. The basic path returns a single ungrouped result.
                if (CanStatisticsBeCalculatedUsingAdvancedImplementation())
                {
                    return CalculateStatisticsUsingAdvancedImplementation(tableStatisticsDescription);
                }
                else
                {
                    return CalculateStatisticsUsingBasicImplementation(tableStatisticsDescription);
                }
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ValidateTableStatisticsDescription(TableStatisticsDescription tableStatisticsDescription)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(tableStatisticsDescription, nameof(tableStatisticsDescription));

            foreach (StatisticsDescription statisticsDescription in tableStatisticsDescription.StatisticsDescriptions)
            {
                ThrowIfFieldDoesNotExistInTable(statisticsDescription.Field);
            }

            foreach (Field field in tableStatisticsDescription.GroupBy)
            {
                ThrowIfFieldDoesNotExistInTable(field);
            }

            foreach (SortDescription sortDescription in tableStatisticsDescription.OrderBy)
            {
                ThrowIfFieldDoesNotExistInTable(sortDescription.Field);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ThrowIfFieldDoesNotExistInTable(Field field)
        {
            // Null fields, and tables without a definition, are not checked.
            if (field == null || Definition == null)
            {
                return;
            }

            using (Field tableField = Definition.GetField(field.Name))
            {
                if (tableField == null)
                {
                    // Error code 856 gives the message for a field that is not in the table.
                    throw new GeodatabaseTableException(GeodatabaseExceptionUtil.ErrorCodeToMessageLookupTable[856]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool CanStatisticsBeCalculatedUsingAdvancedImplementation()
        {
            return ArcGIS.Core.Internal.Interop.Table.Table_CanStatisticsBeCalculatedUsingAdvancedImplementation(Handle);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<TableStatisticsResult> CalculateStatisticsUsingAdvancedImplementation(TableStatisticsDescription tableStatisticsDescription)
        {
            var pList = new List<string>();
            var fieldNames = new List<string>();
            var statisticsFunctions = new List<StatisticsFunction>();
            // Object ids are split into several where clauses. Each clause is queried separately
            // and the results are merged afterwards.
            IReadOnlyList<string> whereClauseList = ConvertObjectIdListToWhereClauseList(tableStatisticsDescription.QueryFilter);
            foreach (StatisticsDescription statisticsDescription in tableStatisticsDescription.StatisticsDescriptions)
            {
                IReadOnlyList<StatisticsFunction> statisticsFunctionList = statisticsDescription.StatisticsFunctions;
                if (whereClauseList.Count > 1)
                {
                    // Aggregating multiple results needs Count, Sum and Average alongside the requested statistics functions.
                    statisticsFunctionList = ModifyStatisticsFunctionListForAggregation(statisticsFunctionList);
                }
                foreach (StatisticsFunction statisticsFunction in statisticsFunctionList)
                {
                    // The result column name is the sanitized source field name, then an
                    // underscore, then the function name. For example, field POP with Sum gives
                    // "POP_Sum". ProcessStatisticsOutput maps columns back to their source field
                    // through this name.
                    string resultFieldName = string.Format("{0}_{1}", Sanitize(statisticsDescription.Field.Name), statisticsFunction.ToString());
                    if (_resultFieldNameToStatisticsFunctionLookupTable == null)
                    {
                        // The lookup ignores case and lives for the life of the table. The first
                        // mapping stored for a name wins.
                        _resultFieldNameToStatisticsFunctionLookupTable = new Dictionary<string, Tuple<Field, StatisticsFunction>>(StringComparer.OrdinalIgnoreCase);
                    }
                    if (!_resultFieldNameToStatisticsFunctionLookupTable.ContainsKey(resultFieldName))
                    {
                        _resultFieldNameToStatisticsFunctionLookupTable[resultFieldName] = Tuple.Create(statisticsDescription.Field, statisticsFunction);
                    }
                    // On Oracle, the source column is qualified with the alias "a.".
                    pList.Add(UseTableAliasIfDBMSIsOracle(statisticsDescription.Field.Name));
                    statisticsFunctions.Add(statisticsFunction);
                    fieldNames.Add(resultFieldName);
                }
            }

            string groupByFields = GeodatabaseUtil.ConvertFieldNamesToString(tableStatisticsDescription.GroupBy);
            string orderByFields = ParseOrderByFields(tableStatisticsDescription.OrderBy);
            InternalQueryFilter internalQueryFilter = null;
            IntPtr queryFilterHandle = IntPtr.Zero;
            List<IReadOnlyList<TableStatisticsResult>> allTableResultLists = new List<IReadOnlyList<TableStatisticsResult>>();
            // The ids are already folded into whereClauseList, so they are cleared from the
            // caller's filter for the native calls. The finally block puts them back.
            var objectIDs = tableStatisticsDescription.QueryFilter?.ObjectIDs;
            if (objectIDs != null && objectIDs.Count > 0)
            {
                tableStatisticsDescription.QueryFilter.ObjectIDs = new List<long>(0).AsReadOnly();
            }
            try
            {
                internalQueryFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(tableStatisticsDescription.QueryFilter, null);

                if (internalQueryFilter != null)
                {
                    queryFilterHandle = internalQueryFilter.Handle;
                }

                foreach (string whereClause in whereClauseList)
                {
                    // One internal filter handle is reused for every chunk, so only its where
                    // clause changes between calls. With a null filter, the loop runs once for the
                    // single empty clause.
                    internalQueryFilter?.SetWhereClause(whereClause);

                    using (RowCursor rowCursor = new RowCursor(ArcGIS.Core.Internal.Interop.Table.Table_CalculateStatisticsUsingAdvancedImplementation(Handle, pList.ToArray(), statisticsFunctions.ToArray(), fieldNames.ToArray(), groupByFields, orderByFields, queryFilterHandle), null))
                    {
                        allTableResultLists.Add(ProcessStatisticsOutput(rowCursor, tableStatisticsDescription));
                    }
                }

                // A single chunk needs no merging and keeps only the requested statistics.
                if (allTableResultLists.Count == 1)
                {
                    return allTableResultLists[0];
                }
                else
                {
                    // We need to aggregate the statistics for all tables results to get one list of TableStatisticsResult
                    return AggregateStatisticsOutput(allTableResultLists, tableStatisticsDescription);
                }
            }
            finally
            {
                if (internalQueryFilter != null)
                {
                    internalQueryFilter.Dispose();
                }
                // Restores the caller's object ids even if a native call threw.
                if (objectIDs != null && objectIDs.Count > 0)
                {
                    tableStatisticsDescription.QueryFilter.ObjectIDs = objectIDs;
                }
            }
        }

        /// <summary>
        /// Merging partial results needs extra statistics. Standard deviation needs Average.
        /// Average needs Sum and Count. Min and Max need Count. For example, {StandardDeviation}
        /// becomes {StandardDeviation, Average, Sum, Count}. The extras are stripped again in
        /// AggregateStatisticsOutput.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<StatisticsFunction> ModifyStatisticsFunctionListForAggregation(IReadOnlyList<StatisticsFunction> statisticsFunctionList)
        {
            var newStatisticsFunctionList = new List<StatisticsFunction>(statisticsFunctionList);
            bool hasStdDev = false;
            bool hasAvg = false;
            bool hasMinMax = false;
            bool hasSum = false;
            bool hasCount = false;
            foreach (var statisticsFunction in statisticsFunctionList)
            {
                if (statisticsFunction == StatisticsFunction.StandardDeviation)
                    hasStdDev = true;
                else if (statisticsFunction == StatisticsFunction.Average)
                    hasAvg = true;
                else if (statisticsFunction == StatisticsFunction.Min || statisticsFunction == StatisticsFunction.Max)
                    hasMinMax = true;
                else if (statisticsFunction == StatisticsFunction.Sum)
                    hasSum = true;
                else if (statisticsFunction == StatisticsFunction.Count)
                    hasCount = true;
            }
            if (hasStdDev && !hasAvg)
            {
                newStatisticsFunctionList.Add(StatisticsFunction.Average);
                // Set here so that the Sum and Count rules below also apply to the Average just
                // added.
                hasAvg = true;
            }
            if (hasAvg && !hasSum)
            {
                newStatisticsFunctionList.Add(StatisticsFunction.Sum);
            }
            if ((hasAvg || hasMinMax) && !hasCount)
            {
                newStatisticsFunctionList.Add(StatisticsFunction.Count);
            }
            return newStatisticsFunctionList.AsReadOnly();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string Sanitize(string fieldName)
        {
            // Every character the datastore's SQL treats as invalid is replaced with "_". For
            // example, "a-b" becomes "a_b" when "-" is invalid.
            foreach (string item in GetDatastoreInternal().GetSQLSyntax().GetSupportedStrings(SQLStringType.InvalidCharacters))
            {
                fieldName = fieldName.Replace(item, "_");
            }

            return fieldName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string UseTableAliasIfDBMSIsOracle(string fieldName)
        {
            if (IsDBMSOracle())
            {
                fieldName = "a." + fieldName;
            }

            return fieldName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ParseOrderByFields(IReadOnlyList<SortDescription> sortDescriptions)
        {
            StringBuilder orderByFields = new StringBuilder();
            for (int i = 0; i < sortDescriptions.Count; i++)
            {
                if (i != 0)
                {
                    orderByFields.Append(", ");
                }
                // Ignore case for string type fields if for file geodatabase when user explicitly asks to ignore it
                orderByFields.Append(sortDescriptions[i].Field.Name);
                // The COLLATE clauses are added only for file geodatabases. Non-string fields, and
                // sorts marked case-sensitive, get COLLATE CASE.
                if (IsDatastoreFileGDB())
                {
                    if (!(sortDescriptions[i].Field != null && sortDescriptions[i].Field.FieldType == FieldType.String)
                        || sortDescriptions[i].CaseSensitivity == CaseSensitivity.Sensitive)
                    {
                        orderByFields.Append(" COLLATE CASE");
                    }
                    else
                    {
                        orderByFields.Append(" COLLATE NOCASE");
                    }
                }

                if (sortDescriptions[i].SortOrder == SortOrder.Ascending)
                {
                    orderByFields.Append(" ASC");
                }
                else
                {
                    orderByFields.Append(" DESC");
                }
            }

            return orderByFields.ToString();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsDatastoreFileGDB()
        {
            if (!_isDatastoreFileGDB.HasValue)
            {
                try
                {
                    // The answer is cached. If the check throws, the datastore is cached as not a
                    // file geodatabase.
                    _isDatastoreFileGDB = SharedInternalGeodatabaseUtil.IsFileGeodatabase(GetDatastoreInternal().Handle);
                }
                catch (Exception)
                {
                    _isDatastoreFileGDB = false;
                }
            }

            return _isDatastoreFileGDB.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsDBMSOracle()
        {
            if (!_isDBMSOracle.HasValue)
            {
                // This defaults to false when the connector is not a DatabaseConnectionProperties.
                _isDBMSOracle = false;
                DatabaseConnectionProperties connectorProperties = GetDatastoreInternal().GetConnector() as DatabaseConnectionProperties;
                if (connectorProperties != null)
                {
                    _isDBMSOracle = connectorProperties.DBMS == EnterpriseDatabaseType.Oracle;
                }
            }

            return _isDBMSOracle.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<TableStatisticsResult> ProcessStatisticsOutput(RowCursor statisticsResultCursor, TableStatisticsDescription tableStatisticsDescription)
        {
            List<TableStatisticsResult> tableResultList = new List<TableStatisticsResult>();
            // GroupBy columns are matched by exact, case-sensitive name. Statistics columns are
            // matched through the case-insensitive lookup.
            IReadOnlyList<string> groupByFieldNames = tableStatisticsDescription.GroupBy.Select(field => field.Name).ToList();
            IReadOnlyList<Field> statisticsResultFieldList = statisticsResultCursor.GetFields();
            while (statisticsResultCursor.MoveNext())
            {
                using (Row row = statisticsResultCursor.Current)
                {
                    TableStatisticsResult tableResult = new TableStatisticsResult();
                    // Several result columns, such as POP_Sum and POP_Count, fold into one
                    // StatisticsResult per source field.
                    IDictionary<string, StatisticsResult> fieldStatisticsResultCollection = new Dictionary<string, StatisticsResult>(StringComparer.OrdinalIgnoreCase);
                    foreach (Field field in statisticsResultFieldList)
                    {
                        if (groupByFieldNames.Contains(field.Name))
                        {
                            tableResult.GroupByInternal.Add(new KeyValuePair<Field, object>(field, row[field.Name]));
                        }
                        if (_resultFieldNameToStatisticsFunctionLookupTable.ContainsKey(field.Name))
                        {
                            Tuple<Field, StatisticsFunction> fieldStatisticFunctionPair = _resultFieldNameToStatisticsFunctionLookupTable[field.Name];
                            Field resultField = fieldStatisticFunctionPair.Item1;
                            StatisticsFunction statisticsFunction = fieldStatisticFunctionPair.Item2;
                            if (!fieldStatisticsResultCollection.ContainsKey(resultField.Name))
                            {
                                fieldStatisticsResultCollection[resultField.Name] = new StatisticsResult(resultField);
                            }
                            StatisticsResult statisticsResult = fieldStatisticsResultCollection[resultField.Name];
                            if (statisticsFunction == StatisticsFunction.Count)
                            {
                                statisticsResult.Count = Convert.ToInt64(row[field.Name]);
                            }
                            else if (statisticsFunction == StatisticsFunction.Sum)
                            {
                                statisticsResult.Sum = Convert.ToDouble(row[field.Name]);
                            }
                            else if (statisticsFunction == StatisticsFunction.Min)
                            {
                                statisticsResult.Min = Convert.ToDouble(row[field.Name]);
                            }
                            else if (statisticsFunction == StatisticsFunction.Max)
                            {
                                statisticsResult.Max = Convert.ToDouble(row[field.Name]);
                            }
                            else if (statisticsFunction == StatisticsFunction.Average)
                            {
                                statisticsResult.Average = Convert.ToDouble(row[field.Name]);
                            }
                            else if (statisticsFunction == StatisticsFunction.StandardDeviation)
                            {
                                statisticsResult.StandardDeviation = Convert.ToDouble(row[field.Name]);
                            }
                        }
                    }
                    tableResult.SetStatisticsResults(fieldStatisticsResultCollection.Values.ToList().AsReadOnly());
                    tableResultList.Add(tableResult);
                }
            }
            // The result field list is released only after every row has been read.
            ArcGIS.Core.Internal.Interop.Dispose(statisticsResultFieldList);
            return tableResultList;
        }

        /// <summary>
        /// Merges per-chunk results into one list, pairing entries by equal group-by values. The
        /// first entry for each group becomes the accumulator and is changed in place.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<TableStatisticsResult> AggregateStatisticsOutput(List<IReadOnlyList<TableStatisticsResult>> allTableResultLists, TableStatisticsDescription tableStatisticsDescription)
        {
            List<TableStatisticsResult> aggregatedTableResultList = new List<TableStatisticsResult>();
            // Aggregate all the different result lists into one master result list
            foreach (var tableResultList in allTableResultLists)
            {
                foreach (TableStatisticsResult tableResult in tableResultList)
                {
                    TableStatisticsResult aggregatedTableResult = aggregatedTableResultList.FirstOrDefault(r => IdenticalGroupBy(r.GroupBy, tableResult.GroupBy));
                    if (aggregatedTableResult == null)
                    {
                        aggregatedTableResultList.Add(tableResult);
                    }
                    else
                    {
                        foreach (StatisticsResult statisticsResult in aggregatedTableResult.StatisticsResults)
                        {
                            StatisticsResult priorStatisticsResult = tableResult.StatisticsResults.FirstOrDefault(sr => sr.Field.Name == statisticsResult.Field.Name);
                            if (priorStatisticsResult == null)
                            {
                                throw new InvalidOperationException("Calculation of statistics returned by geodatabase are not consistent field-wise.");
                            }
                            long accumulatedCount = statisticsResult.Count;
                            if (!Double.IsNaN(statisticsResult.StandardDeviation))
                            {
                                // The deviation is merged before Count and Average are updated,
                                // because it needs both chunks' counts and averages.
                                statisticsResult.StandardDeviation = AggregateStandardDeviation(statisticsResult.Count, priorStatisticsResult.Count, statisticsResult.Average, priorStatisticsResult.Average, statisticsResult.StandardDeviation, priorStatisticsResult.StandardDeviation);
                            }
                            if (statisticsResult.Count != long.MinValue)
                            {
                                statisticsResult.Count += priorStatisticsResult.Count;
                            }
                            if (!double.IsNaN(statisticsResult.Sum))
                            {
                                statisticsResult.Sum += priorStatisticsResult.Sum;
                            }
                            if (!double.IsNaN(statisticsResult.Max))
                            {
                                // Make sure we are not comparing to default statistics value
                                statisticsResult.Max = priorStatisticsResult.Count > 0 ? (accumulatedCount > 0 ? Math.Max(statisticsResult.Max, priorStatisticsResult.Max) : priorStatisticsResult.Max) : statisticsResult.Max;
                            }
                            if (!double.IsNaN(statisticsResult.Min))
                            {
                                // Make sure we are not comparing to default statistics value
                                statisticsResult.Min = priorStatisticsResult.Count > 0 ? (accumulatedCount > 0 ? Math.Min(statisticsResult.Min, priorStatisticsResult.Min) : priorStatisticsResult.Min) : statisticsResult.Min;
                            }
                            if (!Double.IsNaN(statisticsResult.Average))
                            {
                                // Set this last
                                statisticsResult.Average = statisticsResult.Sum / statisticsResult.Count;
                            }
                        }
                    }
                }
            }

            // Make sure the aggregated stats all have the stats that the user requested. The extra stats need to be set to NaN for double types and long.MinValue for long
            foreach (TableStatisticsResult aggregatedTableResult in aggregatedTableResultList)
            {
                foreach (StatisticsResult statisticsResult in aggregatedTableResult.StatisticsResults)
                {
                    // Get the user requested statistics functions
                    IReadOnlyList<StatisticsFunction> statisticsFunctions = tableStatisticsDescription.StatisticsDescriptions.FirstOrDefault(sd => sd.Field.Name == statisticsResult.Field.Name).StatisticsFunctions;
                    if (statisticsFunctions == null)
                    {
                        throw new InvalidOperationException("Statistics fields returned by geodatabase do not match fields in TableStatisticsDescription");
                    }
                    if (!statisticsFunctions.Contains(StatisticsFunction.Average))
                    {
                        statisticsResult.Average = Double.NaN;
                    }
                    if (!statisticsFunctions.Contains(StatisticsFunction.Sum))
                    {
                        statisticsResult.Sum = Double.NaN;
                    }
                    if (!statisticsFunctions.Contains(StatisticsFunction.Count))
                    {
                        statisticsResult.Count = long.MinValue;
                    }
                }
            }

            return aggregatedTableResultList.AsReadOnly();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IdenticalGroupBy(IReadOnlyList<KeyValuePair<Field, object>> groupBy1, IReadOnlyList<KeyValuePair<Field, object>> groupBy2)
        {
            // A different number of group-by entries is treated as inconsistent native output, not
            // as a different group.
            if (groupBy1.Count != groupBy2.Count)
            {
                throw new InvalidOperationException("GroupBy returned by geodatabase is not consistent between calls.");
            }
            foreach (KeyValuePair<Field, object> groupPair1 in groupBy1)
            {
                KeyValuePair<Field, object> groupPair2 = groupBy2.FirstOrDefault(p => p.Key.Name == groupPair1.Key.Name);
                // A default pair means groupBy2 has no entry with this field name.
                if (groupPair2.Equals(default(KeyValuePair<Field, object>)))
                {
                    throw new InvalidOperationException("GroupBy returned by geodatabase is not consistent between calls.");
                }
                // Values are compared with object.Equals on the boxed values, so equal numbers of
                // different types, such as int 1 and long 1, do not match.
                if (!object.Equals(groupPair1.Value, groupPair2.Value))
                {
                    return false;
                }
            }

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<TableStatisticsResult> CalculateStatisticsUsingBasicImplementation(TableStatisticsDescription tableStatisticsDescription)
        {
            List<StatisticsResult> statisticsResultList = new List<StatisticsResult>();
            InternalQueryFilter internalQueryFilter = null;
            IntPtr queryFilterHandle = IntPtr.Zero;
            IReadOnlyList<string> whereClauseList = ConvertObjectIdListToWhereClauseList(tableStatisticsDescription.QueryFilter);
            try
            {
                internalQueryFilter = GeodatabaseUtil.ConvertToMainCIMThreadBoundFilter(tableStatisticsDescription.QueryFilter, null);

                if (internalQueryFilter != null)
                {
                    queryFilterHandle = internalQueryFilter.Handle;
                }
                foreach (StatisticsDescription statisticsDescription in tableStatisticsDescription.StatisticsDescriptions)
                {
                    StatisticsResult statisticsResult = new StatisticsResult(statisticsDescription.Field);
                    // Min and Max start at the infinities, so the first non-empty chunk always
                    // replaces them.
                    int totalCount = 0;
                    double totalSum = 0;
                    double totalMin = Double.PositiveInfinity;
                    double totalMax = Double.NegativeInfinity;
                    double totalAverage = 0;
                    double totalStdDev = 0;
                    // With one clause, the native call writes the totals directly and nothing is
                    // merged.
                    if (whereClauseList.Count == 1)
                    {
                        internalQueryFilter?.SetWhereClause(whereClauseList[0]);
                        ArcGIS.Core.Internal.Interop.Table.Table_CalculateStatisticsUsingBasicImplementation(Handle, statisticsDescription.Field.Name, tableStatisticsDescription.MaxSampleSize, queryFilterHandle, out totalCount, out totalSum, out totalMin, out totalMax, out totalAverage, out totalStdDev);
                    }
                    else
                    {
                        foreach (string whereClause in whereClauseList)
                        {
                            internalQueryFilter?.SetWhereClause(whereClause);
                            int count = 0;
                            double sum = 0;
                            double min = Double.PositiveInfinity;
                            double max = Double.NegativeInfinity;
                            double average = 0;
                            double stdDev = 0;
                            ArcGIS.Core.Internal.Interop.Table.Table_CalculateStatisticsUsingBasicImplementation(Handle, statisticsDescription.Field.Name, tableStatisticsDescription.MaxSampleSize, queryFilterHandle, out count, out sum, out min, out max, out average, out stdDev);

                            // Chunks with no rows are skipped so they do not disturb the Min, Max
                            // or average.
                            if (count != 0)
                            {
                                // The deviation is merged before the totals change, because it
                                // needs the prior count and average.
                                totalStdDev = AggregateStandardDeviation(totalCount, count, totalAverage, average, totalStdDev, stdDev);

                                totalCount += count;
                                totalSum += sum;
                                totalMin = Math.Min(totalMin, min);
                                totalMax = Math.Max(totalMax, max);
                                totalAverage = totalSum / totalCount;
                            }
                        }
                    }
                    foreach (StatisticsFunction statisticsFunction in statisticsDescription.StatisticsFunctions)
                    {
                        if (statisticsFunction == StatisticsFunction.Count)
                        {
                            statisticsResult.Count = totalCount;
                        }
                        else if (statisticsFunction == StatisticsFunction.Sum)
                        {
                            statisticsResult.Sum = totalSum;
                        }
                        else if (statisticsFunction == StatisticsFunction.Min)
                        {
                            // With no rows, Min and Max are reported as 0 instead of the starting
                            // infinities.
                            statisticsResult.Min = totalCount > 0 ? totalMin : 0;
                        }
                        else if (statisticsFunction == StatisticsFunction.Max)
                        {
                            statisticsResult.Max = totalCount > 0 ? totalMax : 0;
                        }
                        else if (statisticsFunction == StatisticsFunction.Average)
                        {
                            statisticsResult.Average = totalAverage;
                        }
                        else if (statisticsFunction == StatisticsFunction.StandardDeviation)
                        {
                            statisticsResult.StandardDeviation = totalStdDev;
                        }
                    }
                    statisticsResultList.Add(statisticsResult);
                }
            }
            finally
            {
                if (internalQueryFilter != null)
                {
                    internalQueryFilter.Dispose();
                }
            }
            var tableResult = new TableStatisticsResult();
            tableResult.SetStatisticsResults(statisticsResultList);
            return new List<TableStatisticsResult> { tableResult };
        }

        /// <summary>
        /// Always returns at least one clause. A null filter gives one empty clause. A filter
        /// without ids gives its own where clause. Otherwise each id chunk from
        /// MultipleInClauseHelper becomes one clause, for example "OBJECTID IN (1,2,3)", or
        /// "(OBJECTID IN (1,2,3)) AND (POP &gt; 10)" when a where clause is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IReadOnlyList<string> ConvertObjectIdListToWhereClauseList(QueryFilter queryFilter)
        {
            if (queryFilter == null)
            {
                return new List<string>() { String.Empty }.AsReadOnly();
            }

            if (queryFilter.ObjectIDs.Count < 1)
            {
                return new List<string>() { queryFilter.WhereClause }.AsReadOnly();
            }

            List<string> whereClauseList = new List<string>();
            MultipleInClauseHelper multipleInClauseHelper = new MultipleInClauseHelper();
            bool whereClauseIsEmpty = queryFilter.WhereClause.Trim().Length == 0;
            string objectIDField = this.Definition.GetObjectIDField();
            foreach (long objectID in queryFilter.ObjectIDs)
            {
                multipleInClauseHelper.Add(objectID.ToString());
            }

            foreach (string objectIDList in multipleInClauseHelper.GetList())
            {
                if (whereClauseIsEmpty)
                {
                    whereClauseList.Add(string.Format("{0} IN ({1})", objectIDField, objectIDList));
                }
                else
                {
                    whereClauseList.Add(string.Format("({0} IN ({1})) AND ({2})", objectIDField, objectIDList, queryFilter.WhereClause));
                }
            }

            return whereClauseList.AsReadOnly();
        }

        /// <summary>
        /// Returns (count - 1) * s^2 / (N - 1), the share of one chunk's variance in the combined
        /// variance. It is computed either from s/sqrt(N - 1) or from s, depending on which value
        /// is farther from 1 in log2 terms.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private double CalculateStandardDeviationMainTermComponent(double deviation, double deviationDivSqrtDenominator, double count, double totalCount)
        {
            // Set the deviation to be the smaller of stdDeviation or stdDeviation/sqrt(n - 1)
            double statistic;
            // Compare the log2 of the two values to bypass loss of precision in absolute terms
            if (Math.Abs(Math.Log2(deviation)) > Math.Abs(Math.Log2(deviationDivSqrtDenominator)))
            {
                statistic = Math.Pow(deviationDivSqrtDenominator, 2) * (count - 1);
            }
            else
            {
                statistic = Math.Pow(deviation, 2) * ((count - 1) / (totalCount - 1));
            }

            return statistic;
        }

        /// <summary>
        /// Combines two sample standard deviations. The combined variance is ((n1 - 1)s1^2 + (n2 -
        /// 1)s2^2 + d^2 * n1 * n2 / N) / (N - 1), where N = n1 + n2 and d is the difference of the
        /// means. Example: n1 = n2 = 2, s1 = s2 = 0, means 0 and 2, so N = 4, d = 2, the variance
        /// is 4 * (2/4) * (2/3) = 4/3, and the result is about 1.155.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private double AggregateStandardDeviation(long priorCount, long currentCount, double priorAverage, double currentAverage, double priorDeviation, double currentDeviation)
        {
            // If this is the first ensemble, just return the deviation for the ensemble.
            if (priorCount == 0)
            {
                return currentDeviation;
            }

            // See https://arxiv.org/pdf/0804.4729v1.pdf
            // for more details of the below algorithm.

            double totalCount = priorCount + currentCount;
            double countPrior = priorCount;
            double countCurrent = currentCount;
            double varianceTerm = 0;

            // For example, counts 4 and 6 give N = 10 and sqrt(N - 1) = 3.
            double sqrtDenomTerm = Math.Sqrt(totalCount - 1);

            //** The main terms of (X_i - X_bar)^2 - S^2 / N - 1) use the smaller of StdDeviation or StdDeviation / sqrt(N - 1). **/
            // For the Prior Set
            double priorDeviationDivSqrtDenominator = priorDeviation / sqrtDenomTerm;

            varianceTerm += CalculateStandardDeviationMainTermComponent(priorDeviation, priorDeviationDivSqrtDenominator, countPrior, totalCount);

            // For the Current Set
            double currentDeviationDivSqrtDenominator = currentDeviation / sqrtDenomTerm;

            varianceTerm += CalculateStandardDeviationMainTermComponent(currentDeviation, currentDeviationDivSqrtDenominator, countCurrent, totalCount);

            // THe cross-correlation term
            double averageDifference = Math.Abs(priorAverage - currentAverage);
            double averageDifferenceDivSqrtDenominator = averageDifference / sqrtDenomTerm;
            if (Math.Abs(Math.Log2(averageDifference)) > Math.Abs(Math.Log2(averageDifferenceDivSqrtDenominator)))
            {
                // This branch computes d^2 / (N - 1) * n_big / N * n_small. It equals the cross
                // term d^2 * n1 * n2 / (N * (N - 1)).
                var countTerm = countPrior > countCurrent ? (countPrior / totalCount) * countCurrent : (countCurrent / totalCount) * countPrior;
                varianceTerm += Math.Pow(averageDifferenceDivSqrtDenominator, 2) * countTerm;
            }
            else
            {
                var countTermParts = countPrior / totalCount * (countCurrent / (totalCount - 1));

                varianceTerm += Math.Pow(averageDifference, 2) * countTermParts;
            }

            return Math.Sqrt(varianceTerm);
        }
        #endregion
        #region Archiving
        /// <summary>
        /// Indicates if the current table is archive-enabled.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the table has archive enabled, <c>false</c> otherwise.
        /// </returns>
        public bool IsArchiveEnabled()
        {
            ValidateCall();

            return GeodatabaseUtil.IsArchiveEnabled(Handle);
        }

        /// <summary>
        /// Gets the underlying archive table for this archive-enabled table.
        /// </summary>
        /// <returns>
        /// The underlying archive table.
        /// </returns>
        public Table GetArchiveTable()
        {
            if (!IsArchiveEnabled())
            {
                throw new InvalidOperationException(string.Format("The table/feature class '{0}' is not archive-enabled or does not support archiving.", GetName()));
            }

            // IsArchiveEnabled above has already called ValidateCall.
            return GeodatabaseUtil.GetArchiveTable(Handle);
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string GetAliasName()
        {
            ValidateCall();

            try
            {
                return ArcGIS.Core.Internal.Interop.Table.Table_GetAliasName(Handle);
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        #region Definition Caching
        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TableDefinition Definition
        {
            get
            {
                // The definition is loaded lazily. If loading fails, the property stays null and
                // the next access tries again. Callers check it for null.
                if (_tableDefinition == null)
                {
                    try
                    {
                        _tableDefinition = base.GetDefinition() as TableDefinition;
                        _tableDefinition.UpdateCachedTable(this);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                return _tableDefinition;
            }
        }
        #endregion

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Subtype GetSubtypeInternal(int subtypeCode)
        {
            if (Definition == null)
            {
                return null;
            }

            return Definition.GetSubtypeInternal(subtypeCode);
        }

        /// <summary>
        /// Returns a dictionary of contingent values relative to the state of the specified row buffer. Each value represents a valid value
        /// that the specified field can be assigned and still distinctly contribute to making the defined contingency model true. Contingent
        /// values are grouped by FieldGroup.
        /// </summary>
        /// <param name="rowBuffer">
        /// A row buffer that contains attribute values.
        /// </param>
        /// <param name="fieldName">
        /// The field name to evaluate first in the dependency chain of matching contingent values.
        /// </param>
        /// <returns>
        /// The current set of contingent values that are valid given the current state of the input row buffer.
        /// </returns>
        public IReadOnlyDictionary<FieldGroup, IReadOnlyList<ContingentValue>> GetContingentValues(RowBuffer rowBuffer, string fieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(rowBuffer, "rowBuffer");
            GeodatabaseUtil.ThrowIfArgumentIsNull(fieldName, "fieldName");
            ValidateCall();
            rowBuffer.ValidateCall();

            IReadOnlyList<Field> allFields = Definition.GetFieldsInternal();
            if (!allFields.Any(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("The table does not contain the input field name.");
            }

            string[] constraintNames;
            bool[] constraintTypeIsAnd;
            string[] operatorsAndValues;

            string[] fieldNames;
            int[] contingentValueKinds;
            object[] contingentValueValues;
            double[] contingentValueMinValues;
            double[] contingentValueMaxValues;

            try
            {
                ArcGIS.Core.Internal.Interop.Table.Table_GetContingentValuesByFieldName(Handle, rowBuffer.Handle, fieldName, out constraintNames, out constraintTypeIsAnd, out operatorsAndValues, out fieldNames, out contingentValueKinds, out contingentValueValues, out contingentValueMinValues, out contingentValueMaxValues);
                // -1 marks a missing array, so the length checks below turn it into an empty
                // result.
                int constraints = constraintNames != null ? constraintNames.Length : -1;
                int contingentValues = fieldNames != null ? fieldNames.Length : -1;

                // Every parallel output array must have the same length as its name array, or an
                // empty result is returned.
                if (constraints < 0 || constraints != constraintTypeIsAnd.Length || constraints != operatorsAndValues.Length ||
                    contingentValues < 0 || contingentValues != contingentValueKinds.Length || contingentValues != contingentValueValues.Length ||
                    contingentValues != contingentValueMinValues.Length || contingentValues != contingentValueMaxValues.Length)
                {
                    return new Dictionary<FieldGroup, IReadOnlyList<ContingentValue>>(0).AsReadOnly();
                }

                Dictionary<string, FieldGroup> fieldGroupNameMappings = GeodatabaseUtil.GetFieldGroupNameMappings(constraintNames, constraintTypeIsAnd, operatorsAndValues);
                Dictionary<FieldGroup, HashSet<ContingentValue>> results = new Dictionary<FieldGroup, HashSet<ContingentValue>>();

                Field field = allFields.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
                string subtypeField = Definition.GetSubtypeField();
                SortedList<object, string> sortedList;

                if (string.IsNullOrEmpty(subtypeField))
                {
                    // no subtypes
                    using (CodedValueDomain codedValueDomain = field.GetDomain() as CodedValueDomain)
                    {
                        sortedList = codedValueDomain?.GetCodedValuePairs() ?? new SortedList<object, string>(0);
                    }
                }
                else
                {
                    // subtypes
                    int iSubtypeCode;
                    // With subtypes, the subtype code is read from the row buffer so the subtype's
                    // domain is used. A value that does not parse gives no coded descriptions.
                    if (Int32.TryParse(Convert.ToString(rowBuffer[subtypeField]), out iSubtypeCode))
                    {
                        Subtype subtype = Definition.GetSubtypeInternal(iSubtypeCode);
                        using (CodedValueDomain codedValueDomain = field.GetDomain(subtype) as CodedValueDomain)
                        {
                            sortedList = codedValueDomain?.GetCodedValuePairs() ?? new SortedList<object, string>(0);
                        }
                    }
                    else
                    {
                        sortedList = new SortedList<object, string>(0);
                    }
                }

                string value;
                for (int iValue = 0; iValue < contingentValues; ++iValue)
                {
                    FieldGroup fieldGroup;
                    if (fieldGroupNameMappings.TryGetValue(fieldNames[iValue], out fieldGroup))
                    {
                        // Only kind 3 values are looked up in the coded-value domain to get a
                        // description. Every other kind gets an empty description.
                        if (contingentValueKinds[iValue] != 3 || contingentValueValues[iValue] == null || !sortedList.TryGetValue(contingentValueValues[iValue], out value))
                        {
                            value = string.Empty;
                        }

                        ContingentValue contingentValue = GeodatabaseUtil.CreateContingentValue(contingentValueKinds[iValue], contingentValueValues[iValue], value, contingentValueMinValues[iValue], contingentValueMaxValues[iValue]);
                        HashSet<ContingentValue> contingentValueResult;
                        // A HashSet per field group removes duplicate contingent values.
                        if (results.TryGetValue(fieldGroup, out contingentValueResult))
                        {
                            contingentValueResult.Add(contingentValue);
                        }
                        else
                        {
                            results.Add(fieldGroup, new HashSet<ContingentValue>() { contingentValue });
                        }
                    }
                }

                Dictionary<FieldGroup, IReadOnlyList<ContingentValue>> disambiguatedResults = new Dictionary<FieldGroup, IReadOnlyList<ContingentValue>>();
                foreach (var entry in results)
                {
                    disambiguatedResults.Add(entry.Key, entry.Value.ToList().AsReadOnly());
                }

                return disambiguatedResults;
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        /// <summary>
        /// Validates the contingency model relative to the specified row buffer.
        /// </summary>
        /// <param name="rowBuffer">
        /// A row buffer containing attribute values.
        /// </param>
        /// <returns>
        /// A <see cref="ArcGIS.Core.Data.ContingencyValidationResult"/> instance containing all matching contingencies and all contingency violations.
        /// </returns>
        public ContingencyValidationResult ValidateContingencies(RowBuffer rowBuffer)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(rowBuffer, "rowBuffer");
            ValidateCall();
            rowBuffer.ValidateCall();

            IntPtr[] constraintHandles = null;
            IntPtr[] violationHandles = null;

            try
            {
                string[] validatorNames;
                bool[] validatorTypeIsAnd;
                string[] validatorCodes;
                ArcGIS.Core.Internal.Interop.Table.Table_GetContingentValueViolations(Handle, rowBuffer.Handle, out validatorNames, out validatorTypeIsAnd, out validatorCodes, out constraintHandles, out violationHandles);
                // A null validator name array passes this check, because the null-conditional
                // comparisons then compare null with null.
                if (constraintHandles == null || violationHandles == null
                    || validatorNames?.Length == 0
                    || validatorNames?.Length != validatorTypeIsAnd?.Length
                    || validatorNames?.Length != validatorCodes?.Length)
                {
                    return new ContingencyValidationResult(new List<Contingency>(0).AsReadOnly(), new List<ContingencyViolation>(0).AsReadOnly());
                }

                // Subtypes are fetched once and disposed in Dispose.
                if (_contingencySubtypes == null)
                {
                    _contingencySubtypes = Definition.GetSubtypes();
                }

                Dictionary<string, FieldGroup> fieldGroupNameMappings = GeodatabaseUtil.GetFieldGroupNameMappings(validatorNames, validatorTypeIsAnd, validatorCodes);

                List<Contingency> matchingContingencies = new List<Contingency>(constraintHandles.Length);
                for (int iConstraintHandle = 0; iConstraintHandle < constraintHandles.Length; ++iConstraintHandle)
                {
                    matchingContingencies.Add(GeodatabaseUtil.GetContingency(constraintHandles[iConstraintHandle], Definition, fieldGroupNameMappings, _contingencySubtypes));
                }

                List<ContingencyViolation> contingencyViolations = new List<ContingencyViolation>(violationHandles.Length);
                for (int iConstraintHandle = 0; iConstraintHandle < violationHandles.Length; ++iConstraintHandle)
                {
                    contingencyViolations.Add(new ContingencyViolation(GeodatabaseUtil.GetContingency(violationHandles[iConstraintHandle], Definition, fieldGroupNameMappings, _contingencySubtypes)));
                }

                return new ContingencyValidationResult(matchingContingencies.AsReadOnly(), contingencyViolations.AsReadOnly());
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
            finally
            {
                // The native handles are released even when a call above throws.
                ArcGIS.Core.Internal.Interop.DecrementReferences(constraintHandles);
                ArcGIS.Core.Internal.Interop.DecrementReferences(violationHandles);
            }
        }
        #endregion
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The cached subtypes are disposed only for an explicit Dispose, not from a
                // finalizer.
                ArcGIS.Core.Internal.Interop.Dispose(_contingencySubtypes);
            }

            _disposed = true;

            if (disposing)
            {
                // Releases the cached definition's link back to this table.
                _tableDefinition?.DisposeCachedTable();
            }

            base.Dispose(disposing);
        }

        #region Implementing IInternalTable Interface
        RowCursor IInternalTable.Search(InternalQueryFilter internalQueryFilter, bool useRecyclingCursor)
        {
            ValidateCall();

            try
            {
                IntPtr queryFilterHandle = IntPtr.Zero;

                // The caller keeps ownership of this filter, so it is validated but not disposed
                // here.
                InternalQueryFilter sqlInternalQueryFilter = ValidateQueryFilter(internalQueryFilter);
                if (sqlInternalQueryFilter != null)
                {
                    queryFilterHandle = sqlInternalQueryFilter.Handle;
                }

                IntPtr rowCursorHandle = ArcGIS.Core.Internal.Interop.Table.Table_Search(Handle, queryFilterHandle, useRecyclingCursor);
                // Unlike the public Search, a null definition here passes no spatial reference.
                return Definition == null ? new RowCursor(rowCursorHandle, null)
                           : new RowCursor(rowCursorHandle, Definition.GetFieldsInternal(), GetSpatialReference(internalQueryFilter));
            }
            catch (COMException comException)
            {
                throw GeodatabaseExceptionUtil.TranslateException(comException);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private InternalQueryFilter ValidateQueryFilter(InternalQueryFilter internalQueryFilter)
        {
            if (internalQueryFilter == null)
            {
                return null;
            }

            internalQueryFilter.ValidateCall();

            InternalSpatialQueryFilter spatialQueryFilter = internalQueryFilter as InternalSpatialQueryFilter;
            if (spatialQueryFilter != null)
            {
                GeodatabaseUtil.ValidateSpatialQueryFilter(spatialQueryFilter.QueryFilter as SpatialQueryFilter);
            }

            return internalQueryFilter;
        }

        Selection IInternalTable.Select(InternalQueryFilter internalQueryFilter, SelectionType selectionType, SelectionOption selectionOption)
        {
            ValidateCall();
            ThrowIfArgumentsAreInvalid(selectionType, selectionOption);

            return Select(ValidateQueryFilter(internalQueryFilter), selectionType, selectionOption);
        }
        #endregion
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Row CreateWrapperForRowHandle(IntPtr rowHandle);
    }
}
