using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  /// <summary>
  /// The categorical change page: which classes of the from and to rasters are compared, which
  /// pixels are kept (all, changed, unchanged) and how transitions are coloured; its preview layer
  /// shows the change.
  /// </summary>
  internal partial class ClassConfigurationViewModel
  {
    /// <summary>Set while the page changes the class checks itself, so the checks are not taken as the user's.</summary>
    private bool _ignorePropChange;

    /// <summary>The compute change preview layer, once added.</summary>
    private Layer _previewLayer;

    public ClassConfigurationViewModel(IContentsProviderHost host)
      : base(host, nameof(ClassConfigurationViewModel), ChangeDetectionResources.ClassConfig)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.FilterMethods = null;
      settings.SelectedFilterMethod = 1;
      settings.SelectedTransitionColorMethod = 0;
      settings.IsComparingUnchangedPixels = false;
      settings.FromClasses = null;
      settings.ToClasses = null;
      settings.SelectHoveredClassCmd = null;
      settings.SelectAllFromClassesCmd = new RelayCommand(OnSelectAllFromClasses, o => CanSelectAllFromClasses(o));
      settings.UnSelectAllFromClassesCmd = new RelayCommand(OnUnSelectAllFromClasses, o => CanUnSelectAllFromClasses(o));
      Settings = settings;
      SetupFilterMethods();
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
      AddPreviewCommand = new CommandInfo(new RelayCommand(OnAddOrUpdatePreviewLayer, CanAddOrUpdatePreviewLayer), ChangeDetectionResources.DetectChange);
    }

    /// <summary>
    /// The page applies to categorical change; a new from or to raster (or class name field) in the
    /// wizard's data reads that raster's classes.
    /// </summary>
    public override async void OnWizardDataChanged()
    {
      var data = CDWizardData;
      Applies = data?.ChangeDetectionMethod == ChangeDetectionMethod.CategoricalChange;
      if (!Applies)
        return;
      try
      {
        switch (data.WizardDataChangedPropertyName)
        {
          case nameof(IChangeDetectionWizardData.FromRaster):
          case nameof(IChangeDetectionWizardData.FromClassNameField):
          case nameof(IChangeDetectionWizardData.FromSlice):
            await SetupFromClassesListAsync(data.FromRaster, data.FromClassNameField, data.IsMultidimensional);
            break;
          case nameof(IChangeDetectionWizardData.ToRaster):
          case nameof(IChangeDetectionWizardData.ToClassNameField):
            if (!data.IsMultidimensional)
              await SetupToClassesListAsync(data.ToRaster, data.ToClassNameField);
            break;
        }
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(ClassConfigurationViewModel), nameof(OnWizardDataChanged), ex);
      }
      EnsureIsValid();
    }

    /// <summary>
    /// The classes the engine reads from a raster: each entry's key is the class value, its value a
    /// property set with the class's ClassName, Color and Count.
    /// </summary>
    private System.Collections.ObjectModel.ReadOnlyCollection<object> CreateClassesList(INativePropertySet classInfo, bool isFromClass = true)
    {
      if (classInfo == null)
        return null;
      var v2cMap = new Dictionary<int, Tuple<string, int, int>>();
      for (int i = 0; i < classInfo.Count(); i++)
      {
        classInfo.GetKeyValue(i, out var key, out var value);
        if (!int.TryParse(key, out var classValue) || !(value is INativePropertySet cls))
          continue;
        v2cMap[classValue] = Tuple.Create(cls.GetValue("ClassName") as string ?? key,
          Convert.ToInt32(cls.GetValue("Color") ?? 0), Convert.ToInt32(cls.GetValue("Count") ?? 0));
      }
      return CreateClassesList(v2cMap, isFromClass);
    }

    /// <summary>The processing extent of the wizard's data as the engine takes it, and whether its features clip the change.</summary>
    private async Task<(string, bool)> GetProcessingExtentInfoAsync()
    {
      var extent = CDWizardData?.ProcessingExtent;
      string processingExtent = string.Empty;
      if (extent is Envelope envelope)
        processingExtent = envelope.ToJson();
      else if (extent is LayerURI layerUri)
        processingExtent = layerUri;
      else if (extent is ESRI.ArcGIS.ItemIndex.ItemInfoValue item && !string.IsNullOrWhiteSpace(item.catalogPath))
        processingExtent = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item);
      return (processingExtent, CDWizardData?.UseFeaturesForClipping == true);
    }

    private void UpdatePreviewCommandCaption(string caption) =>
      AddPreviewCommand = new CommandInfo(AddPreviewCommand?.Command, caption);
  }
}
