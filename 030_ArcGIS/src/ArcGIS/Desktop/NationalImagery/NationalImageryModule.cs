using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NationalImagery
{
  /// <summary>
  /// The national imagery module (esri_nationalimagery_NationalImageryModule), as the framework loads it from Config.daml.
  /// </summary>
  internal class NationalImageryModule : Module
  {
    private static NationalImageryModule _this;

    internal static NationalImageryModule Current =>
      _this ?? (_this = (NationalImageryModule)FrameworkApplication.FindModule("esri_nationalimagery_NationalImageryModule"));
  }
}
