using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
  /// <summary>
  /// The data browser controls of the geoprocessing parameters.
  /// </summary>
  internal static class DataBrowserControlBase
  {
    /// <summary>
    /// The forms a field's values can be shown in: its own value, and the percent, average, index,
    /// margin of error, reliability and coefficient of variation forms where the field names their
    /// base or companion fields.
    /// </summary>
    public static IEnumerable<PresentationType> GetSupportedPresentationTypes(DataCollectionInfo.FieldItem field)
    {
      var info = field.Field.FieldInfo;
      yield return PresentationType.Default;
      if (!string.IsNullOrEmpty(info.percentbase))
        yield return PresentationType.Percent;
      if (!string.IsNullOrEmpty(info.averagebase))
        yield return PresentationType.Average;
      if (!string.IsNullOrEmpty(info.indextype))
        yield return PresentationType.Index;
      if (!string.IsNullOrEmpty(info.MoeField))
      {
        yield return PresentationType.MarginOfError;
        yield return PresentationType.CoefficientOfVariation;
      }
      if (!string.IsNullOrEmpty(info.ReliabilityField))
        yield return PresentationType.Reliability;
    }
  }
}
