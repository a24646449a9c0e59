using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A preview of the symbols that a page shows (one image of the first symbol), for the style item type
  /// and viewing mode it is drawn in. InitAsync takes the symbols; InitializeAsync draws the image.
  /// </summary>
  public class SymbolPreviewViewModel : ViewModelBase, IDisposable
  {
    private ImageSource _previewImage;

    public ISymbolApply SymbolApply { get; private set; }
    public StyleItemType StyleItemType { get; private set; }
    public MapViewingMode MapViewingMode { get; private set; }
    public List<CIMSymbolReference> Symbols { get; private set; } = new List<CIMSymbolReference>();

    public int PreviewHeight { get; set; } = 96;
    public int PreviewWidth { get; set; } = 96;

    /// <summary>The preview's view lets go of its image when it unloads.</summary>
    public bool EnableForceUnload { get; set; }

    public ImageSource PreviewImage
    {
      get => _previewImage;
      private set => SetProperty(ref _previewImage, value, () => PreviewImage);
    }

    public Task InitAsync(ISymbolApply symbolApply, StyleItemType styleItemType, MapViewingMode mapViewingMode, List<CIMSymbolReference> symbols)
    {
      SymbolApply = symbolApply;
      StyleItemType = styleItemType;
      MapViewingMode = mapViewingMode;
      Symbols = symbols ?? new List<CIMSymbolReference>();
      return Task.CompletedTask;
    }

    /// <summary>Draws the preview of the first symbol; none when there is no symbol or the engine draws none.</summary>
    public async Task InitializeAsync()
    {
      var symbol = Symbols.FirstOrDefault();
      if (symbol == null)
      {
        PreviewImage = null;
        return;
      }
      var buffer = await SymbolUtil.GenerateStyleItemPreviewBufferAsync(symbol.ToXml(), PreviewHeight, PreviewWidth, null, true);
      PreviewImage = buffer == null ? null : BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), PreviewHeight, PreviewWidth);
    }

    public void Dispose()
    {
      PreviewImage = null;
      Symbols = new List<CIMSymbolReference>();
    }
  }
}
