/*
 * Keeps the change-detection wizard's shared data in step with the settings shown on the
 * configuration page. OnSettingsChanged receives property-change notifications from Settings and
 * branches on the property name. Most branches copy the new value into the wizard data. Others
 * recompute dependent settings: the method flags, the multidimensional inputs and the list of
 * offered methods. For FromRaster it inspects the chosen raster, either through its layer or by
 * querying a service for raster info, before rebuilding the method list. Page validity is
 * re-evaluated after every branch, even when an exception occurs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

// ReSharper disable RedundantArgumentDefaultValue
// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
	internal partial class CDWizardConfigurationViewModel : WizardPageBase
	{
		/// <summary>
		/// Being async void, the event source cannot await it, so another notification can run
		/// while an earlier FromRaster branch is still awaiting.
		/// </summary>
		private async void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender != Settings)
				return;
			// Without wizard data there is nowhere to store values, so the handler returns before
			// the try and validation is also skipped.
			var wzData = HostAsWizard?.WizardData as IChangeDetectionWizardData;
			if (wzData == null)
				return;

			try
			{
				if (e.PropertyName == "SelectedMethod")
				{
					// A null selection leaves the stored method unchanged, so the flags below are
					// derived from the previous method.
					if (Settings.SelectedMethod != null)
						wzData.ChangeDetectionMethod = Settings.SelectedMethod;

					Settings.IsTimeSeriesDateOfChange = wzData.ChangeDetectionMethod == ChangeDetectionMethod.TimeSeriesDateOfChange;
					Settings.IsCategoricalChange = wzData.ChangeDetectionMethod == ChangeDetectionMethod.CategoricalChange;
					// These three methods share the pixel-value-change flag; for example,
					// SpectralChange sets IsPixelValueChange to true and the other two flags to
					// false.
					var pixelValueChangeMethods = new[]
					{
						ChangeDetectionMethod.PixelValueChange,
						ChangeDetectionMethod.SpectralChange,
						ChangeDetectionMethod.TwoColorViewChange,
					};
					Settings.IsPixelValueChange = pixelValueChangeMethods.Contains(wzData.ChangeDetectionMethod);
					wzData.IsClassifyDifferenceEnabled = wzData.ChangeDetectionMethod != ChangeDetectionMethod.TwoColorViewChange;
				}
				else if (e.PropertyName == "FromRaster")
				{
					wzData.FromRaster = Settings.FromRaster;

					// A mosaic layer is reduced to its image layer so that it takes the same path
					// as a basic raster layer. Any other layer type yields null and falls into the
					// service branch.
					var layer = RFxEditorUtils.GetLayer<Layer>(wzData.FromRaster);
					BasicRasterLayer b = layer as BasicRasterLayer;
					if (layer is MosaicLayer mosaicLayer)
						b = mosaicLayer.GetImageLayer();

					bool isMultiband = false;
					if (b is IInternalBasicRasterLayer basicRasterLayer)
					{
						Settings.IsMultidimensional = basicRasterLayer.IsMultidimensional;
						SetupChangeDetectionType(basicRasterLayer);

						if (Settings.IsMultidimensional)
							SetupMultidimensionalInputs(basicRasterLayer.MultidimensionalInfo);

						//if local layer or raster product layer
						isMultiband = await ValidateRasterPropsAsync(b);
					}
					else
					{
						// service or image server raster layer
						var inputRaster = wzData.FromRaster;
						// The connection is resolved from the item's URI, because no layer object
						// is available to inspect.
						var itemString = ItemInfoHelper.GetItemInfoValue(inputRaster, ItemVisualProps.URI);
						var connectionPath = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemString);
						// query raster info for urls
						var queryResult = await DataSourcesRasterModule.QueryRasterInfoAsync(connectionPath);
						if (queryResult is INativePropertySet nativeProperties)
						{
							// A missing BandCount defaults to 0, so the raster counts as
							// single-band; only more than one band makes it multiband.
							isMultiband = OrthoUtils.GetValue<int>(nativeProperties, "BandCount", 0) > 1;
							if (Settings.IsCategoricalChange)
							{
								Settings.HasAttributeTable = OrthoUtils.GetValue<bool>(nativeProperties, "HasAttributeTable", false);
								bool hasColorFields = OrthoUtils.GetValue<bool>(nativeProperties, "HasColorFields", false);
								this.ShowAttributeTableNotifications(Settings.HasAttributeTable, hasColorFields);
							}

							var info = OrthoUtils.GetValue<string>(nativeProperties, "MultidimensionalInfo", null);
							// The assignment both stores the flag and tests it, so blank or
							// missing info clears IsMultidimensional.
							if (Settings.IsMultidimensional = !string.IsNullOrWhiteSpace(info))
								SetupMultidimensionalInputs(info);
						}
					}

					// The current choice is captured before the list is rebuilt, because
					// rebuilding may replace the available options.
					var selectedMethod = Settings.SelectedMethod;
					ConstructChangeDetectionMethodsList(isMultiband);
					var methods = Settings.ChangeDetectionMethods as ReadOnlyCollection<object>;
					if (methods != null)
					{
						// Each entry's Value is read through dynamic at run time and cast to
						// ChangeDetectionMethod.
						var items = methods.Select(item => (ChangeDetectionMethod)((dynamic)item).Value).ToList();
						// The previous method is kept if it is still offered. Otherwise the first
						// item is chosen, or the default if the list is empty.
						Settings.SelectedMethod = !items.Contains(selectedMethod) ? items.FirstOrDefault() : selectedMethod; // reassign selected value
					}
				}
				else if (e.PropertyName == "ToRaster")
					wzData.ToRaster = Settings.ToRaster;
				else if (e.PropertyName == "SelectedVariable")
					UpdateDimensions();
				else if (e.PropertyName is "SelectedFromDimensionValue" or "SelectedVariable")
				{
					if (Settings.SelectedFromDimensionValue != null)
					{
						Settings.ToDimensionValues =
							_mdimInfoHelper.GetDimensionValuesExcept(Settings.SelectedVariable,
							Settings.SelectedDimension, Settings.SelectedFromDimensionValue, true);
					}
					// The slice definition is rebuilt even when no from value is selected.
					wzData.FromSlice = ConstructDimensionalDefinition("FROM_SLICE");
				}
				else if (e.PropertyName is "SelectedToDimensionValue" or "SelectedVariable")
				{
					if (Settings.SelectedToDimensionValue != null)
					{
						Settings.FromDimensionValues =
							_mdimInfoHelper.GetDimensionValuesExcept(Settings.SelectedVariable,
								Settings.SelectedDimension, Settings.SelectedToDimensionValue, true);
					}
					wzData.ToSlice = ConstructDimensionalDefinition("TO_SLICE");
				}
				else if (e.PropertyName is "SelectedDimension")
					PopulateDimensionValues();
				else if (e.PropertyName == "InputRaster")
					wzData.TimeSeriesInputRaster = Settings.InputRaster;
				else if (e.PropertyName == "ProcessingExtent")
					wzData.ProcessingExtent = Settings.ProcessingExtent;
				else if (e.PropertyName == "UseIndividualFeatures")
					wzData.UseFeaturesForClipping = Settings.UseIndividualFeatures;
				else if (e.PropertyName == "SkipFactorX")
					wzData.SkipFactorX = Settings.SkipFactorX;
				else if (e.PropertyName == "SkipFactorY")
					wzData.SkipFactorY = Settings.SkipFactorY;
				else if (e.PropertyName == "FromClassNameField")
					wzData.FromClassNameField = Settings.FromClassNameField;
				else if (e.PropertyName == "ToClassNameField")
					wzData.ToClassNameField = Settings.ToClassNameField;
			}
			catch (Exception ex)
			{
				// The exception is reported rather than rethrown, since an async void method has
				// no caller to receive it.
				DataSourcesRasterUtils.ProcessException(nameof(CDWizardConfigurationViewModel), nameof(OnSettingsChanged), ex);
			}
			finally
			{
				EnsureIsValid(wzData);
			}
		}
	}
}
