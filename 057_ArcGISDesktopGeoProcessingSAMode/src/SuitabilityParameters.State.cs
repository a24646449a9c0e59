using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability panel's state ("Suitability" among the panel parameters) as the model's runs, SAModelsUtil and
  /// a model file read and set it: the criteria rows, the suitability map (its layer, name, connection and
  /// statistics), the scale its values run over, the status of the last run and the panel's query and regression
  /// choices.
  /// </summary>
  internal partial class SuitabilityParameters : SuitabilityPanel
  {
    private ObservableCollection<SuitabilityRow> _suitRows = new ObservableCollection<SuitabilityRow>();
    private Layer _suitabilityMapLayer;
    private string _suitabilityMapLayerName;
    private int _suitabilityOutputIndex;
    private bool _showSuitStatus;
    private bool _showSuitOk;
    private bool _showSuitError;
    private int _suitabilityRunStatus;
    private string _suitabilityStatusMessage;

    public ObservableCollection<SuitabilityRow> SuitRows
    {
      get => _suitRows;
      set { _suitRows = value; NotifyPropertyChanged("SuitRows"); }
    }

    /// <summary>The row whose transform the transform panel shows.</summary>
    public SuitabilityRow ActiveRow { get; set; }

    public Layer SuitabilityMapLayer
    {
      get => _suitabilityMapLayer;
      set { _suitabilityMapLayer = value; NotifyPropertyChanged("SuitabilityMapLayer"); }
    }

    public string SuitabilityMapLayerName
    {
      get => _suitabilityMapLayerName;
      set { _suitabilityMapLayerName = value; NotifyPropertyChanged("SuitabilityMapLayerName"); }
    }

    public string SuitabilityMapLayerURI { get; set; }
    public string SuitabilityMapDataXML { get; set; }
    public bool HasFinalSuitabilityMap { get; set; }

    /// <summary>The suitability scale's low and high ends (the model's scale).</summary>
    public double FromScale { get; set; }
    public double ToScale { get; set; }

    public double SuitabilityMin { get; set; }
    public double SuitabilityMax { get; set; }
    public double SuitabilityMean { get; set; }
    public double SuitabilityStdv { get; set; }

    /// <summary>Where the suitability map goes: 0 a local raster, 1 a web imagery layer.</summary>
    public int SuitabilityOutputIndex
    {
      get => _suitabilityOutputIndex;
      set { _suitabilityOutputIndex = value; NotifyPropertyChanged("SuitabilityOutputIndex"); }
    }

    /// <summary>Set once the run button has started a run of the model.</summary>
    public bool RunButtonClicked { get; set; }

    public bool ShowSuitStatus => _showSuitStatus;
    public bool ShowSuitOk => _showSuitOk;
    public bool ShowSuitError => _showSuitError;

    /// <summary>The last run's outcome: 0 none or running, 1 succeeded, 2 failed.</summary>
    public int SuitabilityRunStatus => _suitabilityRunStatus;
    public string SuitabilityStatusMessage => _suitabilityStatusMessage;

    /// <summary>Shows a run's outcome (0 none: the status hidden, 1 succeeded, 2 failed) with its message.</summary>
    internal void SetSuitabilityRunStatus(int status, string message)
    {
      _showSuitStatus = status != 0;
      _showSuitOk = status == 1;
      _showSuitError = status == 2;
      _suitabilityRunStatus = status;
      _suitabilityStatusMessage = message;
      foreach (var name in new[] { "ShowSuitStatus", "ShowSuitOk", "ShowSuitError", "SuitabilityRunStatus", "SuitabilityStatusMessage" })
        NotifyPropertyChanged(name);
    }

    public bool DoEvaluateViewUpdate { get; set; }
    public bool EnableEvaluateLocate { get; set; }
    public bool NotInSelection { get; set; }
    public string EnvironmentMaskConnect { get; set; }

    public Layer SuitabilityQueryLayer { get; set; }
    public string SuitabilityQueryXml { get; set; }
    public string SuitabilityQueryColorXml { get; set; }
    public bool ShowQueries { get; set; }
    public bool ShowQueryActions { get; set; }
    public bool ShowQueryTemplate { get; set; }
    public bool ShowNewExpression { get; set; }
    public bool ShowAddPrompt { get; set; }

    public bool UsingRegressions { get; set; }
    public bool EnableRunRegression { get; set; }
    public ObservableCollection<Layer> RegressionLayers { get; set; } = new ObservableCollection<Layer>();
    public ObservableCollection<string> RegressionLocations { get; set; } = new ObservableCollection<string>();
    public string RegressionLocationItem { get; set; }
    public ObservableCollection<string> MagnitudeFields { get; set; } = new ObservableCollection<string>();
    public string MagnitudeFieldItem { get; set; }
    public int MagnitudeFieldIndex { get; set; }

    /// <summary>The panel lets go of its rows and of the suitability map's layer.</summary>
    /// <summary>
    /// The fields of the regression locations' layer (the chosen one, else the first feature layer found), among which the
    /// regression's seed (magnitude) field is picked; null without one. Called on the QueuedTask thread.
    /// </summary>
    internal List<FieldDescription> GetPossibleRegressionSeedFields()
    {
      var layer = RegressionLayers?.FirstOrDefault(x => x.Name == RegressionLocationItem) ?? RegressionLayers?.FirstOrDefault();
      return (layer as BasicFeatureLayer)?.GetFieldDescriptions();
    }

    public void Dispose()
    {
      _suitRows.Clear();
      _suitabilityMapLayer = null;
    }
  }
}
