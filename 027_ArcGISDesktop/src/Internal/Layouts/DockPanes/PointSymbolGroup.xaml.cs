/*
 * A WPF user control edits the symbol, color and point size of a point symbol, either for a
 * CIMSymbolReference bound to Symbol or, when Symbol is null, for the sub-element named by
 * SubElement on the layout elements currently selected. Refresh hands RefreshInternal to _invoker;
 * RefreshInternal reads the values from Symbol or queries them from the elements on a QueuedTask,
 * then writes InnerSymbol, Color and PointSize. Edits to Color and PointSize fire property
 * callbacks that apply the change to the symbol or to the elements. The _querying flag stops those
 * callbacks from re-applying values that RefreshInternal itself has just written.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using Res = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// Interaction logic for PointSymbolGroup.xaml
  /// </summary>
  internal partial class PointSymbolGroup : UserControl
  {
    /// <summary>
    /// Cached by RefreshInternal in element mode. ApplyColor and ApplyPointSize reuse them, so they
    /// hold the view and selection from the last refresh that got past its checks.
    /// </summary>
    private Internal.Mapping.View _view;
    private Element[] _elements;

    /// <summary>
    /// Sub-element key used in every element-mode style query and apply, with
    /// ElementPart.GetToken(null) appended. A change triggers Refresh.
    /// </summary>
    public static readonly DependencyProperty SubElementProperty = DependencyProperty.Register(
       "SubElement", typeof(string), typeof(PointSymbolGroup), new PropertyMetadata(OnSubElementChanged));

    public static readonly DependencyProperty SubElementNameProperty = DependencyProperty.Register(
       "SubElementName", typeof(string), typeof(PointSymbolGroup), new PropertyMetadata(OnSubElementNameChanged));

    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
        "Description", typeof(string), typeof(PointSymbolGroup));

    /// <summary>
    /// When non-null, the control edits this symbol reference instead of the selected elements. It
    /// binds two-way by default, so symbols assigned by ApplySymbol, ApplyColor and ApplyPointSize
    /// flow back to the bound source.
    /// </summary>
    private static DependencyProperty SymbolProperty = DependencyProperty.RegisterAttached(
      "Symbol", typeof(CIMSymbolReference), typeof(PointSymbolGroup),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSymbolChanged));

    private static readonly DependencyProperty SymbolCmdProperty = DependencyProperty.Register(
        "SymbolCmd", typeof(RelayCommand), typeof(PointSymbolGroup));

    private static readonly DependencyProperty SymbolHeaderProperty = DependencyProperty.Register(
        "SymbolHeader", typeof(string), typeof(PointSymbolGroup));

    private static readonly DependencyProperty ColorHeaderProperty = DependencyProperty.Register(
        "ColorHeader", typeof(string), typeof(PointSymbolGroup));

    private static readonly DependencyProperty PointSizeHeaderProperty = DependencyProperty.Register(
        "PointSizeHeader", typeof(string), typeof(PointSymbolGroup));

    /// <summary>
    /// Symbol shown by the control, written only by RefreshInternal and the Apply methods. It has
    /// no change callback, so setting it applies nothing.
    /// </summary>
    private static readonly DependencyProperty InnerSymbolProperty = DependencyProperty.RegisterAttached(
        "InnerSymbol", typeof(CIMSymbolReference), typeof(PointSymbolGroup));

    /// <summary>
    /// Two-way bound, so an edit in the UI reaches OnColorChanged, which applies the color.
    /// PointSizeProperty below works the same way through OnPointSizeChanged.
    /// </summary>
    private static readonly DependencyProperty ColorProperty = DependencyProperty.RegisterAttached(
        "Color", typeof(CIMColor), typeof(PointSymbolGroup),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged));

    private static readonly DependencyProperty PointSizeProperty = DependencyProperty.RegisterAttached(
        "PointSize", typeof(double?), typeof(PointSymbolGroup),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPointSizeChanged));

    private DelayedInvoker _invoker = new DelayedInvoker(500);
    /// <summary>
    /// True only while RefreshInternal assigns the queried values. The change callbacks then run
    /// and return at their _querying checks, so refreshed values are not written back as edits.
    /// </summary>
    private bool _querying = false;
    public PointSymbolGroup()
    {
      InitializeComponent();

      Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      Loaded -= OnLoaded;

      // The mode is decided once, at first load: element events are subscribed only when no Symbol
      // is set. Dispose uses the same test to unsubscribe.
      if (Symbol == null)
      {
        ElementEvent.Subscribe(OnElementEvent, false);
        ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
      }

      SymbolCmd = new RelayCommand(() => ApplySymbol(), true);

      // Without a sub-element name, the headers use the default point-symbol label. Otherwise
      // OnSubElementNameChanged builds them from the name.
      if (string.IsNullOrEmpty(SubElementName))
      {
        SymbolHeader = string.Format(Res.Spacer, Res.DefaultPointSymbol, Res.Symbol);
        ColorHeader = string.Format(Res.Spacer, Res.DefaultPointSymbol, Res.Color);
        PointSizeHeader = string.Format(Res.Spacer, Res.DefaultPointSymbol, Res.PointSize);
      }

      Refresh();
    }

    private void Dispose()
    {
      if (SymbolCmd != null)
      {
        SymbolCmd.Disconnect();
        SymbolCmd = null;
      }

      if (Symbol == null)
      {
        ElementEvent.Unsubscribe(OnElementEvent);
        ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      }
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Null args give a null hint, which matches no case. Only StyleChanged triggers a refresh.
      switch (args?.Hint)
      {
        case (ElementEventHint.StyleChanged): Refresh(); break;
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Refresh();
    }

    #region SubElement

    public string SubElement
    {
      get { return (string)GetValue(SubElementProperty); }
      set { SetCurrentValue(SubElementProperty, value); }
    }

    private static void OnSubElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is PointSymbolGroup symbol))
        return;

      symbol.Refresh();
    }

    public string SubElementName
    {
      get { return (string)GetValue(SubElementNameProperty); }
      set { SetCurrentValue(SubElementNameProperty, value); }
    }

    private static void OnSubElementNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is PointSymbolGroup symbol))
        return;

      // Each header combines the sub-element name with a field label through the Res.Spacer
      // format.
      symbol.SymbolHeader = string.Format(Res.Spacer, symbol.SubElementName, Res.Symbol);
      symbol.ColorHeader = string.Format(Res.Spacer, symbol.SubElementName, Res.Color);
      symbol.PointSizeHeader = string.Format(Res.Spacer, symbol.SubElementName, Res.PointSize);
    }

    #endregion

    #region Description

    public string Description
    {
      get { return (string)GetValue(DescriptionProperty); }
      set { SetCurrentValue(DescriptionProperty, value); }
    }

    #endregion

    #region Symbol

    public CIMSymbolReference Symbol
    {
      get { return (CIMSymbolReference)GetValue(SymbolProperty); }
      set { SetValue(SymbolProperty, value); }
    }

    private static void OnSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (!(d is PointSymbolGroup symbol))
        return;

      symbol.Refresh();
    }

    private RelayCommand SymbolCmd
    {
      get { return (RelayCommand)GetValue(SymbolCmdProperty); }
      set { SetCurrentValue(SymbolCmdProperty, value); }
    }

    private string SymbolHeader
    {
      get { return (string)GetValue(SymbolHeaderProperty); }
      set { SetCurrentValue(SymbolHeaderProperty, value); }
    }

    private string ColorHeader
    {
      get { return (string)GetValue(ColorHeaderProperty); }
      set { SetCurrentValue(ColorHeaderProperty, value); }
    }

    private string PointSizeHeader
    {
      get { return (string)GetValue(PointSizeHeaderProperty); }
      set { SetCurrentValue(PointSizeHeaderProperty, value); }
    }

    internal CIMSymbolReference InnerSymbol
    {
      get { return (CIMSymbolReference)GetValue(InnerSymbolProperty); }
      private set { SetValue(InnerSymbolProperty, value); }
    }

    internal CIMColor Color
    {
      get { return (CIMColor)GetValue(ColorProperty); }
      private set { SetValue(ColorProperty, value); }
    }
    /// <summary>
    /// async void because WPF property callbacks cannot return a Task. ApplyColor runs
    /// synchronously up to its first await, so its _querying check sees the flag as RefreshInternal
    /// set it.
    /// </summary>
    private static async void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (!(d is PointSymbolGroup symbol))
        return;

      await symbol.ApplyColor();
    }

    internal double? PointSize
    {
      get { return (double?)GetValue(PointSizeProperty); }
      private set { SetValue(PointSizeProperty, value); }
    }
    private static async void OnPointSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (!(d is PointSymbolGroup symbol))
        return;

      await symbol.ApplyPointSize();
    }
    #endregion

    #region Implementation

    private void Refresh()
    {
      // With neither a sub-element nor a symbol there is nothing to read, so no refresh is
      // scheduled.
      if (SubElement != null || Symbol != null)
        _invoker.InvokeTask(() => RefreshInternal());
    }

    private async Task RefreshInternal()
    {
      if (Symbol == null)
      {
        // Element mode needs an active element view, a non-empty SubElement and at least one
        // selected element. Otherwise it returns before touching the displayed values, so they
        // keep their previous contents.
        _view = LayoutsModule.ActiveElementView;
        if (_view == null || String.IsNullOrEmpty(SubElement))
          return;

        _elements = ElementUtil.SelectedElements?.ToArray();
        if (_elements == null || !_elements.Any())
          return;
      }

      CIMSymbolReference symbol = null;
      CIMColor color = null;
      double? pointSize = null;
      // Copied to a local because the QueuedTask lambda runs off the UI thread, where a dependency
      // property cannot be read.
      string subElement = SubElement;

      if (Symbol != null)
      {
        symbol = Symbol;
        // Symbol mode reads color and size straight from the symbol without a QueuedTask.
        color = SymbolUtil.GetColor(symbol?.Symbol, false);
        pointSize = SymbolUtil.GetSymbolSize(symbol?.Symbol);
      }
      else
      {
        await QueuedTask.Run(
            () =>
            {
                  // The three queries block with .Result inside the queued task and run one after
                  // another. Each result is cast with "as", so a result of any other type becomes
                  // null.
                  symbol = Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, subElement + ElementPart.GetToken(null)).Result as CIMSymbolReference;
                  color = Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.Color, false, subElement + ElementPart.GetToken(null)).Result as CIMColor;
                  pointSize = Element.QueryStyleAsDoubleAsync(_view, _elements, ServiceContracts.SubStyle.Size, false, subElement + ElementPart.GetToken(null)).Result;
                }, TaskCreationOptions.None);
      }

      // After the await this code runs on the UI thread again, so the assignments below fire
      // OnColorChanged and OnPointSizeChanged with _querying still true.
      _querying = true;
      InnerSymbol = symbol;
      Color = color;
      PointSize = pointSize;
      _querying = false;
    }

    private async void ApplySymbol()
    {
      if (_querying)
        return;

      // With a symbol, the gallery result replaces Symbol, and a null result means nothing was
      // chosen. In element mode, the sub-element key is passed to SymbolButton.SelectSubElement
      // instead.
      if (Symbol != null)
      {
        var symbol = await SymbolButton.ShowSymbolGalleryAsync(Res.DefaultPointSymbolTitle, StyleItemType.PointSymbol);
        if (symbol != null)
        {
          Symbol = symbol;
          Refresh();
        }
      }
      else
        SymbolButton.SelectSubElement(SubElement + ElementPart.GetToken(null), StyleItemType.PointSymbol);
    }

    private async Task ApplyColor()
    {
      // Also skips the call that RefreshInternal's own Color assignment triggers.
      if (_querying)
        return;

      if (Symbol != null)
      {
        // A null result leaves both properties unchanged. Setting Symbol fires OnSymbolChanged,
        // which schedules a new refresh.
        var symbol = await SymbolButton.ApplySymbolColor(Symbol, Color, false);
        if (symbol != null)
          Symbol = InnerSymbol = symbol;
      }
      else
        await SymbolButton.ApplyStyleAsync(_view, _elements, Color, ServiceContracts.SubStyle.Color, SubElement + ElementPart.GetToken(null));
    }

    private async Task ApplyPointSize()
    {
      if (_querying)
        return;

      // In element mode, a null PointSize reaches ApplyStyleAsync as an empty string, because
      // Nullable<T>.ToString returns "" when it has no value.
      if (Symbol != null)
      {
        // In symbol mode a cleared size is ignored and the symbol is left unchanged.
        if (PointSize.HasValue)
        {
            var symbol = await SymbolButton.ApplySymbolSize(Symbol, PointSize.Value);
          if (symbol != null)
            Symbol = InnerSymbol = symbol;
        }
      }
      else
        await SymbolButton.ApplyStyleAsync(_view, _elements, PointSize.ToString(), ServiceContracts.SubStyle.Size, SubElement + ElementPart.GetToken(null));
    }

    #endregion
  }
}
