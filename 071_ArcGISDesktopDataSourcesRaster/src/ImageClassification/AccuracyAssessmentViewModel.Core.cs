using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The accuracy assessment page: assessment points made from the reference data (or the reference
  /// points themselves) take the classified layer's class; the confusion matrix of the points is shown.
  /// </summary>
  internal partial class AccuracyAssessmentViewModel
  {
    private readonly dynamic _settings = new ObservableDynamicObject();

    /// <summary>The operational layer of the last run.</summary>
    private string _lastRunOpLayerUri;

    public AccuracyAssessmentViewModel(IContentsProviderHost host)
      : base(host, nameof(AccuracyAssessmentViewModel), nameof(AccuracyAssessmentViewModel))
    {
      _settings.ReferenceDataset = string.Empty;
      _settings.ReferenceDatasetIsPoints = false;
      _settings.NumberOfRandomPoints = 500;
      _settings.SamplingStrategies = new ReadOnlyCollection<string>(new[] { "STRATIFIED_RANDOM", "EQUALIZED_STRATIFIED_RANDOM", "RANDOM" });
      _settings.SamplingStrategyLabels = new ReadOnlyCollection<string>(new[]
        { ImageClassificationResources.StratifiedRandom, ImageClassificationResources.EqualizedStratifiedRandom, ImageClassificationResources.Random });
      _settings.SamplingStrategy = "STRATIFIED_RANDOM";
      _settings.OutputPoints = ImageClassificationUtils.GetNewFileName("AccuracyAssessmentPoints", string.Empty, false, true);
      _settings.ConfusionMatrix = null;
      Settings = _settings;
      RunProcessingCommand = new CommandInfo(new RelayCommand(() => ExecuteGPTool(), true), Title);
      IsValid = true;
    }

    /// <summary>In the wizard the page applies once there is a classified raster and reference data to assess it with.</summary>
    public override void OnWizardDataChanged()
    {
      var data = ICWizardData;
      if (data == null)
        return;
      Applies = data.CanDoAccuracyAssessment();
      _settings.ReferenceDataset = data.ReferenceDataset ?? string.Empty;
      _settings.ReferenceDatasetIsPoints = data.ReferenceDatasetIsPoints;
      _settings.OutputPoints = ImageClassificationUtils.GetFullPathInOutputLocation(data, "AccuracyAssessmentPoints", string.Empty, false);
    }

    /// <summary>The classified data the points are checked against: the wizard's classified raster, else the operational layer.</summary>
    private string ClassifiedData => ICWizardData?.FinalClassifiedRaster is { Length: > 0 } classified ? classified : OperationalLayer?.URI;

    /// <summary>Random points (by the chosen sampling) take the reference data's class (GROUND_TRUTH), then the classified data's.</summary>
    private void AddCreatePointsToolInfo(List<GPToolInfo> toolInfos)
    {
      string referencePoints = ImageClassificationUtils.GetNewFileName("ReferencePoints", string.Empty, false, true);
      toolInfos.Add(new GPToolInfo(Title, "CreateAccuracyAssessmentPoints_sa", new List<string>
      {
        _settings.ReferenceDataset, referencePoints, "GROUND_TRUTH",
        Convert.ToString(_settings.NumberOfRandomPoints, System.Globalization.CultureInfo.CurrentCulture), _settings.SamplingStrategy
      }));
      AddUpdatePointsToolInfo(toolInfos, referencePoints);
    }

    /// <summary>The points take the classified data's class (CLASSIFIED) into the output points.</summary>
    private void AddUpdatePointsToolInfo(List<GPToolInfo> toolInfos, string points)
    {
      toolInfos.Add(new GPToolInfo(Title, "UpdateAccuracyAssessmentPoints_sa", new List<string>
      {
        ClassifiedData, points, _settings.OutputPoints, "CLASSIFIED"
      }));
    }

    /// <summary>
    /// The confusion matrix of the assessed points: a row a class (its name, counts by reference class
    /// and total), then the column totals; the overall accuracy is the share of the diagonal.
    /// </summary>
    private async Task RenderAssessmentResultAsync(string points, string referenceDataset)
    {
      var (values, rowTotals, colTotals, classNames) = await DataSourcesRasterModule.QueryConfusionMatrixAsync(points, OperationalLayer, referenceDataset);
      int n = classNames?.Length ?? 0;
      if (values == null || n == 0 || values.Length < n * n)
        return;
      var rows = new List<object>();
      for (int r = 0; r < n; r++)
      {
        dynamic row = new ObservableDynamicObject();
        row.ClassName = classNames[r];
        row.Values = values.Skip(r * n).Take(n).ToArray();
        row.Total = rowTotals != null && r < rowTotals.Length ? rowTotals[r] : ((double[])row.Values).Sum();
        rows.Add(row);
      }
      dynamic matrix = new ObservableDynamicObject();
      matrix.ClassNames = classNames;
      matrix.Rows = rows.AsReadOnly();
      matrix.ColumnTotals = colTotals;
      double total = values.Take(n * n).Sum();
      matrix.OverallAccuracy = total > 0 ? Enumerable.Range(0, n).Sum(i => values[i * n + i]) / total : 0.0;
      _settings.ConfusionMatrix = matrix;
    }
  }
}
