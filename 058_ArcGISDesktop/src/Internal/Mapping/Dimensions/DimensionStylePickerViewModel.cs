using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Dimensions
{
  /// <summary>
  /// The dimension style picker page of the dimension style control: InitAsync takes the styles (XML), where edited
  /// styles go back to and the viewing mode; InitializeAsync reads them, warning when one can't be read.
  /// </summary>
  public class DimensionStylePickerViewModel : StyleItemPickerViewModelBase
  {
    public DimensionStylePickerViewModel(bool showGallery, Layer selectedLayer, RendererTarget rendererTarget)
      : base(showGallery, selectedLayer, rendererTarget)
    {
    }

    public ISymbolApply SymbolApply { get; private set; }
    public MapViewingMode MapViewingMode { get; private set; }
    public List<string> StylesXml { get; private set; } = new List<string>();
    public List<CIMDimensionStyle> Styles { get; private set; } = new List<CIMDimensionStyle>();

    public Task InitAsync(ISymbolApply symbolApply, MapViewingMode mapViewingMode, List<string> stylesXml)
    {
      SymbolApply = symbolApply;
      MapViewingMode = mapViewingMode;
      StylesXml = stylesXml ?? new List<string>();
      return Task.CompletedTask;
    }

    public override Task InitializeAsync(string identifier = null)
    {
      Styles = StylesXml.Select(xml => XmlUtil.DeserializeXML<CIMDimensionStyle>(xml, false, false)).ToList();
      ShowWarningMessage = Styles.Count == 0 || Styles.Any(s => s == null);
      ViewModelInitialized = true;
      return Task.CompletedTask;
    }
  }
}
