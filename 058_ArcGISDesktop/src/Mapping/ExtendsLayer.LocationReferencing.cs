using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class ExtendsLayer
  {
    /// <summary>The feature class of a feature layer, read on the worker thread; null for another layer.</summary>
    public static Task<FeatureClass> GetFeatureClass(this Layer layer)
    {
      return QueuedTask.Run(() => (layer as BasicFeatureLayer)?.GetTable() as FeatureClass);
    }
  }
}
