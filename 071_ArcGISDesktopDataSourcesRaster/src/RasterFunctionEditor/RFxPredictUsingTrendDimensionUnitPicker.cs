/*
 * Shows this enum editor only when the selected raster's TrendParameters name "StdTime" as its
 * dimension and the dimension definition type argument equals 1. InitializeAsync takes the raster
 * argument name from Attributes, maps both names through the host and subscribes to
 * ArgumentValueChanged. Uninitialize must remove that handler. The costly raster check runs only
 * when the raster argument changes, and its result is cached for later definition-type changes.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RFxPredictUsingTrendDimensionUnitPicker : RFxArgTypeEnumEditor
    {
        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);

            if (!string.IsNullOrWhiteSpace(Attributes))
            {
                _rasterArgName = Attributes.Trim();
            }

            _rasterArgName = Host.GetCurrentName(this, _rasterArgName);
            _dimDefTypeArgName = Host.GetCurrentName(this, _dimDefTypeArgName);

            Host.ArgumentValueChanged += new RFxArgumentValueChangedEventHandler(OnArgumentValueChanged);
        }

        public override void Uninitialize()
        {
            Host.ArgumentValueChanged -= new RFxArgumentValueChangedEventHandler(OnArgumentValueChanged);

            base.Uninitialize();
        }

        private async void OnArgumentValueChanged(object sender, RFxArgumentValueChangedEventArgs e)
        {
            if (e.Name != _rasterArgName && e.Name != _dimDefTypeArgName)
            {
                return;
            }

            if (e.Name == _rasterArgName)
            {
                // The flag is cleared first, so a raster without raster info, TrendParameters or
                // DimensionName hides the editor.
                _isStdTimeBasedTrendRaster = false;
                if (Host.GetCurrentValue(_rasterArgName) is IRasterFunctionInputRaster raster &&
                    raster.GetRasterInfo() is not null &&
                    await raster.GetRasterKeyPropertyAsync("TrendParameters") is INativePropertySet oProperties)
                {
                    if (oProperties.ContainsKey("DimensionName"))
                    {
                        string dimensionName = oProperties.GetValue("DimensionName") as string;
                        // The comparison ignores case, so "stdtime" matches. A null or non-string
                        // dimension name does not match.
                        _isStdTimeBasedTrendRaster = string.Compare(dimensionName, "StdTime", ignoreCase: true) == 0;
                    }
                }
            }

            // Visibility needs both conditions. For example, a StdTime trend raster with
            // definition type 0 stays hidden, and any other dimension with type 1 also stays
            // hidden.
            int dimDefType = RFxEditorUtils.GetValue<int>(Host.GetCurrentValue(_dimDefTypeArgName), null);
            Visible = _isStdTimeBasedTrendRaster && dimDefType == 1;
        }

        /// <summary>
        /// Result of the last raster check. It stays false until a raster change proves otherwise,
        /// so earlier definition-type changes keep the editor hidden.
        /// </summary>
        private bool _isStdTimeBasedTrendRaster = false;
        private string _rasterArgName = "Raster";
        private string _dimDefTypeArgName = "DimensionDefinitionType";
    }
}
