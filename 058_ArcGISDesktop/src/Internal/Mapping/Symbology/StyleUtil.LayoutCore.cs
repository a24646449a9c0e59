using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class StyleUtil
  {
    /// <summary>The XML of a CIM object that is kept as a style item (a symbol reference, an element, a grid...); null for anything else.</summary>
    public static Task<string> SerializeStyleItem(object item) => QueuedTask.Run(() => (item as CIMObject)?.ToXml());
  }
}
