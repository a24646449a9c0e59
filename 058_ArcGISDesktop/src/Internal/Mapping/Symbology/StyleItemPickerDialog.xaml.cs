/*
 * Modal dialog for picking one style item of a given type through a search view model. OK closes
 * it with a true dialog result, and IsOkEnabled follows whether OnNewSelection received a non-null
 * item. On load it restores placement, focuses the search box and starts the search. On closing it
 * copies the search's selected item into SelectedItem, disposes the search, saves placement, and
 * asks an enabled symbology dock pane's symbol picker to invalidate its styles.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class StyleItemPickerDialog : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnNotifyPropertyChanged(string propName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }

    public StyleItemPickerDialog(StyleItemType itemType, string objectsFoundText, IStyleContentFilterInterop contentFilter = null)
    {
      _StyleItemSearchVM = new StyleSearchViewModel(this, itemType, objectsFoundText, contentFilter);

      // The search view model and OK exist before DataContext is set, so bindings resolve against
      // populated properties.
      OK = new RelayCommand(() => OkExecute(), () => true, true, false);

      InitializeComponent();
      DataContext = this;
    }

    private StyleItemSearchViewModel _StyleItemSearchVM;
    public StyleItemSearchViewModel StyleItemSearch
    {
      get { return _StyleItemSearchVM; }
    }

    /// <summary>
    /// Filled only in OnClosing, so it is meaningful after the dialog has closed rather than while
    /// it is open.
    /// </summary>
    private StyleItemInternal _selectedItem;
    public StyleItemInternal SelectedItem
    {
      get { return _selectedItem; }
    }

    public ICommand OK { get; private set; }

    public void OkExecute()
    {
      DialogResult = true;
    }

    public bool IsOkEnabled { get; private set; }

    /// <summary>
    /// Raises the notification on every call, even when the value is unchanged.
    /// </summary>
    public void OnNewSelection(StyleItemInternal si)
    {
      IsOkEnabled = (si != null);
      OnNotifyPropertyChanged("IsOkEnabled");
    }

    private void SaveSettings()
    {
      var settings = Settings.Default;
      if (settings == null)
        return;

      settings.StyleItemPickerPlacement
          = WindowPlacement.GetPlacement(new WindowInteropHelper(this).Handle);

      settings.Save();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      ShowMinButton = false;
      // Unlike SaveSettings, this reads Settings.Default without a null check.
      WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, Settings.Default.StyleItemPickerPlacement, false);

      var searchTextBox = TreeHelper.GetDescendantByType(sender as Visual, typeof(SearchTextBox));
      if (searchTextBox != null)
        Keyboard.Focus(searchTextBox as IInputElement);

      _StyleItemSearchVM.InitializeAsync();
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
      // Captured before Dispose so the result remains available after the search view model is
      // released.
      _selectedItem = _StyleItemSearchVM.SelectedItem;
      _StyleItemSearchVM.Dispose(false);

      SaveSettings();

      // Invalidation happens only when the dock pane exists and is enabled, its provider is a
      // layer symbology provider, and that provider returns a symbol picker view model; otherwise
      // closing skips it.
      var dockPane = SymbolizerUtils.FindSymbologyDockPane();
      if (dockPane != null && dockPane.Enabled)
      {
        var layerSymbologyProvider = dockPane.ContentsProvider as LayerSymbologyContentProvider;
        if (layerSymbologyProvider != null)
        {
          var symbolPickerVM = layerSymbologyProvider.GetSymbolPickerPageViewModel() as SymbolPickerViewModel;
          if (symbolPickerVM != null)
            symbolPickerVM.SymbolSearch.InvalidateStyles();
        }
      }
    }
  }
}
