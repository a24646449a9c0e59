using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This object contains the various properties needed to create a QueryDef object.
  /// A queryDef remembers the SQL syntax and delays the retrieval of the cursor until Evaluate() is called.
  /// This is a complex object to initialize. Use <see cref="Geodatabase.CreateSqlQuery(FieldDescription)"/> to create a properly initialized object.
  /// </summary>
  public class QueryDef
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _prefixClause = string.Empty;
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _subFields = "*";
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _tables = string.Empty;
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _whereClause = string.Empty;
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _postfixClause = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="QueryDef"/> class.
    /// </summary>
    public QueryDef()
    {
    }

    #region Public Properties

    /// <summary>
    /// Optional clause that should be put after the Select keyword.
    /// </summary>
    /// <value>The prefix clause.</value>
    /// <exception cref="NotSupportedException">If this object is reused for an <see cref="Geodatabase.Evaluate"/> call, but a **PrefixClause should not be applied to database.</exception>
    /// <exception cref="ArgumentException">If datastore is SQL Server and prefix clause is invalid.</exception>
    public string PrefixClause
    {
      get
      {
        return _prefixClause;
      }
      set
      {
        // A null value becomes an empty string.
        _prefixClause = (value != null) ? value.Trim() : string.Empty;
      }
    }

    /// <summary>
    /// Comma delimited string of field names for the query's result set.
    /// </summary>
    /// <value>The sub fields.</value>
    /// <exception cref="NotSupportedException">If this object is reused for an <see cref="Geodatabase.Evaluate"/> call, but **SubFields should not be applied to database.</exception>
    /// <exception cref="ArgumentException">If datastore is SQL Server and prefix clause is invalid.</exception>
    /// <exception cref="ArgumentException">QueryDef result is not a valid set or the value of SubFields is null or empty. Check GDAL logs for more details.</exception>
    /// <exception cref="GeodatabaseTableException">If the <see cref="Geodatabase.Evaluate"/> method returns an error. For more info check GDAL logging.</exception>
    public string SubFields
    {
      get
      {
        return _subFields;
      }
      set
      {
        // Null or empty falls back to "*", but a string of only spaces is trimmed to an empty
        // string and kept.
        _subFields = string.IsNullOrEmpty(value) ? "*" : value.Trim();
      }
    }

    /// <summary>
    /// Comma delimited string of tables for the query's result set.
    /// </summary>
    /// <value>The tables.</value>
    /// <exception cref="InvalidOperationException">If this object is reused for an <see cref="Geodatabase.Evaluate"/> call, but **SubFields should not be applied to database.</exception>
    /// <exception cref="ArgumentException">If datastore is SQL Server and prefix clause is invalid.</exception>
    /// <exception cref="ArgumentException">Query Statement is invalid or Query object is in an invalid state. Check GDAL logs for more details.</exception>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error. For more info check GDAL logging.</exception>
    public string Tables
    {
      get
      {
        return _tables;
      }
      set
      {
        // Tables has no default, so it stays empty until set.
        _tables = (value != null) ? value.Trim() : string.Empty;
      }
    }

    /// <summary>
    /// The where clause used for the query.</summary>
    /// <value>The where clause.</value>
    /// <exception cref="NotSupportedException">If this object is reused for an <see cref="Geodatabase.Evaluate"/> call, but **WhereClause should not be applied to database.</exception>
    /// <exception cref="ArgumentException">If datastore is SQL Server and prefix clause is invalid.</exception>
    /// <exception cref="ArgumentException">Query Statement is invalid or Query object is in an invalid state. Check GDAL logs for more details.</exception>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error. For more info check GDAL logging.</exception>
    public string WhereClause
    {
      get
      {
        return _whereClause;
      }
      set
      {
        _whereClause = (value != null) ? value.Trim() : string.Empty;
      }
    }

    /// <summary>
    /// Possible postfix clause (only supported on file geodatabases to return inserted rows).
    /// </summary>
    /// <value>The postfix clause.</value>
    /// <exception cref="NotSupportedException">If this object is reused for an <see cref="Geodatabase.Evaluate"/> call, but **PostfixClause should not be applied to database.</exception>
    /// <exception cref="ArgumentException">If datastore is SQL Server and prefix clause is invalid.</exception>
    /// <exception cref="ArgumentException">If the PostfixClause is not supported for the underlying datastore type.</exception>
    /// <exception cref="ArgumentException">Query Statement is invalid or Query object is in an invalid state. Check GDAL logs for more details.</exception>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error. For more info check GDAL logging.</exception>
    public string PostfixClause
    {
      get
      {
        return _postfixClause;
      }
      set
      {
        // Null becomes empty and other values are trimmed, like the other clause setters.
        _postfixClause = (value != null) ? value.Trim() : string.Empty;
      }
    }

    #endregion Public Properties
  }
}
