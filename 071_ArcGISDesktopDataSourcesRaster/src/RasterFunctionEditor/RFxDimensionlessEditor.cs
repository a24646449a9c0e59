/*
 * Shows or hides a boolean argument editor according to whether the chosen raster, under the
 * current filter, comes down to a single dimensionless slice. InitializeAsync reads the raster and
 * filter argument names from Attributes and resolves them through the host. It then subscribes to
 * the host's ArgumentValueChanged event, and Uninitialize removes that handler, so the two calls
 * must be paired. Each change to either watched argument recomputes Visible.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RFxDimensionlessEditor : RFxArgTypeBoolEditor
    {
        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);

            // Attributes holds up to two semicolon-separated names. For example,
            // "InRaster;SliceFilter" gives raster "InRaster" and filter "SliceFilter", while
            // ";SliceFilter" keeps the default raster name. Any parts after the second are
            // ignored.
            if (!string.IsNullOrWhiteSpace(Attributes))
            {
                var splittedAttributes = Attributes.Trim().Split(';');
                if (splittedAttributes.Length > 0 && !string.IsNullOrWhiteSpace(splittedAttributes[0]))
                {
                    _rasterArgName = splittedAttributes[0].Trim();
                }

                if (splittedAttributes.Length > 1 && !string.IsNullOrWhiteSpace(splittedAttributes[1]))
                {
                    _filterArgName = splittedAttributes[1].Trim();
                }
            }

            // This runs even when Attributes is empty, so the default names "Raster" and "Filter"
            // are also mapped through the host.
            _rasterArgName = Host.GetCurrentName(this, _rasterArgName);
            _filterArgName = Host.GetCurrentName(this, _filterArgName);

            Host.ArgumentValueChanged += new RFxArgumentValueChangedEventHandler(OnArgumentValueChanged);
        }

        public override void Uninitialize()
        {
            Host.ArgumentValueChanged -= new RFxArgumentValueChangedEventHandler(OnArgumentValueChanged);

            base.Uninitialize();
        }

        private async void OnArgumentValueChanged(object sender, RFxArgumentValueChangedEventArgs e)
        {
            if (e.Name != _rasterArgName && e.Name != _filterArgName)
            {
                return;
            }

            bool dimensionlessSlice = false;
            var raster = Host.GetCurrentValue(_rasterArgName) as IRasterFunctionInputRaster;
            // A missing raster, a value that is not an IRasterFunctionInputRaster, or a raster
            // without raster info all count as dimensionless, so the editor is shown.
            if (raster?.GetRasterInfo() is null)
            {
                dimensionlessSlice = true;
            }
            else
            {
                string filter = (Host.GetCurrentValue(_filterArgName) as string) ?? string.Empty;
                // An empty or non-string filter leaves the flag false, which hides the editor.
                if (!string.IsNullOrEmpty(filter))
                {
                    Dictionary<string, object> argumentsObject = new()
                    {
                        { "rasterID", raster.ID },
                        { "filterJoStr", filter }
                    };
                    string cmdArgJoStr = RFxEditorUtils.JsonToString(argumentsObject);
                    // The native command receives the raster ID and filter as a JSON string. Any
                    // result that is not a boxed bool, including null, counts as false.
                    dimensionlessSlice = await Host.ExecuteNativeCallAsync<object>(() => Host.Execute("doesMdimRasterReduceToSingleSlice", cmdArgJoStr)) as bool? ?? false;
                }
            }

            Visible = dimensionlessSlice;
        }

        private string _rasterArgName = "Raster";
        private string _filterArgName = "Filter";
    }
}
