using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  /// <summary>
  /// The change detection wizard's configuration page: the method, the from and to rasters (or the
  /// slices of one multidimensional raster, or the time series raster), the processing extent and
  /// the class name fields. What the user picks goes into the wizard's data (OnSettingsChanged).
  /// </summary>
  internal partial class CDWizardConfigurationViewModel
  {
    public CDWizardConfigurationViewModel(IContentsProviderHost host)
      : base(host, nameof(CDWizardConfigurationViewModel), ChangeDetectionResources.ChangeDetectionWizard)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.SelectedMethod = null;
      settings.ChangeDetectionMethods = null;
      settings.IsTimeSeriesDateOfChange = false;
      settings.IsCategoricalChange = false;
      settings.IsPixelValueChange = false;
      settings.FromRaster = null;
      settings.ToRaster = null;
      settings.InputRaster = null;
      settings.IsMultidimensional = false;
      settings.HasAttributeTable = false;
      settings.Variables = null;
      settings.SelectedVariable = null;
      settings.Dimensions = null;
      settings.SelectedDimension = null;
      settings.FromDimensionValues = null;
      settings.ToDimensionValues = null;
      settings.SelectedFromDimensionValue = null;
      settings.SelectedToDimensionValue = null;
      settings.ProcessingExtent = null;
      settings.CanUseIndividualFeatures = false;
      settings.UseIndividualFeatures = false;
      settings.SkipFactorX = 1;
      settings.SkipFactorY = 1;
      settings.FromClassNameField = null;
      settings.ToClassNameField = null;
      settings.ProcessingExtentTypes = null;
      settings.ProcessingExtentPicker = null;
      settings.FromRasterPicker = new LayerListViewModel((o, s) => OnSelectRaster(o, s, "FromRaster"),
        new List<Predicate<Layer>> { ActiveViewLayerListBuilder.IsRasterLayer, ActiveViewLayerListBuilder.IsMosaicLayer, ActiveViewLayerListBuilder.IsImageServiceLayer },
        new RelayCommand(OnBrowseFromRaster, true));
      settings.ToRasterPicker = new LayerListViewModel((o, s) => OnSelectRaster(o, s, "ToRaster"),
        new List<Predicate<Layer>> { ActiveViewLayerListBuilder.IsRasterLayer, ActiveViewLayerListBuilder.IsMosaicLayer, ActiveViewLayerListBuilder.IsImageServiceLayer },
        new RelayCommand(OnBrowseToRaster, true));
      Settings = settings;
      ConstructChangeDetectionMethodsList(false);
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
    }

    /// <summary>The processing extent choices are made when the page is first shown (they list the active view's layers).</summary>
    public override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      if (Settings.ProcessingExtentPicker == null)
        ConstructProcessingExtentTypesList();
    }

    /// <summary>The page shows the wizard's method; it applies to every method.</summary>
    public override void OnWizardDataChanged()
    {
      var wzData = HostAsWizard?.WizardData as IChangeDetectionWizardData;
      if (wzData == null)
        return;
      if (Settings.SelectedMethod == null || (ChangeDetectionMethod)Settings.SelectedMethod != wzData.ChangeDetectionMethod)
        Settings.SelectedMethod = wzData.ChangeDetectionMethod;
      EnsureIsValid(wzData);
    }

    /// <summary>A raster picked in a picker: a layer by its URI, typed or browsed text as it is.</summary>
    private void OnSelectRaster(object o, string text, string settingName)
    {
      string raster = o is Layer layer ? layer.URI : o as string ?? text;
      if (settingName == "FromRaster")
        Settings.FromRaster = raster;
      else
        Settings.ToRaster = raster;
    }

    /// <summary>
    /// The methods offered; spectral change compares bands, so only a multiband raster offers it.
    /// Each item has a Title, a Desc and the method as its Value.
    /// </summary>
    private void ConstructChangeDetectionMethodsList(bool isMultiband)
    {
      var methods = new List<(ChangeDetectionMethod Method, string Title, string Desc)>
      {
        (ChangeDetectionMethod.CategoricalChange, ChangeDetectionResources.CategoricalChange, ChangeDetectionResources.CategoricalChangeDesc),
        (ChangeDetectionMethod.PixelValueChange, ChangeDetectionResources.PixelValueChange, ChangeDetectionResources.PixelValueChangeDesc),
        (ChangeDetectionMethod.TimeSeriesDateOfChange, ChangeDetectionResources.TimeSeriesChange, ChangeDetectionResources.TimeSeriesChangeDesc),
        (ChangeDetectionMethod.TwoColorViewChange, ChangeDetectionResources.TwoColorViewChange, ChangeDetectionResources.TwoColorViewChangeDesc)
      };
      if (isMultiband)
        methods.Insert(2, (ChangeDetectionMethod.SpectralChange, ChangeDetectionResources.SpectralChange, ChangeDetectionResources.SpectralChangeDesc));
      Settings.ChangeDetectionMethods = methods.Select(m =>
      {
        dynamic item = new System.Dynamic.ExpandoObject();
        item.Title = m.Title;
        item.Desc = m.Desc;
        item.Value = m.Method;
        return (object)item;
      }).ToList().AsReadOnly();
    }

    /// <summary>A raster layer's bands and, for categorical change, its attribute table; true when it has more than one band.</summary>
    private async Task<bool> ValidateRasterPropsAsync(BasicRasterLayer rasterLayer)
    {
      var (bandCount, hasTable, hasColorFields) = await QueuedTask.Run(() =>
      {
        var raster = rasterLayer.GetRaster();
        if (raster == null)
          return (0, false, false);
        var table = (bool)Settings.IsCategoricalChange ? raster.GetAttributeTable() : null;
        var fields = table?.GetDefinition().GetFields().Select(f => f.Name.ToUpperInvariant()).ToList();
        return (raster.GetBandCount(), table != null, fields != null && new[] { "RED", "GREEN", "BLUE" }.All(fields.Contains));
      });
      if ((bool)Settings.IsCategoricalChange)
      {
        Settings.HasAttributeTable = hasTable;
        ShowAttributeTableNotifications(hasTable, hasColorFields);
      }
      return bandCount > 1;
    }

    /// <summary>Categorical change reads the classes from the attribute table and their colours from its colour fields: the page warns when either is missing.</summary>
    private void ShowAttributeTableNotifications(bool hasAttributeTable, bool hasColorFields)
    {
      if (!hasAttributeTable)
        ShowNotification(MessageType.Warning, ChangeDetectionResources.AttributeTableNotFoundWarningMsg);
      else if (!hasColorFields)
        ShowNotification(MessageType.Warning, ChangeDetectionResources.ClassColorFieldsNotFoundWarningMsg);
      else
        HideNotification();
    }

    #region Multidimensional input

    /// <summary>A multidimensional raster's variables; choosing the first one sets up its dimensions.</summary>
    private void SetupMultidimensionalInputs(string mdimInfo)
    {
      _mdimInfoHelper = new MultidimensionalInfoHelper2();
      _mdimInfoHelper.Initialize(mdimInfo);
      var variables = _mdimInfoHelper.GetMultidimensionalNames();
      Settings.Variables = variables?.ToList().AsReadOnly();
      Settings.SelectedVariable = variables?.FirstOrDefault();
    }

    /// <summary>The chosen variable's dimensions (time first when it has one).</summary>
    private void UpdateDimensions()
    {
      var dimensions = _mdimInfoHelper?.GetSupportedDimensionNames(Settings.SelectedVariable as string)?.ToList();
      Settings.Dimensions = dimensions?.AsReadOnly();
      Settings.SelectedDimension = dimensions?.FirstOrDefault(d => string.Compare(d, "StdTime", true) == 0) ?? dimensions?.FirstOrDefault();
    }

    /// <summary>The chosen dimension's values; the from slice starts at the first value and the to slice at the last.</summary>
    private void PopulateDimensionValues()
    {
      var values = _mdimInfoHelper?.GetDimensionValuesExcept(Settings.SelectedVariable as string, Settings.SelectedDimension as string, null, true);
      Settings.FromDimensionValues = values;
      Settings.ToDimensionValues = values;
      Settings.SelectedFromDimensionValue = values?.FirstOrDefault();
      Settings.SelectedToDimensionValue = values?.Count > 1 ? values.Last() : null;
    }

    /// <summary>The from (FROM_SLICE) or to (TO_SLICE) slice: the variable at the chosen value of the dimension; null without a value.</summary>
    private CIMRasterDimensionalDefinition ConstructDimensionalDefinition(string slice)
    {
      var value = (slice == "FROM_SLICE" ? Settings.SelectedFromDimensionValue : Settings.SelectedToDimensionValue) as DimensionValue;
      if (value == null)
        return null;
      return new CIMRasterDimensionalDefinition
      {
        VariableName = Settings.SelectedVariable as string,
        DimensionName = Settings.SelectedDimension as string,
        MinimumValues = new[] { value.MinDbl },
        MaximumValues = new[] { value.MaxDbl }
      };
    }

    #endregion

    /// <summary>
    /// The time series method needs its input raster; the others need the from raster and a to
    /// raster, or two slices of a multidimensional from raster.
    /// </summary>
    private void EnsureIsValid(IChangeDetectionWizardData wzData)
    {
      if (wzData == null)
      {
        IsValid = false;
        return;
      }
      if (wzData.ChangeDetectionMethod == ChangeDetectionMethod.TimeSeriesDateOfChange)
        IsValid = !string.IsNullOrWhiteSpace(wzData.TimeSeriesInputRaster);
      else
        IsValid = !string.IsNullOrWhiteSpace(wzData.FromRaster) &&
          ((bool)Settings.IsMultidimensional ? wzData.FromSlice != null && wzData.ToSlice != null : !string.IsNullOrWhiteSpace(wzData.ToRaster));
    }
  }
}
