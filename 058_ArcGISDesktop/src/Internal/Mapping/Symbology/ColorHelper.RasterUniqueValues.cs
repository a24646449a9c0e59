using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal static partial class ColorHelper
  {
    /// <summary>The system styles' color ramp of the name (the name of its style item); null when none has it.</summary>
    public static Task<StyleItemInternal> GetColorRampAsync(string colorRampName) =>
      QueuedTask.Run(() => StyleHelper.SearchItems(null, StyleItemType.ColorRamp, colorRampName, null).FirstOrDefault(item => item.Name == colorRampName));
  }
}
