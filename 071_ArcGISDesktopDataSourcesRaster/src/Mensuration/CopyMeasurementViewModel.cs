/*
 * Builds the list of measurement operations that can be applied to an existing measurement
 * geometry, then runs the one the user picks. InitializeAsync must run first: it stores the
 * default operation and the geometry. PopulateToolOperations then keeps the ToolInfos rows whose
 * geometry type matches the default operation's, matches them against the MensurationManager tools
 * gallery and checks whether each can be used. The resulting entries reach Operations on the UI
 * thread, with one of them selected. The copy command checks availability again, calls
 * MeasureAsync with the stored geometry and closes the window through CloseAction; cancel only
 * closes it.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// Immutable row for one offered operation; IsEnabled holds the availability result from when the
  /// list was built, not a live state.
  /// </summary>
  internal class MensurationOperationEntry : ViewModelBase
  {
    public string Id { get; private set; }
    public string Label { get; private set; }
    public object Icon { get; private set; }
    public bool IsEnabled { get; private set; }
    public bool IsHeightMeasureTool { get; private set; }
    public bool Is3D { get; private set; }
    internal esriMensurationOperation Operation { get; private set; }

    internal MensurationOperationEntry(string id, string label, object icon, esriMensurationOperation operation, bool isEnabled, bool isHeightMeasureTool, bool is3D)
    {
      Is3D = is3D;
      IsHeightMeasureTool = isHeightMeasureTool;
      IsEnabled = isEnabled;
      Id = id;
      Label = label;
      Icon = icon;
      Operation = operation;
    }
  }
  internal class CopyMeasurementViewModel : ViewModelBase
  {
    #region Data
    /// <summary>
    /// Pairs a gallery tool ID with its mensuration operation and the geometry type it measures;
    /// the geometry type decides which tools are offered together.
    /// </summary>
    private class CopyToolInfo
    {
      internal string Id { get; private set; }
      internal esriMensurationOperation Op { get; private set; }
      internal GeometryType GeometryType { get; private set; }
      internal CopyToolInfo(string toolId, esriMensurationOperation op, GeometryType geometryType)
      {
        GeometryType = geometryType;
        Id = toolId;
        Op = op;
      }
    }
    /// <summary>
    /// Lookup table for both the default-tool search and the group filter; each operation appears
    /// once, so the search by Op finds a single row. Display order comes from the gallery, not from
    /// this list.
    /// </summary>
    private static List<CopyToolInfo> ToolInfos = new List<CopyToolInfo>()
    {
      new CopyToolInfo("esri_datasourcesraster_measurePointTool", esriMensurationOperation.esriMensurationPoint, GeometryType.Point),
      new CopyToolInfo("esri_datasourcesraster_measurePoint3DTool", esriMensurationOperation.esriMensurationPoint3D, GeometryType.Point),
      new CopyToolInfo("esri_datasourcesraster_measureDistanceAndAngleTool", esriMensurationOperation.esriMensurationDistanceAndAngle, GeometryType.Polyline),
      new CopyToolInfo("esri_datasourcesraster_measureBaseToTopHeightTool", esriMensurationOperation.esriMensurationHeightFromBaseAndTop, GeometryType.Polyline),
      new CopyToolInfo("esri_datasourcesraster_measureBaseToTopShadowHeightTool", esriMensurationOperation.esriMensurationHeightFromBaseAndTopShadow, GeometryType.Polyline),
      new CopyToolInfo("esri_datasourcesraster_measureTopToTopShadowHeightTool", esriMensurationOperation.esriMensurationHeightFromTopAndTopShadow, GeometryType.Polyline),
      new CopyToolInfo("esri_datasourcesraster_measureDistanceAndAngle3DTool", esriMensurationOperation.esriMensurationDistanceAndAngle3D, GeometryType.Polyline),
      new CopyToolInfo("esri_datasourcesraster_measureAreaAndPerimeterTool", esriMensurationOperation.esriMensurationAreaAndPerimeter, GeometryType.Polygon),
      new CopyToolInfo("esri_datasourcesraster_measureCentroidTool", esriMensurationOperation.esriMensurationCentroid, GeometryType.Polygon),
      new CopyToolInfo("esri_datasourcesraster_measureAreaAndPerimeter3DTool", esriMensurationOperation.esriMensurationAreaAndPerimeter3D, GeometryType.Polygon),
      new CopyToolInfo("esri_datasourcesraster_measureVolumeTool", esriMensurationOperation.esriMensurationVolume, GeometryType.Polygon),
      new CopyToolInfo("esri_datasourcesraster_measureCentroid3DTool", esriMensurationOperation.esriMensurationCentroid3D, GeometryType.Polygon)        
    };
    #endregion Data
    private Geometry _measurementGeometry;
    /// <summary>
    /// Guards InitializeAsync so later calls neither rebuild Operations nor replace the stored
    /// operation and geometry.
    /// </summary>
    private bool _initialized = false;

    public RelayCommand CopyMeasurementCommand { get; private set; }
    public RelayCommand CancelCommand { get; private set; }
    public RelayCommand ShowMensurationOptionsCommand { get; private set; }

    public ObservableCollection<MensurationOperationEntry> Operations { get; private set; }

    private MensurationOperationEntry _selectedOperation;
    public MensurationOperationEntry SelectedOperation {
      get => _selectedOperation;
      set => SetProperty(ref _selectedOperation, value, () => SelectedOperation);
    }
    
    public Action CloseAction { get; set; }

    /// <summary>
    /// Operation of the measurement being copied; it picks the geometry group and the preferred
    /// selection.
    /// </summary>
    private esriMensurationOperation _defaultOp;
    /// <summary>
    /// CloseAction closes whatever window DialogManager finds as this view model's parent. The copy
    /// command re-evaluates CanExecute on property changes, so setting SelectedOperation can enable
    /// its button.
    /// </summary>
    internal CopyMeasurementViewModel()
    {
      // initialize action for hiding window
      CloseAction = () => DialogManager.FindParentingWindow(this)?.Close();

      // copy measurement command button
      CopyMeasurementCommand = new RelayCommand(
        HandleCopyMeasurementAsync,
        IsHandleCopyMeasurementEnabled
        , updateCanExecuteOnPropertyChanged: true
        , setShouldUpdateMethodInvokeOnStaThread: true);
      ShowMensurationOptionsCommand = new RelayCommand(() => DataSourcesRasterModule.ShowMensurationOptions(), true);

      CancelCommand = new RelayCommand(CancelAsync, true);
    }
    
    /// <summary>
    /// The first call returns the result of PopulateToolOperations; any later call returns a
    /// completed true, even if the first call returned false. Operations is created here, so it is
    /// null before this call.
    /// </summary>
    internal Task<bool> InitializeAsync(esriMensurationOperation op, Geometry geometry)
    {
      if (_initialized)
        return Task.FromResult(true);
      _initialized = true;
      _defaultOp = op;
      _measurementGeometry = geometry;
      Operations = new ObservableCollection<MensurationOperationEntry>();
      return PopulateToolOperations();
    }
    /// <summary>
    /// Example: a default of esriMensurationCentroid maps to Polygon, so the five polygon tool IDs
    /// are kept and gallery items with other IDs are skipped. Returns false when the default
    /// operation is not in ToolInfos or when matched items exist but none is enabled. Returns true
    /// with an empty Operations when no gallery item matched.
    /// </summary>
    private async Task<bool> PopulateToolOperations()
    {
      var gallery = MensurationManager.ToolsGallery;

      var defaultToolInfo = CopyMeasurementViewModel.ToolInfos.FirstOrDefault(x => x.Op == _defaultOp);
      if (defaultToolInfo == null)
        return false;
      var entries = new List<MensurationOperationEntry>();
      MensurationOperationEntry selectedEntry = null;

      var toolsetTools = CopyMeasurementViewModel.ToolInfos.Where(x => x.GeometryType == defaultToolInfo.GeometryType);
      var toolIdsForGeometry = toolsetTools.Select(y => y.Id).ToList();

      // A missing gallery or item collection leaves entries empty, which still ends in a true
      // result.
      if (gallery?.ItemCollection != null)
      {
        // Items are visited in gallery order, and each availability check is awaited before the
        // next item is examined.
        foreach (var item in gallery.ItemCollection.Cast<MeasureToolViewModel>().Where(x => toolIdsForGeometry.Contains(x.ID)))
        {
          bool enabled;
          // Height tools are checked by their own tool ID; other tools are checked only by whether
          // they are 3D.
          if (item.IsHeightMeasureTool)
            enabled = await MensurationManager.CanMeasureHeightAsync(item.ID);
          else
            enabled = await MensurationManager.CanMeasureAsync(item.Is3D);

          // toolIdsForGeometry was built from toolsetTools, so every kept item should find its
          // operation here; a null result is skipped rather than added.
          var op = toolsetTools.FirstOrDefault(x => x.Id == item.ID)?.Op;
          if (op == null)
            continue;
          var entry = new MensurationOperationEntry(item.ID, item.Caption, item.IconPath, op.Value, enabled, item.IsHeightMeasureTool, item.Is3D);
          entries.Add(entry);
          // Only the first entry whose ID equals the default tool's ID becomes the preferred
          // selection.
          if (selectedEntry == null && item.ID.Equals(defaultToolInfo.Id))
            selectedEntry = entry;
        }
      }
      if (entries.Any())
      {
        var numberEnabled = entries.Count(x => x.IsEnabled);
        if (numberEnabled == 0)
          return false;  // no "enabled" operations
        // Example: with A disabled and B enabled, only B remains, so a single choice is shown.
        // With two or more enabled entries, the disabled ones stay in the list.
        if (numberEnabled == 1)
          entries = entries.Where(x => x.IsEnabled).ToList(); // no need to show a list if there is only 1 choice!
        // If the default tool was not found or is disabled, the first enabled entry in gallery
        // order is selected instead.
        if (selectedEntry == null || !selectedEntry.IsEnabled)
        {
          // use the first "enabled" item
          selectedEntry = entries.FirstOrDefault(x => x.IsEnabled);
          // numberEnabled is at least one at this point, so this only guards the empty case.
          if (selectedEntry == null)
            return false;
        }

        // Operations and SelectedOperation feed the view, so they are set inside RunOnUIThread.
        DataSourcesRasterUtils.RunOnUIThread(() =>
        {
          foreach (var item in entries)
            this.Operations.Add(item);
          SelectedOperation = selectedEntry;        
        });
      }
      return true;
    }

    /// <summary>
    /// The copy button is enabled only when an operation is selected and InitializeAsync received a
    /// geometry.
    /// </summary>
    protected virtual bool IsHandleCopyMeasurementEnabled()
    {
      return SelectedOperation != null && _measurementGeometry != null;
    }
    /// <summary>
    /// Availability is checked again before measuring. If the check fails, the method returns
    /// without measuring and the window stays open.
    /// </summary>
    private async Task HandleCopyMeasurementAsync()
    {
      var gallery = MensurationManager.ToolsGallery;
      if (SelectedOperation.IsHeightMeasureTool)
      {
        // height
        var enabled = await MensurationManager.CanMeasureHeightAsync(SelectedOperation.Id);
        if (!enabled)
          return;
      }
      else
      {
        // 2d or 3d
        bool enabled = await MensurationManager.CanMeasureAsync(SelectedOperation.Is3D);
        if (!enabled)
          return;
      }

      await MensurationManager.MeasureAsync(SelectedOperation.Operation, 0, _measurementGeometry);
      // The window closes only after MeasureAsync has completed.
      CloseAction?.Invoke();
    }
    /// <summary>
    /// Closes the window without measuring; the returned task is already complete.
    /// </summary>
    private Task CancelAsync()
    {
      CloseAction?.Invoke();
      return Task.CompletedTask;
    }
  }
}
