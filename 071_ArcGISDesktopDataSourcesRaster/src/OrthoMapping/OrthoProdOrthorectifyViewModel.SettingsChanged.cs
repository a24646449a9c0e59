/*
 * Keeps the orthorectification wizard's OrthomosaicParams in step with its Settings object by
 * reacting to settings property-change notifications. Each recognised property name copies its
 * value, or a derived DEM choice, into OrthomosaicParams, and the two DEM cases also await a DEM
 * analysis. After any notification the view model is marked dirty, revalidated and the shared
 * wizard data raises its own change notification.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoProdOrthorectifyViewModel : OrthoProdProviderBase

    {
        #region Event handlers

        /// <summary>
        /// Declared async void, so every await must stay inside the try block; otherwise a failed
        /// DEM analysis would escape as an unobserved exception. Unlisted property names skip the
        /// switch but still reach the dirty, validate and notify steps.
        /// </summary>
        private async void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {

                    // The proxy is copied and analysed whatever the current DEMMode is.
                    case "CollectionOrthorectificationDEMProxy":
                        Settings.OrthomosaicParams.CollectionOrthorectificationDEM = Settings.CollectionOrthorectificationDEMProxy;
                        // Analyze DEM
                        await AnalyzeSelectedDEMAsync(Settings.CollectionOrthorectificationDEMProxy);
                        break;
                    case "DEMMode":

                        // Any mode other than InputDEM or DEMProduct is stored as "RefDEM".
                        Settings.OrthomosaicParams.DEMMode = Settings.DEMMode == esriDEMMode.InputDEM ? "InputDEM" : (Settings.DEMMode == esriDEMMode.DEMProduct ? "DEMProduct" : "RefDEM");
                        // The flag is true only for DEMProduct mode outside the custom products
                        // wizard.
                        Settings.ShowDEMMode = IsCustomProductsWizardMode == false && Settings.DEMMode == esriDEMMode.DEMProduct;

                        // For example, InputDEM falls through both checks and uses the proxy,
                        // while DEMProduct in the custom products wizard uses c_USE_PROD_DEM. The
                        // chosen value is then analysed.
                        if (Settings.DEMMode == esriDEMMode.RefDEM)
                        {
                            Settings.OrthomosaicParams.CollectionOrthorectificationDEM = _wksRefDEM;
                        }
                        else
                        {
                            if (Settings.DEMMode == esriDEMMode.DEMProduct)
                            {
                                if (IsCustomProductsWizardMode)
                                {
                                    Settings.OrthomosaicParams.CollectionOrthorectificationDEM = c_USE_PROD_DEM;
                                }
                                else
                                {
                                    Settings.OrthomosaicParams.CollectionOrthorectificationDEM = Settings.SelectedDEMProduct;
                                }
                            }
                            else
                            {
                                Settings.OrthomosaicParams.CollectionOrthorectificationDEM = Settings.CollectionOrthorectificationDEMProxy;

                            }
                        }

                        // Analyze DEM
                        await AnalyzeSelectedDEMAsync(Settings.OrthomosaicParams.CollectionOrthorectificationDEM);

                        break;
                    case "ZFactor":
                        Settings.OrthomosaicParams.ZFactor = Settings.ZFactor;
                        break;
                    case "ZOffset":
                        Settings.OrthomosaicParams.ZOffset = Settings.ZOffset;
                        break;
                    case "ApplyGeoid":
                        Settings.OrthomosaicParams.ApplyGeoid = Settings.ApplyGeoid;
                        break;
                    case "SelectedDEMProduct":
                        // Picks the DEM the same way as the DEMProduct branch above, but runs no
                        // DEM analysis.
                        Settings.OrthomosaicParams.CollectionOrthorectificationDEM = IsCustomProductsWizardMode ? c_USE_PROD_DEM : Settings.SelectedDEMProduct;
                        break;
                }
                // These steps run after every case, once any awaited analysis has finished.
                IsDirty = true;
                UpdateValidity();

                OWPWizardData.NotifyPropertyChanged();

            }
            catch (Exception err)
            {
                // Values copied before the failure are not rolled back, and the dirty, validate
                // and notify steps are skipped.
                OrthoUtils.ProcessException(nameof(OrthoProdOrthorectifyViewModel), nameof(OnSettingsChanged), err);
            }
        }

        #endregion

    }
}
