/*
 * Works out whether the orthorectification step is valid and which extra DEM choice it offers.
 * UpdateValidity combines Applies with _isValidDEM and, in custom-products wizard mode with no DEM
 * set, also requires some processing step to be enabled. OnCustomOptions offers the previous
 * step's product DEM only when DEM processing is enabled, and otherwise clears a picker still set
 * to that choice.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoProdOrthorectifyViewModel : OrthoProdProviderBase
  {
    private void UpdateValidity()
    {
      var validityResult = Applies;
      if (IsCustomProductsWizardMode && validityResult && string.IsNullOrWhiteSpace(Settings.OrthomosaicParams.CollectionOrthorectificationDEM))
      {
        dynamic custom = OWPWizardData.CustomizationParameters;

        // With no DEM chosen, the step stays valid only if DEM processing, seamlines, color
        // balance or orthomosaic generation is on; with all four off it becomes invalid.
        validityResult = custom.DEMProcessingIsEnabled || (custom.GenerateSeamlines || custom.ColorBalance || custom.GenerateOrthomosaic);
      }

      IsValid = validityResult && _isValidDEM;
    }

    private Dictionary<object, string> OnCustomOptions()
    {
      if (IsCustomProductsWizardMode)
      {
        dynamic result = OWPWizardData.CustomizationParameters;
        if (result.DEMProcessingIsEnabled == true)
        {
          return new Dictionary<object, string>()
            { { c_USE_PROD_DEM, OrthoMappingResources.UseProductDEMFromPreviousStep } };
        }
      }

      var demProxy = Settings.CollectionOrthorectificationDEMProxy as string;
      // This branch runs only when the product DEM option is not being offered, so a picker still
      // holding that option is reset.
      if (demProxy != null && demProxy == c_USE_PROD_DEM)
      {
        try
        {
          var oldSelectedLayer = Settings.CollectionOrthorectificationDEMPicker as Desktop.DataSourcesRaster.RasterFunctionEditor.LayerListViewModel;
          oldSelectedLayer.TextInput = oldSelectedLayer.SelectedURI = string.Empty;
        }
        catch
        {
        }
      }

      // Returning null means no extra options are offered.
      return null;
    }
  }
}
