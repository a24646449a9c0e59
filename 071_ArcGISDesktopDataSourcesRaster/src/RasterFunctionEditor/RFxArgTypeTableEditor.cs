/*
 * Provides input editors for specific raster function arguments, all built on the dataset editor:
 * tables, LAS data, terrains and processing templates, plus static helpers for multidimensional
 * arguments. Each editor's Input setter either stores a raster input directly or defers, through
 * its own DelayedInvoker, resolving a string to an item and opening it through the host, then
 * assigns the opened object when it arrives. A table editor tied to a raster attribute table
 * subscribes to the host's ArgumentValueChanged in InitializeAsync and unsubscribes in
 * Uninitialize. While subscribed, it copies the dependent raster's attribute table whenever that
 * argument changes. The helper class reads multidimensional info from a raster argument on the
 * native thread and fills enum editors with dimension values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    // editor for TableArgument, e.g. ReduceAttributeFunction.InputTable
    internal class RFxArgTypeTableEditor : RFxArgTypeInputDatasetEditor
    {
        /// <summary>
        /// Decided once in InitializeAsync from the data type ID; it selects the layer-list path
        /// there and the browser filter in OnBrowseInput.
        /// </summary>
        private bool _argTypeIsFeatureClass = false; // either raster/table
        private string _ratArgName = String.Empty; // name of dependent raster arg if this editor is for RAT arg
        /// <summary>
        /// Separate from the base editor's own builder and filled only for feature-class arguments,
        /// so layer picks are ignored for plain tables.
        /// </summary>
        private ActiveViewLayerListBuilder _layerListBuilder;
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            // all _argTypeIsXXX properties should be set already at this stage
            await base.InitializeAsync(host, argInfo);

            // Read after base initialization so that ArgumentInfo is available.
            _argTypeIsFeatureClass = (ArgumentInfo.DataType.TypeID == "featureclass");

            if (_argTypeIsFeatureClass)
            {
                _layerListBuilder = new ActiveViewLayerListBuilder();

                HasURIs = true;

                _layerListBuilder.Initialize(delegate
                {
                    URIs = new ReadOnlyObservableCollection<string>(
                           new ObservableCollection<string>(_layerListBuilder.GetLayerURIs()));
                },
                    new List<Predicate<Layer>>()
                    {
                        ActiveViewLayerListBuilder.IsFeatureLayer
                    });
            }
            else
            {
                // For a non-feature-class argument, the data type may name a dependent raster
                // argument whose attribute table this argument mirrors; a blank name means no
                // dependency.
                _ratArgName = ArgumentInfo.DataType.GetRATArgumentName();
                if (!string.IsNullOrWhiteSpace(_ratArgName))
                {
                    // get the name of the dependent argument(Raster property)
                    _ratArgName = Host.GetCurrentName(this, _ratArgName);
                    // The table is pulled from the dependent raster only if the current value is
                    // not a valid input table proxy, so a valid existing table survives
                    // initialization. A null value counts as not valid, because the
                    // null-conditional result is not true.
                    if (((ArgumentValue as RFxInputTableProxy)?.IsValid) != true)
                    {
                        TrySyncFromDepArg();
                    }

                    // listen to dep argument changing event
                    Host.ArgumentValueChanged += OnArgumentValueChanged;
                }
            }
        }

        /// <summary>
        /// Unsubscribes under the same condition used for subscribing, so the handler does not
        /// outlive the editor.
        /// </summary>
        public override void Uninitialize()
        {
            if (!string.IsNullOrWhiteSpace(_ratArgName))
            {
                Host.ArgumentValueChanged -= OnArgumentValueChanged;
            }

            base.Uninitialize();
        }

        public string HintText { get; private set; }

        public override object Input
        {
            get { return base.Input; }
            set
            {
                if (EqualityComparer<object>.Default.Equals(base.Input, value))
                {
                    return;
                }

                bool argSet = false;
                // Layer picks are honored only for feature-class arguments, because the builder is
                // created only for them.
                if (_argTypeIsFeatureClass && SelectedURI != null && SelectedURI is string &&
                    _layerListBuilder != null && _layerListBuilder.ContainsLayer(SelectedURI as string))
                {
                    argSet = true;

                    ArcGIS.Desktop.Mapping.Layer selectedLayer = _layerListBuilder.GetLayer(SelectedURI as string);

                    _delayedInvoker.Invoke(async () =>
                    {
                        try
                        {
                            // The picked layer is opened as a table input, not as a raster; a null
                            // result leaves the raw value in place.
                            var tableInput = await Host.OpenLayerAsTableInputAsync(selectedLayer);
                            if (tableInput != null)
                            {
                                // StoreValueAsync(tableInput) must be performed on managed thread to keep host's _managedArgValues in
                                //  sync with native
                                base.Input = tableInput;
                            }
                        }
                        catch
                        { }
                    });

                    SelectedURI = null;
                }

                // A non-picked string is treated as a table path and resolved to a catalog item
                // after trimming.
                var table = value as string;
                if (!argSet && !string.IsNullOrEmpty(table))
                {
                    _delayedInvoker.Invoke(async () =>
                    {
                        try
                        {
                            var item = await ItemInfoHelper.GetItemInfoValueAsync(table.Trim());
                            // The item must resolve and carry a non-empty catalog path before the
                            // host is asked to open it.
                            if (item != null && !String.IsNullOrEmpty(item.Value.catalogPath))
                            {
                                var tableInput = await Host.OpenTableInputAsync(item.Value);
                                if (tableInput != null)
                                {
                                    // StoreValueAsync(tableInput) must be performed on managed thread to keep host's _managedArgValues in
                                    //  sync with native
                                    base.Input = tableInput;
                                }
                            }
                        }
                        catch { }
                    });
                }

                // don't return value on current thread wait for delayInvoker to get the valid table, 
                // why this may cause problem is because when invoker is executing callback on different thread, the 
                // tool param might be changed again and conflict with the value callback is geting
                base.Input = value;
            }
        }

        /// <summary>
        /// Unlike the base editor, this assigns through this class's Input setter. A non-string
        /// value skips the deferred table open, unless a feature layer URI is still selected.
        /// </summary>
        protected override async void OnBrowseInput(object o)
        {
            IEnumerable<Item> browseItems = RFxEditorUtils.ShowTableBrowser(o, _argTypeIsFeatureClass, false);
            if (browseItems == null)
            { return; }

            var tableInput = await Host.OpenTableInputAsync((browseItems.FirstOrDefault() as IItemInternal).ItemInfoValue);
            if (tableInput == null)
            {
                return;
            }

            Input = tableInput;
        }

        /// <summary>
        /// Ignores changes to every argument except the dependent raster argument.
        /// </summary>
        private void OnArgumentValueChanged(object sender, RFxArgumentValueChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_ratArgName) && e.Name == _ratArgName)
            {
                TrySyncFromDepArg();
            }
        }

        /// <summary>
        /// An async void method, so callers do not wait for it; the attribute table is applied
        /// whenever the await completes.
        /// </summary>
        private async void TrySyncFromDepArg()
        {
            if (string.IsNullOrWhiteSpace(_ratArgName))
            {
                return;
            }

            // If the dependent argument does not currently hold a raster input, the current table
            // value is left unchanged.
            var dataset = Host.GetCurrentValue(_ratArgName) as IRasterFunctionInputRaster;
            if (dataset != null)
            {
                Task<IRasterFunctionInputTable> task = null;
                task = dataset.GetRasterAttributeTableAsync();
                if (task != null)
                {
                    var attrTable = await task; // clone attribute table: dependent raster dataset could be updated
                    if (attrTable != null)
                    {
                        // The attribute table of the dependent raster replaces the current input.
                        base.Input = attrTable;
                    }
                    else
                    {
                        // Input is cleared only when it is itself a raster attribute table. A
                        // non-RAT table chosen by the user survives switching to a raster without
                        // an attribute table.
                        var argInput = base.Input as RFxTableInputInfo;
                        if (argInput != null && argInput.IsRAT)
                        {
                            base.Input = null;
                        }
                    }
                }
            }
        }
    }

    // Specialized editor for MinLAS/MaxLAS/MultipartLAS reusing atrributes: RId, name, displayname, tootip 
    internal class RFxArgTypeLasEditor : RFxArgTypeInputDatasetEditor
    {
        /// <summary>
        /// Separate invoker used only by this editor's Input setter.
        /// </summary>
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);

            // Set before the branch below, because Commit and OnBrowseInput also depend on it.
            IsLasDataset = ArgumentInfo.DataType.IsLasDataset();

            // For LAS file or folder functions, the value comes from the LasFile or LasFolder
            // argument. A file is opened as a raster; a folder is kept as its path string. LasFile
            // wins when both are set.
            if (!IsLasDataset)
            {
                var lasFile = Host.GetArgumentValue("LasFile") as string;
                var lasFolder = Host.GetArgumentValue("LasFolder") as string;

                if (!string.IsNullOrEmpty(lasFile))
                {
                    var itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(lasFile);
                    ArgumentValue = await Host.OpenRasterInputAsync(itemInfo.Value);
                }
                else if (!string.IsNullOrEmpty(lasFolder))
                {
                    this.ArgumentValue = lasFolder;
                }
            }
        }

        /// <summary>
        /// For LAS file or folder functions, writes back to one of the two host arguments depending
        /// on the value. A raster input sends its catalog path to LasFile; anything else goes to
        /// LasFolder unchanged.
        /// </summary>
        public override void Commit()
        {
            if (!IsLasDataset)
            {
                if (ArgumentValue is IRasterFunctionInputRaster) // It is LasFile raster function
                {
                    Host.SetArgumentValue("LasFile", (ArgumentValue as RFxInputRasterProxy).Info.ItemInfo.catalogPath);
                }
                else
                {
                    Host.SetArgumentValue("LasFolder", ArgumentValue);
                }
            }
            else
            {
                base.Commit();
            }
        }

        public override object Input
        {
            get { return base.Input; }
            set
            {
                if (EqualityComparer<object>.Default.Equals(base.Input, value))
                {
                    return;
                }

                // A raster input is stored directly with no deferred open.
                if (value is IRasterFunctionInputRaster)
                {
                    base.Input = value;
                    return;
                }

                // Unlike the base editor, the raw string is not stored first; Input keeps its old
                // value until the deferred callback assigns a folder path or an opened raster.
                _delayedInvoker.Invoke(async () =>
                {
                    try
                    {
                        var itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(value as string);
                        // A general folder is kept as the raw path string rather than opened,
                        // which is what Commit later writes to LasFolder.
                        if (itemInfo.Value.typeID == "folder_general")
                        {
                            base.Input = value;
                            return;
                        }

                        var proxyRaster = await Host.OpenRasterInputAsync(itemInfo.Value);
                        if (proxyRaster == null)
                        {
                            return;
                        }
                        // StoreValueAsync(proxyRaster) must be performed on managed thread to keep host's _managedArgValues in
                        //  sync with native
                        base.Input = proxyRaster;
                    }
                    catch { }
                });
            }
        }

        /// <summary>
        /// Set in InitializeAsync from the argument's data type. It selects between the LAS dataset
        /// path and the LasFile/LasFolder path in Commit, and is passed to the browser.
        /// </summary>
        public bool IsLasDataset
        {
            get;
            protected set;
        }

        protected override async void OnBrowseInput(object o)
        {
            var proxyRaster = RFxEditorUtils.ShowLasBrowser(o, false, IsLasDataset)?.FirstOrDefault();

            if (proxyRaster == null)
            {
                return;
            }

            var itemInfo = (proxyRaster as IItemInternal).ItemInfoValue;
            // Folders are assigned as their path string; other items are opened as raster inputs,
            // matching the setter's split.
            if (itemInfo.typeID == "folder_general")
            {
                Input = proxyRaster.Path;
            }
            else
            {
                Input = await Host.OpenRasterInputAsync(itemInfo);
            }
        }
    }

    // Specialized editor for FromTerrain function reusing atrributes: RId, name, displayname, tootip 
    internal class RFxArgTypeTerrainEditor : RFxArgTypeInputDatasetEditor
    {
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        /// <summary>
        /// Same pattern as the LAS setter without the folder case: raster inputs are stored
        /// directly, and strings are resolved and opened later, leaving Input unchanged until then.
        /// </summary>
        public override object Input
        {
            get { return base.Input; }
            set
            {
                if (EqualityComparer<object>.Default.Equals(base.Input, value))
                {
                    return;
                }

                if (value is IRasterFunctionInputRaster)
                {
                    base.Input = value;
                    return;
                }

                _delayedInvoker.Invoke(async () =>
                {
                    try
                    {
                        var itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(value as string);
                        var proxyRaster = await Host.OpenRasterInputAsync(itemInfo.Value);
                        if (proxyRaster == null)
                        {
                            return;
                        }
                        // StoreValueAsync(proxyRaster) must be performed on managed thread to keep host's _managedArgValues in
                        //  sync with native
                        base.Input = proxyRaster;
                    }
                    catch { }
                });
            }
        }

        protected override async void OnBrowseInput(object o)
        {
            var proxyRaster = RFxEditorUtils.ShowTerrainBrowser(0, false)?.FirstOrDefault();
            if (proxyRaster == null)
            {
                return;
            }

            var itemInfo = (proxyRaster as IItemInternal).ItemInfoValue;

            // A null open result leaves the current input unchanged.
            var rasterInput = await Host.OpenRasterInputAsync(itemInfo);
            if (rasterInput == null)
            {
                return;
            }

            Input = rasterInput;
        }
    }

    // Specialized editor for template argument of NaiveDBCalibrate function 
    internal class RFxArgTypeTemplateEditor : RFxArgTypeInputDatasetEditor
    {
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);

            // An existing raster value is sent through Input at initialization; any other value
            // returns early and leaves Input unset.
            var template = ArgumentValue as IRasterFunctionInputRaster;
            if (template == null)
            {
                return;
            }

            Input = template;
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
        }

        public override void Commit()
        {
            // A value that was modified to null clears the host argument instead of committing it.
            if (IsModified && ArgumentValue == null)
            {
                Host.ClearArgumentValue(ArgumentInfo.Name);
            }
            else
            {
                base.Commit();
            }
        }

        public override object Input
        {
            get { return base.Input; }
            set
            {
                if (EqualityComparer<object>.Default.Equals(base.Input, value))
                {
                    return;
                }

                if (value is IRasterFunctionInputRaster) // It is template raster function
                {
                    base.Input = value;
                    return;
                }

                // Any value that is neither a raster input nor a non-blank string, including null
                // and non-string objects, clears the input.
                if (string.IsNullOrWhiteSpace(value as string)) // clear the value
                {
                    base.Input = null;
                    return;
                }

                _delayedInvoker.Invoke(async () =>
               {
                   try
                   {
                       // The path is handed to the host's openRFxTemplate command; a null result
                       // leaves the current input unchanged.
                       var template = await Host.ExecuteAsync("openRFxTemplate", value as string);
                       if (template != null)
                       {
                           base.Input = template;
                       }
                   }
                   catch (Exception ex)
                   {
                       // Unlike the other editors, failures here are reported rather than silently
                       // swallowed.
                       DataSourcesRasterUtils.ProcessException("RFxArgTypeTemplateEditor", "Input", ex, "");
                   }
               });
            }
        }

        protected override async void OnBrowseInput(object o)
        {
            try
            {
                string[] rfxFiles = await DataSourcesRasterModule.InternalShowRasterFxBrowserAsync(
                    RasterResources.SelectProcessingTemplate,
                    false, false, true);

                // A cancelled browse yields an empty string, which the setter turns into a cleared
                // input. More than one returned file makes SingleOrDefault throw, which is
                // reported below.
                Input = rfxFiles?.SingleOrDefault() ?? string.Empty;
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException("RFxArgTypeTemplateEditor", "OnBrowseInput", ex, "");
            }
        }
    }

    internal static class RFxMdimArgEditHelper
    {
        public static string c_IgnoreValueFlag = "#iGn0re";

        /// <summary>
        /// Returns the parsed multidimensional info, or null, paired with whether the raster has
        /// raster info. No raster argument gives (null, false); a real raster with an empty info
        /// string gives (null, true).
        /// </summary>
        public static async Task<(MultidimensionalInfoHelper2, bool)> GetMultidimensionalInfoAsync(
            IRFxArgumentsEditor host, string rasterArgName)
        {
            var rasterArg = host?.GetCurrentValue(rasterArgName) as IRasterFunctionInputRaster;
            if (rasterArg == null)
            {
                return (null, false);
            }

            bool isRealRaster = rasterArg.GetRasterInfo() != null;

            var mdInfoString = await host.ExecuteNativeCallAsync<string>(() =>
            {
                // get mdinfo on native thread... this is a slow call
                return rasterArg.GetMultidimensionalInfo();
            });

            if (String.IsNullOrEmpty(mdInfoString))
            {
                return (null, isRealRaster);
            }

            var mdi = new MultidimensionalInfoHelper2();
            mdi.Initialize(mdInfoString);

            // An info string that fails to parse into a valid helper is reported as null, just
            // like an empty one.
            if (!mdi.IsValid)
            {
                mdi = null;
            }

            return (mdi, isRealRaster);
        }

        /// <summary>
        /// Matches the picker's selected dimension case-insensitively against five time-like names,
        /// so "stdtime" counts. A null picker or a non-string value returns false.
        /// </summary>
        public static bool IsTimeDimensionSelected(RFxDimensionsListEditor dimensionPicker)
        {
            if (dimensionPicker == null)
            {
                return false;
            }

            return (StringComparer.OrdinalIgnoreCase.Compare(dimensionPicker.ArgumentValue as string, "StdTime") == 0 ||
                    StringComparer.OrdinalIgnoreCase.Compare(dimensionPicker.ArgumentValue as string, "Date") == 0 ||
                    StringComparer.OrdinalIgnoreCase.Compare(dimensionPicker.ArgumentValue as string, "Time") == 0 ||
                    StringComparer.OrdinalIgnoreCase.Compare(dimensionPicker.ArgumentValue as string, "AcquisitionDate") == 0 ||
                    StringComparer.OrdinalIgnoreCase.Compare(dimensionPicker.ArgumentValue as string, "acquisition_date") == 0);
        }

        /// <summary>
        /// Each dimension value supplies its display string as both key and value; a null picker
        /// yields a null array.
        /// </summary>
        public static RasterEnumItemInfo[] GetDimensionValuesDomain(RFxDimensionsListEditor dimensionPicker)
        {
            var dimValues = dimensionPicker?.GetDimensionValues("");

            return dimValues?.Select(dv => new RasterEnumItemInfo() { Key = dv.DisplayString, Value = dv.DisplayString }).ToArray();
        }

        /// <summary>
        /// maxValues selects the Max end of each value range, otherwise Min; the chosen end is used
        /// for both key and value.
        /// </summary>
        public static RasterEnumItemInfo[] GetDimensionValuesDomainForRange(
            RFxDimensionsListEditor dimensionPicker, bool maxValues = false)
        {
            var dimValues = dimensionPicker?.GetDimensionValues("");

            return dimValues?.Select(dv => new RasterEnumItemInfo() { Key = (maxValues ? dv.Max : dv.Min), Value = (maxValues ? dv.Max : dv.Min) }).ToArray();
        }

        public static void PopulateDimensionValues(
            RFxArgTypeEnumEditor editor, RasterEnumItemInfo[] dimValues, bool retain, bool isNew = false, bool editable = false)
        {
            if (editor == null)
            {
                return;
            }

            // With retain false, the editor ends up empty even if the old value exists in the new
            // domain.
            var val = retain ? editor.ArgumentValue : string.Empty;

            if (!isNew)
            {
                // Skipped for a new editor, which has no old domain to clear; the value to keep is
                // passed along when clearing.
                editor.ClearDomainItems(val);
            }

            if (dimValues != null)
            {
                editor.SetDomainItems(dimValues);
            }

            editor.IsEditable = editable;
            // Assigned last, after the new domain items and the editable flag are in place.
            editor.ArgumentValue = val;
        }
    }
}
