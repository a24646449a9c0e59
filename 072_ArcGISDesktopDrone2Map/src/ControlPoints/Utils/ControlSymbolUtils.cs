using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Drone2Map.PropertyPages;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// The point symbols of the control: ground control points, check points and image links.
    /// </summary>
    internal class ControlSymbolUtils
    {
        public static ControlSymbolUtils Instance { get; } = new ControlSymbolUtils();

        /// <summary>The image link marker: a cross of the color and size (points).</summary>
        public Task<CIMPointSymbol> BuildImageLinkSymbolAsync(CIMColor color, double size) =>
            QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(color, size, SimpleMarkerStyle.Cross));

        /// <summary>The built-in symbol of the control type.</summary>
        public Task<CIMPointSymbol> BuildDefaultSymbolAsync(ControlSymbolType symbolType) => symbolType switch
        {
            ControlSymbolType.GCP => QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.BlueRGB, 12, SimpleMarkerStyle.Triangle)),
            ControlSymbolType.CheckPoint => QueuedTask.Run(() => SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.GreenRGB, 12, SimpleMarkerStyle.Triangle)),
            _ => BuildImageLinkSymbolAsync(ColorFactory.Instance.RedRGB, 14),
        };

        /// <summary>
        /// The symbol the settings give the control type; none (null) as the application's settings
        /// keep no control symbols, so callers take the built-in one.
        /// </summary>
        public Task<CIMPointSymbol> GetDefaultSymbolFromSettingsAsync(ControlSymbolType symbolType) => Task.FromResult<CIMPointSymbol>(null);
    }
}
