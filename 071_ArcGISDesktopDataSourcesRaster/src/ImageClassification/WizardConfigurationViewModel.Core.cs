using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The image classification wizard's configuration page: the application, classification type and
  /// method, the schema (browsed, generated from training samples or a classified raster, or the
  /// default one), the segmented image, training samples, reference dataset and output location;
  /// each change goes into the wizard's data (OnPropertyChanged).
  /// </summary>
  internal partial class WizardConfigurationViewModel
  {
    /// <summary>The field of the training samples that names each sample's class.</summary>
    private const string c_samplesClassNameField = "Classname";

    private readonly dynamic _settings = new ObservableDynamicObject();

    public WizardConfigurationViewModel(IContentsProviderHost host)
      : base(host, nameof(WizardConfigurationViewModel), ImageClassificationResources.ClassificationSchema)
    {
      _settings.ApplicationType = ImageClassificationApplicationType.LandCoverClassification;
      _settings.ClassificationType = ImageClassificationType.PixelBased;
      _settings.ClassificationMethod = ImageClassificationMethod.Supervised;
      _settings.SchemaFileOrWKName = string.Empty;
      _settings.UseDefaultSchema = false;
      _settings.IsSchemaGenerated = false;
      _settings.LoadSchemaCommands = null;
      _settings.SegmentedImage = string.Empty;
      _settings.VirtualSegmentedImage = string.Empty;
      _settings.TrainingDataset = string.Empty;
      _settings.ReferenceDataset = string.Empty;
      _settings.ReferenceDatasetIsPoints = false;
      _settings.OutputLocation = string.Empty;
      dynamic segmentedImagePicker = new ObservableDynamicObject();
      segmentedImagePicker.Visible = false;
      _settings.SegmentedImagePicker = segmentedImagePicker;
      dynamic trainingDatasetPicker = new ObservableDynamicObject();
      trainingDatasetPicker.Visible = true;
      _settings.TrainingDatasetPicker = trainingDatasetPicker;
      _settings.RPMTaskInfo = null;
      _settings.ShowOutputWebItemProps = false;
      Settings = _settings;
      ((ObservableDynamicObject)_settings).PropertyChanged += OnPropertyChanged;
    }

    /// <summary>The schema commands name images of the application's resources, so they are made when the page is first shown.</summary>
    public override Task InitializeAsync()
    {
      if (_settings.LoadSchemaCommands == null)
        SetupLoadSchemaCommands();
      return base.InitializeAsync();
    }

    /// <summary>The page is valid while the inputs of its last check are; it starts from the wizard's output location.</summary>
    public override void OnWizardDataChanged()
    {
      string wizardOutputLocation = (HostAsWizard?.WizardData as IImageClassificationWizardData)?.OutputLocation;
      if (string.IsNullOrEmpty(_settings.OutputLocation) && !string.IsNullOrEmpty(wizardOutputLocation))
        _settings.OutputLocation = wizardOutputLocation;
      IsValid = _inputsAreValid;
    }

    /// <summary>The remote output's web item settings, as the raster analysis tasks take them.</summary>
    private Task<bool> InitWebItemPropsAsync()
    {
      dynamic outputWebItemInfo = new ObservableDynamicObject();
      outputWebItemInfo.IsRegistered = false;
      outputWebItemInfo.URI = string.Empty;
      outputWebItemInfo.RemoteOutputLocation = string.Empty;
      outputWebItemInfo.TagsText = RasterResources.AddTags;
      outputWebItemInfo.Tags = new ObservableCollection<string>();
      outputWebItemInfo.Description = string.Empty;
      outputWebItemInfo.SharingInfoJSON = string.Empty;
      outputWebItemInfo.TilesOnly = false;
      dynamic rpmTaskInfo = new ObservableDynamicObject();
      rpmTaskInfo.OutputWebItemInfo = outputWebItemInfo;
      rpmTaskInfo.SettingsJSON = string.Empty;
      _settings.RPMTaskInfo = rpmTaskInfo;
      return Task.FromResult(true);
    }

    private void OnBrowseSchema()
    {
      var path = RFxEditorUtils.ShowFileBrowser(ImageClassificationResources.BrowseExistingSchema, "Classification schema (*.ecs;*.json)|*.ecs;*.json");
      if (string.IsNullOrEmpty(path))
        return;
      _settings.UseDefaultSchema = false;
      _settings.IsSchemaGenerated = false;
      _settings.SchemaFileOrWKName = path;
    }

    /// <summary>A schema of the classes that the page's training samples name.</summary>
    private Task OnGenerateFromSamplesAsync() => GenerateSchemaAsync(_settings.TrainingDataset as string, c_samplesClassNameField);

    /// <summary>A schema of the classes of a classified raster the user picks.</summary>
    private async Task OnGenerateFromRasterAsync()
    {
      var item = RFxEditorUtils.ShowRasterBrowser(null, false, ImageClassificationResources.GenerateSchemaFromRaster, false)?.FirstOrDefault();
      if (item != null)
        await GenerateSchemaAsync(item.Path, null);
    }

    /// <summary>
    /// Writes a schema of the source's classes (the engine's class info) into the output location's
    /// folder and takes it as the page's schema.
    /// </summary>
    private async Task GenerateSchemaAsync(string source, string classNameField)
    {
      if (string.IsNullOrWhiteSpace(source))
        return;
      var itemInfo = await GetItemInfoValueAsync(ImageClassificationUtils.ConvertToFullyQualifiedPath(source));
      if (itemInfo == null || !itemInfo.HasValue)
        return;
      var classInfo = await DataSourcesRasterModule.QueryClassInfoAsync(Project.Current.GetID(), itemInfo.Value, classNameField);
      var schema = ClassificationSchema.FromClassInfo(Path.GetFileNameWithoutExtension(source), classInfo);
      string folder = _settings.OutputLocation;
      if (ImageClassificationUtils.IsGDBPath(folder))
        folder = Path.GetDirectoryName(folder);
      var path = ImageClassificationUtils.GetUniqueFilePath(folder, schema.Name, "ecs");
      await Task.Run(() => File.WriteAllText(path, RFxEditorUtils.SerializeJSONObject(schema)));
      _settings.UseDefaultSchema = false;
      _settings.SchemaFileOrWKName = path;
      _settings.IsSchemaGenerated = true;
    }
  }
}
