/*
 * View model behind the export dock pane. It tracks a chosen export format and a cached plug-in
 * view model for each kind of pane being exported (map, layout, report, presentation). The
 * constructor subscribes to application, layout, map and presentation events, and the finalizer
 * unsubscribes them. The list of formats is filtered to what the current content allows. Choosing
 * a format stores it for the active pane, sets the background checkbox wording and the file-option
 * list, applies saved width and height from the loaded export settings, and then refreshes.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using ArcGIS.Desktop.Reports;
using ArcGIS.Core.Internal.CIM;
using Ional = global::ArcGIS.Desktop.Internal.Layouts;
using LayoutUtilities = ArcGIS.Desktop.Internal.Layouts.Utilities;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using ShellAddToRecentDocsFlags = ArcGIS.Desktop.Core.CoreModule.ShellAddToRecentDocsFlags;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  // The DockPaneVM class is the ViewModel component of the DockPane architecture.  It is derived from the 
  // DockPane class (an ArcGIS.Desktop.Framework.Contracts.DockPane), which is the base implementation of 
  // a dockpane that can be docked and displayed within a DockGroup.

  internal partial class ExportDockPaneVM : DockPane, IExportStatusUpdate, IDataErrorInfo
  {
    #region Interop

    /// <summary>
    /// Calls the Windows shell's SHAddToRecentDocs. The path is marshaled as an ANSI LPStr with
    /// best-fit mapping off and ThrowOnUnmappableChar on, so a character with no ANSI equivalent
    /// raises an exception rather than being silently swapped for a look-alike.
    /// </summary>
    [DllImport("Shell32.dll", BestFitMapping = false, ThrowOnUnmappableChar = true)]
    private static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flags, [MarshalAs(UnmanagedType.LPStr)] string file);

    /// <summary>
    /// Adds a file to the Windows recent documents list. The Path flag tells the shell that the
    /// string argument is a file path. Nothing here checks that the file exists.
    /// </summary>
    public static void AddFileToRecentFilesList(string fullPath)
    {
      SHAddToRecentDocs(ShellAddToRecentDocsFlags.Path, fullPath);
    }
    #endregion Interop

    #region Private Fields
    /// <summary>
    /// Holds every export format. The default collection view over this list gets the
    /// IsSupportedExportType filter, so bound controls show only formats valid for the current
    /// content while the list itself keeps all entries.
    /// </summary>
    private ObservableCollection<ExportTypeItem> _typeItems = new ObservableCollection<ExportTypeItem>();
    private Dictionary<ExportPane, ObservableCollection<ExportTypeItem>> TypeItemsLookup = new Dictionary<ExportPane, ObservableCollection<ExportTypeItem>>();
    /// <summary>
    /// Remembers the chosen format for each pane kind, so switching between a map and a layout
    /// restores each one's own choice. The TypeItem getter treats a missing key as the first visit
    /// for that pane.
    /// </summary>
    private Dictionary<ExportPane, ExportTypeItem> SelectedTypeItemsLookup = new Dictionary<ExportPane, ExportTypeItem>();
    /// <summary>
    /// Caches plug-in view models under a "Pane_Type" string key, for example "Layout_PDF". Each
    /// pane and format pair therefore keeps its own settings across format switches.
    /// </summary>
    private Dictionary<string, ExportDockPanePlugInVMBase> PluginsLookup = new Dictionary<string, ExportDockPanePlugInVMBase>();
    private List<string> _pageNumbers;
    private List<long> _pageIds;
    private string _backgroundCheckboxLabel;
    private string _backgroundCheckboxTooltipHeader;
    private string _backgroundCheckboxTooltip;
    private bool _showSelectionSymbology = true;
    private RelayCommand _exportCmd, _cancelCmd, _savePresetCmd;
    private bool _clipToGraphicExtent = false;
    private bool _isPlugInEnabled = true;
    private bool? _showLoadingMessage = default;
    /// <summary>
    /// The two run modes. "Default" is background export and "Main" is foreground. The
    /// constructor's tooltip index 0 refers to the first, background entry.
    /// </summary>
    public ObservableCollection<RunModePickerItem> ExportRunModes { get; } = new ObservableCollection<RunModePickerItem>()
    {
        new RunModePickerItem { mode = "Default" , mode_title = Resources.BackgroundExport ,
            mode_desc = Resources.BackgroundExportDescription },
        new RunModePickerItem { mode = "Main" , mode_title = Resources.ForegroundExport ,
                        mode_desc = Resources.ForegroundExportDescription }
    };
    private bool _paneInitialized = true;
    private bool _isFocused;
    private ExportDockPanePlugInVMBase _pluginVM = null;
    private bool _canExport = false;
    private bool _canSavePreset = false;
    private DelayedExecute _de = new DelayedExecute();
    private RelayCommand _browseFileNameCmd;
    private bool _initialLaunch = true;
    private string _viewAlertsFile;
    private string _viewExportedFile;
    private string _viewExportedFileLocation;
    private string _displayPositionMsg = "";
    private string _successMessage = "";
    private string _errorMessage = "";
    private ObservableCollection<ExportPanelHeader> _panelHeader = new ObservableCollection<ExportPanelHeader>();
    private ExportPanelHeader _selectedTab;
    private ExportPanelHeader _propertyTab, _securityTab, _accessibilityTab = null;
    private ExportPanelHeader _mapSeriesTab, _pageSettingsTab;
    private bool _mapSizeUpdated = false;
    /// <summary>
    /// Checked by OnMapPaneSizeChanged, so map previews are only resized while this pane is shown.
    /// </summary>
    public bool _shown = false;

    #region PropertiesBags to hold Format properties
    /// <summary>
    /// Entries are filled per format by InitializeTypeItem. SelectedExportFileOption indexes into
    /// this list.
    /// </summary>
    private ObservableCollection<string> _exportFileOptionList = new ObservableCollection<string>();
    private ObservableCollection<string> _printingPermissionList = new ObservableCollection<string>();
    private ObservableCollection<string> _editingPermissionList = new ObservableCollection<string>();
    private bool _enableTextAccessEnabled = true;
    private string _exportLocation;
    private bool _hasError_PasswordtoOpenDocument = true;
    private bool _hasError_ConfPasswordtoOpenDocument = true;
    private bool _hasError_PasswordtoEditDocument = true;
    private bool _hasError_ConfPasswordtoEditDocument = true;
    /// <summary>
    /// Maps language display names to their CultureInfo.
    /// </summary>
    private Dictionary<string, CultureInfo> _languageDict = new Dictionary<string, CultureInfo>();
    private string _selectedLanguage = "";
    #endregion

    private string _title = "";
    private string _subject = "";
    private string _author = "";
    private string _keywords = "";
    private bool _includeAccessibilityTags = true;

    #region Private Properties
    private Layout _layout;
    private Report _report = null;
    private Presentation _presentation = null;
    private bool _projectClosing = false;
    public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
    private bool _layoutPaneInitialized;
    private bool _mapPaneInitialized;
    private Map _map;
    private MapViewInternal _mapView;
    private ExportPane _activeExportPane;
    private bool _isExportLocationValid = true;
    private string _inputStatusMessage = "";
    private string _currentStatus;
    private string _status, _error = "";
    private bool _modified = false;
    private ExportFileOptions _selectedExportFileOption;
    private PDFSecurityPermission _selectedPrintingPermissionOption;
    private int _selectedEditingPermissionOption;
    private bool _restrictOpeningDocument;
    private bool _restrictPrintingEditing;
    private bool _enableTextAccess;
    private bool _enableCopying;
    private string _passwordtoOpenDocument;
    private string _confPasswordtoOpenDocument;
    private string _passwordtoEditDocument;
    private string _confPasswordtoEditDocument;
    private MapSeries _mapSeries;
    private bool _hasSeries;
    private string _mapseriesPageRange;
    private ExportPages _mapseriesOption;
    private bool _showSelSymbologyIndexFeatures;
    private ObservableCollection<long> _selectedPageIds;
    private bool _isCancelable;
    private AdvancedExportPageOptions _pageOptions = new AdvancedExportPageOptions();
    private static GIFExportPlugInVM _gifExportPlugInVM;
    private static TGAExportPlugInVM _tgaExportPlugInVM;
    private static TIFFExportPlugInVM _tiffExportPlugInVM;
    private static PNGExportPlugInVM _pngExportPlugInVM;
    private static JPEGExportPlugInVM _jpegExportPlugInVM;
    private static BMPExportPlugInVM _bmpExportPlugInVM;
    private static SVGZExportPlugInVM _svgzExportPlugInVM;
    private static SVGExportPlugInVM _svgExportPlugInVM;
    private static EPSExportPlugInVM _epsExportPlugInVM;
    private static EMFExportPlugInVM _emfExportPlugInVM;
    private static PDFExportPlugInVM _pdfExportPlugInVM;
    private static AIXExportPlugInVM _AIXExportPlugInVM;
    private static VideoExportPlugInVM _mp4ExportPlugInVM;
    private static VideoExportPlugInVM _aviExportPlugInVM;
    private static VideoExportPlugInVM _animatedGIFExportPlugInVM;
    private static XLSXExportPlugInVM _XLSXExportPlugInVM;

    #endregion Private Properties
    private bool _pageRangeEnabled;
    private ExportInstance _previousExportInstance;
    private Dictionary<object, ExportInstance> _exportInstances = new Dictionary<object, ExportInstance>();
    #endregion Private Fields
    /// <summary>
    /// Constructors
    /// </summary>
    public ExportDockPaneVM()
    {
      // The false argument is keepSubscriberAlive, so the event aggregator holds only a weak
      // reference and does not keep this view model alive. The finalizer removes the same
      // handlers.
      ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutViewChanged, false);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
      ActivePaneChangedEvent.Subscribe(ActivePaneChanged, false);
      LayoutEvent.Subscribe(OnLayoutEvent, false);
      ElementEvent.Subscribe(OnElementEvent, false);

      MapPaneSizeChangedEvent.Subscribe(OnMapPaneSizeChanged, false);

      ProjectOpenedEvent.Subscribe(OnProjectOpening, false);
      ProjectClosingEvent.Subscribe(OnProjectClosing, false);

      InternalPresentationEvent.Subscribe(OnPresentationEventFired, false);

      // Runs before the format-dependent defaults further down, which query the selected type.
      PopulateExportTypes();
      InitializeReadingOrderList();
      var languages = Languages;
      // Entries are added in a fixed order and the option is then set to 0, which selects the
      // first of them; the editing list below follows the same pattern.
      PrintingPermissionList.Add(Resources.ExportPermissionsPrintingNo);
      PrintingPermissionList.Add(Resources.ExportPermissionsPrintingLow);
      PrintingPermissionList.Add(Resources.ExportPermissionsPrintingHigh);
      SelectedPrintingPermissionOption = 0;
      EditingPermissionList.Add(Resources.ExportPermissionsEditingNo);
      EditingPermissionList.Add(Resources.ExportPermissionsEditingModify);
      EditingPermissionList.Add(Resources.ExportPermissionsEditingFilling);
      EditingPermissionList.Add(Resources.ExportPermissionsEditingFillingCommenting);
      EditingPermissionList.Add(Resources.ExportPermissionsEditingNoExtraction);
      SelectedEditingPermissionOption = 0;
      // For a layout exporting PDF, index 2 is the single-file entry in the PDF option list that
      // InitializeTypeItem builds (multi by name, multi by number, single). Every other format
      // starts at index 0.
      if (GetSelectedType(ExportPane.Layout) == ExportType.PDF)
        SelectedExportFileOption = 2;
      else
        SelectedExportFileOption = 0;

      // Replaces the collection created by the field initializer with a fresh empty one.
      _panelHeader = new ObservableCollection<ExportPanelHeader>();
      SelectedItems = new ObservableCollection<object>();

      // Each move command is paired with a can-execute delegate, so the reorder buttons enable
      // only when the move is possible.
      MoveToTopCmd = new RelayCommand(() => OnMoveToTop(), () => CanMoveToTop(), true, true);
      MoveUpCmd = new RelayCommand(() => OnMoveUp(), () => CanMoveUp(), true, true);
      MoveDownCmd = new RelayCommand(() => OnMoveDown(), () => CanMoveDown(), true, true);
      MoveToBottomCmd = new RelayCommand(() => OnMoveToBottom(), () => CanMoveToBottom(), true, true);

      // The run-mode picker is fed from ExportRunModes. Its tooltip starts with the text for index
      // 0, the background mode.
      RunModeVM = new RunModeControlViewModel
      {
        run_modes = ExportRunModes,
        ToolTip_RunMode = GetToolTipText(0) // background by default
      };

      // This handler is detached again in the finalizer.
      RunModeVM.PropertyChanged += RunModeControlVM_PropertyChanged;
    }

    /// <summary>
    /// Runs only when the garbage collector finalizes the object. The weak subscriptions are what
    /// let that happen while the events are still wired. It unhooks events, disconnects the move
    /// commands and clears the reading-order items.
    /// </summary>
    ~ExportDockPaneVM()
    {
      ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutViewChanged);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      ActivePaneChangedEvent.Unsubscribe(ActivePaneChanged);
      LayoutEvent.Unsubscribe(OnLayoutEvent);
      ElementEvent.Unsubscribe(OnElementEvent);

      MapPaneSizeChangedEvent.Unsubscribe(OnMapPaneSizeChanged);

      ProjectOpenedEvent.Unsubscribe(OnProjectOpening);
      ProjectClosingEvent.Unsubscribe(OnProjectClosing);

      InternalPresentationEvent.Unsubscribe(OnPresentationEventFired);

      // Each command is disconnected before its reference is dropped, and the null checks allow
      // for commands that were never created.
      if (MoveToTopCmd != null)
      {
        MoveToTopCmd.Disconnect();
        MoveToTopCmd = null;
      }

      if (MoveUpCmd != null)
      {
        MoveUpCmd.Disconnect();
        MoveUpCmd = null;
      }

      if (MoveDownCmd != null)
      {
        MoveDownCmd.Disconnect();
        MoveDownCmd = null;
      }

      if (MoveToBottomCmd != null)
      {
        MoveToBottomCmd.Disconnect();
        MoveToBottomCmd = null;
      }

      // Only ReadingOrderItem entries are disconnected. Any other objects in Items are simply
      // cleared.
      if (Items?.Any() == true)
      {
        foreach (ReadingOrderItem readingItem in Items.OfType<ReadingOrderItem>())
          readingItem.Disconnect();
        Items.Clear();
      }
      RunModeVM.PropertyChanged -= RunModeControlVM_PropertyChanged;

    }

    private ExportPanelHeader CreateExportPanelHeader(string text, string id, ExportPaneTabType tabType)
    {
      return new ExportPanelHeader()
      {
        Text = text,
        ID = id,
        TabType = tabType
      };
    }

    /// <summary>
    /// Resizes the preview only when all of these hold: a plug-in exists and shows a preview,
    /// export is currently enabled, the map pane kind is active, and this pane is shown.
    /// </summary>
    private void OnMapPaneSizeChanged(MapPaneSizeChangedEventArgs obj)
    {
      if (PlugInVM != null && PlugInVM.ShowPreview && _canExport &&
          ActiveExportPane == ExportPane.Map && _shown)
      {
        var activeMapPane = FrameworkApplication.Panes.ActivePane as IMapPane;
        if (activeMapPane != null)
        {
          // Compares the active pane's type name case-insensitively, so IMapPane implementations
          // whose type name lacks that text never trigger a resize.
          if (activeMapPane.GetType().Name.IndexOf("MapPaneViewModel", StringComparison.OrdinalIgnoreCase) > -1)
          {
            PlugInVM.UpdateViewersMapSize(true);
          }
        }
      }
    }

    #region Gets the Type/PlugIn items
    /// <summary>
    /// Returns the unfiltered list. Filtering applies only to its default collection view.
    /// </summary>
    public ObservableCollection<ExportTypeItem> TypeItems
    {
      get { return _typeItems; }
    }

    /// <summary>
    /// SetProperty stores the value and raises the change notification for bindings.
    /// </summary>
    public List<string> PageNumbers
    {
      get { return _pageNumbers; }
      set
      {
        SetProperty(ref _pageNumbers, value, () => PageNumbers);
      }
    }

    public List<long> PageIDs
    {
      get { return _pageIds; }
      set
      {
        SetProperty(ref _pageIds, value, () => PageIDs);
      }
    }

    /// <summary>
    /// Used by MVVM for binding for export type
    /// </summary>
    public ExportTypeItem SelectedTypeItem
    {
      // Delegates to TypeItem, so both names share one get and set path, including its side
      // effects.
      get { return TypeItem; }
      set
      {
        TypeItem = value;
      }
    }

    /// <summary>
    /// This gets the selected ExportType value. It returns the ExportType
    /// of the active pane's selected item.
    /// </summary>
    public ExportTypeItem TypeItem
    {
      // Reading this can change state. On the first read for a pane with no stored choice,
      // InitializeTypeItem runs, which stores the item, raises notifications, loads settings and
      // refreshes.
      get
      {
        var contains = SelectedTypeItemsLookup.ContainsKey(ActiveExportPane);
        var selectedItem = GetSelectedTypeItem(ActiveExportPane);
        if (!contains)
        {
          InitializeTypeItem(selectedItem);
        }

        return selectedItem;
      }
      set
      {
        // A null value, such as a binding clearing its selection, is ignored, so the pane's stored
        // choice survives.
        if (value == null)
          return;

        // The cast to object forces a reference comparison that skips any overloaded operator.
        // Reselecting the same item only re-notifies PlugInVM so the template rebinds, without
        // reloading settings. Evaluating TypeItem here may itself run first-time initialization.
        if ((object)TypeItem == (object)value)
        {
          //This is for binding the template if the export type is image
          this.NotifyPropertyChanged(() => PlugInVM);
          return;
        }
        InitializeTypeItem(value);
      }
    }

    private void InitializeTypeItem(ExportTypeItem value)
    {
      if (value == null)
        return;

      // Stored first, so later reads of the selection for the active pane see the new value.
      SelectedTypeItemsLookup[ActiveExportPane] = value;

      // Only AIX sets HasTransparency to true, and its checkbox means keeping the layout
      // background. For PDF the checkbox means removing it. All other formats use the
      // transparent-background wording.
      if (value.ExportType == ExportType.AIX)
      {
        BackgroundCheckboxLabel = Resources.AIXKeepLayoutBackgroundLabel;
        BackgroundCheckboxTooltip = Resources.AIXKeepLayoutBackgroundTooltip;
        BackgroundCheckboxTooltipHeader = Resources.AIXKeepLayoutBackgroundTooltipHeader;
        PlugInVM.HasTransparency = true;
      }
      else if (value.ExportType == ExportType.PDF)
      {
        BackgroundCheckboxLabel = Resources.PDFRemoveLayoutBackgroundLabel;
        BackgroundCheckboxTooltip = Resources.PDFRemoveLayoutBackgroundTooltip;
        BackgroundCheckboxTooltipHeader = Resources.PDFRemoveLayoutBackgroundTooltipHeader;
        PlugInVM.HasTransparency = false;
      }
      else
      {
        BackgroundCheckboxLabel = Resources.ExportDockPaneTransparentBackgroundLabel;
        BackgroundCheckboxTooltip = Resources.ExportDockPaneTransparentBackgroundTooltip;
        BackgroundCheckboxTooltipHeader = Resources.ExportDockPaneTransparentBackgroundTooltipHeader;
        PlugInVM.HasTransparency = false;
      }

      // PDF gets three file options and defaults to single file (index 2). PNG, TIFF and JPEG on a
      // layout get only the two multi-file entries, so a leftover index 2 would point past the end
      // and is reset to 0. Example: on a layout, going from PDF with option 2 to PNG shrinks the
      // list to two entries and sets the option to 0. Other formats, and these three outside a
      // layout, leave the list and selection unchanged.
      if (value.ExportType == ExportType.PDF)
      {
        ExportFileOptionList.Clear();
        ExportFileOptionList.Add(Resources.ExportOptionMultiName);
        ExportFileOptionList.Add(Resources.ExportOptionMultiNumber);
        ExportFileOptionList.Add(Resources.ExportOptionSingle);
        SelectedExportFileOption = 2;
      }
      else if (value.ExportType == ExportType.PNG || value.ExportType == ExportType.TIFF || value.ExportType == ExportType.JPEG)
      {
        if (ActiveExportPane == ExportPane.Layout)
        {
          ExportFileOptionList.Clear();
          ExportFileOptionList.Add(Resources.ExportOptionMultiName);
          ExportFileOptionList.Add(Resources.ExportOptionMultiNumber);
          if (SelectedExportFileOption == 2)
            SelectedExportFileOption = 0;
        }
      }

      // Headers are rebuilt before the notifications so bound tabs reflect the new format.
      ResetPanelHeader();

      this.NotifyPropertyChanged(() => SupportTransparency);
      this.NotifyPropertyChanged(() => SupportNonVisibleMapLayers);
      this.NotifyPropertyChanged(() => SupportSelectionSymbology);
      this.NotifyPropertyChanged(() => PlugInVM);
      this.NotifyPropertyChanged(() => SelectedTypeItem);
      this.NotifyPropertyChanged(() => ExportOtherFormats);
      this.NotifyPropertyChanged(() => TypeItem);

      this.NotifyPropertyChanged(() => IsAccessibilitySupported);

      // A NaN height or width means the settings hold no value, and the plug-in keeps its current
      // size. Presentations skip this reset entirely.
      var exportSettings = LoadExportSettings();

      //Reset width & height to default(CIM) if export from map or layout
      if (ActiveExportPane != ExportPane.Presentation)
      {
        if (exportSettings != null && !double.IsNaN(exportSettings.Height))
          PlugInVM.Height = exportSettings.Height;
        if (exportSettings != null && !double.IsNaN(exportSettings.Width))
          PlugInVM.Width = exportSettings.Width;
      }
      
      // Refreshes with the settings that were just loaded, so they are not read a second time.
      Refresh(true, exportSettings, false);
    }

    /// <summary>
    /// This setter and the two that follow raise a notification even when the value is unchanged.
    /// </summary>
    public string BackgroundCheckboxLabel
    {
              get { return _backgroundCheckboxLabel; }
        set
        {
          _backgroundCheckboxLabel = value;
          this.NotifyPropertyChanged(() => BackgroundCheckboxLabel);
        }
    }

    public string BackgroundCheckboxTooltipHeader
    {
      get { return _backgroundCheckboxTooltipHeader; }
    set
    {
      _backgroundCheckboxTooltipHeader = value;
      this.NotifyPropertyChanged(() => BackgroundCheckboxTooltipHeader);
      }
    }

   public string BackgroundCheckboxTooltip
    {
      get { return _backgroundCheckboxTooltip; }
      set
      {
        _backgroundCheckboxTooltip = value;
        this.NotifyPropertyChanged(() => BackgroundCheckboxTooltip);
      }
    }
    /// <summary>
    /// Gets the plug-in for this type of export on the active pane,
    /// creating and caching it on first use.
    /// </summary>
    /// <returns></returns>
    protected ExportDockPanePlugInVMBase GetOrCreatePlugin(ExportType type)
    {
      var selectedPane = ActiveExportPane;
      // Built from ActiveExportPane at call time, so calling this with a different pane active
      // returns a different instance.
      var key = string.Format("{0}_{1}", selectedPane.ToString(), type.ToString());
      if (PluginsLookup.ContainsKey(key))
        return PluginsLookup[key];

      ExportDockPanePlugInVMBase plugInVM = null;
      // The three video formats share one class, told apart by the AdvancedExportFormat passed in.
      if (type == ExportType.GIF)
        plugInVM = new GIFExportPlugInVM();
      else if (type == ExportType.TGA)
        plugInVM = new TGAExportPlugInVM();
      else if (type == ExportType.TIFF)
        plugInVM = new TIFFExportPlugInVM();
      else if (type == ExportType.PNG)
        plugInVM = new PNGExportPlugInVM();
      else if (type == ExportType.JPEG)
        plugInVM = new JPEGExportPlugInVM();
      else if (type == ExportType.BMP)
        plugInVM = new BMPExportPlugInVM();
      else if (type == ExportType.SVGZ)
        plugInVM = new SVGZExportPlugInVM();
      else if (type == ExportType.SVG)
        plugInVM = new SVGExportPlugInVM();
      else if (type == ExportType.EPS)
        plugInVM = new EPSExportPlugInVM();
      else if (type == ExportType.EMF)
        plugInVM = new EMFExportPlugInVM();
      else if (type == ExportType.PDF)
        plugInVM = new PDFExportPlugInVM();
      else if (type == ExportType.AIX)
        plugInVM = new AIXExportPlugInVM();
      else if (type == ExportType.AnimatedGIF)
        plugInVM = new VideoExportPlugInVM(AdvancedExportFormat.AnimatedGIF);
      else if (type == ExportType.MP4)
        plugInVM = new VideoExportPlugInVM(AdvancedExportFormat.MP4);
      else if (type == ExportType.AVI)
        plugInVM = new VideoExportPlugInVM(AdvancedExportFormat.AVI);
      else if (type == ExportType.XLSX)
        plugInVM = new XLSXExportPlugInVM();
      // Saved height and width are applied only when a plug-in is first created. Cached plug-ins
      // are resized by InitializeTypeItem instead.
      var exportSettings = LoadExportSettings();
      // initialize map and layout pane to current CIM values

      if (exportSettings != null && !double.IsNaN(exportSettings.Height))
        plugInVM.Height = exportSettings.Height;
      if (exportSettings != null && !double.IsNaN(exportSettings.Width))
        plugInVM.Width = exportSettings.Width;
     
      // Cached so later calls with the same pane and format return this same instance.
      PluginsLookup[key] = plugInVM;
      return plugInVM;
    }

    /// <summary>
    /// Report panes default to PDF. Every other pane gets the first item of the unfiltered list,
    /// which is AIX given the order in PopulateExportTypes, whatever the view filter allows.
    /// </summary>
    protected ExportTypeItem GetDefaultType()
    {
      var items = TypeItems;
      if (ActiveExportPane == ExportPane.Report)
      {
        return items.Where(item => item.ExportType == ExportType.PDF).FirstOrDefault();
      }
      return items.FirstOrDefault();
    }

    /// <summary>
    /// Creates the items that should be used to build the list of available
    /// export formats/plug-ins.
    /// </summary>
    protected void PopulateExportTypes()
    {
      _typeItems.Clear();
      _typeItems.Add(new ExportTypeItem(ExportType.AIX));
      _typeItems.Add(new ExportTypeItem(ExportType.BMP));
      _typeItems.Add(new ExportTypeItem(ExportType.EMF));
      _typeItems.Add(new ExportTypeItem(ExportType.EPS));
      _typeItems.Add(new ExportTypeItem(ExportType.GIF));
      _typeItems.Add(new ExportTypeItem(ExportType.JPEG));
      _typeItems.Add(new ExportTypeItem(ExportType.PDF));
      _typeItems.Add(new ExportTypeItem(ExportType.PNG));
      _typeItems.Add(new ExportTypeItem(ExportType.SVG));
      _typeItems.Add(new ExportTypeItem(ExportType.SVGZ));
      _typeItems.Add(new ExportTypeItem(ExportType.TGA));
      _typeItems.Add(new ExportTypeItem(ExportType.TIFF));
      _typeItems.Add(new ExportTypeItem(ExportType.AnimatedGIF));
      _typeItems.Add(new ExportTypeItem(ExportType.MP4));
      _typeItems.Add(new ExportTypeItem(ExportType.AVI));
      _typeItems.Add(new ExportTypeItem(ExportType.XLSX));

      var collectionView = (CollectionView)CollectionViewSource.GetDefaultView(_typeItems);
      if (collectionView != null)
      {
        // The filter is assigned only when none is set, so repeated calls do not stack or replace
        // it.
        if (collectionView.Filter == null)
          collectionView.Filter = IsSupportedExportType;
        collectionView.Refresh();
      }
    }

    /// <summary>
    /// Acts as the view filter. Video formats, as judged by IsVideoFileType, are allowed only for
    /// presentations. XLSX is allowed only for reports, and reports allow nothing except PDF and
    /// XLSX. Example: a report shows exactly PDF and XLSX, while a map or layout shows neither XLSX
    /// nor the video formats.
    /// </summary>
    protected bool IsSupportedExportType(object obj)
    {
      // Anything that is not an ExportTypeItem is hidden.
      var typeItem = obj as ExportTypeItem;
      if (typeItem == null)
        return false;

      bool exportPresentation = ExportPresentation;
      if (IsVideoFileType(typeItem.ExportType) && !exportPresentation)
        return false;

      if (typeItem.ExportType == ExportType.XLSX && !ExportReport)
        return false;

      if (ExportReport && typeItem.ExportType != ExportType.PDF && typeItem.ExportType != ExportType.XLSX)
        return false;

      return true;
    }
    #endregion Gets the Type/PlugIn items
  }
}
