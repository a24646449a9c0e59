using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>The preview of the symbol XML in a patch of the size (height first), drawn on the queued thread.</summary>
    public static Task<IPreviewBufferInterop> GenerateStyleItemPreviewBufferAsync(string symbolXml, int height, int width, Progressor progressor = null, bool fitSymbol = false, double transparency = 0.0)
    {
      return QueuedTask.Run(() => GenerateStyleItemPreviewBuffer(symbolXml, new PatchShapeArgs { patchHeight = height, patchWidth = width }, null, fitSymbol, transparency), progressor ?? Progressor.None);
    }

    /// <summary>The preview of the symbol XML in the patch, with no highlight, fitting or transparency.</summary>
    public static IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string symbolXml, PatchShapeArgs patchShapeArgs) =>
      GenerateStyleItemPreviewBuffer(symbolXml, patchShapeArgs, null, false, 0.0);
  }
}
