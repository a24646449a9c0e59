using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Edits one kind of symbol of several selected items together (a callout's leader line, a halo): the
  /// symbol they share (or the mixed symbol when they differ), its preview, and the symbols' owner that
  /// takes the edits.
  /// </summary>
  public abstract class MultiSymbolViewModel<T> : ReadOnlyViewModelBase, ISymbolUpdate, IUnitHandler where T : CIMSymbol, new()
  {
    protected ISymbolUpdate _symbolUpdate;
    protected List<CIMSymbolReference> _symbols;
    protected T _symbol;
    /// <summary>Stands for the symbol when the selected symbols differ.</summary>
    protected readonly T _mixedSymbol = new T();
    private ImageSource _previewImage;

    protected MultiSymbolViewModel(StyleItemPickerViewModelBase styleItemPickerVM, StyleItemType styleItemType)
    {
      StyleItemPickerVM = styleItemPickerVM;
      StyleItemType = styleItemType;
    }

    public StyleItemPickerViewModelBase StyleItemPickerVM { get; }
    public StyleItemType StyleItemType { get; }

    public string Label { get; set; }
    public string MoreString { get; set; }
    public string FormatString { get; set; }
    public string ChooseString { get; set; }
    public string NoSymbolString { get; set; }
    public string SymbolsString { get; set; }

    public bool IsSymbolNull => _symbol == null;
    public bool IsNotMixedSymbol => _symbol != _mixedSymbol;
    public bool IsColorEnabled => !IsSymbolNull && IsReadWrite;

    public ImageSource PreviewImage
    {
      get => _previewImage;
      private set => SetProperty(ref _previewImage, value, () => PreviewImage);
    }

    public abstract Task Init(ISymbolUpdate symbolUpdate, List<CIMSymbolReference> symbols);

    /// <summary>The gallery of symbols offered for the kind (none unless the kind builds one).</summary>
    public virtual List<StyleItemInternal> StyleItems => null;

    protected virtual Task BuildSymbolPreviews() => Task.CompletedTask;

    internal abstract Task<T> DefaultSymbol();

    /// <summary>Two symbols are equal when their CIM XML is the same (both null count as equal).</summary>
    protected Task<bool> SymbolAreEqualAsync(T symbol1, T symbol2)
    {
      return QueuedTask.Run(() =>
      {
        if (symbol1 is null || symbol2 is null)
          return symbol1 is null && symbol2 is null;
        return XmlUtil.SerializeCartoXObject(symbol1) == XmlUtil.SerializeCartoXObject(symbol2);
      });
    }

    /// <summary>Draws the shared symbol; no image when there is none or the symbols differ.</summary>
    protected async Task UpdatePreviewImage()
    {
      if (_symbol == null || !IsNotMixedSymbol)
      {
        PreviewImage = null;
        return;
      }
      var buffer = await SymbolUtil.GenerateStyleItemPreviewBufferAsync(_symbol.ToXml(), 16, 16, null, true);
      PreviewImage = buffer == null ? null : BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), 16, 16);
    }

    protected static string FormatSymbolName(string format, double value, string unit) =>
      string.Format(CultureInfo.CurrentCulture, format, value, unit);

    #region ISymbolUpdate
    public virtual void DelayUpdateSymbols() => _symbolUpdate?.DelayUpdateSymbols();

    public virtual void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller)
    {
      _symbols = symbols;
      _symbolUpdate?.UpdateSymbols(symbols, this);
    }
    #endregion

    #region IUnitHandler
    public virtual void UnitChanged()
    {
    }

    public bool? UseRealWorldForSizes() => (_symbolUpdate as IUnitHandler)?.UseRealWorldForSizes();
    #endregion
  }
}
