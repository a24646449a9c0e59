using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The locate panel's state ("Locate" among the panel parameters): the locate regions tool's parameter controls,
  /// which the panel hosts (IValueEdit) and reads by parameter name, the locate regions layer the run gives, where it
  /// goes, and the status of the last run.
  /// </summary>
  internal partial class LocateParameters : SuitabilityBase, IValueEdit, System.IDisposable
  {
    private readonly List<IValueControl> _locate_params = new List<IValueControl>();
    private Layer _locateRegionsLayer;
    private string _locateRegionsLayerName;
    private int _locateOutputIndex;
    private bool _showLRStatus;
    private bool _showLocateOk;
    private bool _showLocateError;
    private int _locateRunStatus;
    private string _locateStatusMessage;

    public Layer LocateRegionsLayer
    {
      get => _locateRegionsLayer;
      set { _locateRegionsLayer = value; NotifyPropertyChanged("LocateRegionsLayer"); }
    }

    public string LocateRegionsLayerName
    {
      get => _locateRegionsLayerName;
      set { _locateRegionsLayerName = value; NotifyPropertyChanged("LocateRegionsLayerName"); }
    }

    public string LocateRegionsLayerXml { get; set; }

    /// <summary>Where the locate regions go: 0 a local raster, 1 a web imagery layer.</summary>
    public int LocateOutputIndex
    {
      get => _locateOutputIndex;
      set { _locateOutputIndex = value; NotifyPropertyChanged("LocateOutputIndex"); }
    }

    public bool ShowLRStatus => _showLRStatus;
    public bool ShowLocateOk => _showLocateOk;
    public bool ShowLocateError => _showLocateError;

    /// <summary>The last run's outcome: 0 none or running, 1 succeeded, 2 failed.</summary>
    public int LocateRunStatus => _locateRunStatus;
    public string LocateStatusMessage => _locateStatusMessage;

    /// <summary>Shows a run's outcome (0 none: the status hidden, 1 succeeded, 2 failed) with its message.</summary>
    internal void SetLocateRunStatus(int status, string message)
    {
      _showLRStatus = status != 0;
      _showLocateOk = status == 1;
      _showLocateError = status == 2;
      _locateRunStatus = status;
      _locateStatusMessage = message;
      foreach (var name in new[] { "ShowLRStatus", "ShowLocateOk", "ShowLocateError", "LocateRunStatus", "LocateStatusMessage" })
        NotifyPropertyChanged(name);
    }

    /// <summary>The value of the choice parameter's control; the default when it has none.</summary>
    private string GetLocateChoiceParamValue(string paramName, string defaultValue)
    {
      string value = _locate_params.FirstOrDefault(x => x.paramName == paramName)?.Value;
      return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    /// <summary>The value of the locate regions tool's parameter of the name (as its control holds it); empty without one.</summary>
    internal string GetLocateRegionsParameterValue(string paramName) => GetLocateChoiceParamValue(paramName, string.Empty);

    #region IValueEdit
    /// <summary>A control's value is the one it holds.</summary>
    public Task<string> GetValueAsync(IValueControl paramViewModel) => Task.FromResult(paramViewModel?.Value);

    /// <summary>A control whose value changed is kept among the parameters read by name.</summary>
    public void UpdateValue(IValueControl param)
    {
      if (param != null && !_locate_params.Contains(param))
        _locate_params.Add(param);
    }

    public Task<string> getMetadataAsync(string paramName) => Task.FromResult<string>(null);

    public bool NoLabels() => false;

    public bool add_many(IValueControl param, string[] values = null) => false;

    public void SetBusy(bool busy)
    {
    }
    #endregion

    public void Dispose()
    {
      _locate_params.Clear();
    }
  }
}
