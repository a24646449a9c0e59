using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using IContentsProvider = ArcGIS.Desktop.DataSourcesRaster.Controls.IContentsProvider;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The loader options page as a sub-page of its provider: its valid and dirty state, its start
  /// and end, the processing options' visibility and the panel reflectance factors grid.
  /// </summary>
  internal partial class ImageCollectionLoaderOptionsViewModel
  {
    private bool _isValid = true;
    private bool _isDirty;
    private INotifyPropertyChanged _observedSettings;

    /// <summary>A change is reported to the host as ("IsValid", value).</summary>
    public bool IsValid
    {
      get { return _isValid; }
      set
      {
        SetProperty(ref _isValid, value, () => IsValid);
        _onStateChangedAction?.Invoke(nameof(IsValid), value);
      }
    }

    public bool IsDirty
    {
      get { return _isDirty; }
      set { SetProperty(ref _isDirty, value, () => IsDirty); }
    }

    public Task InitializeAsync(IContentsProvider parent, Action<string, object> onStateChangedAction)
    {
      _parent = parent;
      _onStateChangedAction = onStateChangedAction;
      DetachSettings();
      _observedSettings = Settings as INotifyPropertyChanged;
      if (_observedSettings != null)
        _observedSettings.PropertyChanged += OnSettingsChanged;
      return Task.CompletedTask;
    }

    public Task UninitializeAsync()
    {
      DetachSettings();
      _onStateChangedAction = null;
      _parent = null;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Takes the raster type and reference DEM from the wizard data; filling the page from the
    /// wizard data leaves it as dirty as it was.
    /// </summary>
    public void OnWizardDataChanged()
    {
      var wizardData = (_parent as OrthoWksProviderBase)?.OWCWizardData;
      if (wizardData == null)
        return;
      bool wasDirty = IsDirty;
      Settings.CurrentRasterType = wizardData.RasterType ?? string.Empty;
      Settings.DefaultElevationSource = wizardData.DefaultReferenceDEM ?? string.Empty;
      UpdateProcessingParamsVisibility();
      IsDirty = wasDirty;
    }

    private void DetachSettings()
    {
      if (_observedSettings != null)
        _observedSettings.PropertyChanged -= OnSettingsChanged;
      _observedSettings = null;
    }

    /// <summary>
    /// The active processing template decides from _templateCapMap whether stretch (Item1) and
    /// pansharpening (Item2) apply; a template it does not hold supports neither.
    /// </summary>
    private void UpdateProcessingParamsVisibility()
    {
      string template = Settings.ActiveItemTemplate as string;
      Tuple<bool, bool> caps = null;
      if (!string.IsNullOrEmpty(template))
        _templateCapMap.TryGetValue(template, out caps);
      Settings.SupportsStretch = caps?.Item1 ?? false;
      Settings.SupportsPansharpen = caps?.Item2 ?? false;
      UpdateStretchParametersVisibility(Settings.StretchType);

      var loaderOptions = (_parent as OrthoWksProviderBase)?.OWCWizardData?.ImageCollectionLoaderOptions;
      EnsureSetStretchParameters(loaderOptions);
      EnsureSetPansharpenParameters(loaderOptions);
    }

    private void UpdateStretchParametersVisibility(RasterStretchType stretchType)
    {
      Settings.ShowMinMax = stretchType != RasterStretchType.None;
      Settings.IsPercentClip = stretchType == RasterStretchType.PercentMinimumMaximum;
      Settings.IsStdDev = stretchType == RasterStretchType.StandardDeviations;
    }

    /// <summary>
    /// Writes the stretch options the chosen stretch type reads (and the gamma) into the loader
    /// options; loaders that cannot stretch get none.
    /// </summary>
    private void EnsureSetStretchParameters(ObservableDynamicObject dataLoaderOptionsObj)
    {
      if (Settings == null || dataLoaderOptionsObj == null || !Settings.SupportsStretch)
        return;
      dataLoaderOptionsObj["StretchType"] = Settings.StretchType;
      dataLoaderOptionsObj["OutputMin"] = Settings.OutputMin;
      dataLoaderOptionsObj["OutputMax"] = Settings.OutputMax;
      if (Settings.IsPercentClip)
      {
        dataLoaderOptionsObj["PercentMin"] = Settings.PercentMin;
        dataLoaderOptionsObj["PercentMax"] = Settings.PercentMax;
      }
      if (Settings.IsStdDev)
        dataLoaderOptionsObj["StandardDeviations"] = Settings.StandardDeviations;
      EnsureSetGammaParameters(dataLoaderOptionsObj);
    }

    /// <summary>
    /// One row a band (BandID from 1, ReflectanceFactor empty); a factor typed into a row is
    /// handed on as BandReflectanceFactor (the band and its factor), and the reset command empties
    /// them all.
    /// </summary>
    private void SetupPanelReflectanceFactorsGrid()
    {
      var rows = new ObservableCollection<ObservableDynamicObject>();
      int bandCount = Convert.ToInt32(Settings.BandCount);
      for (int band = 1; band <= bandCount; band++)
      {
        dynamic row = new ObservableDynamicObject();
        row.BandID = band;
        row.ReflectanceFactor = null;
        ((ObservableDynamicObject)row).PropertyChanged += (s, e) =>
        {
          if (e.PropertyName == "ReflectanceFactor")
            Settings.BandReflectanceFactor = Tuple.Create((int)((ObservableDynamicObject)s)["BandID"], ((ObservableDynamicObject)s)["ReflectanceFactor"]);
        };
        rows.Add(row);
      }
      Settings.CalibrationReflectanceFactors = rows;
      Settings.ResetCalibrationFactorCmd = new RelayCommand(() =>
      {
        foreach (var row in rows)
          row["ReflectanceFactor"] = null;
        Settings.BandReflectanceFactor = null;
      }, () => true);
    }

    private bool AllReflectanceFactorsComputed()
    {
      var rows = Settings.CalibrationReflectanceFactors as ObservableCollection<ObservableDynamicObject>;
      return rows != null && rows.Count > 0 && rows.All(r => r["ReflectanceFactor"] is double);
    }

    /// <summary>The bands' factors in band order, separated by one space (as the band combination).</summary>
    private string GetReflectanceFactorsAsParams()
    {
      var rows = (ObservableCollection<ObservableDynamicObject>)Settings.CalibrationReflectanceFactors;
      return string.Join(" ", rows.Select(r => ((double)r["ReflectanceFactor"]).ToString(CultureInfo.InvariantCulture)));
    }
  }
}
