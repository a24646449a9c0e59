using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    private static Internal.DesktopService.IPointCloudLayerService PointCloudLayerService => MappingModule.Current.PointCloudLayerService;

    /// <summary>The values of a point field of the point cloud layer (class codes, flags) with their labels (valueLabel: the value leads the label).</summary>
    internal static Task<Tuple<int[], string[]>> InternalQueryPointCloudAttributeLabels(int projectID, string layerPath, string field, bool valueLabel, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudAttributeLabels(projectID, layerPath, field, valueLabel, out int[] values, out string[] labels);
        return Tuple.Create(values, labels);
      }, progressor);
    }

    /// <summary>The class codes that the point cloud layer's points hold.</summary>
    internal static Task<int[]> InternalQueryPointCloudClassCodes(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudClassCodes(projectID, layerPath, out int[] classCodes);
        return classCodes;
      }, progressor);
    }

    /// <summary>The classification flags that the point cloud layer's points hold.</summary>
    internal static Task<int[]> InternalQueryPointCloudFlags(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudFlags(projectID, layerPath, out int[] flags);
        return flags;
      }, progressor);
    }

    /// <summary>Writes the point cloud layer's changed definition (CIM XML) back to the engine.</summary>
    internal static Task InternalUpdatePointCloudLayerDefinition(int projectID, string mapPath, string layerPath, string layerDefXml, Progressor progressor)
    {
      return QueuedTask.Run(() => PointCloudLayerService.UpdatePointCloudLayerDefinition(projectID, mapPath, layerPath, layerDefXml), progressor);
    }
  }
}
