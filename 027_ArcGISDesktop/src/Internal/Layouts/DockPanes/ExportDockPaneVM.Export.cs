using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Mapping;
using InternalFileOptions = ArcGIS.Desktop.Internal.Mapping.ExportFileOptions;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ExportDockPaneVM
  {
    /// <summary>The export pane, found by its id.</summary>
    internal static ExportDockPaneVM GetExportDockPane() => FrameworkApplication.DockPaneManager.Find(Constants.ExportDockPane) as ExportDockPaneVM;

    /// <summary>Whether the pane is a report's view.</summary>
    internal static bool IsReportPane(object pane) => pane is ArcGIS.Desktop.Reports.IReportPane;

    /// <summary>The selected type of the pane kind, its default type until one is picked.</summary>
    private ExportTypeItem GetSelectedTypeItem(ExportPane pane) =>
      SelectedTypeItemsLookup.TryGetValue(pane, out var item) ? item : GetDefaultType();

    /// <summary>The plug-in of the selected type for the active kind of pane (made the first time).</summary>
    public ExportDockPanePlugInVMBase PlugInVM
    {
      get
      {
        var item = GetSelectedTypeItem(ActiveExportPane);
        _pluginVM = item == null ? null : GetOrCreatePlugin(item.ExportType);
        return _pluginVM;
      }
    }

    public bool ExportReport => ActiveExportPane == ExportPane.Report;

    public bool ExportPresentation => ActiveExportPane == ExportPane.Presentation;

    /// <summary>Whether the pane exports a map or a layout (the options that a report or a presentation lacks).</summary>
    public bool ExportOtherFormats => !ExportReport && !ExportPresentation;

    public bool SupportTransparency => PlugInVM?.SupportTransparency ?? false;

    public bool SupportNonVisibleMapLayers => PlugInVM?.SupportNonVisibleMapLayers ?? false;

    /// <summary>Selected features draw selected in an export of a map or a layout.</summary>
    public bool SupportSelectionSymbology => ActiveExportPane == ExportPane.Map || ActiveExportPane == ExportPane.Layout;

    /// <summary>Only a PDF carries the accessibility tags, language and reading order.</summary>
    public bool IsAccessibilitySupported => GetSelectedTypeItem(ActiveExportPane)?.ExportType == ExportType.PDF;

    public string ExportLocation
    {
      get { return _exportLocation; }
      set { SetProperty(ref _exportLocation, value, () => ExportLocation); }
    }

    public bool ClipToGraphicExtent
    {
      get { return _clipToGraphicExtent; }
      set { SetProperty(ref _clipToGraphicExtent, value, () => ClipToGraphicExtent); }
    }

    public bool ShowSelectionSymbology
    {
      get { return _showSelectionSymbology; }
      set { SetProperty(ref _showSelectionSymbology, value, () => ShowSelectionSymbology); }
    }

    public ObservableCollection<string> ExportFileOptionList => _exportFileOptionList;

    public ObservableCollection<string> PrintingPermissionList => _printingPermissionList;

    public ObservableCollection<string> EditingPermissionList => _editingPermissionList;

    /// <summary>
    /// The file option by its place in the pane's list (one file a page named from the page names, from the page
    /// numbers, or one file of all pages); kept as the export's file option.
    /// </summary>
    public int SelectedExportFileOption
    {
      get
      {
        switch (_selectedExportFileOption)
        {
          case InternalFileOptions.ExportMultiplePDFNames: return 0;
          case InternalFileOptions.ExportMultiplePDFNumbers: return 1;
          default: return 2;
        }
      }
      set
      {
        var option = value == 0 ? InternalFileOptions.ExportMultiplePDFNames
          : value == 1 ? InternalFileOptions.ExportMultiplePDFNumbers : InternalFileOptions.ExportAsSinglePDF;
        _selectedExportFileOption = option;
        NotifyPropertyChanged(() => SelectedExportFileOption);
      }
    }

    /// <summary>The printing permission by its place in the list: none, low and high resolution printing.</summary>
    public int SelectedPrintingPermissionOption
    {
      get
      {
        return _selectedPrintingPermissionOption == PDFSecurityPermission.HighPrint ? 2
          : _selectedPrintingPermissionOption == PDFSecurityPermission.Print ? 1 : 0;
      }
      set
      {
        var permission = value == 2 ? PDFSecurityPermission.HighPrint : value == 1 ? PDFSecurityPermission.Print : PDFSecurityPermission.None;
        _selectedPrintingPermissionOption = permission;
        NotifyPropertyChanged(() => SelectedPrintingPermissionOption);
      }
    }

    /// <summary>The editing permission by its place in the list (see <see cref="EditingPermissionOption"/>).</summary>
    public int SelectedEditingPermissionOption
    {
      get { return _selectedEditingPermissionOption; }
      set { SetProperty(ref _selectedEditingPermissionOption, value, () => SelectedEditingPermissionOption); }
    }

    public bool RestrictOpeningDocument
    {
      get { return _restrictOpeningDocument; }
      set { SetProperty(ref _restrictOpeningDocument, value, () => RestrictOpeningDocument); }
    }

    public bool RestrictPrintingEditing
    {
      get { return _restrictPrintingEditing; }
      set { SetProperty(ref _restrictPrintingEditing, value, () => RestrictPrintingEditing); }
    }

    public bool EnableTextAccess
    {
      get { return _enableTextAccess; }
      set { SetProperty(ref _enableTextAccess, value, () => EnableTextAccess); }
    }

    public bool EnableCopying
    {
      get { return _enableCopying; }
      set { SetProperty(ref _enableCopying, value, () => EnableCopying); }
    }

    public string PasswordtoOpenDocument
    {
      get { return _passwordtoOpenDocument; }
      set { SetProperty(ref _passwordtoOpenDocument, value, () => PasswordtoOpenDocument); }
    }

    public string ConfPasswordtoOpenDocument
    {
      get { return _confPasswordtoOpenDocument; }
      set { SetProperty(ref _confPasswordtoOpenDocument, value, () => ConfPasswordtoOpenDocument); }
    }

    public string PasswordtoEditDocument
    {
      get { return _passwordtoEditDocument; }
      set { SetProperty(ref _passwordtoEditDocument, value, () => PasswordtoEditDocument); }
    }

    public string ConfPasswordtoEditDocument
    {
      get { return _confPasswordtoEditDocument; }
      set { SetProperty(ref _confPasswordtoEditDocument, value, () => ConfPasswordtoEditDocument); }
    }

    public string Title
    {
      get { return _title; }
      set { SetProperty(ref _title, value, () => Title); }
    }

    public string Subject
    {
      get { return _subject; }
      set { SetProperty(ref _subject, value, () => Subject); }
    }

    public string Author
    {
      get { return _author; }
      set { SetProperty(ref _author, value, () => Author); }
    }

    public string Keywords
    {
      get { return _keywords; }
      set { SetProperty(ref _keywords, value, () => Keywords); }
    }

    public bool IncludeAccessibilityTags
    {
      get { return _includeAccessibilityTags; }
      set { SetProperty(ref _includeAccessibilityTags, value, () => IncludeAccessibilityTags); }
    }

    /// <summary>
    /// The PDF's document languages by their display names (the specific cultures, sorted; the first read fills the
    /// lookup that the export takes the language code from).
    /// </summary>
    public IEnumerable<string> Languages
    {
      get
      {
        if (_languageDict.Count == 0)
          foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures).OrderBy(c => c.DisplayName))
            _languageDict[culture.DisplayName] = culture;
        return _languageDict.Keys;
      }
    }

    public string SelectedLanguage
    {
      get { return _selectedLanguage; }
      set { SetProperty(ref _selectedLanguage, value ?? "", () => SelectedLanguage); }
    }

    /// <summary>The items selected in the reading order list.</summary>
    public ObservableCollection<object> SelectedItems { get; private set; }
  }
}
