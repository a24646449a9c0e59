namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The basic properties page of the symbols being edited, one kind per symbol type (its template is chosen by kind).</summary>
  public abstract class SymbolBasicPropertiesViewModel : ReadOnlyViewModelBase
  {
  }

  public class PointSymbolBasicPropertiesViewModel : SymbolBasicPropertiesViewModel
  {
  }

  public class LineSymbolBasicPropertiesViewModel : SymbolBasicPropertiesViewModel
  {
  }

  public class PolygonSymbolBasicPropertiesViewModel : SymbolBasicPropertiesViewModel
  {
  }

  public class MeshSymbolBasicPropertiesViewModel : SymbolBasicPropertiesViewModel
  {
  }
}
