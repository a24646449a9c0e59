using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class SymbolizerViewModelBase
  {
    /// <summary>
    /// Labels the classes of the page's class breaks renderer (unclassed colors and binning pages, whose renderer is one) anew
    /// with the number format picked in the format labels page.
    /// </summary>
    internal Task RelabelClassBreaksAsync(CIMNumberFormat updatedNumberFormat, string identifier) =>
      MappingModule.UpdateRendererClassBreakLabels(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedNumberFormat,
        UseClassBreaksPropertiesFrom.Renderer, identifier, CurrentRendererTarget, Progressor.None);
  }
}
