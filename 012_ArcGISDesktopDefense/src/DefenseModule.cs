using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense
{
  /// <summary>
  /// The defense module (esri_defense_DefenseModule): holds the clearing grids options that the option pages edit and
  /// the grid tools read; a reset or an import puts a new options object in its place.
  /// </summary>
  internal class DefenseModule : Module
  {
    internal static ClearingGridsOptionsModel ClearingGridsOptions { get; set; } = new ClearingGridsOptionsModel();
  }
}
