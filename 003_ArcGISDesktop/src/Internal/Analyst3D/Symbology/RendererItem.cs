using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    /// <summary>
    /// This class defines parameters for updating the statistics renderer fields
    /// </summary>
    internal class RendererItem(string rendererType, CIMTinRenderer renderer, bool needToCreateRenderer, SymbolizerViewModelBase symbolizerVMBase)
    {
        /// <summary>
        /// Get or sets the renderer type
        /// </summary>
        public string RendererType { get; set; } = rendererType;

        /// <summary>
        /// Gets or sets the renderer
        /// </summary>
        public CIMTinRenderer Renderer { get; set; } = renderer;

        /// <summary>
        /// True if making sense to create a new renderer if none already exists
        /// </summary>
        public bool NeedToCreateRenderer { get; set; } = needToCreateRenderer;

        /// <summary>
        /// Gets or sets the <see cref="SymbolizerViewModelBase"/>
        /// </summary>
        public SymbolizerViewModelBase SymbolizerVMBase { get; set; } = symbolizerVMBase;
    }
}
