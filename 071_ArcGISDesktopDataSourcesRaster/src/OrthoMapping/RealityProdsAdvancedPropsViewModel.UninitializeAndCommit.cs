/*
 * Tears down and commits this advanced-properties view model, and keeps derived display flags and
 * cellsize settings in step as the two shared parameter wrappers change. Uninitialize detaches the
 * change handler, removes three named feature pickers, drops cached references and disposes both
 * wrappers. CommitAsync flushes both wrappers, then sends _productProcessingParams either to the
 * active session or through the module's OrthoMapper. OnPropertiesChanged is the single handler
 * both wrappers feed while subscribed.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.ComponentModel;
using System.Dynamic;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class RealityProdsAdvancedPropsViewModel : ViewModelBase
    {
        /// <summary>
        /// Handlers are detached before the wrappers are disposed at the end, so no change raised
        /// during disposal reaches OnPropertiesChanged.
        /// </summary>
        public void Uninitialize()
        {
            // Unsubscribe FROM both child vms
            ((INotifyPropertyChanged)Properties.SharedGeneralParameters).PropertyChanged -= OnPropertiesChanged;
            ((INotifyPropertyChanged)Properties.SharedAdvancedParameters).PropertyChanged -= OnPropertiesChanged;

            // Release PickerHelper instances and delete picker objects
            foreach (var picker in new[] { "ProductBoundary", "CorrectionFeatures", "WaterbodyFeatures" })
            {
                // Each name is a property of the advanced parameters that has a feature picker to
                // release.
                RemoveNamedFeaturePicker(Properties.SharedAdvancedParameters, picker);
            }

            // clear property provider object
            if (!Properties.IsRPM)
            {
                // The processing folder property info is only destroyed when IsRPM is false.
                OrthoUtils.DestroyBrowsablePropertyInfo(Properties.ProcessingFolderInfo);
            }

            _wksInfo = null;
            _activeSession = null;
            _productProcessingParams = null;

            // Dispose our ObservableNativePSWrapper instances
            (Properties.SharedGeneralParameters as IDisposable)?.Dispose();
            (Properties.SharedAdvancedParameters as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Both wrappers are flushed before the parameters are sent. An active session takes
        /// precedence; otherwise the update goes through OrthoMapper with the workspace info as
        /// product processing parameters.
        /// </summary>
        public System.Threading.Tasks.Task CommitAsync()
        {
            // This will flush changes
            (Properties.SharedGeneralParameters as ObservableNativePSWrapper)?.Flush();
            (Properties.SharedAdvancedParameters as ObservableNativePSWrapper)?.Flush();

            if (_activeSession != null)
            {
                return _activeSession.SetProductProcessingParametersAsync(_productProcessingParams);
            }
            else
            {
                return DataSourcesRasterModule.OrthoMapper.UpdateProcessingParametersAsync(_wksInfo, esriOrthoWksProcessingParamsType.ProductProcessingParams, _productProcessingParams);
            }
        }

        private void OnPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    // Product Properties that may cause cellsizeFactor update...
                    case "ScenarioType": // Determines ResoVal for geometry calc. But user can set back to CUSTOM if wants. 
                        // A scenario change recomputes both visibility flags and then calls
                        // CheckUpdateCellsizeFactor.
                        Properties.ShowMetaProps = CanShowMetaProps();
                        Properties.ShowOverlapParams = CanShowOverlapParams();
                        CheckUpdateCellsizeFactor();
                        break;
                    case "CellsizeOpt":
                        // this affects cellsize geometry computation.
                        Properties.SharedGeneralParameters.UseCellsizeFactor = Properties.SharedGeneralParameters.CellsizeOpt == "FACTOR";
                        break;
                    case "AutoCellsize":
                    case "Quality":
                    case "ForwardOverlap":
                    case "SidewardOverlap":
                        CheckUpdateCellsizeFactor();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to ProcessException instead of propagating back to
                // whichever wrapper raised the event.
                OrthoUtils.ProcessException(nameof(RealityProdsAdvancedPropsViewModel), "OnPropertiesChanged", ex);
            }
        }

        /// <summary>
        /// For example, "ProductBoundary" becomes "ProductBoundaryPicker".
        /// </summary>
        private string MakePickerName(string propName) => propName + "Picker";
    }
}
