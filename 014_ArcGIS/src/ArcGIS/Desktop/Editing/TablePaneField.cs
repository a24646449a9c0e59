using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Mapping.Table;
using Field = ArcGIS.Core.Internal.CIM.Field;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// A field of the table pane: the table's field and its description in the layer or table, with
  /// what the column header tells of it (index, relates, join, time zone, contingent values).
  /// </summary>
  internal class TablePaneField
  {
    public TablePaneField(Field field, CIMFieldDescription fieldDescription)
    {
      Field = field;
      FieldDescription = fieldDescription;
    }

    public Field Field { get; }

    public CIMFieldDescription FieldDescription { get; }

    public bool HasIndex { get; set; }

    public List<RelatedDataItem> RelatedDataItems { get; } = new List<RelatedDataItem>();

    public bool HasRelates => RelatedDataItems.Count > 0;

    /// <summary>The join the field comes from; null for a field of the table itself.</summary>
    public TableJoinInfo JoinInfo { get; set; }

    public bool HasJoin => JoinInfo != null;

    /// <summary>The time zone of a date field's values; null where none is set.</summary>
    public string TimeZone { get; set; }

    public bool HasContingentValues { get; set; }

    public bool IsSubtypeField { get; set; }

    public bool IsHighlight => FieldDescription?.Highlight ?? false;

    /// <summary>Fields of shapes, rasters and binary values can't be sorted.</summary>
    public bool CanUserSort =>
      Field != null && Field.Type != esriFieldType.esriFieldTypeGeometry &&
      Field.Type != esriFieldType.esriFieldTypeRaster && Field.Type != esriFieldType.esriFieldTypeBlob;

    /// <summary>Whether the field's values are edited through a template that a configuration declares for its type.</summary>
    public bool UsesExtenalTemplate => Field != null && FieldValueTemplateManager.GetFieldValueTemplate(Field.Type) != null;

    /// <summary>The cell background: find matches stand out, then highlighted fields; null keeps the cell's own.</summary>
    public Brush GetBackgroundBrush(bool isFindMatch)
    {
      if (isFindMatch)
        return Brushes.Yellow;
      return IsHighlight ? Brushes.LightCyan : null;
    }

    /// <summary>The index of the field's value in the rows' values.</summary>
    public int ValueIndex { get; set; }

    /// <summary>The field's place among the grid's columns.</summary>
    public int DisplayIndex { get; set; }

    /// <summary>The field's name; empty where there is no field.</summary>
    public string SafeFieldName => Field?.Name ?? string.Empty;

    /// <summary>The grid column made for the field (see CreateDataGridColumn).</summary>
    public DataGridColumn GridColumn { get; private set; }

    /// <summary>The table control that the field's column was made for.</summary>
    public ITableController TableController { get; private set; }

    /// <summary>Set when the column's width changes (the grid clears it once it has applied the change to the selected columns).</summary>
    public bool WidthChanged { get; set; }

    public double GetActualWidth() => GridColumn?.ActualWidth ?? 0.0;

    /// <summary>
    /// Makes the field's grid column: its header, the binding to the rows' value, sorting and read only
    /// state, and the cell templates of the field's type where a grid (using templates) is given. With
    /// initialVisibility the column starts with the field's visibility, else visible (the grid then
    /// hears of a hidden field through its visibility field).
    /// </summary>
    public DataGridColumn CreateDataGridColumn(ITableController controller, TableDataGrid grid, bool initialVisibility = false)
    {
      TableController = controller;
      var column = new TableDataGridTemplateColumn
      {
        Header = new TablePaneColumnHeader(this, controller),
        Binding = new Binding($"Data.Values[{ValueIndex}]"),
        SortMemberPath = SafeFieldName,
        CanUserSort = CanUserSort,
        IsReadOnly = FieldDescription?.ReadOnly ?? false,
      };
      if (initialVisibility && !(FieldDescription?.Visible ?? true))
        column.Visibility = Visibility.Collapsed;
      if (grid != null)
      {
        column.CellTemplate = grid.TryFindResource(GetReadOnlyTemplateKey()) as DataTemplate;
        column.CellEditingTemplate = grid.TryFindResource(GetEditingTemplateKey()) as DataTemplate;
      }
      DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn))
        ?.AddValueChanged(column, (sender, args) => WidthChanged = true);
      GridColumn = column;
      return column;
    }

    private ResourceKey GetReadOnlyTemplateKey()
    {
      if (HasContingentValues)
        return TableDataGridResourceKeys.ContingentValuesReadOnlyCellTemplateKey;
      if (IsSubtypeField || Field?.Domain != null)
        return TableDataGridResourceKeys.SubtypeDomainKey;
      switch (Field?.Type)
      {
        case esriFieldType.esriFieldTypeSmallInteger:
        case esriFieldType.esriFieldTypeInteger:
        case esriFieldType.esriFieldTypeBigInteger:
        case esriFieldType.esriFieldTypeSingle:
        case esriFieldType.esriFieldTypeDouble:
        case esriFieldType.esriFieldTypeOID:
          return TableDataGridResourceKeys.NumericReadOnlyCellTemplateKey;
        case esriFieldType.esriFieldTypeString:
          return TableDataGridResourceKeys.StringReadOnlyTemplateKey;
        default:
          return TableDataGridResourceKeys.ReadOnlyCellTemplateKey;
      }
    }

    private ResourceKey GetEditingTemplateKey()
    {
      if (IsSubtypeField || Field?.Domain != null)
        return TableDataGridResourceKeys.SubtypeDomainKey;
      switch (Field?.Type)
      {
        case esriFieldType.esriFieldTypeSmallInteger:
          return TableDataGridResourceKeys.SmallIntegerTemplateKey;
        case esriFieldType.esriFieldTypeInteger:
          return TableDataGridResourceKeys.IntegerTemplateKey;
        case esriFieldType.esriFieldTypeSingle:
          return TableDataGridResourceKeys.SingleTemplateKey;
        case esriFieldType.esriFieldTypeDouble:
          return TableDataGridResourceKeys.DoubleTemplateKey;
        case esriFieldType.esriFieldTypeString:
          return TableDataGridResourceKeys.StringTemplateKey;
        case esriFieldType.esriFieldTypeDate:
          return TableDataGridResourceKeys.DateTemplateKey;
        case esriFieldType.esriFieldTypeRaster:
          return TableDataGridResourceKeys.RasterTemplateKey;
        case esriFieldType.esriFieldTypeGUID:
        case esriFieldType.esriFieldTypeGlobalID:
          return TableDataGridResourceKeys.GUIDTemplateKey;
        default:
          return TableDataGridResourceKeys.GenericEditingCellTemplateKey;
      }
    }

    public static string GetDisplayName(TablePaneField field, bool showAlias)
    {
      if (field?.Field == null)
        return string.Empty;
      string alias = field.FieldDescription?.Alias;
      return showAlias && !string.IsNullOrEmpty(alias) ? alias : field.Field.Name;
    }

    /// <summary>The alias, and the name after it where they differ.</summary>
    public static string GetTooltipTitle(TablePaneField field)
    {
      string name = GetDisplayName(field, false);
      string alias = GetDisplayName(field, true);
      return alias == name ? name : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", alias, name);
    }

    /// <summary>The field's type without the type enumeration's prefix (Integer, String, Date, ...).</summary>
    public static string GetTypeDescription(TablePaneField field)
    {
      if (field?.Field == null)
        return string.Empty;
      return field.Field.Type.ToString().Replace(nameof(esriFieldType), string.Empty);
    }

    public static string GetDefaultValue(TablePaneField field) =>
      System.Convert.ToString(field?.Field?.DefaultValue, CultureInfo.CurrentCulture) ?? string.Empty;
  }
}
