using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>
  /// The aviation module (esri_aviation_module): the engine's annotation and charting services, the
  /// mapping module's internal side and the selected annotation that the resize commands act on.
  /// </summary>
  internal class AviationModule : Module
  {
    private static AviationModule _this;
    private static IAnnoService _annoService;
    private static global::ServiceContracts.IAviationChartingService _chartingService;

    /// <summary>The module; the framework loads it on first use.</summary>
    internal static AviationModule This => _this ??= (AviationModule)FrameworkApplication.FindModule("esri_aviation_module");

    internal static IAnnoService AnnoService => _annoService ??= ServiceManager.Find<IAnnoService>();

    internal static global::ServiceContracts.IAviationChartingService AviationChartingService =>
      _chartingService ??= ServiceManager.Find<global::ServiceContracts.IAviationChartingService>();

    /// <summary>The mapping module's internal side (active map view, map properties).</summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    /// <summary>
    /// The active map's selected annotation, one entry per annotation layer: its feature class name,
    /// the selected OIDs and the layer's data connection (XML). Read on the MCT.
    /// </summary>
    internal IEnumerable<Tuple<string, List<long>, string>> SelectedAnnoInfos
    {
      get
      {
        var selection = MapView.Active?.Map?.GetSelection();
        if (selection == null)
          yield break;
        foreach (var pair in selection.ToDictionary())
        {
          if (pair.Key is not AnnotationLayer layer || pair.Value.Count == 0)
            continue;
          using var table = layer.GetTable();
          yield return Tuple.Create(table.GetName(), pair.Value, XmlUtil.ToXml(layer.GetDataConnection()));
        }
      }
    }
  }
}
