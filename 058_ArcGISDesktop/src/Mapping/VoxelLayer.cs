using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A voxel layer of a scene: a volume of cells from a multidimensional data source, drawn with
  /// its isosurfaces, sections and slices.
  /// </summary>
  public sealed partial class VoxelLayer : Layer
  {
    private readonly Dictionary<string, IVoxelVariableStatisticsInterop> _variableStatistics = new Dictionary<string, IVoxelVariableStatisticsInterop>();

    internal VoxelLayer() { }

    /// <summary>
    /// The variable the layer draws, as its definition selects it; null when none is selected
    /// (must be called on the worker thread).
    /// </summary>
    public VoxelVariableProfile SelectedVariableProfile
    {
      get
      {
        string variable = (GetDefinition() as CIMVoxelLayer)?.SelectedVariable;
        return string.IsNullOrEmpty(variable) ? null : new VoxelVariableProfile(this, variable);
      }
    }

    /// <summary>The definition of a variable of the layer's volumes (its renderer, filters, ...), or null.</summary>
    internal CIMVoxelVariableProfile GetVariableProfileDefinition(string variable) =>
      (GetDefinition() as CIMVoxelLayer)?.Volumes?
        .SelectMany(volume => volume.VariableProfiles ?? new CIMVoxelVariableProfile[0])
        .FirstOrDefault(profile => profile.Variable == variable);

    /// <summary>The statistics the engine reported last for a variable of the layer, or null.</summary>
    internal IVoxelVariableStatisticsInterop GetVariableStatistics(string variable)
    {
      lock (_variableStatistics)
        return variable != null && _variableStatistics.TryGetValue(variable, out var statistics) ? statistics : null;
    }

    /// <summary>Keeps the statistics the engine reports for a variable of the layer.</summary>
    internal void SetVariableStatistics(string variable, IVoxelVariableStatisticsInterop statistics)
    {
      if (variable == null)
        return;
      lock (_variableStatistics)
        _variableStatistics[variable] = statistics;
    }
  }
}
