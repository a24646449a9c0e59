using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
  /// <summary>
  /// The auto review page's settings record and the two steps its run and input checks call: the fields of an input
  /// (a layer of the active map by name, or a dataset path) and adding the tool's output table to the active map.
  /// </summary>
  internal partial class AutoReviewViewModel
  {
    public AutoReviewViewModel()
    {
      var map = MapView.Active?.Map;
      dynamic settings = new ObservableDynamicObject();
      settings.Mode = 0;
      settings.IsRunEnabled = false;
      settings.IsProgressBarVisible = false;
      settings.IsMessageLabelVisible = false;
      settings.MessageLabelText = string.Empty;
      settings.MessageLabelTooltip = string.Empty;
      settings.MessageType = string.Empty;
      // Object detection: the detected and ground truth features, their class value fields (-1: none chosen), the outputs.
      settings.LabelsFC = string.Empty;
      settings.GroundTruthFeatures = string.Empty;
      settings.DetectedClassValueFields = new ObservableCollection<string>();
      settings.DetectedClassValueField = -1;
      settings.GroundTruthClassValueFields = new ObservableCollection<string>();
      settings.GroundTruthClassValueField = -1;
      settings.IOU = string.Empty;
      settings.MaskFeatures = string.Empty;
      settings.OutputAccuracyTable = string.Empty;
      settings.OutputAccuracyReport = string.Empty;
      // Pixel classification: the classified and ground truth rasters, the sampling and the output.
      settings.LabelsRaster = string.Empty;
      settings.GroundTruthData = string.Empty;
      settings.NumberOfRandomPoints = string.Empty;
      settings.SamplingStrategy = 0;
      settings.MinimumPointDistance = string.Empty;
      settings.OutputConfusionMatrix = string.Empty;
      // The active map's layers that an input may name instead of a path.
      settings.LayersFCs = map?.GetLayersAsFlattenedList().OfType<FeatureLayer>().Select(l => l.Name).ToList() ?? new List<string>();
      settings.LayersRasters = map?.GetLayersAsFlattenedList().OfType<BasicRasterLayer>().Select(l => l.Name).ToList() ?? new List<string>();
      Settings = settings;
      ((INotifyPropertyChanged)Settings).PropertyChanged += Settings_PropertyChanged;
    }

    public dynamic Settings { get; }

    /// <summary>The field names of the input: a feature layer of the active map of that name, else the dataset at the path.</summary>
    private Task<List<string>> GetFields(string input)
    {
      var layer = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<FeatureLayer>().FirstOrDefault(l => l.Name == input);
      return QueuedTask.Run(() =>
      {
        if (layer != null)
          return layer.GetFieldDescriptions().Select(f => f.Name).ToList();
        try
        {
          var connection = DataSourcesRasterModule.MappingInternal?.GetDataConnectionForURI(new Uri(input));
          using (var table = MapMember.OpenDatasetOfDataConnection<Table>(connection))
            return table?.GetDefinition().GetFields().Select(f => f.Name).ToList() ?? new List<string>();
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(AutoReviewViewModel), nameof(GetFields), ex);
          return new List<string>();
        }
      });
    }

    /// <summary>Adds the table at the path to the active map; nothing without one.</summary>
    private Task AddToMap(string path)
    {
      var map = MapView.Active?.Map;
      if (map == null || string.IsNullOrEmpty(path))
        return Task.CompletedTask;
      return QueuedTask.Run(() => StandaloneTableFactory.Instance.CreateStandaloneTable(new Uri(path), map));
    }
  }
}
