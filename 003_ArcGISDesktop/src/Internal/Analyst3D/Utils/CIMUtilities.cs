using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.Utils
{
  internal static class CIMUtilities
  {
    /// <summary> Create a "deep"/full copy of the given cim object by serializing and deserializing it. </summary>
    public static T BinaryClone<T>(this T cimObject) where T : CIMObject
    {
      // The round trip through the binary form yields a graph that shares no references with the
      // source.
      CIMStream binary = BinaryUtil.SaveCIMObject(cimObject);
      return BinaryUtil.LoadCIMObject<T>(binary);
    }

    /// <summary>
    /// Runs the clone on the queued worker thread, the thread the SDK expects for CIM work.
    /// </summary>
    public static Task<T> BinaryCloneAsync<T>(this T cimObject) where T : CIMObject
    {
      return QueuedTask.Run(() => { return cimObject.BinaryClone(); });
    }
  }
}
