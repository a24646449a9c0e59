/*
 * Supplies the extra options panel and import settings for a custom browse dialog. GetControl
 * builds the view on first request, binds it to this object and waits for its Loaded event to
 * re-raise the ImportMaps notification. The dialog calls IsActionButtonEnabled with the current
 * selection, which also sets CanRepathMap, and reads ImportParameters, whose importLayoutMaps flag
 * is the one ImportMaps edits.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Controls
{
  internal class ImportDialogOptionsViewModel : ViewModelBase, ICustomBrowseDialog
  {
    private FrameworkElement _control = null;
    private ImportParameters _parameters = ImportParameters.Default();
    private string _label = Resources.RepathMap;
    private string _tooltip = Resources.RepathMapTip;
    private bool _canRepathMap = true;

    public ImportDialogOptionsViewModel() : base() { }
    /// <summary>
    /// Replaces the default repath label and tooltip resources; the parameterless constructor keeps
    /// them.
    /// </summary>
    public ImportDialogOptionsViewModel(string label, string tooltip)
        : base()
    {
      _label = label;
      _tooltip = tooltip;
    }

    public bool ImportMaps
    {
      get { return _parameters.importLayoutMaps; }
      set
      {
        if (_parameters.importLayoutMaps != value)
        {
          _parameters.importLayoutMaps = value;
          NotifyPropertyChanged(nameof(ImportMaps));
        }
      }
    }

    public string Label
    {
      get { return _label; }
      set { SetProperty(ref _label, value, () => Label); }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set { SetProperty(ref _tooltip, value, () => Tooltip); }
    }

    public bool CanRepathMap
    {
      get { return _canRepathMap; }
      set { SetProperty(ref _canRepathMap, value, () => CanRepathMap); }
    }

    /// <summary>
    /// Builds the view only once, so the Loaded handler is attached a single time.
    /// </summary>
    private FrameworkElement GetControl()
    {
      if (_control == null)
      {
        _control = new ImportDialogOptionsView();
        _control.DataContext = this;
        _control.Loaded += Control_Loaded;
      }
      return _control;
    }

    private void Control_Loaded(object sender, RoutedEventArgs e)
    {
      // Detaching first makes the notification fire on the first load only.
      _control.Loaded -= Control_Loaded;
      // This is here since there isn't a good way to set things like import maps till the control is loaded.
      NotifyPropertyChanged(nameof(ImportMaps));
    }

    FrameworkElement ICustomBrowseDialog.CustomContent => GetControl();

    void ICustomBrowseDialog.OnSelectionChanged(IEnumerable<Item> selectedItems) { }

    void ICustomBrowseDialog.OnFilterChanged(BrowseProjectFilter filter) {}

    bool ICustomBrowseDialog.IsActionButtonEnabled(string[] selectedPaths)
    {
      // True when any path ends in .pagx, .mxd, .mpk or .prsx ignoring case, or when no path is
      // empty or holds a directory separator; an empty array gives true, while one path with a
      // separator ending in .txt gives false.
      CanRepathMap = selectedPaths?.Any(p => p.EndsWith(".pagx", System.StringComparison.CurrentCultureIgnoreCase)) == true
          || selectedPaths?.Any(p => p.EndsWith(".mxd", System.StringComparison.CurrentCultureIgnoreCase)) == true
          || selectedPaths?.Any(p => p.EndsWith(".mpk", System.StringComparison.CurrentCultureIgnoreCase)) == true
          || selectedPaths?.Any(p => p.EndsWith(".prsx", System.StringComparison.CurrentCultureIgnoreCase)) == true
          || (selectedPaths == null ? false : !selectedPaths.Any(p => string.IsNullOrEmpty(p) || p.Contains(System.IO.Path.DirectorySeparatorChar)));

      // Enabled when at least one path is non-empty; null gives false.
      return selectedPaths == null ? false : selectedPaths.Any(p => !string.IsNullOrEmpty(p));
    }

    ImportParameters ICustomBrowseDialog.ImportParameters =>  _parameters;

    void ICustomBrowseDialog.OnNavigationComplete()
    {
    }
  }
}
