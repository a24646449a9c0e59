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

    private static readonly Dictionary<int, esriUnits> UnitsByFactoryCode = new Dictionary<int, esriUnits>
    {
      { LinearUnit.Inches.FactoryCode, esriUnits.esriInches },
      { LinearUnit.Points.FactoryCode, esriUnits.esriPoints },
      { LinearUnit.Feet.FactoryCode, esriUnits.esriFeet },
      { LinearUnit.Yards.FactoryCode, esriUnits.esriYards },
      { LinearUnit.Miles.FactoryCode, esriUnits.esriMiles },
      { LinearUnit.NauticalMiles.FactoryCode, esriUnits.esriNauticalMiles },
      { LinearUnit.Millimeters.FactoryCode, esriUnits.esriMillimeters },
      { LinearUnit.Centimeters.FactoryCode, esriUnits.esriCentimeters },
      { LinearUnit.Meters.FactoryCode, esriUnits.esriMeters },
      { LinearUnit.Kilometers.FactoryCode, esriUnits.esriKilometers },
      { LinearUnit.Decimeters.FactoryCode, esriUnits.esriDecimeters },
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
