/*
 * Shows a link chart entity source's symbol as an image and lets the user change it in two ways: a
 * full symbol picker opened by clicking the image, or a color palette context menu that recolors
 * the current symbol. Both paths end in ApplySymbols, which stores the new symbol reference XML in
 * SymbolReferenceXml and renders SymbolImageSource from it. Changing SymbolReferenceXml from
 * outside also runs ApplySymbols. Every entry point waits for the Loaded event through _isLoaded,
 * and CIM symbol work runs inside QueuedTask.Run after the XML has been read on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal partial class LinkChartEntitySourceMapSymbolPicker : UserControl, ISymbolApply, ISymbologyUpdateColorCallback
  {
    /// <summary>
    /// Gates every handler below. OnLoaded sets it true; while it stays false,
    /// property changes, image clicks and rebinds return without doing anything.
    /// </summary>
    private bool _isLoaded = false;
    /// <summary>
    /// Holds the serialized CIMSymbolReference behind the shown symbol; once the control is loaded,
    /// a change from outside is rendered through ApplySymbols by the change callback.
    /// </summary>
    public static readonly DependencyProperty SymbolReferenceXmlProperty = DependencyProperty.Register(nameof(SymbolReferenceXml), typeof(string), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(null, OnSymbolReferenceXmlPropertyChanged));

    public string SymbolReferenceXml
    {
      get { return (string)GetValue(SymbolReferenceXmlProperty); }
      set { SetValue(SymbolReferenceXmlProperty, value); }
    }

    /// <summary>
    /// Preview image built from SymbolReferenceXml; only ApplySymbols sets it, and a null render
    /// result leaves the previous image in place.
    /// </summary>
    public static readonly DependencyProperty SymbolImageSourceProperty = DependencyProperty.Register(nameof(SymbolImageSource), typeof(ImageSource), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(null));

    public ImageSource SymbolImageSource
    {
      get { return (ImageSource)GetValue(SymbolImageSourceProperty); }
      set { SetValue(SymbolImageSourceProperty, value); }
    }

    public static readonly DependencyProperty SymbolPickerContentProperty = DependencyProperty.Register(nameof(SymbolPickerContent), typeof(object), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(null));

    public object SymbolPickerContent
    {
      get { return GetValue(SymbolPickerContentProperty); }
      set { SetValue(SymbolPickerContentProperty, value); }
    }

    /// <summary>
    /// The picker view model that OnSymbolImageClickedCommand initializes; it must be set before
    /// the image is clicked, because the command calls into it without a null check.
    /// </summary>
    public static readonly DependencyProperty RealSymbolPickerContentProperty = DependencyProperty.Register(nameof(RealSymbolPickerContent), typeof(SymbolPickerViewModel), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(null));

    public SymbolPickerViewModel RealSymbolPickerContent
    {
      get { return (SymbolPickerViewModel)GetValue(RealSymbolPickerContentProperty); }
      set { SetValue(RealSymbolPickerContentProperty, value); }
    }

    public static readonly DependencyProperty SymbolPickerDataTemplateProperty = DependencyProperty.Register(nameof(SymbolPickerDataTemplate), typeof(DataTemplate), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(null));

    public DataTemplate SymbolPickerDataTemplate
    {
      get { return (DataTemplate)GetValue(SymbolPickerDataTemplateProperty); }
      set { SetValue(SymbolPickerDataTemplateProperty, value); }
    }

    /// <summary>
    /// True while the picker is shown: it is set after the view model has finished initializing and
    /// cleared at the start of every ApplySymbols, so applying a symbol closes the picker.
    /// </summary>
    public static readonly DependencyProperty ShowSymbolPickerProperty = DependencyProperty.Register(nameof(ShowSymbolPicker), typeof(bool), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(false));

    public bool ShowSymbolPicker
    {
      get { return (bool)GetValue(ShowSymbolPickerProperty); }
      set { SetValue(ShowSymbolPickerProperty, value); }
    }

    public static readonly DependencyProperty IsSymbolPickerLoadedProperty = DependencyProperty.Register(nameof(IsSymbolPickerLoaded), typeof(bool), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(false));
    
    public bool IsSymbolPickerLoaded
    {
      get { return (bool)GetValue(IsSymbolPickerLoadedProperty); }
      set { SetValue(IsSymbolPickerLoadedProperty, value); }
    }
    
    /// <summary>
    /// Setting this to true on a loaded control reapplies the picker properties through
    /// ForceRebindOfProperties; the callback fires only when the value actually changes, so it must
    /// return to false before another true triggers it again.
    /// </summary>
    public static readonly DependencyProperty IsPropertyRebindNeededProperty = DependencyProperty.Register(nameof(IsPropertyRebindNeeded), typeof(bool), typeof(LinkChartEntitySourceMapSymbolPicker), new PropertyMetadata(false, OnIsPropertyRebindNeeded));
    
    public bool IsPropertyRebindNeeded
    {
      get { return (bool)GetValue(IsPropertyRebindNeededProperty); }
      set { SetValue(IsPropertyRebindNeededProperty, value); }
    }

    private Framework.RelayCommand _symbolImageClickedCommand;

    /// <summary>
    /// Created lazily and dropped when the control is hidden, so a new command is built on the
    /// first read after the control is shown again.
    /// </summary>
    public Framework.RelayCommand SymbolImageClickedCommand =>
      _symbolImageClickedCommand ?? (_symbolImageClickedCommand =
        new Framework.RelayCommand(OnSymbolImageClickedCommand, CanClickSymbolImage, true, true));

    private ContextMenu _colorPickerContextMenu;

    /// <summary>
    /// The getter builds the menu when the field is null, for example after OnIsVisibleChanged
    /// cleared it. MakeColorPickerContextMenuAsync runs synchronously up to its first await, so the
    /// field is already assigned when it is returned, although the palette's colors may still be
    /// loading.
    /// </summary>
    public ContextMenu ColorPickerContextMenu
    {
      get
      {
        MakeColorPickerContextMenuAsync();
        return _colorPickerContextMenu;
      }
    }

    public LinkChartEntitySourceMapSymbolPicker()
	  {
      InitializeComponent();

      IsVisibleChanged += OnIsVisibleChanged;
      Loaded += OnLoaded;
    }

    /// <summary>
    /// Acts only when the control becomes hidden; showing it again rebuilds both objects lazily
    /// through their property getters.
    /// </summary>
    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (IsVisible)
      {
        return;
      }

      // Release the command and menu.
      _colorPickerContextMenu = null;
      _symbolImageClickedCommand = null;
    }

    /// <summary>
    /// Builds the color menu from the mapping TOC resources and hooks its open and close handlers;
    /// setting _isLoaded first lets the other handlers run from this point on. SelectedColorChanged
    /// is subscribed only after the palette's colors have finished loading.
    /// </summary>
    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
      _isLoaded = true;

      var resourceDictionary = new ResourceDictionary()
      {
        Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Mapping;Component\\TOC\\TOCResources.xaml", UriKind.RelativeOrAbsolute)
      };

      _colorPickerContextMenu = resourceDictionary["ColorPaletteContextMenu"] as ContextMenu;
      _colorPickerContextMenu.Opened += SetSelectedColor;
      _colorPickerContextMenu.Closed += ResetSelectedColor;

      // The menu's first item is expected to be the ColorPalette; if it is not, the menu is kept
      // but gets no color settings and no selection handler.
      var tempVariable = _colorPickerContextMenu.Items[0];
      if (tempVariable is ColorPalette colorPalette)
      {
        colorPalette.ColorSettings = Utilities.GetColorManagementSettingsFromActiveView();
        await colorPalette.LoadColors();
        colorPalette.SelectedColorChanged += SelectedColorChanged;
        colorPalette = null;
      }
    }

    #region Color Palette Hack

    /// <summary>
    /// Runs when the color menu opens and makes the current symbol's color the palette's selection.
    /// It does nothing unless the sender is a menu whose first item is a loaded ColorPalette, and
    /// any exception is logged rather than thrown.
    /// </summary>
    public void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      try
      {
        if (!(sender is ContextMenu menu))
        {
          return;
        }

        if (!menu.HasItems || menu.Items.Count < 1)
        {
          return;
        }

        if (!(menu.Items[0] is ColorPalette palette))
        {
          return;
        }

        if (!palette.IsLoaded)
        {
          return;
        }

        // Reset the color to prevent any check marks from appearing on a color swatch since they can create a bad experience.
        // Note: Not sure if this is needed but want to play it safe since it can't hurt anything.
        palette.SelectedColor = null;

        // Set the current symbol color.
        palette.SelectedColor = GetSymbolColor().Result;
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }
    /// <summary>
    /// Runs when the color menu closes; it uses the same guards as SetSelectedColor, except that
    /// the palette does not need to be loaded.
    /// </summary>
    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      try
      {
        if (!(sender is ContextMenu menu))
        {
          return;
        }

        if (!menu.HasItems || menu.Items.Count < 1)
        {
          return;
        }

        if (!(menu.Items[0] is ColorPalette palette))
        {
          return;
        }

        // Set selected color to null when the context menu is closed. We don't want color swatches to have any checkmarks
        // since it could be misleading.
        palette.SelectedColor = null;
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }

    /// <summary>
    /// Handles a swatch pick: it marks the event handled, closes the owning menu and recolors the
    /// symbol with the picked color. It does nothing if the palette's parent is not a ContextMenu.
    /// </summary>
    public void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      try
      {
        e.Handled = true;

        if (!(sender is ColorPalette palette))
        {
          return;
        }

        if (!(palette.Parent is ContextMenu menu))
        {
          return;
        }

        var selectedColor = palette.SelectedColor;

        menu.IsOpen = false;

        // Closing the menu clears SelectedColor through ResetSelectedColor, which is why the
        // colour is read before the close.
        if (selectedColor == null)
        {
          return;
        }

        SetSymbolColorAsync(selectedColor);
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }

    /// <summary>
    /// Builds the menu the same way OnLoaded does, but is called from the ColorPickerContextMenu
    /// getter; the early return stops repeated reads from building and subscribing a second menu.
    /// </summary>
    private async void MakeColorPickerContextMenuAsync()
    {
      // If this is not null, then it's already constructed.
      if (_colorPickerContextMenu != null)
      {
        return;
      }

      var resourceDictionary = new ResourceDictionary()
      {
        Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Mapping;Component\\TOC\\TOCResources.xaml", UriKind.RelativeOrAbsolute)
      };

      _colorPickerContextMenu = resourceDictionary["ColorPaletteContextMenu"] as ContextMenu;
      _colorPickerContextMenu.Opened += SetSelectedColor;
      _colorPickerContextMenu.Closed += ResetSelectedColor;

      var tempVariable = _colorPickerContextMenu.Items[0];
      if (tempVariable is ColorPalette colorPalette)
      {
        colorPalette.ColorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
        await colorPalette.LoadColors();
        colorPalette.SelectedColorChanged += SelectedColorChanged;
        colorPalette = null;
      }
    }

    #endregion Color Palette Hack
    
    /// <summary>
    /// SymbolReferenceXml is read before QueuedTask.Run because a dependency property can only be
    /// read on its owner's thread. Black with alpha 100 is returned when the XML fails to
    /// deserialize or has no symbol; a deserialization failure is logged as a warning followed by
    /// the exception.
    /// </summary>
    private Task<CIMColor> GetSymbolColor()
    {
      string symbolRefXml = SymbolReferenceXml;

      return QueuedTask.Run(() =>
      {
        // We default to black.
        var defaultColor = CIMColor.CreateRGBColor(0, 0, 0, 100);

        CIMSymbolReference symbolReference;

        try
        {
          symbolReference = XmlUtil.FromXml<CIMSymbolReference>(symbolRefXml);
        }
        catch (Exception ex)
        {
          ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Warning,
            $"Failed deserializing symbolRef's default symbol color");
          ProDiagnosticsEventLogger.Instance?.EventLogException(ex);

          return defaultColor;
        }

        if (symbolReference?.Symbol == null)
        {
          return defaultColor;
        }

        return symbolReference.Symbol.GetColor();
      });
    }

    /// <summary>
    /// The XML is deserialized, recolored with SymbolUtil.ApplySymbolColor and serialized back into
    /// the captured local string, which ApplySymbols then stores and renders on the UI thread. If
    /// the reference has no symbol, ApplySymbols receives the original XML unchanged.
    /// </summary>
    private async void SetSymbolColorAsync(CIMColor color)
    {
      string symbolRefXml = SymbolReferenceXml;

      await QueuedTask.Run(() =>
      {
        var symbolReference = XmlUtil.FromXml<CIMSymbolReference>(symbolRefXml);
        var symbol = symbolReference?.Symbol;
        if (symbol == null)
        {
          return;
        }

        SymbolUtil.ApplySymbolColor(symbol, false, color);
        symbolReference.Symbol = symbol;
        symbolRefXml = XmlUtil.ToXml(symbolReference);
      });

      await ApplySymbols(new List<string> { symbolRefXml });
    }

    /// <summary>
    /// While a render started here is still awaiting, any further change to SymbolReferenceXml
    /// returns early and is not rendered. The flag is cleared once ApplySymbols finishes, and
    /// ApplySymbols logs its own exceptions, so the flag cannot be left set by a failure inside it.
    /// </summary>
    private static async void OnSymbolReferenceXmlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
			var symbolPicker = d as LinkChartEntitySourceMapSymbolPicker;
      if (symbolPicker == null)
      {
        return;
      }

      if (!symbolPicker._isLoaded)
      {
        return;
      }

      if (symbolPicker._internalSymbolReferenceXmlPropertyChanged)
      {
        return;
      }

      symbolPicker._internalSymbolReferenceXmlPropertyChanged = true;

      await symbolPicker.ApplySymbols(new List<string> { e.NewValue as string });

      symbolPicker._internalSymbolReferenceXmlPropertyChanged = false;
    }

    /// <summary>
    /// True only while the ApplySymbols call started by OnSymbolReferenceXmlPropertyChanged is in
    /// progress.
    /// </summary>
    private bool _internalSymbolReferenceXmlPropertyChanged = false;

    #region Symbol Picker Methods

    /// <summary>
    /// Applies only the first XML string in the list and ignores the rest: it hides the picker,
    /// stores the XML and renders the preview image. It returns early before load or for an empty
    /// list; exceptions, including those from a null list, are logged and not thrown.
    /// </summary>
    public async Task ApplySymbols(List<string> symbolsXml)
    {
      try
      {
        if (!_isLoaded || !symbolsXml.Any())
        {
          return;
        }

        ShowSymbolPicker = false;

        // Stored before rendering, so SymbolReferenceXml changes even when the image cannot be
        // rendered.
        SymbolReferenceXml = symbolsXml[0];

        var imageSource = await ImageSourceUtilities.GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPickerAsync(SymbolReferenceXml);

        if (imageSource == null)
        {
          return;
        }

        SymbolImageSource = imageSource;
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }

    /// <summary>
    /// Opens the full picker for the current symbol. The XML is captured as a one-item list, the
    /// picker properties are rebound, and the view model is initialized with this control as its
    /// ISymbolApply target in Map viewing mode. ShowSymbolPicker is set only after both
    /// initializations finish.
    /// </summary>
    private async Task OnSymbolImageClickedCommand()
    {
      if (!_isLoaded)
      {
        return;
      }

      var symbolRefs = new List<string> { SymbolReferenceXml };

      ForceRebindOfProperties();

      await RealSymbolPickerContent.InitAsync(this, ArcGIS.Core.CIM.MapViewingMode.Map, symbolRefs, false);

      await RealSymbolPickerContent.InitializeAsync();

      ShowSymbolPicker = true;
    }

    private static bool CanClickSymbolImage()
    {
      return true;
    }

    /// <summary>
    /// Points SymbolPickerContent at this control and writes each of the other three picker
    /// properties back with its own current value.
    /// </summary>
    private void ForceRebindOfProperties()
    {
      if (!_isLoaded)
      {
        return;
      }

      SymbolPickerContent = this;
      SymbolPickerDataTemplate = SymbolPickerDataTemplate;
      RealSymbolPickerContent = RealSymbolPickerContent;
      IsSymbolPickerLoaded = IsSymbolPickerLoaded;
    }

    /// <summary>
    /// Acts only when the control is loaded and the new value is true; a change to false does
    /// nothing.
    /// </summary>
    private static void OnIsPropertyRebindNeeded(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
			var symbolPicker = d as LinkChartEntitySourceMapSymbolPicker;
      if (symbolPicker == null)
      {
        return;
      }

      if (!symbolPicker._isLoaded)
      {
        return;
      }

      var newValue = e.NewValue;
      bool value;
      if (newValue is bool b)
      {
       value = b;
      }
      else
      {
        return;
      }

      if (value)
      {
        symbolPicker.ForceRebindOfProperties();
      }
    }

    #endregion Symbol Picker Methods
  }
}
