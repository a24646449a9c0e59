/*
 * Dialog code-behind that lets the user search style items of a chosen geometry type, preview the
 * chosen multilayer symbol, and close with a true dialog result through Import. OnNewSelection,
 * called with each newly chosen item, loads the item, converts its sizes to the real-world size
 * setting, and updates the preview, Import availability and message flags. Choosing another symbol
 * type reinitializes the search for that type. On load the window restores its saved placement,
 * focuses the search box and starts the search; on closing it disposes the search view model and
 * saves the placement.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Interaction logic for ImportLayersFromSymbolPicker.xaml
  /// </summary>
  public partial class ImportLayersFromSymbolPicker : INotifyPropertyChanged
  {
    private readonly RelayCommand _importCmd;
    private readonly RelayCommand _symbolTypeChangedCmd;
    private readonly RelayCommand _warningLearnModeCmd;

    private readonly ImportLayersSearchViewModel _styleItemSearchViewModel;

    private CIMMultiLayerSymbol _selectedSymbol;
    private bool _symbolWithGlobalEffectsSelected;
    private IEnumerable<CIMSymbolLayer> _selectedSymbolLayers;
    private readonly List<SymbolTypeOption> _symbolTypeOptions;
    private SymbolTypeOption _selectedSymbolTypeOption;
    private bool _importEnabled;
    /// <summary>
    /// Passed unchanged to SymbolUtil.ConvertSizesAsync for every symbol that is loaded.
    /// </summary>
    private bool? _useRealWorldSymbolSizes;
    private bool _isLoadingSymbol;

    /// <summary>
    /// Starts true so that the prompt to choose a symbol shows before anything has been picked.
    /// </summary>
    private bool _showChooseSymbolMessage = true;

    public ImportLayersFromSymbolPicker(StyleItemType initialItemType, bool? useRealWorldSymbolSizes)
    {
      _styleItemSearchViewModel = new ImportLayersSearchViewModel(this, initialItemType);
      _useRealWorldSymbolSizes = useRealWorldSymbolSizes;

      _importCmd = new RelayCommand(() => Import(), () => true, true, false);
      _symbolTypeChangedCmd = new RelayCommand(async () => { await SymbolTypeChanged(); }, () => true, true, true);
      _warningLearnModeCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120003918"), () => true, false, false);
      _symbolTypeOptions = new List<SymbolTypeOption>
      {
        new SymbolTypeOption(StyleItemType.PointSymbol, SymbolRes.PointSymbol),
        new SymbolTypeOption(StyleItemType.LineSymbol, SymbolRes.LineSymbol),
        new SymbolTypeOption(StyleItemType.PolygonSymbol, SymbolRes.PolygonSymbol)
      };
      // Null when initialItemType is not one of the three listed symbol types, in which case
      // SymbolTypeChanged does nothing.
      _selectedSymbolTypeOption = _symbolTypeOptions.FirstOrDefault(s => s.SymbolType == initialItemType);

      // Set before InitializeComponent, so bindings created by the markup use this instance as
      // their source.
      DataContext = this;
      InitializeComponent();
    }

    public ImportLayersSearchViewModel StyleItemSearchViewModel
    {
      get { return _styleItemSearchViewModel; }
    }

    /// <summary>
    /// Compares by reference: assigning the same instance raises no notification, while an equal
    /// but distinct symbol does.
    /// </summary>
    public CIMMultiLayerSymbol SelectedSymbol
    {
      get { return _selectedSymbol; }
      private set
      {
        if (ReferenceEquals(_selectedSymbol, value))
          return;
        _selectedSymbol = value;
        NotifyPropertyChanged(nameof(SelectedSymbol));
      }
    }

    public bool SymbolWithGlobalEffectsSelected
    {
      get { return _symbolWithGlobalEffectsSelected; }
      private set
      {
        if (_symbolWithGlobalEffectsSelected == value)
          return;
        _symbolWithGlobalEffectsSelected = value;
        NotifyPropertyChanged(nameof(SymbolWithGlobalEffectsSelected));
      }
    }

    /// <summary>
    /// Has no change notification, so bindings do not see values assigned later from code.
    /// </summary>
    public IEnumerable<CIMSymbolLayer> SelectedSymbolLayers
    {
      get { return _selectedSymbolLayers; }
      set { _selectedSymbolLayers = value; }
    }

    /// <summary>
    /// Written by binding without notification; SymbolTypeChanged reads it to reinitialize the
    /// search.
    /// </summary>
    public SymbolTypeOption SelectedSymbolTypeOption
    {
      get { return _selectedSymbolTypeOption; }
      set { _selectedSymbolTypeOption = value; }
    }

    public bool IsLoadingSymbol
    {
      get { return _isLoadingSymbol; }
      private set
      {
        if (_isLoadingSymbol == value)
          return;
        _isLoadingSymbol = value;
        NotifyPropertyChanged(nameof(IsLoadingSymbol));
      }
    }

    public bool ShowChooseSymbolMessage
    {
      get { return _showChooseSymbolMessage; }
      private set
      {
        if (_showChooseSymbolMessage == value)
          return;
        _showChooseSymbolMessage = value;
        NotifyPropertyChanged(nameof(ShowChooseSymbolMessage));
      }
    }

    public List<SymbolTypeOption> SymbolTypeOptions
    {
      get { return _symbolTypeOptions; }
    }

    public ICommand ImportCmd
    {
      get { return _importCmd; }
    }

    public ICommand SymbolTypeChangedCmd
    {
      get { return _symbolTypeChangedCmd; }
    }

    public ICommand WarningLearnModeCmd
    { 
      get { return _warningLearnModeCmd; }
    }

    internal void Import()
    {
      DialogResult = true;
    }

    public bool ImportEnabled
    {
      get { return _importEnabled; }
      private set
      {
        if (_importEnabled == value)
          return;
        _importEnabled = value;
        NotifyPropertyChanged(nameof(ImportEnabled));
      }
    }

    /// <summary>
    /// Returns a completed task when no option is selected; otherwise it resets the search to the
    /// chosen type and returns its initialization so the command can await it.
    /// </summary>
    private Task SymbolTypeChanged()
    {
      if (SelectedSymbolTypeOption == null)
        return Task.FromResult(0);
      _styleItemSearchViewModel.Init(SelectedSymbolTypeOption.SymbolType);
      return _styleItemSearchViewModel.InitializeAsync();
    }

    /// <summary>
    /// Clears the preview and shows the loading state first. Whatever return is taken, the finally
    /// block sets the final state, so a null item, a non-symbol item or a non-multilayer symbol all
    /// end with no symbol, Import disabled and the choose-symbol prompt shown. Exceptions from
    /// loading or conversion propagate after the same cleanup.
    /// </summary>
    internal async Task OnNewSelection(StyleItemInternal styleItemInternal)
    {
      SelectedSymbol = null;
      ShowChooseSymbolMessage = false;
      IsLoadingSymbol = true;

      CIMMultiLayerSymbol multiLayerSymbol = null;
      CIMGeometricEffect[] symbolEffects = null;

      try
      {
        if (styleItemInternal == null)
          return;

        var styleItem = await styleItemInternal.GetObjectAsync();

        var symbolReference = styleItem as CIMSymbolReference;
        if (symbolReference == null)
          return;

        // Convert sizes to match the real world symbol size setting
        await SymbolUtil.ConvertSizesAsync(symbolReference, _useRealWorldSymbolSizes, true);

        multiLayerSymbol = symbolReference.Symbol as CIMMultiLayerSymbol;
        if (multiLayerSymbol == null)
          return;

        symbolEffects = multiLayerSymbol.Effects;
      }
      finally
      {
        SelectedSymbol = multiLayerSymbol;
        ImportEnabled = multiLayerSymbol != null;
        ShowChooseSymbolMessage = !ImportEnabled;

        // Only a non-empty Effects array counts; a null or empty array leaves the flag false.
        SymbolWithGlobalEffectsSelected = symbolEffects != null && symbolEffects.Length > 0;

        IsLoadingSymbol = false;
      }
    }

    private void SaveSettings()
    {
      var settings = Settings.Default;
      if (settings == null)
        return;

      settings.ImportLayersFromSymbolPickerPlacement
        = WindowPlacement.GetPlacement(new WindowInteropHelper(this).Handle);

      settings.Save();
    }

    /// <summary>
    /// The native handle used to restore placement exists once the window has loaded. The search
    /// starts without being awaited, so it continues in the background.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      ShowMinButton = false;
      WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, Settings.Default.ImportLayersFromSymbolPickerPlacement, false);

      // Finds the first SearchTextBox in this window's visual tree so typing goes straight into
      // the search.
      var searchTextBox = TreeHelper.GetDescendantByType(sender as Visual, typeof(SearchTextBox));
      if (searchTextBox != null)
        Keyboard.Focus(searchTextBox as IInputElement);

      StyleItemSearchViewModel.InitializeAsync();
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
      // The search view model is disposed first; the window handle used by SaveSettings is still
      // valid during Closing.
      StyleItemSearchViewModel.Dispose(false);

      // Save State
      SaveSettings();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the caller's name when none is passed, while the setters here pass
    /// nameof explicitly.
    /// </summary>
    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
      var handler = PropertyChanged;
      handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
