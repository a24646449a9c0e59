using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// The kinds of field types the reports tell apart: text, numbers and dates (each with its own formats and
  /// statistics), and the fields a report can show at all.
  /// </summary>
  internal static class ReportFieldTypeExtensions
  {
    internal static bool IsTextField(this FieldType fieldType) => fieldType == FieldType.String;

    internal static bool IsTextField(this FieldType? fieldType) => fieldType.HasValue && fieldType.Value.IsTextField();

    internal static bool IsNumericField(this FieldType fieldType) =>
      fieldType is FieldType.SmallInteger or FieldType.Integer or FieldType.BigInteger or FieldType.Single or FieldType.Double;

    internal static bool IsNumericField(this FieldType? fieldType) => fieldType.HasValue && fieldType.Value.IsNumericField();

    /// <summary>A date, a date only, a time only or a date with its offset.</summary>
    internal static bool IsAnyDateField(this FieldType fieldType) =>
      fieldType is FieldType.Date or FieldType.DateOnly or FieldType.TimeOnly or FieldType.TimestampOffset;

    internal static bool IsAnyDateField(this FieldType? fieldType) => fieldType.HasValue && fieldType.Value.IsAnyDateField();

    /// <summary>A field whose values a report can write: text, numbers, dates and identifiers (not shapes, rasters, blobs or XML).</summary>
    internal static bool IsReportField(this FieldType fieldType) =>
      fieldType.IsTextField() || fieldType.IsNumericField() || fieldType.IsAnyDateField()
      || fieldType is FieldType.OID or FieldType.GUID or FieldType.GlobalID;

    /// <summary>The one number format that writes a date field's values of its type; null for a field of no date type.</summary>
    internal static SupportedNumberFormat? GetSupportedDateNumberFormat(this FieldType fieldType) => fieldType switch
    {
      FieldType.Date => SupportedNumberFormat.Date,
      FieldType.DateOnly => SupportedNumberFormat.DateOnly,
      FieldType.TimeOnly => SupportedNumberFormat.TimeOnly,
      FieldType.TimestampOffset => SupportedNumberFormat.TimestampOffset,
      _ => null
    };

    /// <summary>A text field, whose statistics (count, minimum, maximum) read as text rather than numbers.</summary>
    internal static bool IsReportStatisticTextField(this FieldType fieldType) => fieldType.IsTextField();

    /// <summary>The CIM's field type of the same kind (the two enums number their kinds alike).</summary>
    internal static ArcGIS.Core.CIM.esriFieldType ToEsriFieldType(this FieldType fieldType) => (ArcGIS.Core.CIM.esriFieldType)(int)fieldType;
  }
}
