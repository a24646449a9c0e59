using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using ArcGIS.Core.CIM;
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
