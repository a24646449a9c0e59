using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.HuffModel;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AnalysisRibbon;

namespace ArcGIS.Desktop.BusinessAnalyst.Modelling
{
  /// <summary>
  /// The Huff model commands: calibration documents added from files or run through the Huff
  /// model tool, and the units of their distance parameters.
  /// </summary>
  internal static class ModellingApi
  {
    internal const string HuffModelFilter = "esri_browseDialogFilters_composite_huffmodel";

    public static Task AddHuffModelCalibration()
    {
      return ProjectItemTools.BrowseAndAddToProjectAsync(HuffModelFilter, AnalysisRibbonRes.AddHuffModel);
    }

    /// <summary>
    /// Opens the Huff model tool filled from the calibration document chosen in the browse dialog.
    /// </summary>
    public static void RunCalibratedHuffModel()
    {
      string path = ProjectItemTools.Browse(HuffModelFilter, AnalysisRibbonRes.RunCalibratedHuffModel);
      if (string.IsNullOrEmpty(path))
      {
        return;
      }

      new RunHuffModel(path).Run();
    }

    /// <summary>
    /// The factory codes of LinearUnit's named units (Inches, Points, Feet, Yards, Miles, NauticalMiles,
    /// Millimeters, Centimeters, Meters, Kilometers, Decimeters).
    /// </summary>
    private static readonly Dictionary<int, esriUnits> UnitsByFactoryCode = new Dictionary<int, esriUnits>
    {
      { 109008, esriUnits.esriInches },
      { 109016, esriUnits.esriPoints },
      { 9002, esriUnits.esriFeet },
      { 9096, esriUnits.esriYards },
      { 9093, esriUnits.esriMiles },
      { 9030, esriUnits.esriNauticalMiles },
      { 1025, esriUnits.esriMillimeters },
      { 1033, esriUnits.esriCentimeters },
      { 9001, esriUnits.esriMeters },
      { 9036, esriUnits.esriKilometers },
      { 109005, esriUnits.esriDecimeters },
    };

    /// <summary>
    /// The esriUnits value of a linear unit, found by its factory code; esriUnknownUnits for a unit
    /// without one.
    /// </summary>
    public static esriUnits ToEsriUnits(LinearUnit unit)
    {
      return unit != null && UnitsByFactoryCode.TryGetValue(unit.FactoryCode, out esriUnits units) ? units : esriUnits.esriUnknownUnits;
    }
  }
}
