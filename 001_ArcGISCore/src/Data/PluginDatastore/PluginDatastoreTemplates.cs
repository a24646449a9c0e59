using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.PluginDatastore
{
  /// <summary>
  /// The base class of a plug-in data source: a kind of data the program reads through a plug-in.
  /// The program opens it on a path, lists its tables and opens them.
  /// </summary>
  public abstract class PluginDatasourceTemplate
  {
    /// <summary>Opens the data source at the path.</summary>
    public abstract void Open(Uri connectionPath);

    /// <summary>Closes the data source and releases what it holds.</summary>
    public abstract void Close();

    /// <summary>Opens the table of the given name.</summary>
    public abstract PluginTableTemplate OpenTable(string name);

    /// <summary>The names of the tables of the data source.</summary>
    public abstract IReadOnlyList<string> GetTableNames();

    /// <summary>Whether the plug-in can open the data source at the path.</summary>
    public virtual bool CanOpen(Uri connectionPath)
    {
      return connectionPath != null;
    }

    /// <summary>The description of the datasets of a type, as the program shows it.</summary>
    public virtual string GetDatasetDescription(DatasetType datasetType)
    {
      return datasetType.ToString();
    }

    /// <summary>The description of the data source, singular or plural.</summary>
    public virtual string GetDatasourceDescription(bool inPluralForm)
    {
      return GetType().Name;
    }

    /// <summary>Whether the tables take the where clauses of query filters in their own query language.</summary>
    public virtual bool IsQueryLanguageSupported()
    {
      return false;
    }
  }

  /// <summary>
  /// The base class of a table of a plug-in data source: its name, fields, shape and rows.
  /// </summary>
  public abstract class PluginTableTemplate
  {
    /// <summary>The name of the table.</summary>
    public abstract string GetName();

    /// <summary>The fields of the table.</summary>
    public abstract IReadOnlyList<PluginField> GetFields();

    /// <summary>The rows that the query filter selects.</summary>
    public abstract PluginCursorTemplate Search(QueryFilter queryFilter);

    /// <summary>The rows that the spatial query filter selects.</summary>
    public abstract PluginCursorTemplate Search(SpatialQueryFilter spatialQueryFilter);

    /// <summary>The geometry type of the shapes; Unknown for a table without shapes.</summary>
    public virtual GeometryType GetShapeType()
    {
      return GeometryType.Unknown;
    }

    /// <summary>The extent of the shapes; null for a table without shapes.</summary>
    public virtual Envelope GetExtent()
    {
      return null;
    }

    /// <summary>Whether the table counts its rows itself.</summary>
    public virtual bool IsNativeRowCountSupported()
    {
      return false;
    }

    /// <summary>The number of rows, when the table counts them itself.</summary>
    public virtual long GetNativeRowCount()
    {
      throw new NotSupportedException("The table does not count its rows.");
    }

    /// <summary>When the table was last changed (UTC); DateTime.MinValue when the table doesn't tell.</summary>
    public virtual DateTime GetLastModifiedTime()
    {
      return DateTime.MinValue;
    }
  }

  /// <summary>
  /// The base class of a cursor over the rows of a plug-in table.
  /// </summary>
  public abstract class PluginCursorTemplate
  {
    /// <summary>Moves to the next row; false after the last one.</summary>
    public abstract bool MoveNext();

    /// <summary>The row the cursor is on.</summary>
    public abstract PluginRow GetCurrentRow();
  }

  /// <summary>
  /// A row of a plug-in table: its values in the order of the table's fields (the shape as a geometry).
  /// </summary>
  public sealed class PluginRow
  {
    /// <summary>Creates a row with no values.</summary>
    public PluginRow() : this(new List<object>())
    {
    }

    /// <summary>Creates a row with the values in the order of the table's fields.</summary>
    public PluginRow(IEnumerable<object> values)
    {
      Values = new List<object>(values ?? throw new ArgumentNullException(nameof(values)));
    }

    /// <summary>The values, in the order of the table's fields.</summary>
    public List<object> Values { get; set; }
  }

  /// <summary>
  /// A field of a plug-in table.
  /// </summary>
  public sealed class PluginField
  {
    /// <summary>Creates a field whose name, alias and type are set afterwards.</summary>
    public PluginField()
    {
    }

    /// <summary>Creates a field.</summary>
    public PluginField(string name, string aliasName, FieldType fieldType)
    {
      Name = name;
      AliasName = aliasName;
      FieldType = fieldType;
    }

    /// <summary>The name of the field.</summary>
    public string Name { get; set; }

    /// <summary>The alias of the field.</summary>
    public string AliasName { get; set; }

    /// <summary>The type of the field.</summary>
    public FieldType FieldType { get; set; }

    /// <summary>The length of the field's values, for text fields.</summary>
    public int Length { get; set; }
  }
}
