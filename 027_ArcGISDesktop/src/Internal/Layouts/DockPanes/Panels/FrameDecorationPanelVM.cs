using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Base of the symbology panels of framed elements (pictures, attachment and table frames): the
  /// frame's border, background and shadow symbols with the expanders that show them, and the
  /// symbol button that points the element pane at a part of the element. The panels read their
  /// own values first and this base's last.
  /// </summary>
  internal abstract class FrameDecorationPanelVM : ElementPanelVMBase
  {
    private bool _isBackgroundExpanded;
    private bool _isBorderExpanded;
    private bool _isShadowExpanded;
    private CIMSymbolReference _borderSymbol;
    private CIMSymbolReference _backgroundSymbol;
    private CIMSymbolReference _shadowSymbol;

    internal override string Caption => Resources.Symbology;

    internal SymbolButton SymbolButton { get; } = new SymbolButton();

    public bool IsBackgroundExpanded
    {
      get => _isBackgroundExpanded;
      set => SetProperty(ref _isBackgroundExpanded, value, () => IsBackgroundExpanded);
    }

    public bool IsBorderExpanded
    {
      get => _isBorderExpanded;
      set => SetProperty(ref _isBorderExpanded, value, () => IsBorderExpanded);
    }

    public bool IsShadowExpanded
    {
      get => _isShadowExpanded;
      set => SetProperty(ref _isShadowExpanded, value, () => IsShadowExpanded);
    }

    public CIMSymbolReference BorderSymbol
    {
      get => _borderSymbol;
      set => Util.NonAwaitCall(() => SetFrameSymbolAsync("BorderSymbol", ref _borderSymbol, value));
    }

    public CIMSymbolReference BackgroundSymbol
    {
      get => _backgroundSymbol;
      set => Util.NonAwaitCall(() => SetFrameSymbolAsync("BackgroundSymbol", ref _backgroundSymbol, value));
    }

    public CIMSymbolReference ShadowSymbol
    {
      get => _shadowSymbol;
      set => Util.NonAwaitCall(() => SetFrameSymbolAsync("ShadowSymbol", ref _shadowSymbol, value));
    }

    /// <summary>Reads the frame symbols that the selected elements share (none where they differ).</summary>
    internal override Task Query()
    {
      _borderSymbol = InitialFrameSymbol("BorderSymbol");
      _backgroundSymbol = InitialFrameSymbol("BackgroundSymbol");
      _shadowSymbol = InitialFrameSymbol("ShadowSymbol");
      NotifyPropertyChanged(() => BorderSymbol);
      NotifyPropertyChanged(() => BackgroundSymbol);
      NotifyPropertyChanged(() => ShadowSymbol);
      return Task.CompletedTask;
    }

    private CIMSymbolReference InitialFrameSymbol(string name) =>
      InitialValue("GraphicFrame." + name, (CIMSymbolReference)null, (a, b) => a.ToJson() == b?.ToJson());

    /// <summary>A changed frame symbol is written to the elements and committed as one operation.</summary>
    private Task SetFrameSymbolAsync(string name, ref CIMSymbolReference field, CIMSymbolReference value)
    {
      if (!SetProperty(ref field, value, name))
        return Task.CompletedTask;
      WriteValue("GraphicFrame." + name, value);
      return CommitAsync(Resources.OperationUpdateElements);
    }
  }
}
