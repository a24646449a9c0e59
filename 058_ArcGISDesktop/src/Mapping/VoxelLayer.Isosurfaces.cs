using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using InternalCIM = ArcGIS.Core.Internal.CIM;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class VoxelLayer
  {
    private readonly object _isosurfaceGroupsLock = new object();
    private List<IsosurfaceGroup> _isosurfaceGroups;

    /// <summary>
    /// The layer's isosurfaces, one group a variable (the group is named by its variable). The
    /// groups are read once and kept, so the ribbon and contents can ask on the UI thread and find
    /// the same objects again; ResetIsosurfaceGroups makes the next read load them anew.
    /// </summary>
    internal IReadOnlyList<IsosurfaceGroup> IsosurfaceGroups
    {
      get
      {
        lock (_isosurfaceGroupsLock)
          return _isosurfaceGroups ??= LoadIsosurfaceGroups(null);
      }
    }

    /// <summary>
    /// Drops the kept isosurfaces (after the engine added, removed or redefined one); the next read
    /// loads them again, and a group keeps its visibility and expansion by its name.
    /// </summary>
    internal void ResetIsosurfaceGroups()
    {
      lock (_isosurfaceGroupsLock)
      {
        if (_isosurfaceGroups != null)
          _isosurfaceGroups = LoadIsosurfaceGroups(_isosurfaceGroups);
      }
    }

    /// <summary>The isosurface of a variable at its index in the variable's group, or null.</summary>
    internal Isosurface FindIsosurface(string variable, int itemIndex) =>
      IsosurfaceGroups.FirstOrDefault(group => group.Name == variable)?.Isosurfaces.ElementAtOrDefault(itemIndex);

    /// <summary>
    /// The smallest and largest value of the variable, from the statistics the engine reported last
    /// (both 0 before it reported any).
    /// </summary>
    internal void QueryVariableStatistics(string variable, out double minimum, out double maximum)
    {
      IVoxelVariableStatisticsInterop statistics = GetVariableStatistics(variable);
      minimum = statistics?.GetMinimumValue() ?? 0.0;
      maximum = statistics?.GetMaximumValue() ?? 0.0;
    }

    private List<IsosurfaceGroup> LoadIsosurfaceGroups(List<IsosurfaceGroup> previousGroups)
    {
      var groups = new List<IsosurfaceGroup>();
      foreach (CIMVoxelVariableProfile profile in ReadVariableProfiles())
      {
        IsosurfaceGroup previous = previousGroups?.FirstOrDefault(group => group.Name == profile.Variable);
        CIMIsosurface[] isosurfaces = profile.Isosurfaces ?? new CIMIsosurface[0];
        var groupDefinition = new InternalCIM.CIMIsosurfaceGroup()
        {
          Name = profile.Variable,
          Visible = previous?.IsVisible ?? true,
          Expanded = previous?.IsExpanded ?? false,
          Isosurfaces = isosurfaces.Select((isosurface, index) => ReadIsosurfaceDefinition(profile.Variable, index, isosurface)).ToArray()
        };
        groups.Add(new IsosurfaceGroup(groupDefinition, this));
      }
      return groups;
    }

    /// <summary>
    /// The variable profiles of the layer's volumes, read from the engine's layer definition
    /// directly (GetDefinition is for the worker thread only; the groups are asked for on the UI
    /// thread too).
    /// </summary>
    private IEnumerable<CIMVoxelVariableProfile> ReadVariableProfiles()
    {
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService?.QueryLayerDefinitions(ProjectID, new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      var definition = string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMVoxelLayer;
      return definition?.Volumes?.SelectMany(volume => volume.VariableProfiles ?? new CIMVoxelVariableProfile[0])
        ?? Enumerable.Empty<CIMVoxelVariableProfile>();
    }

    /// <summary>
    /// The whole definition of an isosurface (with its variable, pin and slicing) as the engine
    /// gives it; where it gives none, the one the layer's definition holds.
    /// </summary>
    private InternalCIM.CIMIsosurface ReadIsosurfaceDefinition(string variable, int index, CIMIsosurface isosurface)
    {
      string xml = MappingModule.Current.VoxelLayerService?.GetIsosurfaceDefinition(ProjectID, Map?.URI, URI, variable, index);
      if (!string.IsNullOrEmpty(xml))
        return InternalCIM.CIMIsosurface.FromXml(xml);
      return new InternalCIM.CIMIsosurface()
      {
        Name = isosurface.Name,
        Variable = variable,
        Value = isosurface.Value,
        Visible = isosurface.Visible,
        Color = isosurface.Color,
        IsCustomColor = isosurface.IsCustomColor
      };
    }
  }
}
