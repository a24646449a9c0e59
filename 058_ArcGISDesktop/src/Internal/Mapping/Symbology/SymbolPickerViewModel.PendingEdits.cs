using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class SymbolPickerViewModel
  {
    private bool _hasPendingEdits;
    private RelayCommand _saveAsCmd;

    /// <summary>Symbols edited on the page and not applied yet.</summary>
    public bool HasPendingEdits
    {
      get => _hasPendingEdits;
      set => SetProperty(ref _hasPendingEdits, value, () => HasPendingEdits);
    }

    /// <summary>Hands the page's symbols back to where they came from.</summary>
    public async Task ApplySymbols()
    {
      if (SymbolApply != null && SymbolsXml != null)
        await SymbolApply.ApplySymbols(SymbolsXml);
      HasPendingEdits = false;
    }

    /// <summary>Saves the page's first symbol to a style (the save as window).</summary>
    public ICommand SaveAsCmd => _saveAsCmd ??= new RelayCommand(() =>
    {
      var xml = SymbolsXml?.FirstOrDefault();
      if (string.IsNullOrEmpty(xml))
        return;
      var itemType = SymbolizerUtils.GetStyleItemTypeFromSymbol(XmlUtil.DeserializeXML<CIMSymbolReference>(xml));
      new SaveSymbolAs(new StyleItemInternal(itemType, xml), null) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog();
    }, () => true);
  }
}
