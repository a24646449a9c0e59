/*
 * Collects the Add Business Analyst Data dialog's choices and turns them into geoprocessing runs.
 * InitializeAsync must run before the dialog is shown. On the worker thread it reads the active
 * map's polygon feature layers and the data source's geography levels, then proposes the first of
 * each and an output in the project's default geodatabase. The view binds to the properties, and
 * CanRun decides whether OK closes the dialog. RunAsync then either makes and enriches hexagons
 * with one tool, or builds standard geographies into a memory dataset and enriches that into the
 * output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AddBusinessAnalystData;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.AddData
{
  /// <summary>
  /// The Add Business Analyst Data dialog: an area of interest (a polygon layer of the active map),
  /// the boundaries to add (the data source's standard geographies of a level, or hexagons), the
  /// variables to enrich them with and the output feature class.
  /// </summary>
  internal class AddDataViewModel : DefaultViewModelBase
  {
    /// <summary>
    /// The data source the variables browser browses and the geography levels are read from.
    /// </summary>
    private readonly IDataSourceSettings _settings;
    private FeatureLayer _areaOfInterest;
    private bool _isHexagons;
    private string _level;
    /// <summary>
    /// Starts empty rather than null, so VariablesText and CanRun can read it before any variables
    /// are picked.
    /// </summary>
    private IEnumerable<IResultItem> _variables = new IResultItem[0];
    private string _output;

    public AddDataViewModel(IDataSourceSettings settings)
    {
      _settings = settings;
      // The browser opens on the current variables; a null answer keeps them as they were.
      VariablesCommand = new RelayCommand(async () => Variables = await DataBrowserCommonTools.RunMultiValueDataBrowser(_settings, Variables) ?? Variables, () => true);
    }

    public IReadOnlyList<FeatureLayer> Layers { get; private set; } = new FeatureLayer[0];

    public IReadOnlyList<string> Levels { get; private set; } = new string[0];

    public FeatureLayer AreaOfInterest
    {
      get => _areaOfInterest;
      set => SetProperty(ref _areaOfInterest, value, nameof(AreaOfInterest));
    }

    public bool IsHexagons
    {
      get => _isHexagons;
      set => SetProperty(ref _isHexagons, value, nameof(IsHexagons));
    }

    public string Level
    {
      get => _level;
      set => SetProperty(ref _level, value, nameof(Level));
    }

    public IEnumerable<IResultItem> Variables
    {
      get => _variables;
      set
      {
        SetProperty(ref _variables, value, nameof(Variables));
        // VariablesText is derived from Variables, so its change is announced with it.
        NotifyPropertyChanged(nameof(VariablesText));
      }
    }

    /// <summary>
    /// A result without an item gives an empty entry, e.g. "Population, , Income".
    /// </summary>
    public string VariablesText => string.Join(", ", Variables.Select(item => item.Item?.Alias));

    public string Output
    {
      get => _output;
      set => SetProperty(ref _output, value, nameof(Output));
    }

    public ICommand VariablesCommand { get; }

    /// <summary>
    /// Hexagons need no geography level; every other choice is needed in both modes. Its value is
    /// never announced, because it is only read when OK is clicked.
    /// </summary>
    public bool CanRun => AreaOfInterest != null && (IsHexagons || !string.IsNullOrEmpty(Level)) && Variables.Any() && !string.IsNullOrEmpty(Output);

    /// <summary>
    /// Reads the polygon layers of the active map and the data source's geography levels.
    /// </summary>
    public async Task InitializeAsync()
    {
      // Map layers and the engine's services are read on the worker thread.
      await QueuedTask.Run(() =>
      {
        // With no active map view there are no layers to offer.
        Layers = MapView.Active?.Map.GetLayersAsFlattenedList().OfType<FeatureLayer>()
          .Where(layer => layer.ShapeType == mitaDorType.mitaDorPolygon).ToList() ?? new List<FeatureLayer>();
        DataSourceInfo? info = DataSourceSettingsTools.GetInfoFromSettings(_settings);
        // Settings that give no data source info leave the level list empty.
        Levels = info.HasValue ? BAServicesManager.Instance.StandardGeographiesService.GetGeographyLevelsList(info.Value) : new string[0];
      });
      // The proposals come after the reads; each is null when its list is empty.
      AreaOfInterest = Layers.FirstOrDefault();
      Level = Levels.FirstOrDefault();
      Output = Path.Combine(ArcGIS.Desktop.Core.Project.Current.DefaultGeodatabasePath, AddBusinessAnalystDataRes.AreaOfInterestLayerName);
      // Layers and Levels have private setters that announce nothing, so the view learns of them
      // here.
      NotifyPropertyChanged(nameof(Layers));
      NotifyPropertyChanged(nameof(Levels));
    }

    /// <summary>
    /// Makes the boundaries over the area of interest and enriches them with the variables into the
    /// output, which the tools add to the map.
    /// </summary>
    public async Task<IGPResult> RunAsync()
    {
      // Variable ids joined by semicolons as one multivalue parameter; an item without an id gives
      // an empty entry.
      string variables = string.Join(";", Variables.Select(item => item.ItemId?.FullId));
      using (var dialog = new ProgressDialog(AddBusinessAnalystDataRes.ProgressDialogTitle, AddBusinessAnalystDataRes.ProgressDialogCancelCaption, false))
      using (var progressor = new CancelableProgressorSource(dialog))
      {
        dialog.Show();
        try
        {
          // Only the last tool of a run adds its output to the map.
          var flags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems;
          // Hexagon mode: one tool makes H3 hexagons over the area and enriches them, so Level is
          // not used.
          if (IsHexagons)
            return await Geoprocessing.ExecuteToolAsync(Constants.GPToolPaths.GenerateGridsAndHexagons,
              Geoprocessing.MakeValueArray(AreaOfInterest, Output, "H3_HEXAGON", null, null, null, null, variables), null, progressor.Progressor, flags);
          // An intermediate dataset in the memory workspace named after the output, e.g. output
          // "...\Project.gdb\AOI" gives "memory\AOI".
          string boundaries = @"memory\" + Path.GetFileName(Output);
          var result = await Geoprocessing.ExecuteToolAsync(Constants.GPToolPaths.GenerateGeographiesFromOverlay,
            Geoprocessing.MakeValueArray(Level, AreaOfInterest, null, boundaries), null, progressor.Progressor, GPExecuteToolFlags.None);
          // If the boundaries fail, the failed result is returned and no enrichment runs.
          if (result.IsFailed)
            return result;
          return await Geoprocessing.ExecuteToolAsync(Constants.GPToolPaths.EnrichLayer,
            Geoprocessing.MakeValueArray(boundaries, Output, variables), null, progressor.Progressor, flags);
        }
        finally
        {
          // Hides the progress dialog even when a tool call throws.
          dialog.Hide();
        }
      }
    }
  }
}
