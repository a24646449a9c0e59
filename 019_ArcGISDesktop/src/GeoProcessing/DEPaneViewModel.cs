/*
 * Builds a pane that lines up geoprocessing tools to run against one source dataset, and shows
 * that dataset's fields, a map, a legend and a chart drawn in an embedded browser. CreatePane or
 * CreatePane2 builds a CIMGenericView whose XML holds the caption and path. InitializeAsync reads
 * them back and records the pane in the static DEPanes map, so opening the same path again returns
 * the open pane. AddDataMapControl loads the source into the map control, the helper dataset and
 * the field list. AddFunction, updateFields, DeleteField and DeleteFunction keep the field list
 * and each queued tool's ToolIndex consistent, and ExecuteQueue runs every queued tool in order
 * against the helper's CopyDataset. All chart traffic goes through the nested JSHelperCef, which
 * hands arguments to the page through a registered JSParams object.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using TabControl = ArcGIS.Desktop.Internal.Framework.Controls.PanelHeader;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.GeoProcessing
{

  internal class DEPaneViewModel : ViewStatePane, IContentsProvider, IContentsControl, IDropTarget, IDisposable
  {
    #region local

    private string _executionMessage = "";
    private string _dataEngineringPath = "";
    private string _inputPath = "";

    /// <summary>
    /// Set to true by AddFunction and reported through CanExecuteQueue; nothing in this class sets
    /// it back to false.
    /// </summary>
    private bool _canExecuteQueue;

    private Visibility _viewAddData;

    private MapControlContent _viewContent;

    /// <summary>
    /// Map that holds the source dataset. AddDataMapControl sets it either to the source's own map
    /// or to a map it creates when the source has none.
    /// </summary>
    private Map _localMap;
    /// <summary>
    /// Extent of the source feature layer, queried inside AddDataMapControl; it stays unset when
    /// the source is not a FeatureLayer.
    /// </summary>
    private Envelope _localEnv;

    /// <summary>
    /// Starts Hidden. ViewContentFlag always sets this and _viewAddData to opposite visibilities.
    /// </summary>
    private Visibility _viewInfoContent = Visibility.Hidden;

    /// <summary>
    /// Static, so every pane in the process shares the last browse location for saving and for
    /// opening. SaveLocation writes these two values and RestoreLocation reads them.
    /// </summary>
    private static string _prev_output_location = "";
    private static string _prev_input_location = "";

    private MapMember _selectedMapMember;

    /// <summary>
    /// Filled by the constructor in the order General, Queue, Code, Report; that position is the
    /// index that SelectedPanelHeaderIndex maps to a page.
    /// </summary>
    private List<TabControl> _deMenuList = new List<TabControl>();

    /// <summary>
    /// Set when Contents first builds the contents view, and refreshed from that view in
    /// OnActivate; every use is guarded by a null check.
    /// </summary>
    public DEContentViewModel contentView;

    /// <summary>
    /// The four page view models are created once in the constructor and reused;
    /// SelectedPanelHeaderIndex only switches CurrentPage among them.
    /// </summary>
    private DEGeneralSourceViewModel _paneGeneralSourceVM;
    private DEQueueViewModel _paneQueueVM;
    private DECodeViewModel _paneCodeVM;
    private DEReportViewModel _paneReportVM;
    
    private double _chartWidth = 500;
    private double _chartHeight = 300;

    /// <summary>
    /// Used as CIMGenericView.ViewType and as the id passed to Panes.Create, so both refer to the
    /// same registered pane type.
    /// </summary>
    private static string _paneTypeId = "esri_geoprocessing_dataEngineeringPaneView";

    /// <summary>
    /// Maps a data-engineering file path to the InstanceID of the pane showing it. InitializeAsync
    /// adds entries and CreatePane reads them to return an existing pane instead of opening a
    /// second one.
    /// </summary>
    private static Dictionary<string, uint> _dePanes = new Dictionary<string, uint>();

    public static Dictionary<string, uint> DEPanes { get => _dePanes; set => _dePanes = value; }

    private int _selectedPanelHeaderIndex;

    private DEPanelViewModelBase _currentPage;

    private IWpfWebBrowser _deWebBrowser;

    string _chartSVG = "";
    private Visibility _displayGeography;

    private Contents _contents;

    string _excuteMessage = "";


    string _inputNameMapMember = "";
    /// <summary>
    /// One static lock object is handed to EnableCollectionSynchronization for both _fields and
    /// _legendItems, so WPF bindings and writers on other threads coordinate on it.
    /// </summary>
    private static object _lock = new object();
    private ObservableCollection<DEField> _fields = new ObservableCollection<DEField>();
    /// <summary>
    /// Turns the chart JSON returned by the chart service into the statistic rows published through
    /// CurrentFieldStats.
    /// </summary>
    private GenerateStatFromJSON _jsonStat = new GenerateStatFromJSON();
    private ObservableCollection<StatField> _currentFieldStats = new ObservableCollection<StatField>();

    /// <summary>
    /// Default headers for the numeric and date statistics. The categorical branch of
    /// UpdateThematicMap switches them to Category and Count.
    /// </summary>
    private string _statHeaderName = "Statistic";
    private string _statHeaderValue = "Value";

    public string StatHeaderName
    {
      get => _statHeaderName;
      set => SetProperty(ref _statHeaderName, value, () => StatHeaderName);
    }

    public string StatHeaderValue
    {
      get => _statHeaderValue;
      set => SetProperty(ref _statHeaderValue, value, () => StatHeaderValue);
    }

    /// <summary>
    /// Replaced wholesale by UpdateThematicMap, which writes the field and raises the change
    /// notification itself.
    /// </summary>
    public ObservableCollection<StatField> CurrentFieldStats
    {
      get => _currentFieldStats;
      set
      {
        SetProperty(ref _currentFieldStats, value, () => CurrentFieldStats);
      }
    }

    public Map LocalMap
    {
      get
      {
        return this._localMap;
      }
    }
    public MapMember SelectedMapMember
    {
      get
      {
        return this._selectedMapMember;
      }
      set
      {
        this.SetProperty<MapMember>(ref this._selectedMapMember, value, () => this.SelectedMapMember);
      }
    }
    public enum MouseModeType
    {
      MouseModeType_Select,
      MouseModeType_Zoom
    }

    public enum MiscColorType
    {
      enumMiscColorType_Selection,
      enumMiscColorType_TooltipBG,
      enumMiscColorType_TooltipText,
      enumMiscColorType_TooltipBorder,
      enumMiscColorType_Background
    }

    private MouseModeType _eMouseMode;
    public MouseModeType MouseMode { get => _eMouseMode; set => SetProperty(ref _eMouseMode, value, () => MouseMode); }

    private string _address;
    public string Address { get => _address; set => SetProperty(ref _address, value, () => Address); }

    /// <summary>
    /// Creates the JavaScript bridge the first time a non-null browser is assigned. A later browser
    /// does not replace it, so the bridge stays tied to the first browser until Dispose disconnects
    /// it.
    /// </summary>
    public IWpfWebBrowser DEWebBrowser
    {
      get => _deWebBrowser;
      set
      {
        SetProperty(ref _deWebBrowser, value, () => DEWebBrowser);
        if (_jsHelper == null && value != null)
        {
          _jsHelper = new JSHelperCef(this, value, false);
        }
      }
    }

    /// <summary>
    /// Created by AddDataMapControl; its CopyDataset is the dataset every queued tool runs on. It
    /// stays null until a source has been added, so AddNewFields, updateFields, DeleteField and
    /// ExecuteQueue rely on AddDataMapControl having run first.
    /// </summary>
    private DEHandleSource _helperDataset;
    public DEHandleSource HelperDataset => _helperDataset;

    private bool _readOnly;
    public bool ReadOnly { get => _readOnly; set => SetProperty(ref _readOnly, value, () => ReadOnly); }
    private ObservableCollection<LegendItemDE> _legendItems = new ObservableCollection<LegendItemDE>();

    private string _outputPath;

    /// <summary>
    /// Private and not read by this class's shown members; AddDataMapControl passes the output path
    /// straight to DEHandleSource instead.
    /// </summary>
    private string OutputPath
    {
      get => _outputPath;
      set { _outputPath = value; }
    }

    public string CaptionOverride => "Data Engineering Contents";

    public string ExecutionMessage
    {
      get => _executionMessage;
      set => SetProperty(ref _executionMessage, value, () => ExecutionMessage);
    }

    /// <summary>
    /// Shares the backing field _inputNameMapMember with InputNameMapMember, so setting either
    /// property changes what both return.
    /// </summary>
    public string NameSource
    {
      get => _inputNameMapMember;
      set => SetProperty(ref _inputNameMapMember, value, () => NameSource);
    }

    public ObservableCollection<DEField> Fields
    {
      get => _fields;
      set => SetProperty(ref _fields, value, () => Fields);
    }

    public string InputNameMapMember
    {
      get => _inputNameMapMember;
      set => SetProperty(ref _inputNameMapMember, value, () => InputNameMapMember);
    }

    /// <summary>
    /// Always true, so the framework may show Contents at any time; the Contents getter builds the
    /// view on first use.
    /// </summary>
    public bool ContentsReady => true;

    public Contents Contents
    {
      get
      {
        // Built lazily once. The view model wraps this pane, and contentView keeps a typed
        // reference to it so later calls can push field lists to it with SetDataInfo.
        if (_contents == null)
        {
          System.Console.WriteLine("DEContent is Loading....");
          FrameworkElement view = new DEContentView();
          view.DataContext = new DEContentViewModel(this);
          contentView = view.DataContext as DEContentViewModel;
          _contents = new Contents();
          _contents.ContentsView = view;
          _contents.ContentsViewModel = this;
          // The contents share the pane's OperationManager, so undo and redo from the contents act
          // on the same stack.
          _contents.OperationManager = this.OperationManager;
        }
        return _contents;
      }
    }

    public string ExcuteMessage
    {
      get => _excuteMessage;
      set => SetProperty(ref _excuteMessage, value, () => ExcuteMessage);
    }

    /// <summary>
    /// Registered with the page as "externalDataHelper". InvokeScript stores arguments in
    /// _parameters and the selection methods store JSON in _selection; page scripts then read them
    /// through getParameters and getSelection instead of through the script text.
    /// </summary>
    public class JSParams
    {
      internal string[] _parameters;
      internal string _selection;
      public string[] getParameters()
      {
        return _parameters;
      }
      public string getSelection()
      {
        return _selection;
      }
      public void Clear()
      {
        _parameters = null;
        _selection = null;
      }
    }
    /// <summary>
    /// Bridges this pane and its browser: it exposes itself to the page as "externalDotNet" for
    /// callbacks and JSParams as "externalDataHelper" for data, and it forwards frame load events
    /// to the pane.
    /// </summary>
    public class JSHelperCef
    {
      /// <summary>
      /// Weak references keep the bridge from holding the browser or the pane alive; every use goes
      /// through TryGetTarget and silently does nothing once the target is gone.
      /// </summary>
      private WeakReference<IWpfWebBrowser> _webBrowser;
      private WeakReference<DEPaneViewModel> _dgpViewModel;

      private JSParams _jsParams = new JSParams();

      internal JSHelperCef(DEPaneViewModel dgpViewModel, IWpfWebBrowser webBrowser, bool isTranform)
      {
        _dgpViewModel = new WeakReference<DEPaneViewModel>(dgpViewModel);
        _webBrowser = new WeakReference<IWpfWebBrowser>(webBrowser);
        // CefSharp raises ResolveObject when page script first asks for a bound object by name.
        // Registering here, on demand, means only those two names are ever bound, and other
        // requested names are left unresolved.
        webBrowser.JavascriptObjectRepository.ResolveObject += (sender, e) =>
        {
          if (e.ObjectName == "externalDataHelper")
          {
            webBrowser.JavascriptObjectRepository.Register("externalDataHelper", _jsParams, true);
          }
          if (e.ObjectName == "externalDotNet")
          {
            webBrowser.JavascriptObjectRepository.Register("externalDotNet", this, true);
          }
        };
        // Only FrameLoadEnd is detached in Disconnect; the FrameLoadStart handler stays attached
        // until the browser itself is disposed there.
        webBrowser.FrameLoadStart += OnLoadStarted;
        webBrowser.FrameLoadEnd += OnLoadCompleted;
      }

      private void OnLoadStarted(object sender, FrameLoadStartEventArgs e)//defining the event "OnLoadStart".
      {
        // Subframe loads are ignored, so only navigations of the whole page reach the pane.
        if (!e.Frame.IsMain)
        {
          return;
        }

        // Only explicit navigations, such as setting Address, notify the pane; reloads and
        // script-driven transitions are skipped.
        if (e.TransitionType == TransitionType.Explicit)
        {
          try
          {
            DEPaneViewModel viewModel;
            // Allow it to be garbage collected - needed for soft references to avoid memory leaks.
            if (_dgpViewModel.TryGetTarget(out viewModel) && viewModel != null)
            {
              viewModel.OnLoadStarted();
            }
          }
          catch (Exception ex)
          {
            Trace.WriteLine("JsHelper OnLoadStarted: " + ex.Message);
          }
        }
      }

      private void OnLoadCompleted(object sender, FrameLoadEndEventArgs e)//to be executed when the webBrowser loads the html file.
      {
        // As in OnLoadStarted, only the main frame counts, so the pane hears about the page once
        // per full load.
        if (!e.Frame.IsMain)
        {
          return;
        }

        try
        {
          DEPaneViewModel viewModel;
          // Allow it to be garbage collected - needed for soft references to avoid memory leaks.
          if (_dgpViewModel.TryGetTarget(out viewModel) && viewModel != null)
          {
            viewModel.OnLoadCompleted();
          }
        }
        catch (Exception ex)
        {
          Trace.WriteLine("JsHelper OnLoadCompleted : " + ex.Message);
        }
      }

      //invoke function which is the main backbone for the communication with the html part.
      private void InvokeScript(string script, params object[] args)
      {
        IWpfWebBrowser webBrowser;
        if (_webBrowser.TryGetTarget(out webBrowser))
        {
          // Arguments are stored as strings (null stays null) before the script runs, and the
          // script reads them back through externalDataHelper. For example, CreateChart passes
          // three strings and the page sees a three-element array; ClearChart passes none and
          // leaves an empty array.
          _jsParams._parameters = args.Select(item => item == null ? null : item.ToString()).ToArray();
          // ExecuteJavaScriptAsync queues the script and returns without waiting for it; the
          // second argument only labels the script's source in page error messages.
          webBrowser.GetMainFrame().ExecuteJavaScriptAsync(script, "about:blank");
        }
      }

      /// <summary>
      /// Unlike InvokeScript, this variant leaves _jsParams alone; callers build every argument
      /// into the script text itself.
      /// </summary>
      private void InvokeScript0(string script)
      {
        IWpfWebBrowser webBrowser;
        if (_webBrowser.TryGetTarget(out webBrowser))
        {
          webBrowser.GetMainFrame().ExecuteJavaScriptAsync(script, "about:blank");
        }
      }

      //called from JavaScript to define Chart Selection Change
      public void onChartSelectionChanged(string objID)
      {
        // Allow it to be garbage collected - needed for soft references to avoid memory leaks.
        DEPaneViewModel viewModel;
        // Called from page script through the "externalDotNet" object; it reaches the pane only
        // while the pane is still alive.
        if (_dgpViewModel.TryGetTarget(out viewModel) && viewModel != null)
        {
          viewModel.OnChartSelectionChanged(objID);
        }
      }

      public void onMiniPlotSelectionChanged(string objID)
      {
        // Allow it to be garbage collected - needed for soft references to avoid memory leaks.
        DEPaneViewModel viewModel;
        // Same pattern as onChartSelectionChanged, for selections made in the mini plot.
        if (_dgpViewModel.TryGetTarget(out viewModel) && viewModel != null)
        {
          viewModel.OnMiniPlotSelectionChanged(objID);
        }
      }

      public void onCategoryOrderCreated(string categoryValuesData)
      {
      }

      public void onChartSeriesToggled(int objID, bool visible)
      {
      }

      public void onChartAxisCalculated(string axisMetadata)
      {
      }
      /// <summary>
      /// Serializes the selection to JSON, for example a dictionary with key "a" and value 1
      /// becomes {"a":1}, stores it in _jsParams and tells the page to fetch it. Serialization
      /// errors are traced and the page is not called.
      /// </summary>
      public void OnMapSelectionChanged(Dictionary<string, object> dictSelection)
      {
        try
        {
          JavaScriptSerializer jSerializer = new JavaScriptSerializer();
          string json = jSerializer.Serialize(dictSelection);

          _jsParams._selection = jSerializer.Serialize(dictSelection);
          InvokeScript("onMapSelectionChangedAsync();");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("onMapSelectionChanged : " + ex.Message);
        }
      }

      /// <summary>
      /// Removes both bound objects, stops load-end notifications and disposes the browser, then
      /// drops both references. Because _webBrowser becomes null, this bridge cannot be used again
      /// afterwards.
      /// </summary>
      public void Disconnect()
      {
        IWpfWebBrowser webBrowser;
        if (_webBrowser.TryGetTarget(out webBrowser))
        {
          if (webBrowser.JavascriptObjectRepository != null)
          {
            webBrowser.JavascriptObjectRepository.UnRegister("externalDataHelper");
            webBrowser.JavascriptObjectRepository.UnRegister("externalDotNet");
          }
          webBrowser.FrameLoadEnd -= OnLoadCompleted;
          webBrowser.Dispose();
        }
        _webBrowser = null;
        _dgpViewModel = null;
      }

      /// <summary>
      /// Disposes the current chart first, then hands data, chart definition and series metadata to
      /// CreateChartAsync. When dictSelection is null, the selection already held in _jsParams is
      /// left as it was.
      /// </summary>
      public void CreateChart(string jsonData, string chartJSON, string seriesMetadata, Dictionary<string, object> dictSelection = null)
      {
        try
        {
          ClearChart();
          DEPaneViewModel viewModel;
          _dgpViewModel.TryGetTarget(out viewModel);

          if (dictSelection != null)
          {
            JavaScriptSerializer jSerializer = new JavaScriptSerializer();
            _jsParams._selection = jSerializer.Serialize(dictSelection);
          }
          InvokeScript("CreateChartAsync();", jsonData, chartJSON, seriesMetadata);


        }
        catch (Exception ex)
        {
          Trace.WriteLine("CreateChart : " + ex.Message);
        }
      }

      public void SetMiscColor(CIMColor miscColor, DEPaneViewModel.MiscColorType colorType)
      {
        try
        {
          // Builds a CSS rgba string: the first three values are rounded, and the fourth is
          // divided by 100 and written with a period as the decimal mark. For example, values 255,
          // 128.6, 0 and 50 give "rgba(255,129,0,0.5)".
          string strColor = "rgba(" + Math.Round(miscColor.Values[0]).ToString() + "," + Math.Round(miscColor.Values[1]).ToString() + "," + Math.Round(miscColor.Values[2]).ToString() + "," + (miscColor.Values[3] / 100).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";

          // The colour type is sent as its enum number, so the page must use the same order as
          // MiscColorType: Selection is 0 and Background is 4.
          InvokeScript0("SetMiscColor(\"" + strColor + "\"," + ((int)colorType).ToString() + ")");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("SetMiscColor : " + ex.Message);
        }
      }

      public void ClearChart()
      {
        try
        {
          // Passes through InvokeScript, so it also resets the stored parameters to an empty array
          // before DisposeChart runs.
          InvokeScript("DisposeChart();");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("ClearChart : " + ex.Message);
        }
      }

      public void UpdateChart(CIMChart chart)
      {
        try
        {
          DEPaneViewModel viewModel;
          _dgpViewModel.TryGetTarget(out viewModel);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("UpdateChart : " + ex.Message);
        }
      }

      public void SetCulture(string culture, string UICulture, CIMColor backgroundColor)
      {
        try
        {
          // Same rgba conversion as SetMiscColor. CurrentCulture formats the values and UICulture
          // picks the chart's language, and both are quoted into the call.
          string strColor = "rgba(" + Math.Round(backgroundColor.Values[0]).ToString() + "," + Math.Round(backgroundColor.Values[1]).ToString() + "," + Math.Round(backgroundColor.Values[2]).ToString() + "," + (backgroundColor.Values[3] / 100).ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";

          InvokeScript0("SetCulture(\"" + culture + "\",\"" + UICulture + "\",\"" + strColor + "\")");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("SetCulture : " + ex.Message);
        }
      }

      public void SetMouseModeType(MouseModeType mouseMode, bool mouseWheelZoomsIn = true)
      {
        try
        {
          // The mode goes as its enum number and the flag as bool.ToString() in quotes. For
          // example, Zoom with wheel-zoom on produces SetMouseModeType(1,"True").
          InvokeScript0("SetMouseModeType(" + ((int)mouseMode).ToString() + ",\"" + (mouseWheelZoomsIn).ToString() + "\")");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("SetMouseModeType : " + ex.Message);
        }
      }

      public void LoseKeyboardFocus(bool isShiftDown)
      {
        try
        {
          // The shift state is sent as the quoted text "True" or "False".
          InvokeScript0("LoseKeyboardFocus(\"" + (isShiftDown).ToString() + "\")");
        }
        catch (Exception ex)
        {
          Trace.WriteLine("LoseKeyboardFocus : " + ex.Message);
        }
      }
    }

    public Visibility DisplayGeography
    {
      get => _displayGeography;
      set => SetProperty(ref _displayGeography, value, () => DisplayGeography);
    }

    public string ChartSVG
    {
      get => _chartSVG;
      set => SetProperty(ref _chartSVG, value, () => ChartSVG);
    }

    public double ChartWidth
    {
      get => _chartWidth;
      set => SetProperty(ref _chartWidth, value, () => ChartWidth);
    }

    public double ChartHeight
    {
      get => _chartHeight;
      set => SetProperty(ref _chartHeight, value, () => ChartHeight);
    }

    public DEPanelViewModelBase CurrentPage
    {
      get
      {
        return _currentPage;
      }
      set
      {
        SetProperty(ref _currentPage, value, () => CurrentPage);
      }
    }

    public System.Collections.Generic.List<TabControl> DEMenuList => _deMenuList;


    public Visibility ViewInfoContent
    {
      get => _viewInfoContent;
      set => SetProperty(ref _viewInfoContent, value, () => ViewInfoContent);
    }

    public bool _viewQueueButton;
    public bool ViewQueueButton
    {
      get => _viewQueueButton;
      set => SetProperty(ref _viewQueueButton, value, () => ViewQueueButton);
    }

    public Visibility ViewAddData
    {
      get => _viewAddData;
      set => SetProperty(ref _viewAddData, value, () => ViewAddData);
    }

    public string DataEngineringPath
    {
      get => _dataEngineringPath;
      set => SetProperty(ref _dataEngineringPath, value, () => DataEngineringPath);
    }

    public string InputPath
    {
      get => _inputPath;
      set => SetProperty(ref _inputPath, value, () => InputPath);
    }

    public bool CanExecuteQueue
    {
      get => _canExecuteQueue;
      set => SetProperty(ref _canExecuteQueue, value, () => CanExecuteQueue);
    }

    /// <summary>
    /// Runs the page mapping on every assignment, even when the value is unchanged.
    /// </summary>
    public int SelectedPanelHeaderIndex
    {
      get
      {
        return _selectedPanelHeaderIndex;
      }
      set
      {
        SetProperty(ref _selectedPanelHeaderIndex, value, () => SelectedPanelHeaderIndex);
        // Indices 0 to 3 follow the DEMenuList order. Any other value leaves CurrentPage unchanged
        // but still goes through the ViewQueueButton test below.
        if (_selectedPanelHeaderIndex == 0)
        {
          CurrentPage = _paneGeneralSourceVM;
        }
        if (_selectedPanelHeaderIndex == 1)
        {
          CurrentPage = _paneQueueVM;
        }
        if (_selectedPanelHeaderIndex == 2)
        {
          CurrentPage = _paneCodeVM;
        }
        if (_selectedPanelHeaderIndex == 3)
        {
          CurrentPage = _paneReportVM;
        }

        // The queue button shows on every tab except General; for example, index 2 (Code) turns it
        // on and index 0 turns it off.
        if (_selectedPanelHeaderIndex > 0)
        {
          ViewQueueButton = true;
        }
        else
        {
          ViewQueueButton = false;
        }
      }
    }

    public MapControlContent ViewContent
    {
      get => _viewContent;
      set => SetProperty(ref _viewContent, value, () => ViewContent);
    }

    /// <summary>
    /// Writes both backing fields before raising either notification, so bindings never see both
    /// panels visible or both hidden. Passing true shows the info panel and hides the add-data
    /// panel.
    /// </summary>
    public void ViewContentFlag(bool viewInfo)
    {
      _viewInfoContent = viewInfo ? Visibility.Visible : Visibility.Hidden;
      _viewAddData = viewInfo ? Visibility.Hidden : Visibility.Visible;
      NotifyPropertyChanged(() => ViewInfoContent);
      NotifyPropertyChanged(() => ViewAddData);
    }


    /// <summary>
    /// Rewrites ViewXML from the current Caption and path each time the view state is read, so a
    /// saved project restores the latest caption and file that InitializeAsync reads back.
    /// </summary>
    public override ArcGIS.Core.CIM.CIMView ViewState
    {
      get
      {
        _cimView.InstanceID = (int)InstanceID;
        _cimView.ViewXML = GetViewXML(Caption, DataEngineringPath);
        return _cimView;
      }
    }

    /// <summary>
    /// Writes the caption as the only line of a .de file; CreatePane later reads that first line
    /// back as the pane caption.
    /// </summary>
    public void Save()
    {
      // configure save file dialog box
      Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
      dlg.DefaultExt = ".de";
      dlg.Filter = "Data Engineering (.de)|*.de";

      bool? result = dlg.ShowDialog();
      if (result == true)
      {
        // Save document
        string[] lines = { Caption };
        System.IO.File.WriteAllLines(dlg.FileName, lines);
      }
    }

    /// <summary>
    /// Returns the open pane for this path when there is one; otherwise it creates a pane, with the
    /// caption taken from the file's first line when the file exists.
    /// </summary>
    internal static DEPaneViewModel CreatePane(string path)
    {
      uint instanceId;
      // A recorded id whose pane is no longer found falls through to creating a new pane, leaving
      // the old dictionary entry in place.
      if (DEPanes.TryGetValue(path, out instanceId))
      {
        var deVm = FrameworkApplication.Panes.FindPane((int)instanceId) as DEPaneViewModel;
        if (deVm != null)
        {
          return deVm;
        }
      }

      string mapURI = GeoprocessingModule.MappingInternal.ActiveMapView?.MapURI;

      //generate Caption
      string caption = System.IO.Path.GetFileNameWithoutExtension(path);
      // The file's first line, as written by Save, overrides the file name when the two differ.
      // For example, a file named "a.de" whose first line is "Roads" gets the caption "Roads".
      if (System.IO.File.Exists(path))
      {
        string[] dataEngineeringContent = System.IO.File.ReadAllLines(path);
        if (dataEngineeringContent.Length > 0 && dataEngineeringContent[0] != caption)
        {
          caption = dataEngineeringContent[0];
        }
      }

      // Used when the path has no file name, such as an empty path, and also as the caption
      // written into the initial ViewXML.
      string origindataCaption = "Data Engineering";
      if (caption == string.Empty)
      {
        caption = origindataCaption;
      }

      //generate CIMView
      var cimView = new CIMGenericView()
      {
        ViewType = _paneTypeId,
        ViewableObjectPath = path,
        ViewXML = GetViewXML(origindataCaption, path)
      };

      //create the pane and SetValues
      DEPaneViewModel pane = FrameworkApplication.Panes.Create(_paneTypeId, new[] { cimView }) as DEPaneViewModel;
      // The chart page is loaded from the Resources\Charts folder under the install path. The
      // Caption assigned below replaces the placeholder caption written into ViewXML.
      pane.Address = System.IO.Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts\esri-chart-src-cef.html");
      pane.DataEngineringPath = path;
      pane.Caption = caption;
      // Points the General page at the active map view's map, if there is one.
      pane.SetMapLocalForSource();

      return pane;
    }

    private bool _subscribed = false;
    private bool _unsubscribed = false;

    public bool Subscribed
    {
      get => _subscribed;
      set => SetProperty(ref _subscribed, value, () => Subscribed);
    }

    public bool Unsubscribed
    {
      get => _unsubscribed;
      set => SetProperty(ref _unsubscribed, value, () => Unsubscribed);
    }

    /// <summary>
    /// The paired flags make repeated calls harmless; a second call does nothing until
    /// UnsubscribeEvents has run. Passing false means the event subscriptions do not keep this pane
    /// alive.
    /// </summary>
    public void SubscribeEvents()
    {
      if (_subscribed)
        return;
      _subscribed = true;
      _unsubscribed = false;
      LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
      LayersAddedEvent.Subscribe(OnLayersAdded, false);
      MapMemberPropertiesChangedEvent.Subscribe(onMapMemberChange, false);
    }
    /// <summary>
    /// Mirrors SubscribeEvents, so SubscribeEvents and UnsubscribeEvents must alternate for either
    /// of them to take effect.
    /// </summary>
    public void UnsubscribeEvents()
    {
      if (_unsubscribed)
        return;
      _subscribed = false;
      _unsubscribed = true;
      LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      LayersAddedEvent.Unsubscribe(OnLayersAdded);
      MapMemberPropertiesChangedEvent.Unsubscribe(onMapMemberChange);
    }

    /// <summary>
    /// Only the first changed member is checked, and it is matched to the selected member by name,
    /// not by reference.
    /// </summary>
    private void onMapMemberChange(MapMemberPropertiesChangedEventArgs args)
    {
      var datatMapMember = args.MapMembers.First();
      if ((_selectedMapMember != null) && (datatMapMember.Name == _selectedMapMember.Name))
      {
        MessageBox.Show("Detected a Change on the map :) ");
      }
    }

    /// <summary>
    /// When the event's first layer belongs to a map with the same name as the General page's map,
    /// that page is rebound to the event's map instance. Later layers in the event are not looked
    /// at.
    /// </summary>
    private void OnLayersRemoved(LayerEventsArgs e)
    {
      if (e == null)
      {
        return;
      }

      if ((e.Layers.Count() > 0) && (_paneGeneralSourceVM.LocalMap.Name == e.Layers.First().Map.Name))
      {
        _paneGeneralSourceVM.LocalMap = e.Layers.First().Map;
      }

    }


    /// <summary>
    /// Same rebinding rule as OnLayersRemoved, applied when layers are added.
    /// </summary>
    private void OnLayersAdded(LayerEventsArgs e)
    {
      if (e == null)
      {
        return;
      }

      if ((e.Layers.Count() > 0) && (_paneGeneralSourceVM.LocalMap.Name == e.Layers.First().Map.Name))
      {
        _paneGeneralSourceVM.LocalMap = e.Layers.First().Map;
      }

    }
    /// <summary>
    /// With no active map view, the General page keeps whatever map it already had.
    /// </summary>
    public void SetMapLocalForSource()
    {
      if (MapView.Active != null)
      {
        var vmap = MapView.Active.Map;
        _paneGeneralSourceVM.LocalMap = vmap;
      }
    }

    /// <summary>
    /// Set by CreatePane2 and by AddDataMapControl; this class stores it but does not read it.
    /// </summary>
    private Map _currentMap;
    /// <summary>
    /// Creates an unsaved pane with an empty path, so its caption falls back to "Data Engineering".
    /// </summary>
    internal static DEPaneViewModel CreatePane2(Map map = null)
    {
      return CreatePane2("", map);
    }
    /// <summary>
    /// Unlike CreatePane, this skips the DEPanes lookup and does not read the file, so each call
    /// opens a new pane. It also stores the given map instead of reading the active map.
    /// </summary>
    internal static DEPaneViewModel CreatePane2(string path, Map map = null)
    {
      string mapURI = GeoprocessingModule.MappingInternal.ActiveMapView?.MapURI;

      //generate Caption
      string caption = System.IO.Path.GetFileNameWithoutExtension(path);

      string origindataCaption = "Data Engineering";
      if (caption == string.Empty)
      {
        caption = origindataCaption;
      }

      //generate CIMView
      var cimView = new CIMGenericView()
      {
        ViewType = _paneTypeId,
        ViewableObjectPath = path,
        ViewXML = GetViewXML(origindataCaption, path)
      };

      //create the pane and SetValues
      DEPaneViewModel pane = FrameworkApplication.Panes.Create(_paneTypeId, new[] { cimView }) as DEPaneViewModel;
      pane.Address = System.IO.Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts\esri-chart-src-cef.html");
      pane.DataEngineringPath = path;
      pane.Caption = caption;
      pane._currentMap = map;

      return pane;
    }

    /// <summary>
    /// Produces compact XML that GetAttributeCIM parses element by element. For example, caption
    /// "Roads" with a null path gives
    /// &lt;Root&gt;&lt;Caption&gt;Roads&lt;/Caption&gt;&lt;DEPath&gt;&lt;/DEPath&gt;&lt;/Root&gt;.
    /// </summary>
    internal static string GetViewXML(string caption, string depath)
    {
      var xml = new System.Xml.Linq.XDocument(
        new System.Xml.Linq.XElement("Root",
          new System.Xml.Linq.XElement("Caption", caption),
          new System.Xml.Linq.XElement("DEPath", depath ?? "")
          ));
      return xml.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
    }

    #endregion local
    public DEPaneViewModel(ArcGIS.Core.CIM.CIMView cimView)
      : base(cimView)
    {
      // Lets the bound collections be changed from QueuedTask threads, as UpdateDataContents and
      // GetSymbology do, without WPF cross-thread errors.
      BindingOperations.EnableCollectionSynchronization(_fields, _lock);
      BindingOperations.EnableCollectionSynchronization(_legendItems, _lock);


      // The order of these four headers is the contract with SelectedPanelHeaderIndex: General 0,
      // Queue 1, Code 2, Report 3.
      DEMenuList.Add(new TabControl() { Text = "General", Tooltip = "Configure Data Source" });
      DEMenuList.Add(new TabControl() { Text = "Queue", Tooltip = "Queue" });
      DEMenuList.Add(new TabControl() { Text = "Code", Tooltip = "Code" });
      DEMenuList.Add(new TabControl() { Text = "Report", Tooltip = "Report" });

      _paneGeneralSourceVM = new DEGeneralSourceViewModel();
      _paneQueueVM = new DEQueueViewModel();
      _paneCodeVM = new DECodeViewModel();
      _paneReportVM = new DEReportViewModel();

      // Assigns the field directly instead of the property, so no change is raised;
      // ViewQueueButton keeps its default of false, which matches the General tab.
      _selectedPanelHeaderIndex = 0;
      CurrentPage = _paneGeneralSourceVM;


      Address = System.IO.Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts\esri-chart-src-cef.html");
      if (_deWebBrowser == null)
      {
        System.Console.WriteLine("WebBroser is null");
      }

      // Touching Contents builds the contents view now, so contentView is ready before any data is
      // loaded.
      var contentsTmp = this.Contents;

      // The check runs after the setup above, so a wrong view type still throws, but only once the
      // pane has been partly built.
      var pmv = cimView as CIMGenericView;
      if (pmv == null)
        throw new ArgumentException("Only CIMGenericView is supported by the NotebookPaneViewModel");

      // The handler returns a completed task, so closing a project never waits on this pane.
      ProjectClosingEvent.Subscribe(OnProjectClosing);

      SetMapLocalForSource();
    }
    /// <summary>
    /// Replaces the field list with the table's current fields and pushes it to the contents view.
    /// This method is async void, so callers cannot await it and its exceptions are not returned to
    /// them.
    /// </summary>
    public async void UpdateDataContents(string name, IDisplayTable info)
    {
      if (info != null)
      {
        // GetFieldDescriptions must run on the framework's worker thread, hence QueuedTask.Run;
        // the loop below resumes after the fields are read.
        var attrInfo = await QueuedTask.Run<List<FieldDescription>>(
             () =>
             {
               // The GetFieldDescriptions() will create a new collection of
               // field description objects describing all the fields in the
               // editable layer definition, *not* just the display part.

               return info.GetFieldDescriptions().ToList();

             });//QueuedTask

        // Drops only the fields flagged IsPersistent, keeps the others and appends the table's
        // fields after them. For example, two kept fields plus a five-field table give seven
        // entries.
        _fields.RemoveAll(x => x.IsPersistent);

        foreach (var field in attrInfo)
        {
          _fields.Add(new DEField(field));
        }

        if (contentView != null)
        {
          contentView.SetDataInfo(name, _fields.ToList());
        }
      }
    }

    /// <summary>
    /// Sends the current field list to the contents view under the selected member's name. It does
    /// nothing when no source has been added yet.
    /// </summary>
    public void UpdateDataContentsAfterAddTool()
    {
      if (_selectedMapMember != null)
      {
        if (contentView != null)
        {
          contentView.SetDataInfo(_selectedMapMember.Name, _fields.ToList());
        }
      }
    }

    /// <summary>
    /// Add Data From MapControl
    /// </summary>
    public async void AddDataMapControl(DESelectorSource inputPath, string outputPath)
    {
      // Loads a source: it picks or creates a map, wraps the source in DEHandleSource, builds the
      // map control, then fills the fields, legend and queue state. It is async void, so callers
      // cannot wait for it to finish.
      bool createdMap = false;
      var inputMap = inputPath.Map;
      // A source without a map gets a new empty map named "DEMap". The map pane for it is only
      // opened at the end, after the map control has been built.
      if (inputMap == null)
      {
        string mapName = "DEMap";
        Map map = await QueuedTask.Run(() =>
        {
          return MapFactory.Instance.CreateMap(mapName, ArcGIS.Core.CIM.MapType.Map, MapViewingMode.Map, Basemap.None);
        });
        createdMap = true;
        inputMap = map;
      }

      _localMap = inputMap;
      _currentMap = inputMap;
      // Dataset sources are bound to the chosen map before DEHandleSource is created, so the
      // helper sees the map the pane uses.
      if (inputPath.IsDataset)
      {
        inputPath.Map = _localMap;
      }
      // UpdateOutput has to finish before MapMember is read, because the selected member comes
      // from the helper.
      _helperDataset = new DEHandleSource(inputPath, outputPath);
      await _helperDataset.UpdateOutput();
      _selectedMapMember = _helperDataset.MapMember;

      await QueuedTask.Run(() =>
      {
        // Fallback extent in WGS84 (4326): longitude -126 to -69 and latitude 22 to 51. A
        // FeatureLayer source replaces it with its own queried extent, while tables keep the
        // fallback.
        SpatialReference spatialRef = SpatialReferenceBuilder.CreateSpatialReference(4326);
        Envelope env = EnvelopeBuilder.CreateEnvelope(-126, 22, -69, 51, spatialRef);

        FeatureLayer featureLayer = _selectedMapMember as FeatureLayer;
        if (featureLayer != null)
        {
          _localEnv = featureLayer.QueryExtent();
          env = _localEnv;
        }

        // Set on the worker thread and announced right away, so the view binds the new map control
        // content.
        _viewContent = MapControlContentFactory.Create(_localMap, env, MapViewingMode.Map);
        NotifyPropertyChanged(() => ViewContent);
      });

      if (_selectedMapMember != null)
      {
        var infoTable = _selectedMapMember as IDisplayTable;
        UpdateDataContents(_selectedMapMember.Name, infoTable);
      }

      if (_selectedMapMember != null)
      {
        // Only fields of type OID are passed to CreateDummyDatasetAsync.
        List<DEField> Dates = _fields.Where(x => x.FieldType == FieldType.OID).ToList();
        await _helperDataset.CreateDummyDatasetAsync(Dates);
        ViewContentFlag(true);
        // Once the dummy dataset exists, the info panel is shown and the queue page is marked as
        // having data.
        _paneQueueVM.InformationAdded = true;

        if (_selectedMapMember != null)
        {
          _inputPath = inputPath.URI;

          // Tells the tool dock pane which pane to add tools to; OnActivate does the same when
          // this pane becomes active again.
          DEDockPaneFunctionViewModel dockpaneFunction = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_dataEngineeringDockPaneFunction") as DEDockPaneFunctionViewModel;
          if (dockpaneFunction != null)
          {
            dockpaneFunction.DePaneID = (uint)this.InstanceID;
          }
        }
      }

      // Opens a map pane only for a map created above, not for one the source already had.
      if (createdMap)
      {
        var result = await MapFrameworkExtender.CreateMapPaneAsync(FrameworkApplication.Panes, inputMap);
      }
      // The legend is rebuilt from the selected member as the last step, after the map and fields
      // are set.
      await GetSymbology();
    }

    /// <summary>
    /// Looks up the colour service once and caches it in a static field shared by all panes.
    /// </summary>
    public static ArcGIS.Desktop.Internal.Mapping.IColorService ColorService()
    {
      if (_colorService == null)
        _colorService = ServiceManager.Find<IColorService>();

      return _colorService;
    }

    private static IColorService _colorService;

    /// <summary>
    /// The parameter must unbox to MouseModeType. A wrong type, or a bridge that has not been
    /// created yet, throws, and the exception is swallowed so the mode stays unchanged in the page.
    /// </summary>
    internal void OnMouseModeChanged(object param)
    {
      try
      {
        MouseMode = (MouseModeType)param;
        _jsHelper.SetMouseModeType(MouseMode, DisplaySettingsInternal.MouseWheelZoomsIn);
      }
      catch (Exception except)
      {
        return;
      }
    }

    public ObservableCollection<LegendItemDE> LegendItems
    {
      get
      {
        return this._legendItems;
      }
      set
      {
        SetProperty(ref _legendItems, value, () => LegendItems);
      }
    }


    /// <summary>
    /// Rebuilds LegendItems from the selected feature layer, loading its legend first on the worker
    /// thread if it is not loaded. Tables and an empty selection leave the list empty.
    /// </summary>
    public async Task GetSymbology()
    {
      var featLayer = _selectedMapMember as FeatureLayer;
      _legendItems.Clear();
      int cnt = 0;
      if (featLayer != null)
      {
        if (featLayer.LegendStatus == LegendStatus.NotLoaded)
        {
          await QueuedTask.Run(() =>
          {
            featLayer.LoadLegend();
          });
        }

        // Only the first legend group is read, because of the break after the inner loop. Once a
        // class pushes the count past 10, a ".." item is added and the loop stops, so at most 12
        // items appear: 11 classes plus "..".
        foreach (var lg in featLayer.LegendGroups)
        {
          foreach (var ls in lg.LegendClasses)
          {
            String layerHeading = string.Format("{0} [{1}]", featLayer.Name, lg.Heading);
            // Every item uses the fixed heading "Legend", replacing the layer-and-group text
            // formatted just above.
            layerHeading = "Legend";
            _legendItems.Add(new LegendItemDE(layerHeading, ls.Label, ls.Patch));
            cnt++;
            if (_legendItems.Count > 10)
            {
              _legendItems.Add(new LegendItemDE(layerHeading, "..", ls.Patch));
              break;
            }
          }
          break;
        }
      }
    }

    /// <summary>
    /// For the chosen field, this sets a renderer on the layer, builds a chart through the
    /// disconnected chart service, sends it to the page and refreshes the statistics table.
    /// fieldType must be "Numeric", "Categoric" or "Date"; any other value draws no chart but still
    /// rebuilds the legend.
    /// </summary>
    public async void UpdateThematicMap(DEField field, string fieldType)
    {
      var fieldName = field.Name;
      var fieldAlias = field.AliasName;
      var featLayer = _selectedMapMember as FeatureLayer;


      // The whole body runs on the worker thread, because renderer, chart service and layer calls
      // must not run on the UI thread.
      await QueuedTask.Run(async () =>
      {

        GeoprocessingModule.getChartService();
        GeoprocessingModule.getDisconnectChartService();

        IChartsModuleService moduleSvc = GeoprocessingModule.getChartModuleService();

        if (moduleSvc != null)
        {
          string layerURI = "";
          // The chart service needs a URI: a FeatureLayer's, or a StandaloneTable's when the
          // source is a table. Any other member ends the method with no chart.
          if (featLayer == null)
          {
            var sTable = _selectedMapMember as StandaloneTable;
            if (sTable == null)
            {
              return;
            }
            layerURI = sTable.URI;
          }
          else
          {
            layerURI = featLayer.URI;
          }

          // Chart data is queried through a service bound to the current project and this layer,
          // without adding a chart to the layer.
          var disChartSvc = moduleSvc.GetDisconnectedChartsService(Project.Current.GetID(), layerURI);

          if (fieldType == "Numeric")
          {

            if (featLayer != null)
            {
              // First throws when the project has no style with this name or the style has no ramp
              // with this name, and the exception escapes the worker task.
              var colorRamp = StyleHelper.SearchColorRamps(Project.Current.GetItems<StyleProjectItem>().First(s => s.Name == "ColorBrewer Schemes (RGB)"), "Greens (Continuous)").First();


              // Natural breaks into 4 classes on the chosen field, coloured from the ramp found
              // above.
              GraduatedColorsRendererDefinition boxRendererDef = new GraduatedColorsRendererDefinition()
              {
                ClassificationField = fieldName,
                ClassificationMethod = ClassificationMethod.NaturalBreaks,
                BreakCount = 4,
                ColorRamp = colorRamp.ColorRamp
              };

              var boxCIMRenderer = featLayer.CreateRenderer(boxRendererDef) as CIMClassBreaksRenderer;
              featLayer.SetRenderer(boxCIMRenderer);

            }

            disChartSvc.CreateChart("histogram", fieldName);

            // The service returns a default chart as XML. It is turned into a CIMChart here,
            // adjusted below, and sent back as JSON.
            var cimChart = XmlUtil.DeserializeXMLEx<CIMChart>(disChartSvc.GetChartXML());
            cimChart.GeneralProperties.Title = "Distributon of " + fieldAlias;
            cimChart.Name = "histo";

            // A histogram chart's first series is expected to be a CIMChartHistogramSeries;
            // another series type makes the cast throw.
            var histoSeries = (CIMChartHistogramSeries)cimChart.Series[0];
            histoSeries.Fields = new string[1] { fieldName };
            histoSeries.ShowStandardDeviation = true;
            histoSeries.ShowMean = true;
            histoSeries.ShowComparisonDistribution = true;
            histoSeries.ShowMedian = true;

            cimChart.GeneralProperties.GridLineSymbolProperties.Color.Values = new double[] { 225, 225, 225 };
            cimChart.Legend.Alignment = ChartLegendAlignment.Top;
            cimChart.Axes[0].LabelText.FontWeight = ChartFontWeight.Regular;
            cimChart.Axes[1].LabelText.FontWeight = ChartFontWeight.Regular;
            cimChart.Axes[1].Title = "Count";
            cimChart.Axes[0].Title = fieldAlias;
            cimChart.Axes[1].TitleText.FontWeight = ChartFontWeight.Regular;

            cimChart.MapSelectionHandling = ChartMapSelectionHandling.ZoomToSelection;
            var jsonSettings = new JsonSerializationSettings();
            jsonSettings.PrettyPrint = false;

            // This JSON is sent both to the service, which needs it to compute the data, and to
            // the page, which needs it to draw the chart.
            string strJson = cimChart.ToJson();

            disChartSvc.SetChartJSON(strJson);

            // Element 0 holds the data rows and element 1 the series metadata; both are forwarded
            // to the page unchanged.
            string[] chartValues = disChartSvc.QueryChartDataJSON();

            string chartJSONData = chartValues[0];
            string chartSeriesMetadata = chartValues[1];


            // Without a bridge the chart is still configured in the service, but the page and the
            // statistics table are not updated.
            if (_jsHelper != null)
            {
              updateChartProperties(cimChart);

              var resultsJS = JsonConvert.DeserializeObject<dynamic>(chartSeriesMetadata);
              // Numeric statistics are read from the series metadata, unlike the categorical
              // branch, which reads them from the data rows.
              _currentFieldStats = _jsonStat.Update(resultsJS, fieldType);

              _statHeaderValue = "Value";
              _statHeaderName = "Statistic";

              NotifyPropertyChanged(() => StatHeaderValue);
              NotifyPropertyChanged(() => StatHeaderName);
              NotifyPropertyChanged(() => CurrentFieldStats);
              _jsHelper.CreateChart(chartJSONData, strJson, chartSeriesMetadata);

            }

          }

          // Categorical fields get a unique value renderer and a bar chart that counts records per
          // value.
          if (fieldType == "Categoric")
          {
            if (featLayer != null)
            {
              var colorRamp = StyleHelper.SearchColorRamps(Project.Current.GetItems<StyleProjectItem>().First(s => s.Name == "ArcGIS Colors"), "Basic Random").First();

              var boxRendererDef = new UniqueValueRendererDefinition()
              {
                ValueFields = new List<string> { fieldName },
                ColorRamp = colorRamp.ColorRamp
              };

              CIMRenderer boxCIMRenderer = featLayer.CreateRenderer(boxRendererDef);
              featLayer.SetRenderer(boxCIMRenderer);

            }


            disChartSvc.CreateChart("bar", fieldName);

            var cimChart = XmlUtil.DeserializeXMLEx<CIMChart>(disChartSvc.GetChartXML());
            cimChart.GeneralProperties.Title = "Comparison of data count by " + fieldAlias;
            cimChart.GeneralProperties.TitleText.FontWeight = ChartFontWeight.Regular;
            cimChart.GeneralProperties.GridLineSymbolProperties.Color.Values = new double[] { 225, 225, 225 };

            cimChart.Name = "bar2";

            // Position 0 is the category field with no aggregation and position 1 is an empty
            // field with COUNT, so each bar is a record count grouped by fieldName.
            var barSeries = (CIMChartBarSeries)cimChart.Series[0];
            barSeries.Fields = new string[2] { fieldName, "" };
            barSeries.FieldAggregation = new string[2] { "", "COUNT" };
            barSeries.GroupFields = new string[1] { fieldName };

            string strJson = cimChart.ToJson();

            disChartSvc.SetChartJSON(strJson);

            string[] chartValues = disChartSvc.QueryChartDataJSON();

            string chartJSONData = chartValues[0];
            string chartSeriesMetadata = chartValues[1];


            if (_jsHelper != null)
            {
              updateChartProperties(cimChart);

              // For categories the statistics come from the data rows, one per category, and the
              // headers below become Category and Count.
              var resultsJS = JsonConvert.DeserializeObject<dynamic>(chartJSONData);
              _currentFieldStats = _jsonStat.Update(resultsJS, fieldType);

              _statHeaderValue = "Count";
              _statHeaderName = "Category";

              NotifyPropertyChanged(() => StatHeaderValue);
              NotifyPropertyChanged(() => StatHeaderName);
              NotifyPropertyChanged(() => CurrentFieldStats);
              _jsHelper.CreateChart(chartJSONData, strJson, chartSeriesMetadata);
            }

          }

          // Date fields get a line chart of record counts over time; the layer renderer is left as
          // it is.
          if (fieldType == "Date")
          {
            disChartSvc.CreateChart("line", fieldName);

            var cimChart = XmlUtil.DeserializeXMLEx<CIMChart>(disChartSvc.GetChartXML());
            cimChart.GeneralProperties.Title = "Change in data count over " + fieldAlias;
            cimChart.GeneralProperties.TitleText.FontWeight = ChartFontWeight.Regular;
            cimChart.GeneralProperties.GridLineSymbolProperties.Color.Values = new double[] { 225, 225, 225 };

            cimChart.Name = "line2";

            var lineSeries = (CIMChartLineSeries)cimChart.Series[0];
            // Time bins are laid out in equal intervals counted back from the last time, with the
            // interval length chosen automatically; missing bins are interpolated by the null
            // policy below.
            lineSeries.TimeAggregationType = ChartTimeAggregationType.EqualIntervalsFromEndTime;
            lineSeries.CalculateAutomaticTimeInterval = true;
            lineSeries.Fields = new string[2] { fieldName, "" };
            lineSeries.FieldAggregation = new string[2] { "", "COUNT" };
            lineSeries.NullPolicy = ChartNullPolicy.Interpolate;

            cimChart.GeneralProperties.GridLineSymbolProperties.Color.Values = new double[] { 225, 225, 225 };

            cimChart.Legend.Alignment = ChartLegendAlignment.Top;
            cimChart.Axes[0].LabelText.FontWeight = ChartFontWeight.Regular;
            cimChart.Axes[1].LabelText.FontWeight = ChartFontWeight.Regular;
            cimChart.Axes[1].Title = "Count";
            cimChart.Axes[0].Title = fieldAlias;

            string strJson = cimChart.ToJson();

            disChartSvc.SetChartJSON(strJson);
            string[] chartValues = disChartSvc.QueryChartDataJSON();

            string chartJSONData = chartValues[0];
            string chartSeriesMetadata = chartValues[1];

            if (_jsHelper != null)
            {
              updateChartProperties(cimChart);

              var resultsJS = JsonConvert.DeserializeObject<dynamic>(chartSeriesMetadata);
              _currentFieldStats = _jsonStat.Update(resultsJS, fieldType);

              _statHeaderValue = "Value";
              _statHeaderName = "Statistic";

              NotifyPropertyChanged(() => StatHeaderValue);
              NotifyPropertyChanged(() => StatHeaderName);
              NotifyPropertyChanged(() => CurrentFieldStats);

              _jsHelper.CreateChart(chartJSONData, strJson, chartSeriesMetadata);
            }

          }

          // The legend is rebuilt after the renderer change, so LegendItems shows the new classes.
          await GetSymbology();
        }

      });

      // Re-announces the browser binding so the view refreshes its hold on the chart host.
      NotifyPropertyChanged(() => DEWebBrowser);
    }

    /// <summary>
    /// Marks the named field deleted, removes it from the helper dataset, deletes every queued tool
    /// that produced it and pushes the remaining fields to the contents view. It does nothing
    /// unless the selected member is a display table.
    /// </summary>
    internal void DeleteField(DEField f, bool overDummy = true)
    {
      if (!(_selectedMapMember is IDisplayTable))
      {
        return;
      }
      HashSet<int> listOfIndices = new HashSet<int>();
      var outputFields = new List<DEField>();
      foreach (DEField ff in _fields)
      {
        // The f.IsDeleted test makes only the first matching entry count; after that, f is already
        // marked deleted, so a later entry with the same name is kept as an ordinary field.
        if ((f.Name == ff.Name) && (!f.IsDeleted))
        {
          f.IsDeleted = true;

          _helperDataset.DeleteFields(new List<DEField>() { f }, overDummy);

          // A persistent field stays in the list sent to the contents view even after it is
          // deleted.
          if (f.IsPersistent)
          {
            outputFields.Add(ff);
            
          }

          if (f.IdToolQueue != null)
          {
            foreach (var id in f.IdToolQueue)
            {
              listOfIndices.Add(id.ToolIndex);
            }
          }
        }
        else
        {
          outputFields.Add(ff);
        }
      }

      // The owning tools are deleted by index, which renumbers the rest. For example, a field
      // produced by tools 2 and 4 in a five-tool queue leaves tools 0, 1 and 3, renumbered 0, 1
      // and 2.
      List<int> l = listOfIndices.ToList();
      DeleteFunctionsByIndices(l);

      // The view gets outputFields, but _fields itself is not changed here.
      if (contentView != null)
      {
        contentView.SetDataInfo(_selectedMapMember.Name, outputFields);
      }
    }

    /// <summary>
    /// A plain RGB value. Being a struct, it compares by value in Equals and List.Contains.
    /// </summary>
    public struct ColorRand
    {
      public int R;
      public int G;
      public int B;

      /// <summary>
      /// Euclidean distance in RGB space. For example, (100,100,100) to (220,220,220) is about
      /// 207.8, and (100,100,100) to (200,200,200) is about 173.2.
      /// </summary>
      public double distance(ColorRand o)
      {
        return Math.Sqrt((Math.Pow(R - o.R, 2) + Math.Pow(G - o.G, 2) + Math.Pow(B - o.B, 2)));
      }
    }

    /// <summary>
    /// Returns up to n colours. Each candidate is drawn with channels from 60 to 239, must not
    /// already be in the list, and must lie more than 200 from the previous accepted colour.
    /// </summary>
    public List<ColorRand> ColorGenerator(int n)
    {
      var outList = new List<ColorRand>();

      ColorRand previousColor = new ColorRand { R = 0, G = 0, B = 0 };
      ColorRand firstColor = new ColorRand { R = 0, G = 0, B = 0 };
      // The fixed seed makes every call return the same sequence for the same n.
      System.Random rnd = new System.Random(300);

      int numberRan = 500;

      int minR = 60;
      int maxR = 240;


      // At channel values between 60 and 239 the largest possible distance is about 310, so 200
      // forces consecutive colours to differ strongly.
      double minDist = 200;
      while (outList.Count() < n)
      {
        int[] rangeR = new int[numberRan];
        for (int i = 0; i < numberRan; i++)
        {
          rangeR[i] = rnd.Next(minR, maxR);
        }

        List<int> RGBRange = new List<int>();
        for (int i = 0; i < numberRan; i++)
        {
          RGBRange.Add(rangeR[i]);

          //get three number to build a color;
          if (RGBRange.Count() == 3)
          {
            // Candidates are built only from the first three draws of each 500-number batch, while
            // the list holds exactly three values.
            ColorRand myColor = new ColorRand { R = RGBRange[0], G = RGBRange[1], B = RGBRange[2] };
            if (!outList.Contains(myColor))
            {
              // previousColor is still (0,0,0) only before the first colour is accepted, because
              // drawn channels never go below 60; that first colour skips the distance test.
              if (!previousColor.Equals(firstColor))
              {
                if (previousColor.distance(myColor) > minDist)
                {
                  outList.Add(myColor);
                  previousColor = myColor;
                }
              }
              else
              {
                outList.Add(myColor);
                previousColor = myColor;
              }
            }
            // Returns as soon as n colours are accepted, without finishing the current batch.
            if (outList.Count() == n)
              return outList;
          }//if
        }//for
      }//while
      return outList;
    }

    /// <summary>
    /// Sends the page its formatting and UI cultures, the chart background colour, the selection
    /// colour, the mouse mode and the tooltip theme colours. It does nothing when the bridge has
    /// not been created.
    /// </summary>
    public void updateChartProperties(CIMChart cimChart)
    {
      if (_jsHelper == null)
        return;

      //set current culture.
      string currentCulture = System.Globalization.CultureInfo.CurrentUICulture.Name;
      // Falls back when the chart resources lack a folder for the full UI culture. For example,
      // "pt-BR" with no pt-BR folder but a pt folder uses "pt", and with neither it uses "en-US".
      if (currentCulture != "en-US" && !Directory.Exists(System.IO.Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts\" + currentCulture)))
      {
        if (Directory.Exists(System.IO.Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts\" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)))
        {
          currentCulture = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
        else
        {
          currentCulture = "en-US";   //default culture=English.
        }
      }

      // get background color
      var colorSettings = ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgsFromActiveView(true);
      // The chart's background colour goes through the colour service into sRGB with the active
      // view's colour settings, so it matches what the map displays.
      CIMRGBColor backgroundColor = XmlUtil.DeserializeXMLEx<CIMRGBColor>(ColorService().ConvertToColorSpace(XmlUtil.SerializeCartoXObject(cimChart.GeneralProperties.BackgroundSymbolProperties.Color),
                                                                                                             NativeColorSpaceType.SRGB, colorSettings));

      // The first argument drives number and date formatting, and the second picks the resource
      // language chosen above.
      _jsHelper.SetCulture(System.Globalization.CultureInfo.CurrentCulture.Name, currentCulture, backgroundColor);

      _jsHelper.SetMiscColor(ArcGIS.Desktop.Mapping.SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);

      _jsHelper.SetMouseModeType(MouseMode, DisplaySettingsInternal.MouseWheelZoomsIn);

      // Tooltip colours come from theme brushes, with alpha 100, which SetMiscColor turns into an
      // opacity of 1. A brush that is not a SolidColorBrush leaves that page colour unchanged.
      System.Windows.Media.SolidColorBrush solid = System.Windows.Application.Current.FindResource("Esri_Gray100") as System.Windows.Media.SolidColorBrush;
      if (solid != null)
      {
        _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(solid.Color.R, solid.Color.G, solid.Color.B, 100.0), MiscColorType.enumMiscColorType_TooltipBG);
      }

      solid = System.Windows.Application.Current.FindResource("Esri_Gray155") as System.Windows.Media.SolidColorBrush;
      if (solid != null)
      {
        _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(solid.Color.R, solid.Color.G, solid.Color.B, 100.0), MiscColorType.enumMiscColorType_TooltipText);
      }

      solid = System.Windows.Application.Current.FindResource("Esri_Gray140") as System.Windows.Media.SolidColorBrush;
      if (solid != null)
      {
        _jsHelper.SetMiscColor(CIMColor.CreateRGBColor(solid.Color.R, solid.Color.G, solid.Color.B, 100.0), MiscColorType.enumMiscColorType_TooltipBorder);
      }
    }

    private Task OnProjectClosing(ProjectClosingEventArgs arg)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Restores the path and caption from ViewXML, resolving a relative path against the project
    /// home folder, and records the pane in DEPanes before base initialization.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      string depath = ToFullPath(GetAttributeCIM("DEPath"));

      DataEngineringPath = depath;
      Caption = GetAttributeCIM("Caption");

      // The first pane recorded for a path keeps its entry; a later pane for the same path is not
      // recorded.
      if (!DEPanes.ContainsKey(DataEngineringPath))
      {
        DEPanes.Add(DataEngineringPath, (uint)base.InstanceID);
      }

      await base.InitializeAsync();
    }

    /// <summary>
    /// Turns a path inside or near the project home folder into a relative path. For example, with
    /// home C:\Proj, C:\Proj\sub\x.de becomes .\sub\x.de and C:\Other\x.de becomes ..\Other\x.de.
    /// Any failure returns the input unchanged.
    /// </summary>
    private static string ToRelativePath(string fullPath)
    {
      try
      {
        string projfolder = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
        // The trailing separator makes the home folder the base directory; without it,
        // MakeRelativeUri would count from the parent and return paths such as Proj/sub/x.de.
        projfolder = projfolder.TrimEnd(System.IO.Path.DirectorySeparatorChar);
        projfolder = projfolder + System.IO.Path.DirectorySeparatorChar;

        Uri absoluteUri = new Uri(fullPath, UriKind.Absolute);
        if (!absoluteUri.IsFile)
          return fullPath;

        Uri baseUri = new Uri(projfolder, UriKind.Absolute);
        Uri relativeUri = baseUri.MakeRelativeUri(absoluteUri);

        // When no relative form exists, as with a path on another drive, the result is still
        // absolute and the full path is returned.
        if (new Uri(relativeUri.ToString(), UriKind.RelativeOrAbsolute).IsAbsoluteUri)
          return fullPath;

        // MakeRelativeUri escapes characters and uses forward slashes. Unescaping and replacing
        // the slashes turns my%20dir/x.de back into my dir\x.de.
        string output = Uri.UnescapeDataString(relativeUri.ToString().Replace('/', System.IO.Path.DirectorySeparatorChar));
        // Paths that stay under the home folder get a ".\" prefix, so the result always starts
        // with "." or "..".
        if (!output.StartsWith(@"..\"))
          output = System.IO.Path.Combine(".", output);

        return output;
      }
      catch { }
      return fullPath;
    }
    /// <summary>
    /// Reverses ToRelativePath. Absolute and empty inputs come back unchanged, and .\sub\x.de with
    /// home C:\Proj becomes C:\Proj\sub\x.de. Any exception, including one from reading the project
    /// folder, returns the input.
    /// </summary>
    private static string ToFullPath(string relativePath)
    {
      try
      {
        string projfolder = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
        if (string.IsNullOrEmpty(relativePath))
          return relativePath;

        Uri relativeUri = new Uri(relativePath, UriKind.RelativeOrAbsolute);
        if (relativeUri.IsAbsoluteUri)
          return relativePath;

        return System.IO.Path.GetFullPath(System.IO.Path.Combine(projfolder, relativePath));
      }
      catch { }
      return relativePath;
    }

    /// <summary>
    /// Returns the text of the named child of the ViewXML root, or "" when the XML is empty, cannot
    /// be parsed or has no such element.
    /// </summary>
    internal string GetAttributeCIM(string att)
    {
      string value = "";
      if (!String.IsNullOrEmpty(_cimView.ViewXML))
      {
        try
        {
          var xml = XDocument.Parse(_cimView.ViewXML);
          XElement xAct = xml.Root.Element(att);
          if (xAct != null)
          {
            value = xAct.Value;
          }
        }
        catch { }
      }
      return value;
    }

    /// <summary>
    /// Stores the parent folder of the current selection as the shared save or open location,
    /// depending on the dialog mode; a null path keeps the previous value.
    /// </summary>
    public static void SaveLocation(BrowseEnvironment browseEnv)
    {
      browseEnv.SaveLocation = true;

      var results = browseEnv.SelectedParent;
      if (results != null)
      {
        var newLocation = results.Path;
        if (browseEnv.IsSaveMode)
        {
          _prev_output_location = newLocation != null ? newLocation : _prev_output_location;
        }
        else
        {
          _prev_input_location = newLocation != null ? newLocation : _prev_input_location;
        }
      }
    }

    /// <summary>
    /// Prefers the location saved for this dialog's mode. When that is empty it tries the open
    /// location, then the save location, then the project home folder, and when all are empty it
    /// leaves InitialLocation unset.
    /// </summary>
    public static void RestoreLocation(BrowseEnvironment vm)
    {
      string location = vm.IsSaveMode ? _prev_output_location : _prev_input_location;

      if (location == string.Empty)
      {
        if (_prev_input_location != string.Empty)
          location = _prev_input_location;
        else if (_prev_output_location != string.Empty)
          location = _prev_output_location;
        else if (Project.Current != null)
          location = Project.Current.HomeFolderPath;

        if (location == string.Empty)
          return;
      }

      vm.InitialLocation = location;
    }
    /// <summary>
    /// Shows a single-select open dialog filtered by the given filter id. It returns "" on cancel
    /// and the first selected item's path otherwise, or null when nothing is selected.
    /// </summary>
    public string AddData(string filter)
    {
      BrowseProjectFilter browseFilter = BrowseProjectFilter.GetFilter(filter);
      var filters = new List<BrowseProjectFilter>() { browseFilter };
      var filterAll = true;
      var browserEnv = FiltersUtil.createBrowserDialog(filters, filterAll);

      browserEnv.Title = "Add dataset in data engineering";
      browserEnv.SaveLocation = true;
      browserEnv.IsMultipleSelect = false;
      browserEnv.IsSaveMode = false;

      RestoreLocation(browserEnv);
      if (BrowseDialog.ShowDialog(browserEnv) != true)
        return "";

      SaveLocation(browserEnv);
      return browserEnv.SelectedItems.FirstOrDefault()?.Path;
    }
    /// <summary>
    /// Save-mode counterpart of AddData. It returns the typed name from SelectedText rather than a
    /// selected item's path, and "" on cancel.
    /// </summary>
    public string SaveData(string filter)
    {
      BrowseProjectFilter browseFilter = BrowseProjectFilter.GetFilter(filter);
      var filters = new List<BrowseProjectFilter>() { browseFilter };
      var filterAll = true;
      var browserEnv = FiltersUtil.createBrowserDialog(filters, filterAll);

      browserEnv.Title = "Save dataset";
      browserEnv.SaveLocation = true;
      browserEnv.IsMultipleSelect = false;
      browserEnv.IsSaveMode = true;

      RestoreLocation(browserEnv);
      if (BrowseDialog.ShowDialog(browserEnv) != true)
        return "";

      SaveLocation(browserEnv);
      return browserEnv.SelectedText;
    }
    /// <summary>
    /// Always returns true, so the gate in ExecuteQueue depends only on the busy checks.
    /// </summary>
    private bool EvaluateToolsInfomation()
    {
      return true;
    }

    //////////////////////////// JAVASCRIPT HELPER ////////////////////////////

    private JSHelperCef _jsHelper;

    internal void OnLoadStarted()
    {
    }

    #region IDisposable Support

    private bool _disposed = false;

    /// <summary>
    /// _disposed is set before disconnecting, so a second call, including the finalizer's, does
    /// nothing and OnLoadCompleted stops reacting.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        _disposed = true;

        if (_jsHelper != null)
        {
          _jsHelper.Disconnect();
        }
        _jsHelper = null;
      }
    }

    /// <summary>
    /// The finalizer runs the same cleanup as an explicit call, disconnecting the browser bridge if
    /// it is still attached.
    /// </summary>
    ~DEPaneViewModel()
    {
      Dispose(false);
    }

    #endregion IDisposable Support

    internal void OnLoadCompleted()
    {
      // Load events that arrive after disposal are ignored.
      if (_disposed)
        return;

      if (_deWebBrowser == null)
      {
        System.Diagnostics.Trace.WriteLine("Empty DEWeb");
      }
    }

    public void Dispose()
    {
      System.Diagnostics.Trace.WriteLine("Dispose  DEPaneViewModel");
    }
    private void OnMiniPlotSelectionChanged(string objID)
    {
      System.Diagnostics.Trace.WriteLine(string.Format("MiniPlot Selected objID {0}", objID));
    }

    private void OnChartSelectionChanged(string objID)
    {
      System.Diagnostics.Trace.WriteLine(string.Format("OnChartSelectionChanged Selected objID {0}", objID));
    }

    /// <summary>
    /// Adds a tool to the queue, or replaces the one at indexQueueTool when it is not -1, after
    /// working out which output fields the tool produces and updating _fields and the helper
    /// dataset. It is async void, so callers cannot await it.
    /// </summary>
    public async void AddFunction(DEInfoTool deFunction, int indexQueueTool = -1)
    {
      // The tool name must be a key in InformationDeTools, or the dictionary throws before
      // anything changes.
      var tDE = GeoprocessingModule.DEToolGroupInformation.InformationDeTools[deFunction.Tool.toolName];
      List<DEField> outputField = null;

      //There is a Case Join tool
      if (tDE.InformationToolOutputDE.ExtraSourceDataset != -1)
      {
        // A tool with an extra source dataset, such as a join, has that dataset's fields read on
        // the worker thread. The parameter at ExtraSourceDataset names the dataset.
        outputField = await QueuedTask.Run(() =>
        {
          DEREadFields readField = new DEREadFields(deFunction.parameters[tDE.InformationToolOutputDE.ExtraSourceDataset]);
          readField.GetFields();
          return readField.FieldsInput;
        });
      }
      // The current fields, plus any fields from the extra dataset, are serialized for
      // GetInformation, which reports whether it can describe the tool's output.
      var serilFields = SerialDEFields.GetElement(_fields.ToList(), outputField);
      bool supportInformation = tDE.InformationToolOutputDE.GetInformation(serilFields, deFunction.parameters, tDE.ToolName);

      // -1 means a new tool, which takes the next free index. For example, with three tools queued
      // the new tool gets ToolIndex 3.
      int indexTool = indexQueueTool;
      if (indexQueueTool == -1)
      { //New Tool
        indexTool = _paneQueueVM.ToolsInQueue.Count();
      }

      deFunction.ToolIndex = indexTool;

      List<DEField> outputFieldsDE = null;

      if (supportInformation)
      {
        var definedOutputDE = tDE.InformationToolOutputDE as PredefinedOutputParameterDE;
        // With no dependent parameter, every field the tool describes is an output.
        if ((definedOutputDE == null) || (definedOutputDE._dependParameterSelectionIndex == -1))
        {//Add all the fields

          outputFieldsDE = tDE.InformationToolOutputDE.InfoFieldOutput;
        }
        else // indicates that the output fields change when input field changes, include geometry type changes. 
        {
          // The chosen parameter value picks which outputs appear; only described fields whose
          // name equals that value are kept, each cloned without its link to any queued tool.
          var s = deFunction.parameters[definedOutputDE._dependParameterSelectionIndex];
          var representMultiple = definedOutputDE.RepresentMultiple[s];

          outputFieldsDE = new List<DEField>();
          //Create the dependency that Data Engineering uses to determine which fields are generated with the selection of union, intersection, etc.

          foreach (var outField in tDE.InformationToolOutputDE.InfoFieldOutput)
          {
            if (outField.Name == s)
            {
              var field = outField.cloneUnlinkToolQueue();

              outputFieldsDE.Add(field);
            }
          }
        }

      }

      // When GetInformation reports false, no fields change and the tool is still queued.
      if (outputFieldsDE != null)
      {
        if (indexQueueTool == -1)
        {//New Tool
          AddNewFields(outputFieldsDE, deFunction);
        }
        else
        { // Update the tool;
          // An update that fails updateFields's shared-field check stops here, so the queue keeps
          // the old tool.
          if (!updateFields(outputFieldsDE, deFunction))
          {
            MessageBox.Show("The tool cannot be updated, it could break dependencies. (TODO)");
            return;
          }
        }
      }

      // The queue page gets the original index, so it can tell an insert from a replacement, and
      // the Execute command is enabled.
      _paneQueueVM.AddFunction(deFunction, indexQueueTool);
      _canExecuteQueue = true;

      UpdateDataContentsAfterAddTool();
      NotifyPropertyChanged(() => CanExecuteQueue);
    }

    /// <summary>
    /// Before a tool is replaced, this drops the fields only that tool produced and no longer
    /// produces, then re-adds all its outputs linked to it. It returns false, with nothing changed,
    /// if any field produced by the tool is also produced by another tool.
    /// </summary>
    private bool updateFields(List<DEField> outputFields, DEInfoTool deFuntion)
    {
      List<DEField> outputFieldsDelete = new List<DEField>();

      for (int i = 0; i < _fields.Count; i++)
      {
        if (_fields[i].IdToolQueue != null)
        {
          if (_fields[i].IdToolQueue.Any(si => si.ToolIndex == deFuntion.ToolIndex))
          {
            // Fields with more than one producing tool stop the update at the first one found.
            if (_fields[i].IdToolQueue.Count == 1)
            {
              if (!outputFields.Any(fld => fld.Name == _fields[i].Name))
              {
                outputFieldsDelete.Add(_fields[i]);
              }
            }
            else
            {
              return false;
            }
          }
        }
      }

      // When nothing needs deleting, the new outputs are not added and true is still returned.
      if (outputFieldsDelete.Count > 0)
      {
        foreach (var field in outputFieldsDelete)
        {
          _fields.Remove(field);
        }
        _helperDataset.DeleteFields(outputFieldsDelete);

        for (int i = 0; i < outputFields.Count; ++i)
        {
          // Each re-added field is linked only to the replacing tool, dropping any earlier links.
          outputFields[i].IdToolQueue = new List<IIdToolQueue>() { deFuntion };
          _fields.Add(outputFields[i]);
        }
        _helperDataset.AddFields(outputFields);
      }
      return true;
    }

    /// <summary>
    /// Starts a new group only when the queue already holds tools.
    /// </summary>
    public void NewGroup()
    {
      if ((_paneQueueVM != null) && _paneQueueVM.HasFunctions)
      {
        _paneQueueVM.NewGroup();
      }
    }

    public ObservableCollection<DEInfoTool> GetCurrentTools()
    {
      return _paneQueueVM.ToolsInQueue;
    }

    public void UpdateTools()
    {
      _paneQueueVM.Refresh();
    }

    /// <summary>
    /// Returns the distinct group names in queue order, leaving out "undefined" unless it is the
    /// only one. For example, {undefined} gives an empty list, {undefined, A} gives {A} and {A}
    /// gives {A}.
    /// </summary>
    public List<string> GetCurrentGroups()
    {
      List<string> groupsNames = new List<string>();

      if (_paneQueueVM.HasFunctions)
      {
        foreach (var si in _paneQueueVM.ToolsInQueue)
        {
          if (!groupsNames.Contains(si.Group))
          {
            groupsNames.Add(si.Group);
          }
        }
      }

      if (groupsNames.Count == 1)
      {
        if (groupsNames.Contains("undefined"))
        {
          return new List<string>();
        }
        else
        {
          return groupsNames;
        }
      }
      else
      {
        if (groupsNames.Contains("undefined"))
        {
          groupsNames.Remove("undefined");
        }
      }
      return groupsNames;
    }

    /// <summary>
    /// Renumbers the queue after removing the listed indices and returns the old-to-new map. For
    /// example, with five tools and [1,3] the map is 0→0, 1→-1, 2→1, 3→-1, 4→2.
    /// </summary>
    public Dictionary<int, int> DeleteFunctionsByIndices(List<int> listIndicesFunctionsToDelete)
    {
      // An empty list returns an empty map at once, and an empty queue also yields an empty map.
      if (listIndicesFunctionsToDelete.Count == 0)
      {
        return new Dictionary<int, int>();
      }

      Dictionary<int, int> dictionaryOldindexToNewIndex = new Dictionary<int, int>();
      if ((_paneQueueVM != null) && _paneQueueVM.HasFunctions)
      {
        var totalSize = _paneQueueVM.ToolsInQueue.Count();

        for (int i = 0; i < totalSize; i++)
        {
          dictionaryOldindexToNewIndex[i] = -1;
        }

        int ind = 0;
        for (int i = 0; i < totalSize; i++)
        {
          if (!listIndicesFunctionsToDelete.Contains(i))
          {
            dictionaryOldindexToNewIndex[i] = ind;
            ind++;
          }
        }

        // Every queued ToolIndex must be below the original count, or the dictionary lookup
        // throws. Deleted tools get -1 before DeleteFunctionsWithNullIndex runs.
        for (int i = 0; i < _paneQueueVM.ToolsInQueue.Count; ++i)
        {
          var oldIndex = _paneQueueVM.ToolsInQueue[i].ToolIndex;
          _paneQueueVM.ToolsInQueue[i].ToolIndex = dictionaryOldindexToNewIndex[oldIndex];
        }

        _paneQueueVM.DeleteFunctionsWithNullIndex();
        _paneQueueVM.Refresh();
      }
      return dictionaryOldindexToNewIndex;
    }

    /// <summary>
    /// Removes the tools the queue page marks for deletion, then removes the fields they produced,
    /// unlinks shared fields and renumbers the remaining tools.
    /// </summary>
    public void DeleteFunction()
    {
      Dictionary<int, int> dictionaryOldindexToNewIndex = new Dictionary<int, int>();
      if ((_paneQueueVM != null) && _paneQueueVM.HasFunctions)
      {
        var deletedIndices = _paneQueueVM.DeleteFunctions();
        // The remaining count plus the deleted count gives the original queue size needed to build
        // the old-to-new index map.
        var totalSize = _paneQueueVM.ToolsInQueue.Count() + deletedIndices.Count();

        if (deletedIndices.Count < 1)
        {
          return;
        }

        for (int i = 0; i < totalSize; i++)
        {
          dictionaryOldindexToNewIndex[i] = -1;
        }

        int ind = 0;
        for (int i = 0; i < totalSize; i++)
        {
          if (!deletedIndices.Contains(i))
          {
            dictionaryOldindexToNewIndex[i] = ind;
            ind++;
          }
        }

        // Collects every field linked to any deleted index; a field linked several times may
        // appear several times.
        List<DEField> deField = new List<DEField>();
        for (int i = 0; i < deletedIndices.Count; i++)
        {
          foreach (var f in Fields)
          {
            if (f.IdToolQueue != null)
            {
              foreach (var id in f.IdToolQueue)
              {
                if (id.ToolIndex == deletedIndices[i])
                {
                  deField.Add(f);
                }
              }
            }
          }
        }

        foreach (var f in deField)
        {
          if (f != null)
          {
            // A field with a single producing tool is removed outright. A field shared with other
            // tools only loses its first link that points at a deleted index.
            if (f.IdToolQueue.Count == 1)
            {
              _fields.Remove(f);
            }
            else
            {
              IIdToolQueue toRemove = null;

              foreach (var id in f.IdToolQueue)
              {
                if (deletedIndices.Contains(id.ToolIndex))
                {
                  toRemove = id;
                  break;
                }
              }
              if (toRemove != null)
              {
                f.IdToolQueue.Remove(toRemove);
              }
            }
          }
        }

        // The remaining tools get their new contiguous indices, so field links that store
        // ToolIndex follow them.
        for (int i = 0; i < _paneQueueVM.ToolsInQueue.Count; ++i)
        {
          var oldIndex = _paneQueueVM.ToolsInQueue[i].ToolIndex;
          _paneQueueVM.ToolsInQueue[i].ToolIndex = dictionaryOldindexToNewIndex[oldIndex];
        }

        _paneQueueVM.Refresh();

        UpdateDataContentsAfterAddTool();
        NotifyPropertyChanged(() => Fields);
      }
    }


    /// <summary>
    /// Links each output field to the tool and adds them to _fields and the helper dataset. When a
    /// name already exists, SetInternalName is called, and it is called again with the count of
    /// fields already named name_toolIndex plus one when such fields exist.
    /// </summary>
    private void AddNewFields(List<DEField> outputFields, DEInfoTool deFuntion)
    {
      for (int i = 0; i < outputFields.Count; ++i)
      {
        outputFields[i].IdToolQueue.Add(deFuntion);


        // Clashes are checked only against fields already in _fields, because the outputs are
        // added after this loop.
        if (_fields.Where(x => x.Name == outputFields[i].Name).Count() > 0)
        {
          outputFields[i].SetInternalName(1);
          var queF = _fields.Where(x => x.Name == outputFields[i].Name + "_" + deFuntion.ToolIndex.ToString());
          if (queF.Count() > 0)
          {
            outputFields[i].SetInternalName(queF.Count() + 1);
          }
        }
      }

      for (int i = 0; i < outputFields.Count; ++i)
      {
        _fields.Add(outputFields[i]);
      }

      _helperDataset.AddFields(outputFields);
    }

    /// <summary>
    /// When the pane becomes active after a source has been loaded, it refreshes contentView from
    /// the contents view, pushes the field list and points the tool dock pane at this pane.
    /// </summary>
    protected override void OnActivate(bool isActive)
    {
      base.OnActivate(isActive);
      uint instanceId = (uint)InstanceID;
      if ((InputPath != "") & (isActive))
      {
        DEContentView ct = Contents.ContentsView as DEContentView;
        contentView = ct.DataContext as DEContentViewModel;

        UpdateDataContentsAfterAddTool();

        DEDockPaneFunctionViewModel dockpaneFunction = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_dataEngineeringDockPaneFunction") as DEDockPaneFunctionViewModel;
        if (dockpaneFunction != null)
        {
          dockpaneFunction.DePaneID = instanceId;
        }
      }
    }

    private ICommand _onExecute;

    /// <summary>
    /// Created once. Its can-execute test is true as soon as the command exists, so whether the
    /// queue actually runs is decided inside ExecuteQueue.
    /// </summary>
    public ICommand OnExecute =>
       _onExecute ?? (_onExecute = new RelayCommand(() =>
       {
         ExecuteQueue();
       }, () => { return ((_onExecute != null)); }));

    /// <summary>
    /// Runs every queued tool in order, each one awaited before the next starts. Nothing runs while
    /// the application or the geoprocessing thread is busy.
    /// </summary>
    internal async void ExecuteQueue()
    {
      if (!FrameworkApplication.IsBusy)
      {
        if (EvaluateToolsInfomation() && !GeoprocessingModule.IsGPThreadBusy())
        {
          CancellationTokenSource cts = new CancellationTokenSource();
          var toolsGP = _paneQueueVM.ToolsInQueue;

          for (int i = 0; i < toolsGP.Count; ++i)
          {
            // Tool paths take the form alias.toolname in lower case. For example, alias
            // "management" and tool "AddField" give "management.addfield".
            string path = toolsGP[i].Tool.toolboxalias + "." + toolsGP[i].Tool.toolName.ToLower();
            string[] infoArg = toolsGP[i].parameters;
            object[] nV = new object[infoArg.Count()];

            //copy elements

            for (int k = 0; k < infoArg.Count(); k++)
            {
              nV[k] = infoArg[k];
            }

            // Parameter 0 is always replaced with the helper's CopyDataset, so every tool reads
            // the working dataset rather than the input the user picked.
            nV[0] = _helperDataset.CopyDataset;
            var myArray = Geoprocessing.MakeValueArray(nV);
            var toolDE = GeoprocessingModule.DEToolGroupInformation.InformationDeTools[toolsGP[i].Tool.toolName];

            var predifinedFields = toolDE.InformationToolOutputDE as PredefinedOutputParameterDE;
            var selectionFields = toolDE.InformationToolOutputDE as SelectionOutputParameterDE;

            // Join-back tools write a separate output. When the tool succeeds, the fields named
            // below are joined onto CopyDataset by matching its OBJECTID to the output's
            // SOURCE_ID, and a failed tool is skipped without a join.
            if (toolDE.RequireJoinBack)
            {
              IGPResult r = await Geoprocessing.ExecuteToolAsync(path, myArray, null, cts.Token);

              string listFieldToJoin = "";
              if (!r.IsFailed)
              {
                if (predifinedFields != null)
                {
                  List<DEField> inputDEFields = await QueuedTask.Run(() =>
                  {
                    if (predifinedFields._dependParameterSelectionIndex != -1)
                    {
                      DEREadFields readFieldDE = new DEREadFields(infoArg[predifinedFields.OutputParameterIndex]);
                      readFieldDE.GetFields();
                      return readFieldDE.FieldsInput;
                    }
                    return null;
                  });// QueuedTask.Run

                  if (predifinedFields != null)
                  {
                    if (predifinedFields._dependParameterSelectionIndex != -1)
                    {
                      object sR = nV[predifinedFields._dependParameterSelectionIndex];
                      if (inputDEFields != null)
                      {
                        foreach (var inf in inputDEFields)
                        {
                          // A field is joined when its upper-cased name contains the selected
                          // value. For example, with selection "SUM", POP_SUM matches and AREA
                          // does not, giving "POP_SUM".
                          if (inf.Name.ToUpper().Contains((string)sR))
                          {
                            listFieldToJoin += inf.Name + ";";
                          }
                        }
                        if (listFieldToJoin.Length > 0)
                          listFieldToJoin = listFieldToJoin.Substring(0, listFieldToJoin.Length - 1);
                      }

                      else
                      {
                        // When the tool's output fields cannot be read, the user is told and this
                        // tool's join is skipped; the queue goes on with the next tool.
                        System.Windows.MessageBox.Show("Internal Join failed (It is not possible to read the tool output of " + path);
                        continue;
                      }
                    }
                    else
                    {
                      foreach (var inf in toolDE.InformationToolOutputDE.InfoFieldOutput)
                      {
                        listFieldToJoin += inf.Name + ";";
                      }
                      if (listFieldToJoin.Length > 0)
                        listFieldToJoin = listFieldToJoin.Substring(0, listFieldToJoin.Length - 1);
                    }
                  }
                }

                if (selectionFields != null)
                {
                  foreach (var inf in toolDE.InformationToolOutputDE.InfoFieldOutput)
                  {
                    string nameF = inf.Name;
                    // For FillMissingValues the last two characters of each described field name
                    // are dropped before joining. For example, "POP_1" becomes "POP".
                    if (toolDE.ToolName == "FillMissingValues")
                      nameF = nameF.Substring(0, nameF.Length - 2);

                    listFieldToJoin += nameF + ";";
                  }
                  if (listFieldToJoin.Length > 0)
                    listFieldToJoin = listFieldToJoin.Substring(0, listFieldToJoin.Length - 1);
                }

                // Arguments are the target, its key, the join table, the join table's key, the
                // semicolon-separated field list and a final null. The join table is the tool's
                // output parameter, or null when the tool describes neither output style.
                string joinToolIndex = "management.JoinField";
                var outputJoin = new object[] {
                  _helperDataset.CopyDataset,
                  "OBJECTID",
                  predifinedFields!=null?infoArg[predifinedFields.OutputParameterIndex]:(selectionFields==null?null:infoArg[selectionFields.OutputParameterIndex]),
                  "SOURCE_ID",
                  listFieldToJoin,
                  null
                };
                var bValueArray = Geoprocessing.MakeValueArray(outputJoin);
                await Geoprocessing.ExecuteToolAsync(joinToolIndex, bValueArray, null, cts.Token);
              }
            }
            else
            {
              // Other tools write straight into CopyDataset, so no join is needed; their results
              // are not checked.
              await Geoprocessing.ExecuteToolAsync(path, myArray, null, cts.Token);
            }
          }

          // The token source is disposed only after every tool has been awaited.
          cts.Dispose();
          cts = null;
        }
      }
      else
      {
        System.Console.WriteLine("wait");
      }
    }

  }//END_CLASS
}//END_NAMESPACE
