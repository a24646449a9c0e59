using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;


namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Shared contract for the table behind a layer or standalone table: display field, editability,
  /// selection and row access all go through this interface.
  /// </summary>
  public interface IDisplayTable
  {
    /// <summary>
    /// Gets description of the field representing concatenation of attributes
    /// used to identify the rows, in tables where this information is necessary.
    /// Common way to identify the rows in such tables will be through concatenation/join of field in more than one existing table.
    /// </summary>
    /// <remarks>For standalone tables, the DisplayField is used by TOC for name.</remarks>
    /// <returns>The display field name</returns>
    string DisplayField { get; }

    /// <summary>
    /// Get the display expression
    /// </summary>
    /// <remarks>This is only available for union tables(aka multi join table)</remarks>
    CIMExpressionInfo DisplayExpressionInfo { get; }

    /// <summary>
    /// Gets the writable flag if the overriding table can be written (attribute values can be changed)
    /// </summary>
    /// <returns>bool</returns>
    /// <remarks>False for all published and live services, except for WMC layers published by ArcGIS Desktop with overridden data source and with DataEditingEnabled set to True in the definition.</remarks>
    bool IsEditable { get; }

    /// <summary>
    /// Gets a flag indicating whether the source allows selection
    /// </summary>
    bool IsSelectable { get; }

    /// <summary>
    /// Gets a flag indicating if the table selection should select related data. This is associated 
    /// to the table view option associated with the selection toolbar.
    /// </summary>
    bool IsSelectRelatedData { get; }

    /// <summary>
    /// Check if it is possible to edit the attributes of the table.
    /// </summary>
    bool CanEditData();

    /// <summary>
    /// Set the display field of the table
    /// </summary>
    /// <param name="displayField">The display field</param>
    void SetDisplayField(string displayField);

    /// <summary>
    /// Set the display expression
    /// </summary>
    /// <param name="displayExpressionInfo">The display expression information</param>
    /// <remarks>This is only available for union tables(aka multi join table)</remarks>
    void SetDisplayExpressionInfo(CIMExpressionInfo displayExpressionInfo);

    /// <summary>
    /// Pairs with IsEditable and CanEditData; for published and live services the flag is
    /// documented as false, so setting it may not make CanEditData true.
    /// </summary>
    void SetEditable(bool isEditable);

    /// <summary>
    /// Set whether the source allows selection
    /// </summary>
    /// <param name="isSelectable">True if the table can be selected from the map</param>
    void SetSelectable(bool isSelectable);

    /// <summary>
    /// Get the table this definition is based on
    /// </summary>
    /// <exception cref="GeodatabaseException"></exception>
    /// <exception cref="System.Data.OleDb.OleDbException"></exception>
    /// <exception cref="System.Data.DataException"></exception>
    /// <exception cref="System.Data.Odbc.OdbcException"></exception>
    Table GetTable();

    /// <summary>
    /// Get the rows associated with the source of the layer or table
    /// </summary>
    /// <param name="queryFilter">The query filter to limit the rows returned</param>
    /// <param name="time">The time extent to perform the search</param>
    /// <param name="range">The range extent to perform the search</param>
    /// <param name="floor">The floor filter to perform the search</param>
    /// <returns>RowCursor that can be used to read the rows</returns>
    /// <exception cref="GeodatabaseException"></exception>
    /// <exception cref="System.Data.OleDb.OleDbException"></exception>
    /// <exception cref="System.Data.DataException"></exception>
    /// <exception cref="System.Data.Odbc.OdbcException"></exception>
    RowCursor Search(QueryFilter queryFilter = null, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null);

    /// <summary>
    /// Row cursor calling SearchEx that real relies on an enhanced pointer class
    /// </summary>
    /// <param name="queryFilter">The query filter to limit the rows returned</param>
    /// <param name="time">The time extent to perform the search</param>
    /// <param name="range">The range extent to perform the search</param>
    /// <param name="floor">The floor filter to perform the search</param>
    /// <param name="useRecyclingCursor">Uses a recyling cursor that rellies on enhanced pointers</param>
    /// <returns>RowCursor that can be used to read the rows</returns>
    /// <exception cref="GeodatabaseException"></exception>
    /// <exception cref="System.Data.OleDb.OleDbException"></exception>
    /// <exception cref="System.Data.DataException"></exception>
    /// <exception cref="System.Data.Odbc.OdbcException"></exception>
    RowCursor SearchEx(QueryFilter queryFilter = null, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null, bool useRecyclingCursor = true);

    /// <summary>
    /// Select the rows from the source of the layer or table
    /// </summary>
    /// <param name="queryFilter">The query filter to limit the rows selected</param>
    /// <param name="method">The combination method to use when combining queried rows with the current selection</param>
    /// <param name="time">The time extent to perform the search</param>
    /// <param name="range">The range extent to perform the search</param>
    /// <param name="floor">The floor filter to perform the search</param>
    /// <returns>Selection that contains the rows selected</returns>
    /// <exception cref="GeodatabaseException"></exception>
    /// <exception cref="System.Data.OleDb.OleDbException"></exception>
    /// <exception cref="System.Data.DataException"></exception>
    /// <exception cref="System.Data.Odbc.OdbcException"></exception>
    Selection Select(QueryFilter queryFilter = null, SelectionCombinationMethod method = SelectionCombinationMethod.New, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null);

    /// <summary>
    /// Gets the rows currently selected for the source of the layer or table
    /// </summary>
    /// <returns>Selection that contains the rows selected</returns>
    /// <exception cref="GeodatabaseException"></exception>
    /// <exception cref="System.Data.OleDb.OleDbException"></exception>
    /// <exception cref="System.Data.DataException"></exception>
    /// <exception cref="System.Data.Odbc.OdbcException"></exception>
    Selection GetSelection();
    
    /// <summary>
    /// Clear the selections on the source of the layer or table
    /// </summary>
    void ClearSelection();

    /// <summary>
    /// Get a list of FieldDescriptions
    /// </summary>
    List<FieldDescription> GetFieldDescriptions();

    /// <summary>
    /// Set the FieldDescription to the source
    /// </summary>
    /// <param name="updatedDescriptions"></param>
    void SetFieldDescriptions(List<FieldDescription> updatedDescriptions);
    
    /// <summary>
    /// Sets the flag read back by IsSelectRelatedData, which decides whether a table selection also
    /// selects related data.
    /// </summary>
    void SetSelectRelatedData(bool selectRelatedData);

    /// <summary>
    /// Get display expressions of the table for provided 
    /// </summary>
    /// <param name="oids">List of object ids.</param>
    List<string> GetDisplayExpressions(IEnumerable<long> oids);
  }
}
