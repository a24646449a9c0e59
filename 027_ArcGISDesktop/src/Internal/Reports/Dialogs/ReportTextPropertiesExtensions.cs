using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  /// <summary>
  /// What a report text property is: its token in dynamic text (&lt;dyn type="report" property="field-min" .../&gt;), the field
  /// statistic it shows and the field types it can show.
  /// </summary>
  public static class ReportTextPropertiesExtensions
  {
    public static string ToText(this ReportTextProperties property) => property switch
    {
      ReportTextProperties.Value => ReportDynamicText.ValuePropertyText,
      ReportTextProperties.Count => ReportDynamicText.CountPropertyText,
      ReportTextProperties.Min => ReportDynamicText.MinPropertyText,
      ReportTextProperties.Max => ReportDynamicText.MaxPropertyText,
      ReportTextProperties.Mean => ReportDynamicText.MeanPropertyText,
      ReportTextProperties.Sum => ReportDynamicText.SumPropertyText,
      ReportTextProperties.StdDev => ReportDynamicText.StdDevPropertyText,
      ReportTextProperties.CurrentPage => ReportDynamicText.CurrentPagePropertyText,
      ReportTextProperties.TotalPages => ReportDynamicText.TotalPagesPropertyText,
      ReportTextProperties.Median => ReportDynamicText.MedianPropertyText,
      ReportTextProperties.SubreportName => ReportDynamicText.SubreportNamePropertyText,
      ReportTextProperties.RelatedReportName => ReportDynamicText.RelatedReportNamePropertyText,
      ReportTextProperties.FieldName => ReportDynamicText.NamePropertyText,
      _ => null
    };

    /// <summary>The statistic the property shows (none for a value, a name or a page number).</summary>
    public static FieldStatisticsFlag ToStatisticFlag(this ReportTextProperties property) => property switch
    {
      ReportTextProperties.Count => FieldStatisticsFlag.Count,
      ReportTextProperties.Min => FieldStatisticsFlag.Minimum,
      ReportTextProperties.Max => FieldStatisticsFlag.Maximum,
      ReportTextProperties.Mean => FieldStatisticsFlag.Mean,
      ReportTextProperties.Sum => FieldStatisticsFlag.Sum,
      ReportTextProperties.StdDev => FieldStatisticsFlag.StandardDeviation,
      ReportTextProperties.Median => FieldStatisticsFlag.Median,
      _ => FieldStatisticsFlag.NoStatistics
    };

    /// <summary>The property that shows the statistic (the value where there is none).</summary>
    public static ReportTextProperties ToReportTextProperties(this FieldStatisticsFlag statistic) => statistic switch
    {
      FieldStatisticsFlag.Count => ReportTextProperties.Count,
      FieldStatisticsFlag.Minimum => ReportTextProperties.Min,
      FieldStatisticsFlag.Maximum => ReportTextProperties.Max,
      FieldStatisticsFlag.Mean => ReportTextProperties.Mean,
      FieldStatisticsFlag.Sum => ReportTextProperties.Sum,
      FieldStatisticsFlag.StandardDeviation => ReportTextProperties.StdDev,
      FieldStatisticsFlag.Median => ReportTextProperties.Median,
      _ => ReportTextProperties.Value
    };

    /// <summary>The statistic's label before its dynamic text (Min, Max, Value, ...).</summary>
    public static string ToText(this FieldStatisticsFlag statistic) => statistic.ToReportTextProperties().ToString();

    public static bool IsPageProperty(this ReportTextProperties property) =>
      property == ReportTextProperties.CurrentPage || property == ReportTextProperties.TotalPages;

    public static bool IsReportNameProperty(this ReportTextProperties property) =>
      property == ReportTextProperties.SubreportName || property == ReportTextProperties.RelatedReportName;

    public static bool IsStatisticProperty(this ReportTextProperties property) => property.ToStatisticFlag() != FieldStatisticsFlag.NoStatistics;

    /// <summary>Only the value and the count can be shown for a text field.</summary>
    public static bool IsTextFieldProperty(this ReportTextProperties property) =>
      property == ReportTextProperties.Value || property == ReportTextProperties.Count;

    /// <summary>
    /// The field types the property can be shown for: a value, a count or a field's name any field with a value to show
    /// (blob and raster fields as the flags say, for a picture), a minimum or maximum numbers and dates, the other statistics
    /// numbers; page numbers and report names take no field.
    /// </summary>
    public static List<esriFieldType> GetSupportedEsriFieldTypes(this ReportTextProperties property, bool includeBlob, bool includeRaster)
    {
      var numeric = new List<esriFieldType> { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeBigInteger,
        esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeDouble };
      var dates = new List<esriFieldType> { esriFieldType.esriFieldTypeDate, esriFieldType.esriFieldTypeDateOnly, esriFieldType.esriFieldTypeTimeOnly,
        esriFieldType.esriFieldTypeTimestampOffset };
      switch (property)
      {
        case ReportTextProperties.Value:
        case ReportTextProperties.Count:
        case ReportTextProperties.FieldName:
          var all = new List<esriFieldType>(numeric);
          all.AddRange(dates);
          all.AddRange(new[] { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeOID, esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeGlobalID });
          if (includeBlob)
            all.Add(esriFieldType.esriFieldTypeBlob);
          if (includeRaster)
            all.Add(esriFieldType.esriFieldTypeRaster);
          return all;
        case ReportTextProperties.Min:
        case ReportTextProperties.Max:
          numeric.AddRange(dates);
          return numeric;
        case ReportTextProperties.Mean:
        case ReportTextProperties.Sum:
        case ReportTextProperties.StdDev:
        case ReportTextProperties.Median:
          return numeric;
        default:
          return new List<esriFieldType>();
      }
    }
  }
}

namespace ArcGIS.Desktop.Internal.Reports
{
  using ArcGIS.Core.CIM;
  using ArcGIS.Desktop.Internal.Reports.LocalResources;

  public static class FieldSortInfoExtensions
  {
    /// <summary>The sort order as the report's sort lists show it.</summary>
    public static string ToText(this FieldSortInfo sortInfo)
    {
      if ((sortInfo & FieldSortInfo.DescCase) != 0)
        return ReportRes.WizardReportSortDescendingCase;
      if ((sortInfo & FieldSortInfo.Desc) != 0)
        return ReportRes.WizardReportSortDescending;
      if ((sortInfo & FieldSortInfo.AscCase) != 0)
        return ReportRes.WizardReportSortAscendingCase;
      return ReportRes.WizardReportSortAscending;
    }
  }
}
