using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology
{
  /// <summary>
  /// The symbology pane's stretch page of a voxel layer's variable: its values drawn along a color ramp.
  /// </summary>
  internal class VoxelStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public VoxelStretchSymbolizerViewModel(VoxelLayer layer, VoxelVariableProfile variableProfile)
      : base(layer, RendererTarget.Default)
    {
      VariableProfile = variableProfile;
    }

    /// <summary>The variable of the voxel layer whose renderer the page shows.</summary>
    public VoxelVariableProfile VariableProfile { get; }

    /// <summary>The number format picked in the format labels page: the variable's stretch renderer takes it.</summary>
    internal System.Threading.Tasks.Task NumberFormatChanged(ArcGIS.Core.CIM.CIMNumberFormat updatedNumberFormat, string identifier = null)
    {
      var layer = VariableProfile.VoxelLayer;
      string variable = VariableProfile.Variable;
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        var definition = layer.GetDefinition() as ArcGIS.Core.CIM.CIMVoxelLayer;
        var profile = definition?.Volumes?.SelectMany(volume => volume.VariableProfiles ?? new ArcGIS.Core.CIM.CIMVoxelVariableProfile[0])
          .FirstOrDefault(p => p.Variable == variable);
        if (profile?.Renderer is not ArcGIS.Core.CIM.CIMVoxelStretchRenderer stretch)
          return;
        stretch.NumberFormat = updatedNumberFormat;
        layer.SetDefinition(definition);
      });
    }
  }
}
