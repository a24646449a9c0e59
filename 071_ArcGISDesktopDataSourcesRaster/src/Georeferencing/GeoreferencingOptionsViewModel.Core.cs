using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>
  /// The georeferencing options model's core: the settings it edits (the residual directions shown, the from point,
  /// to point and link symbols with their colours and preview images), whether they changed and the dialog's result;
  /// recolouring a symbol and drawing its preview.
  /// </summary>
  internal partial class GeoreferencingOptionsViewModel
  {
    private readonly GeoreferencingSettings _settings = new GeoreferencingSettings();
    private bool _isModified;
    private bool? _dialogResult;

    public GeoreferencingOptionsViewModel()
    {
      _settings.PropertyChanged += _settings_PropertyChanged;
    }

    public bool IsModified
    {
      get => _isModified;
      set => SetProperty(ref _isModified, value, () => IsModified);
    }

    /// <summary>True once the editor has taken the settings; the view closes on it.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    /// <summary>The symbol (its reference's XML) in the colour; the symbol unchanged when it can't be read.</summary>
    private static Task<string> UpdateSymbolRefAsync(string symbolXml, CIMColor color)
    {
      return QueuedTask.Run(() =>
      {
        var symbolRef = string.IsNullOrEmpty(symbolXml) ? null : XmlUtil.DeserializeXML<CIMSymbolReference>(symbolXml, false, false);
        if (symbolRef?.Symbol == null || color == null)
          return symbolXml;
        symbolRef.Symbol.SetColor(color);
        return symbolRef.ToXml();
      });
    }

    /// <summary>The preview image of the symbol for the settings' page; null when the symbol can't be read or drawn.</summary>
    private static async Task<ImageSource> GenerateSymbolImgAsync(string symbolXml, esriGeorefSymbolType symbolType, ColorManagementSettings colorManagementSettings)
    {
      var symbolRef = string.IsNullOrEmpty(symbolXml) ? null : XmlUtil.DeserializeXML<CIMSymbolReference>(symbolXml, false, false);
      if (symbolRef == null)
        return null;
      var buffer = await MappingModule.GeneratePreviewBufferFromSymbol(symbolRef, new PatchShapeArgs(), false, colorManagementSettings, 0, Progressor.None);
      if (buffer == null || buffer.GetSize() == 0)
        return null;
      var image = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
      image?.Freeze();
      return image;
    }
  }

  /// <summary>The georeferencing display settings that the options page edits and the editor hands to the engine.</summary>
  internal class GeoreferencingSettings : PropertyChangedBase
  {
    private bool _forward = true, _inverse, _forwardInverse;
    private string _fromPointSymbol, _fromPointIxMSymbol, _toPointSymbol, _linkSymbol;
    private CIMColor _fromPointColor, _toPointColor, _linkColor;
    private ImageSource _fromSymbolImage, _toSymbolImage, _linkSymbolImage;

    public bool Forward { get => _forward; set => SetProperty(ref _forward, value, () => Forward); }
    public bool Inverse { get => _inverse; set => SetProperty(ref _inverse, value, () => Inverse); }
    public bool ForwardInverse { get => _forwardInverse; set => SetProperty(ref _forwardInverse, value, () => ForwardInverse); }
    public string FromPointSymbol { get => _fromPointSymbol; set => SetProperty(ref _fromPointSymbol, value, () => FromPointSymbol); }
    public string FromPointIxMSymbol { get => _fromPointIxMSymbol; set => SetProperty(ref _fromPointIxMSymbol, value, () => FromPointIxMSymbol); }
    public string ToPointSymbol { get => _toPointSymbol; set => SetProperty(ref _toPointSymbol, value, () => ToPointSymbol); }
    public string LinkSymbol { get => _linkSymbol; set => SetProperty(ref _linkSymbol, value, () => LinkSymbol); }
    public CIMColor FromPointColor { get => _fromPointColor; set => SetProperty(ref _fromPointColor, value, () => FromPointColor); }
    public CIMColor ToPointColor { get => _toPointColor; set => SetProperty(ref _toPointColor, value, () => ToPointColor); }
    public CIMColor LinkColor { get => _linkColor; set => SetProperty(ref _linkColor, value, () => LinkColor); }
    public ImageSource FromSymbolImage { get => _fromSymbolImage; set => SetProperty(ref _fromSymbolImage, value, () => FromSymbolImage); }
    public ImageSource ToSymbolImage { get => _toSymbolImage; set => SetProperty(ref _toSymbolImage, value, () => ToSymbolImage); }
    public ImageSource LinkSymbolImage { get => _linkSymbolImage; set => SetProperty(ref _linkSymbolImage, value, () => LinkSymbolImage); }
  }
}
