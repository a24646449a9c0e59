/*
 * Restores the symbology panel's state from the currently selected color-coded layer when the view
 * model initializes. Init reads the layer's stored settings and CCL properties inside
 * QueuedTask.Run, and derives the renderer type, classification, symbol sizes and color ramps from
 * the layer's live renderer and the variables from the stored properties. These values are first
 * gathered into locals and only assigned to backing fields after the await, each followed by a
 * property-change notification so bound controls refresh. The finally block always validates the
 * layer and, when it is valid, reloads areas of interest, levels of detail and table-of-contents
 * layers before clearing Calculating.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ActionDispose = System.Action;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Commands;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Common;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.Results.Common;
using ArcGIS.Desktop.BusinessAnalyst.ReportGenerator.Shared.ReportGenerator.Controls;
using ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.BusinessAnalyst.Common.Utils.Context.Util;
using ArcGIS.Desktop.BusinessAnalyst.Shared.Controls.GalleryControl;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
  using ServiceContracts = global::ServiceContracts;
  using DataSource = ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
    internal partial class BAColorCodedLayerSymbologyViewModel : DefaultViewModelBase, IResultsPaneSync
    {
		#region initialization
		/// <summary>
		/// Runs only when a color-coded layer is selected; otherwise it goes straight to the
		/// finally block. An early return, such as an empty stored data source, also ends in the
		/// finally block, so validation still runs and Calculating is cleared on every path,
		/// including when an exception is thrown.
		/// </summary>
		private async Task Init()
        {
            // Default-constructed info declared outside the try so the finally block can read it.
            // That block checks its source for CustomData when deciding whether standard-geography
            // search is enabled.
            ServiceContracts.DataSourceInfo cclDsInfo = new ServiceContracts.DataSourceInfo();

            try
            {
                var layerManager = SelectedGroupLayerManager;
                if (layerManager.IsColorCodedLayerSelected)
                {
                    IsValidDatasource = true;
                    // Set before any awaited work so the UI shows a busy state. It is reset only
                    // at the very end of the finally block.
                    Calculating = true;

                    // The QueuedTask lambda cannot return from Init itself, so this flag carries
                    // the "nothing stored" result back out to the caller's thread.
                    var canCclBeOpened = true;
                    ServiceContracts.DataSourceInfo currentDsInfo = new ServiceContracts.DataSourceInfo();
                    await QueuedTask.Run(() =>
                    {
                        var cclSettings = layerManager.ColorCodedLayerSettings;

                        var selectedDataSourceString = cclSettings.DataSource;
                        // A layer whose settings hold no data source string cannot be restored.
                        // The lambda exits here, and Init returns right after the await.
                        if (string.IsNullOrEmpty(selectedDataSourceString))
                        {
                            canCclBeOpened = false;
                            return;
                        }

                        _currentSourceType = cclSettings.CurrentSourceType;
                        // Supplemental sources are treated as BIGS from here on. For example,
                        // stored type Supplemental becomes BIGS in both _currentSourceType and the
                        // data source info built on the next line.
                        _currentSourceType = _currentSourceType == ServiceContracts.CalcSource.Supplemental ? ServiceContracts.CalcSource.BIGS : _currentSourceType;

                        currentDsInfo = ServiceManager.CreateDataSourceInfo(selectedDataSourceString, _currentSourceType);
                    });

                    if (!canCclBeOpened)
                        return;

                    // Everything that restores symbology is gated on this comparison. When it is
                    // false, the code skips to fetching the segment-name setting and then to the
                    // finally block.
                    IsValidDatasource = AreDataSourcesEqual(currentDsInfo, cclDsInfo);
                    if (IsValidDatasource)
                    {
                        // make sure that data connection info within DataSourceSettings is valid
                        // this will update data source connection info
                        if (_dataSourceSettings.SourceType == DataSource.DataSourceType.Local)
                            await DataBrowserApi.UpdateCacheAsync(_dataSourceSettings.DatasetItem.DatasetID);

                        // These locals hold the defaults that apply when the renderer is not one
                        // of the handled types or the CIM layer cannot be read. For example, an
                        // unknown renderer keeps NaturalBreaks, zero class breaks and zero sizes,
                        // which are replaced by 5 breaks and size 4 further down.
                        string colorRampXML = "";
                        string templateColorXML = "";
                        ClassificationMethod method = ClassificationMethod.NaturalBreaks;
                        FeatureRendererType selectedRendererType = FeatureRendererType.UnknownRenderer;
                        var selectedgridSize = BivariateGridSizeOption.Medium;
                        var selectedOrientation = BivariateGridLegendOrientationType.Horizontal;
                        var selectedNumberOfClassBreaks = 0;
                        double selectedMinSize = 0, selectedMaxSize = 0;
                        string defautColorRampXml = null;
                        string defaultBivariateColorRampXml = null;
                        var selectedStdDevMultiplier = StandardDeviationMultiplier.One;
                        ServiceContracts.CCLProperties cclProps = new ServiceContracts.CCLProperties();
                        await QueuedTask.Run(() =>
                        {
                            // CIM reads must run on the QueuedTask thread. If the basic feature
                            // layer is null, the lambda returns early, so cclProps stays
                            // default-constructed and all locals keep their defaults.
                            CIMBasicFeatureLayer bfLayer = CIMSymbolHelper.GetCIMBasicFeatureLayer(_featureLayer);
                            if (bfLayer == null)
                                return;

                            cclProps = ServiceManager.ReadCCLProperties(bfLayer);

                            // Builds the original primary value label. With segment names enabled
                            // it has the form "ID. Name: Title"; for example, ID 3, name X and
                            // title Y give "3. X: Y". Otherwise it is just the title.
                            if (!string.IsNullOrEmpty(cclProps.PrimaryValueName))
                                _primaryValueNameOriginal = (cclProps.IncludeSegmentNames ? string.Format("{0}. {1}: ", cclProps.PrimaryValueID, cclProps.PrimaryValueName) : "") + cclProps.PrimaryValueTitle;

                            // Each renderer branch copies only the settings that renderer type
                            // exposes. Branches that have no class breaks leave the break count at
                            // 0, which later hides the class-break controls.
                            var renderer = _featureLayer.GetRenderer();
                            if (renderer is CIMClassBreaksRenderer cbRenderer)
                            {
                                method = cbRenderer.ClassificationMethod;
                                selectedRendererType = FeatureRendererType.ClassBreaks;
                                selectedNumberOfClassBreaks = cbRenderer.BreakCount;
                                // Sizes are taken only when min/max sizing is on and exactly two
                                // values are stored, index 0 being the minimum and index 1 the
                                // maximum. Otherwise they stay 0 and are replaced by defaults
                                // later.
                                if (cbRenderer.UseSymbolMinMax && cbRenderer.SymbolMinMax != null && cbRenderer.SymbolMinMax.Length == 2)
                                {
                                    selectedMinSize = cbRenderer.SymbolMinMax[0];
                                    selectedMaxSize = cbRenderer.SymbolMinMax[1];
                                }

                                if (method == ClassificationMethod.StandardDeviation)
                                {
                                    // The interval size decoded from the renderer's classification
                                    // details is mapped onto the view model's multiplier enum. Any
                                    // size not listed in the switch leaves the multiplier at its
                                    // default of One.
                                    CIM3DStandardDeviationIntervalType intervalType = CIM3DStandardDeviationIntervalType.Full;
                                    StandardDeviationIntervalSize intervalSize =
                                        ConversionUtils.LegacyStandardDeviationInterval((cbRenderer as CIMClassBreaksRenderer).ClassificationMethodDetails, out intervalSize, out intervalType);

                                    switch (intervalSize)
                                    {
                                        case StandardDeviationIntervalSize.OneHalf:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.OneHalf;
                                            break;
                                        case StandardDeviationIntervalSize.One:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.One;
                                            break;
                                        case StandardDeviationIntervalSize.TwoThird:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.TwoThird;
                                            break;
                                        case StandardDeviationIntervalSize.Two:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.Two;
                                            break;
                                        case StandardDeviationIntervalSize.ThreeQuarter:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.ThreeQuarter;
                                            break;
                                        case StandardDeviationIntervalSize.Three:
                                            selectedStdDevMultiplier = StandardDeviationMultiplier.Three;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // A null ramp yields a null XML string, which later counts as
                                // empty and triggers the default ramp.
                                colorRampXML = cbRenderer.ColorRamp == null ? null : cbRenderer.ColorRamp.ToXml();
                            }
                            else if (renderer is ProportionalSymbolRenderer proportionalRenderer)
                            {
                                method = proportionalRenderer.ClassificationMethod;
                                selectedRendererType = FeatureRendererType.Proportional;
                                selectedNumberOfClassBreaks = proportionalRenderer.BreakCount;
                                if (proportionalRenderer.UseClassMinMaxSymbolSize)
                                {
                                    selectedMinSize = proportionalRenderer.MinSymbolSize;
                                    selectedMaxSize = proportionalRenderer.MaxSymbolSize;
                                }
                                colorRampXML = proportionalRenderer.ColorRamp == null ? null : proportionalRenderer.ColorRamp.ToXml();
                            }
                            else if (renderer is CIMGradientColorRenderer gcRenderer)
                            {
                                selectedRendererType = FeatureRendererType.TotalSymbolColor;
                                colorRampXML = gcRenderer.ColorRamp == null ? null : gcRenderer.ColorRamp.ToXml();
                            }
                            else if (renderer is CIMGradientSizeRenderer gsRenderer)
                            {
                                selectedRendererType = FeatureRendererType.GradientSymbolSize;
                                colorRampXML = gsRenderer.ColorRamp == null ? null : gsRenderer.ColorRamp.ToXml();
                                // The gradient-size renderer's template color is read from its
                                // minimum-size symbol and kept as XML, to be restored into
                                // _selectedTemplateColor after the await.
                                CIMColor color = gsRenderer.MinSizeSymbol.Symbol.GetColor();
                                templateColorXML = color == null ? null : color.ToXml();
                            }
                            else if (renderer is UnclassedProportionalRenderer upRenderer)
                            {
                                method = upRenderer.ClassificationMethod;
                                selectedRendererType = FeatureRendererType.Proportional;
                                selectedNumberOfClassBreaks = upRenderer.BreakCount;
                                // Only the unclassed proportional renderer carries a normalization
                                // field, and it is handed to the editor view model so it can be
                                // restored there.
                                editorViewModel.RestoredNormalizationField = upRenderer.Normalization;
                                if (upRenderer.UseClassMinMaxSymbolSize)
                                {
                                    selectedMinSize = upRenderer.MinSymbolSize;
                                    selectedMaxSize = upRenderer.MaxSymbolSize;
                                }
                                colorRampXML = upRenderer.ColorRamp == null ? null : upRenderer.ColorRamp.ToXml();
                            }
                            else if (renderer is BivariateProportionalRenderer bpRender)
                            {
                                method = bpRender.ClassificationMethod;
                                selectedRendererType = FeatureRendererType.Bivariate;
                                // The bivariate renderer always reports three class breaks here,
                                // whatever its stored break count is, so ShowClassBreaksParams
                                // becomes true for it.
                                selectedNumberOfClassBreaks = 3;
                                // Boundary mode and orientation are written straight to the
                                // properties inside the queued task. Note that _boundaryMode is
                                // assigned again later from cclProps.BoundaryMode.
                                BoundaryMode = bpRender.BoundaryMode;
                                Orientation = bpRender.Orientation;
                                if (bpRender.UseClassMinMaxSymbolSize)
                                {
                                    selectedMinSize = bpRender.MinSymbolSize;
                                    selectedMaxSize = bpRender.MaxSymbolSize;
                                }
                                colorRampXML = bpRender.ColorRamp == null ? null : bpRender.ColorRamp.ToXml();
                            }

                            // Default ramp choice: first, a style whose name contains the stored
                            // CCL ramp name; failing that, "Cool To Warm Diverging Color"; failing
                            // that, the first available style. The bivariate default is "Orange
                            // and Blue", or an empty string if no style has that name.
                            var defaultColorRamps = ColorRampStyleExtension.GetDefaultColorRampStyles().Distinct();
                            if (!string.IsNullOrEmpty(cclProps.ColorRamp))
                            {
                                defautColorRampXml = defaultColorRamps.FirstOrDefault(cr => cr.ToString().Contains(cclProps.ColorRamp))?.ToXml();
                            }
                            if (defautColorRampXml == null)
                                defautColorRampXml = defaultColorRamps.FirstOrDefault(cr => cr.ToString() == "Cool To Warm Diverging Color")?.ToXml() ?? defaultColorRamps.FirstOrDefault().ToXml();
                            defaultBivariateColorRampXml = defaultColorRamps.FirstOrDefault(cr => cr.ToString() == "Orange and Blue")?.ToXml() ?? "";           
                        });

                        // Validity can only be lowered here. It stays true only if it was already
                        // true and the stored CCL properties report themselves valid.
                        IsCclValid = IsCclValid && cclProps.IsValid;

                        if (canCclBeOpened)
                        {
                            try
                            {
                                // Variables are rebuilt from strings stored in the CCL properties.
                                // Each restored ValueRow subscribes to presentation-type changes,
                                // and the first value is cached as the current primary or
                                // secondary variable.
                                var selectedVariables = new ObservableCollection<ValueRow>();

                                var variables = await VariableListFactory.GetRestoredVariablesFromString(ServiceManager.DataCollectionService, cclProps.PrimaryVariable, _dataSourceSettings);

                                foreach (var item in variables)
                                {
                                    _primaryVariable = new ValueRow(delegate (ValueRow vr) { }, variables.FirstOrDefault(), SelectionMode.Single, ItemType.Variable, _dataSourceSettings, true);
                                    _primaryVariable.PresentationTypeManager.SelectedPresentationTypesChanged += _variable_IsPresentationTypeChanged;
                                    _currentPrimaryVariable = _primaryVariable?.GetValues(SelectionMode.Single).FirstOrDefault();
                                    selectedVariables.Add(_primaryVariable);
                                }


                                variables = await VariableListFactory.GetRestoredVariablesFromString(ServiceManager.DataCollectionService, cclProps.SecondaryVariable, _dataSourceSettings);

                                foreach (var item in variables)
                                {
                                    _secondaryVariable = new ValueRow(delegate (ValueRow vr) { }, variables.FirstOrDefault(), SelectionMode.Single, ItemType.Variable, _dataSourceSettings, true);
                                    _secondaryVariable.PresentationTypeManager.SelectedPresentationTypesChanged += _variable_IsPresentationTypeChanged;
                                    _currentSecondaryVariable = _secondaryVariable?.GetValues(SelectionMode.Single).FirstOrDefault();
                                    selectedVariables.Add(_secondaryVariable);
                                }
                                // The field is assigned directly, bypassing the property setter,
                                // and the dependent properties are then notified by hand. Any
                                // exception in this block is swallowed, which leaves the previous
                                // variable selection in place.
                                _selectedVariables = selectedVariables;
                                _isSecondVariableSupported = cclProps.SecondaryVariableSupported;
                                NotifyPropertyChanged(() => SelectedVariables);
                                NotifyPropertyChanged(() => IsBivariableEnabled);
                                NotifyPropertyChanged(() => IsSecondVariableSupported);
                                NotifyPropertyChanged(() => CanAddVariables);
                            }
                            catch (Exception)
                            {
                            }


                            // The style gallery includes the bivariate option only when a second
                            // variable is supported. Class breaks is enabled when bivariate mode
                            // is off, bivariate is enabled when it is on, and both are disabled
                            // while a heatmap is the current renderer.
                            if (_isSecondVariableSupported)
                            {
                                _allStyleItems = new List<EnabledRendererGalleryItem>()
                                {
                                    EnabledRendererGalleryItem.CreateNew(FeatureRendererType.ClassBreaks, mitaDorType.mitaDorPolygon,
                                        !IsBivariableEnabled && selectedRendererType != FeatureRendererType.Heatmap),
                                    EnabledRendererGalleryItem.CreateNew(FeatureRendererType.Bivariate, mitaDorType.mitaDorPolygon,
                                        IsBivariableEnabled && selectedRendererType != FeatureRendererType.Heatmap),
                                    EnabledRendererGalleryItem.CreateNew(FeatureRendererType.GradientSymbolSize, mitaDorType.mitaDorPolygon,
                                        selectedRendererType != FeatureRendererType.Heatmap)
                                };

                            }
                            else
                            {
                                _allStyleItems = new List<EnabledRendererGalleryItem>()
                                {
                                    EnabledRendererGalleryItem.CreateNew(FeatureRendererType.ClassBreaks, mitaDorType.mitaDorPolygon,
                                        !IsBivariableEnabled && selectedRendererType != FeatureRendererType.Heatmap),
                                    EnabledRendererGalleryItem.CreateNew(FeatureRendererType.GradientSymbolSize, mitaDorType.mitaDorPolygon,
                                        selectedRendererType != FeatureRendererType.Heatmap)
                                };

                            }

                            // The heatmap gallery item is added only when a heatmap is the current
                            // renderer, and it is always enabled.
                            if (selectedRendererType == FeatureRendererType.Heatmap)
                            {
                                _allStyleItems.Add(EnabledRendererGalleryItem.CreateNew(FeatureRendererType.Heatmap, mitaDorType.mitaDorPolygon, true));
                            }

                            NotifyPropertyChanged(() => AllStyleItems);
                            // Becomes null when the restored renderer type has no gallery item.
                            // For example, a proportional or total-symbol-color renderer finds no
                            // match in this list.
                            _selectedStyleItem = _allStyleItems.FirstOrDefault(e => e.FeatureRendererType == selectedRendererType);
                            NotifyPropertyChanged(() => SelectedStyleItem);

                            // Grid size and orientation are looked up from the locals, which are
                            // initialized to Medium and Horizontal before the renderer is read.
                            _selectedGridSize = _gridSizes.FirstOrDefault(s => s.BivariateGridSizeOption == selectedgridSize);
                            NotifyPropertyChanged(() => SelectedGridSize);
                            NotifyPropertyChanged(() => BivariateNumberOfClasses);

                            _selectedOrientation = _orientations.FirstOrDefault(s => s.Orientation == selectedOrientation);
                            NotifyPropertyChanged(() => SelectedOrientation);

                            // Stored sizes that are not positive fall back to defaults. For
                            // example, a renderer with min/max sizing off leaves both at 0, which
                            // gives a minimum of 4 and a maximum of _defaultMaxSize_.
                            _selectedMinSize = (selectedMinSize > 0) ? selectedMinSize : 4;
                            NotifyPropertyChanged(() => SelectedMinSize);
                            _selectedMaxSize = (selectedMaxSize > 0) ? selectedMaxSize : _defaultMaxSize_;
                            NotifyPropertyChanged(() => SelectedMaxSize);


                            try
                            {
                                // An empty or null renderer ramp falls back to the default chosen
                                // on the queued task. Bivariate layers get their own default.
                                if (string.IsNullOrEmpty(colorRampXML))
                                {
                                    // set defaults
                                    if (selectedRendererType == FeatureRendererType.Bivariate)
                                        _selectedColorRampItem = CreateColorRampItem(defaultBivariateColorRampXml);
                                    else
                                        _selectedColorRampItem = CreateColorRampItem(defautColorRampXml);
                                }
                                else
                                {
                                    _selectedColorRampItem = CreateColorRampItem(colorRampXML);
                                }

                                NotifyPropertyChanged(() => SelectedColorRamp);

                                if (!string.IsNullOrEmpty(templateColorXML))
                                {
                                    // The parsed color is cast to RGB. A non-RGB color throws on
                                    // the cast, and the catch below swallows it, leaving the
                                    // earlier template color in place.
                                    var color = CIMColor.GetColorObject(templateColorXML);
                                    _selectedTemplateColor = (CIMRGBColor)color;
                                }
                                // Runs even when no template color was stored, so the UI color
                                // mirrors whatever _selectedTemplateColor already holds.
                                TemplateUIColor = _selectedTemplateColor.ToUIColor();
                                NotifyPropertyChanged(() => SelectedTemplateColor);
                            }
                            catch (Exception)
                            {
                            }


                            // The available methods depend on the renderer type and must be
                            // refreshed before the lookup. If the restored method is not offered,
                            // the first available method is selected instead.
                            UpdateAvailableClassificationMethods(selectedRendererType);
                            _selectedClassificationMethod = ClassificationMethods.FirstOrDefault(cm => cm.Method == method) ?? ClassificationMethods[0];
                            NotifyPropertyChanged(() => SelectedClassificationMethod);

                            // The class-break controls show only when the renderer supplied a
                            // break count. For example, a gradient-color renderer gives 0, so the
                            // controls are hidden, 5 is used as the count, and only qualitative
                            // ramps are offered.
                            ShowClassBreaksParams = selectedNumberOfClassBreaks > 0;
                            _selectedNumberOfClassBreaks = (selectedNumberOfClassBreaks > 0) ? selectedNumberOfClassBreaks : 5;

                            NotifyPropertyChanged(() => SelectedNumberOfClassBreaks);

                            ColorRampCategories = (selectedNumberOfClassBreaks > 0) ? new ObservableCollection<string> { CommonRes.SequentialColorRamps } :
                                                    new ObservableCollection<string> { CommonRes.QualitativeColorRamps };

                            // Interval info is restored only for standard deviation. For any other
                            // method, the previous _stdDevIntervalInfo is left untouched.
                            if (method == ClassificationMethod.StandardDeviation)
                            {
                                _stdDevIntervalInfo = IntervalSizeToStdDevInfo(selectedStdDevMultiplier);
                                NotifyPropertyChanged(() => SelectedStdDevIntervalInfo);                            
                            }

                            // Classification controls are hidden for total-symbol-color and
                            // heatmap renderers. The template color picker shows only for gradient
                            // symbol size while bivariate mode is off.
                            ShowClassMethodParams = (selectedRendererType != FeatureRendererType.TotalSymbolColor && selectedRendererType != FeatureRendererType.Heatmap);
                            ShowBivarParams = (selectedRendererType == FeatureRendererType.Bivariate);
                            ShowGradSymbParams = (selectedRendererType == FeatureRendererType.GradientSymbolSize);
                            ShowTemplateColorParams = (ShowGradSymbParams && !IsBivariableEnabled);
                            NotifyPropertyChanged(() => ShowSingleVariableColorPicker);

                            // Hexagon availability and the boundary mode come from the stored CCL
                            // properties rather than from the renderer.
                            _boundaryModeIsAvailable = cclProps.IsHexagonsAvailable;
                            NotifyPropertyChanged(() => BoundaryModeIsAvailable);
                            _boundaryMode = cclProps.BoundaryMode;
                            NotifyPropertyChanged(() => SelectedBoundaryMode);

                            // The search text is cleared here, and the finally block may set it
                            // again from the selected level of detail.
                            AoiSearchText = string.Empty ;
                            NotifyPropertyChanged(() => IsStdDevMethodSelected);
                        }
                        else
                            return;
                    }

                    // Reached whether or not the data sources matched, provided the layer had a
                    // stored data source.
                    useSegmentNames_ = await TargetMarketingWizardModel.GetUseSegmentNamesAsync();
                }
            }
            finally
            {
                // Always runs, even after an early return or a swallowed failure, so IsCclValid
                // reflects the layer's state before the dependent lists are reloaded.
                await ValidateColorCodedLayer();
                if (IsCclValid)
                {
                    // Order matters: areas of interest and levels of detail are loaded before
                    // SelectedLevelOfDetail is read for the search text below.
                    await UpdateAreaOfInterestItems();
                    await UpdateLevelsOfDetail();
                    await ReadTOCLayers();
                    // Standard-geography search is turned off for CustomData sources. In that case
                    // the search box shows the selected level of detail's name, or null if none is
                    // selected.
                    IsStdGeoSearchEnabled = !(cclDsInfo.source == ServiceContracts.CalcSource.CustomData);
                    AoiSearchText = IsStdGeoSearchEnabled ? string.Empty : SelectedLevelOfDetail?.ItemName;
                }
                Calculating = false;
            }
        }
        #endregion
    }
}
