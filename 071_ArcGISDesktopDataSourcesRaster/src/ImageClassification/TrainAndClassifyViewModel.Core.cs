using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The train and classify page: the classifier (its tool name) with each classifier's parameters,
  /// the segment attributes, the inputs and outputs; its run trains the classifier definition (.ecd) and
  /// classifies with it. In the wizard each trained definition is kept by its parameters (WzECDCache),
  /// so choosing parameters trained before takes that definition again.
  /// </summary>
  internal partial class TrainAndClassifyViewModel
  {
    /// <summary>The training parameters that don't tell two trainings apart.</summary>
    private static readonly List<string> s_CachedECDParamsCmpIgnoreKeys = new List<string> { "OutputClassDefinition" };

    private bool _followsSettings;

    /// <summary>The classifiers' training tools; the page's Classifier is one of them.</summary>
    private void ConstructClassifiersList()
    {
      _settings.Classifiers = new ReadOnlyCollection<string>(new[]
      {
        "TrainSupportVectorMachineClassifier_sa",
        "TrainRandomTreesClassifier_sa",
        "TrainMaximumLikelihoodClassifier_sa",
        "ia.TrainKNearestNeighborClassifier",
        "TrainIsoClusterClassifier_sa"
      });
    }

    /// <summary>A segment attribute (its key as the training tools take it), checked or not.</summary>
    private void AddAttribute(bool isChecked, string label, string key)
    {
      dynamic attribute = new ObservableDynamicObject();
      attribute.IsChecked = isChecked;
      attribute.Label = label;
      attribute.Key = key;
      ((ObservableDynamicObject)attribute).PropertyChanged += OnSettingPropertyChanged;
      _attributeList.Add(attribute);
    }

    private dynamic CreateParameters(params (string Name, object Value)[] values)
    {
      var parameters = new ObservableDynamicObject();
      foreach (var (name, value) in values)
        parameters[name] = value;
      parameters.PropertyChanged += OnSettingPropertyChanged;
      return parameters;
    }

    private dynamic CreateISOProperties() => CreateParameters(("MaximumNumberOfClasses", 5), ("MaxIteration", 20),
      ("MinSamplesPerCluster", 20), ("SkipFactor", 10), ("MaxMergePerIteration", 0.5), ("MaxMergeDistance", 0.5));

    private dynamic CreateRandomTreeProperties() => CreateParameters(("MaxNumberOfTrees", 50), ("MaxTreeDepth", 30), ("MaxSamplesPerClass", 1000));

    private dynamic CreateMLCProperties() => CreateParameters();

    private dynamic CreateVectorMachineProperties() => CreateParameters(("MaxSamplesPerClassVec", 500));

    private dynamic CreateKNNProperties() => CreateParameters(("KNearestNeighbors", 1), ("MaxSamplesPerClass", 1000),
      ("DimensionValueField", string.Empty), ("DimensionValueFieldNames", new string[0]));

    /// <summary>The chosen classifier's parameters.</summary>
    private dynamic CurrentClassifierParameters =>
      _settings.Classifier == "TrainIsoClusterClassifier_sa" ? _settings.ISOParameters :
      _settings.Classifier == "TrainRandomTreesClassifier_sa" ? _settings.RandomTreesParameters :
      _settings.Classifier == "TrainSupportVectorMachineClassifier_sa" ? _settings.VectorMachineParameters :
      IsKNNClassifier ? _settings.KNNParameters : _settings.MLCParameters;

    /// <summary>
    /// TrainingParameters from the settings: the input (the segmented raster for an object based
    /// classification, else the operational layer), samples, outputs, the checked attributes and the
    /// chosen classifier's parameters.
    /// </summary>
    private void SyncTrainerParameters()
    {
      var parameters = new ObservableDynamicObject();
      dynamic p = parameters;
      bool isObjectBased = _settings.IsObjectBased;
      string segmented = _settings.SegmentedRaster;
      string inputImage = ICWizardData?.InputImageLayer ?? OperationalLayer?.URI ?? string.Empty;
      p.Classifier = _settings.Classifier;
      p.Input = isObjectBased && !string.IsNullOrWhiteSpace(segmented) ? segmented : inputImage;
      p.AdditionalRaster = isObjectBased ? inputImage : string.Empty;
      p.TrainingSamples = _settings.TrainingSamples;
      p.OutputClassDefinition = _settings.OutputClassDefinition;
      p.Attributes = isObjectBased ? string.Join(";", _attributeList.Cast<dynamic>().Where(a => (bool)a.IsChecked).Select(a => (string)a.Key)) : string.Empty;
      var classifierParameters = CurrentClassifierParameters as ObservableDynamicObject;
      foreach (var name in classifierParameters?.DynamicMemberNames ?? new string[0])
        parameters[name] = classifierParameters[name];
      TrainingParameters = parameters;
    }

    /// <summary>The page follows its settings, and can run, once it is first shown.</summary>
    public override Task InitializeAsync()
    {
      if (!_followsSettings)
      {
        _followsSettings = true;
        RunProcessingCommand = new CommandInfo(new RelayCommand(() => OnExecuteTrainAndClassifyGPToolsAsync(), true), Title);
        ((ObservableDynamicObject)_settings).PropertyChanged += OnSettingPropertyChanged;
      }
      return base.InitializeAsync();
    }

    /// <summary>
    /// In the wizard the page applies while the classification needs training; it takes the wizard's
    /// classification type and method, segmented image, samples and output names.
    /// </summary>
    public override void OnWizardDataChanged()
    {
      var data = ICWizardData;
      if (data == null)
        return;
      Applies = data.DoesRequireTrainingPhase();
      if (WzECDCache == null)
        WzECDCache = new Dictionary<object, string>();
      _settings.IsObjectBased = data.ClassificationType == ImageClassificationType.ObjectBased;
      _settings.IsSupervised = data.ClassificationMethod == ImageClassificationMethod.Supervised;
      if (!_settings.IsSupervised)
        _settings.Classifier = "TrainIsoClusterClassifier_sa";
      _settings.SegmentedRaster = data.GetSegmentedImageForTraining() ?? string.Empty;
      _settings.TrainingSamples = data.GetTrainingSamplesDataset() ?? string.Empty;
      if ((data.UpdatedWizardData & UpdatedWizardData.OutputLocation) != 0 || string.IsNullOrEmpty(_settings.OutputClassDefinition))
      {
        _settings.OutputClassDefinition = data.GetFileInfoInOutputLocation("ClassDefinitions", "ecd", false);
        _settings.OutputLocation = ImageClassificationUtils.GetFullPathInOutputLocation(data, "Classified", "tif", true);
      }
    }

    /// <summary>
    /// Trains the chosen classifier (TrainToolParams) and, when the page classifies, classifies with the
    /// trained definition; in the wizard the definition goes into the wizard's data and its cache.
    /// </summary>
    internal async Task OnExecuteTrainAndClassifyGPToolsAsync()
    {
      var trainParams = TrainToolParams;
      var trainedParameters = TrainingParameters as ObservableDynamicObject;
      string ecd = TrainingParameters.OutputClassDefinition;
      var tools = new List<GPToolInfo>();
      if ((bool)_settings.IsTrain)
        tools.Add(new GPToolInfo(TrainerRunLabel, (string)_settings.Classifier, trainParams));
      if ((bool)_settings.IsClassify)
        tools.Add(new GPToolInfo(LocalResources.ImageClassificationResources.Classify, "ClassifyRaster_sa",
          new List<string> { TrainingParameters.Input, ecd, _settings.OutputLocation, TrainingParameters.AdditionalRaster }));
      IsValid = await ExecuteGPToolsAsync(tools, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems, null);
      if (!IsValid || ICWizardData == null)
        return;
      WzECDCache[trainedParameters.Clone()] = ecd;
      ICWizardData.FinalECDFile = ecd;
      ICWizardData.UpdatedWizardData |= UpdatedWizardData.ECD;
    }
  }
}
