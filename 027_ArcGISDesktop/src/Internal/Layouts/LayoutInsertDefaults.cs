using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// What a new element takes when it is inserted: the project's default text, symbols and
  /// surround styles, which the engine's default symbol service holds (as XML), and the map that
  /// the next map frame shows (with the bookmark, view or extent chosen for it).
  /// </summary>
  internal class LayoutInsertDefaults
  {
    private readonly IDefaultSymbolService _service;

    internal LayoutInsertDefaults(IDefaultSymbolService service)
    {
      _service = service;
    }

    #region Map of the next map frame

    /// <summary>The path of the map that the next map frame shows; null for a new map.</summary>
    internal string InsertMapPath { get; set; }

    /// <summary>How the next map frame is framed: a bookmark, a map view, or "FullExtent"; taken once.</summary>
    internal object InsertMapData { get; set; }

    #endregion

    #region Text and symbols

    internal string DefaultText
    {
      get => _service.GetDefaultText();
      set => _service.SetDefaultText(value);
    }

    internal string DefaultTextSymbolXml
    {
      get => _service.GetDefaultTextSymbol();
      set => _service.SetDefaultTextSymbol(value);
    }

    internal string DefaultPointSymbolXml
    {
      get => _service.GetDefaultPointSymbol();
      set => _service.SetDefaultPointSymbol(value);
    }

    internal string DefaultLineSymbolXml
    {
      get => _service.GetDefaultLineSymbol();
      set => _service.SetDefaultLineSymbol(value);
    }

    internal string DefaultPolygonSymbolXml
    {
      get => _service.GetDefaultPolygonSymbol();
      set => _service.SetDefaultPolygonSymbol(value);
    }

    internal string DefaultFrameBorderSymbolXml
    {
      get => _service.GetDefaultFrameBorderSymbol();
      set => _service.SetDefaultFrameBorderSymbol(value);
    }

    /// <summary>The engine keeps no default frame background; it lasts the session.</summary>
    internal string DefaultFrameBackgroundSymbolXml { get; set; }

    /// <summary>The engine keeps no default frame shadow; it lasts the session.</summary>
    internal string DefaultFrameShadowSymbolXml { get; set; }

    /// <summary>
    /// The default symbol of a kind of graphic ("POINT", "LINE", "POLYGON" or "TEXT"); null for
    /// another kind or when the default cannot be read.
    /// </summary>
    internal CIMSymbolReference GetDefaultSymbolRef(string kind)
    {
      string xml = kind switch
      {
        "POINT" => DefaultPointSymbolXml,
        "LINE" => DefaultLineSymbolXml,
        "POLYGON" => DefaultPolygonSymbolXml,
        "TEXT" => DefaultTextSymbolXml,
        _ => null
      };
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMSymbolReference;
    }

    internal Task<CIMSymbolReference> GetDefaultPointSymbolAsync() => QueuedTask.Run(() => GetDefaultSymbolRef("POINT"));

    internal Task<CIMSymbolReference> GetDefaultLineSymbolAsync() => QueuedTask.Run(() => GetDefaultSymbolRef("LINE"));

    internal Task<CIMSymbolReference> GetDefaultPolygonSymbolAsync() => QueuedTask.Run(() => GetDefaultSymbolRef("POLYGON"));

    #endregion

    #region Surround styles

    internal string DefaultNorthArrowStyleXml
    {
      get => _service.GetDefaultNorthArrowStyle();
      set => _service.SetDefaultNorthArrowStyle(value);
    }

    internal string DefaultScaleBarStyleXml
    {
      get => _service.GetDefaultScaleBarStyle();
      set => _service.SetDefaultScaleBarStyle(value);
    }

    internal string DefaultLegendStyleXml
    {
      get => _service.GetDefaultLegendStyle();
      set => _service.SetDefaultLegendStyle(value);
    }

    internal string DefaultTableFrameStyleXml
    {
      get => _service.GetDefaultTableFrameStyle();
      set => _service.SetDefaultTableFrameStyle(value);
    }

    internal string DefaultMapGridStyleXml
    {
      get => _service.GetDefaultMapGridStyle();
      set => _service.SetDefaultMapGridStyle(value);
    }

    internal string DefaultMeterReferenceGuideStyleXml
    {
      get => _service.GetDefaultMeterReferenceGuideStyle();
      set => _service.SetDefaultMeterReferenceGuideStyle(value);
    }

    internal string DefaultElevationGuideBarStyleXml
    {
      get => _service.GetDefaultElevationGuideBarStyle();
      set => _service.SetDefaultElevationGuideBarStyle(value);
    }

    internal string DefaultSlopeGuideStyleXml
    {
      get => _service.GetDefaultSlopeGuideStyle();
      set => _service.SetDefaultSlopeGuideStyle(value);
    }

    internal string DefaultCruisingAltitudeDiagramStyleXml
    {
      get => _service.GetDefaultCruisingAltitudeDiagramStyle();
      set => _service.SetDefaultCruisingAltitudeDiagramStyle(value);
    }

    internal string DefaultAviationVerticalScaleBarStyleXml
    {
      get => _service.GetDefaultAviationVerticalScaleBarStyle();
      set => _service.SetDefaultAviationVerticalScaleBarStyle(value);
    }

    internal string DefaultProductFeatureGuideStyleXml
    {
      get => _service.GetDefaultProductFeatureGuideStyle();
      set => _service.SetDefaultProductFeatureGuideStyle(value);
    }

    internal string DefaultProductGridStreetIndexStyleXml
    {
      get => _service.GetDefaultProductGridStreetIndexStyle();
      set => _service.SetDefaultProductGridStreetIndexStyle(value);
    }

    internal string DefaultGlossaryTableStyleXml
    {
      get => _service.GetDefaultGlossaryTableStyle();
      set => _service.SetDefaultGlossaryTableStyle(value);
    }

    #endregion
  }
}
