using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  using LabelEngine = ArcGIS.Desktop.Mapping.LabelEngine;

  /// <summary>
  /// A label class page (the annotation pane's class page): the label class it edits, its text symbols and the
  /// text symbols picked since (which the picker page hands back), and the class placement saved to a style.
  /// </summary>
  internal abstract class LabelClassViewModelBase : PropertyChangedBase, ISymbolApply
  {
    private List<CIMSymbolReference> _textSymbols;
    private List<CIMSymbolReference> _modifiedTextSymbols;
    private bool _isModified;

    /// <summary>The label class the page edits.</summary>
    public CIMLabelClass LabelClass { get; protected set; }

    /// <summary>The engine whose placement properties the class is edited with.</summary>
    public LabelEngine LabelEngine { get; set; }

    /// <summary>The class's text symbols; setting them writes the first into the label class.</summary>
    public List<CIMSymbolReference> TextSymbols
    {
      get => _textSymbols;
      set
      {
        SetProperty(ref _textSymbols, value, () => TextSymbols);
        if (LabelClass != null && value != null && value.Count > 0)
          LabelClass.TextSymbol = value[0];
      }
    }

    /// <summary>The text symbols picked and not applied yet (null when none).</summary>
    public List<CIMSymbolReference> ModifiedTextSymbols
    {
      get => _modifiedTextSymbols;
      set => SetProperty(ref _modifiedTextSymbols, value, () => ModifiedTextSymbols);
    }

    public bool IsModified
    {
      get => _isModified;
      set => SetProperty(ref _isModified, value, () => IsModified);
    }

    /// <summary>Shows a page (the text symbol picker) above this one.</summary>
    protected abstract void ShowPage(PropertyChangedBase page);

    /// <summary>Shows the symbol picker on the class's text symbols (the modified ones when there are); what it applies comes back to <see cref="ApplySymbols"/>.</summary>
    public async Task ChooseTextSymbol()
    {
      var symbols = ModifiedTextSymbols ?? TextSymbols;
      if (symbols == null || symbols.Count < 1)
        return;

      var symbolsXml = await QueuedTask.Run(() => symbols.Select(s => XmlUtil.SerializeCartoXObject(s)).ToList());
      var picker = new SymbolPickerViewModel(false, null, this, RendererTarget.Default, symbolsXml, null);
      ShowPage(picker);
      await picker.InitAsync(this, MapViewingMode.Map, symbolsXml);
    }

    /// <summary>The picked text symbols become the modified ones.</summary>
    public async Task ApplySymbols(List<string> symbolsXml)
    {
      ModifiedTextSymbols = await QueuedTask.Run(() => symbolsXml.Select(x => XmlUtil.DeserializeXML<CIMSymbolReference>(x)).ToList());
      IsModified = true;
    }

    /// <summary>Saves the class's placement properties of its engine to a style (the save as window).</summary>
    public void SavePositionAs()
    {
      CIMObject placement = LabelEngine == LabelEngine.Maplex ? LabelClass?.MaplexLabelPlacementProperties : LabelClass?.StandardLabelPlacementProperties;
      if (placement == null)
        return;

      var itemType = LabelEngine == LabelEngine.Maplex ? StyleItemType.MaplexLabelPlacement : StyleItemType.StandardLabelPlacement;
      var saveAs = new SaveSymbolAs(new StyleItemInternal(itemType, XmlUtil.SerializeCartoXObject(placement)), null);
      saveAs.Owner = System.Windows.Application.Current.MainWindow;
      saveAs.ShowDialog();
    }
  }
}
