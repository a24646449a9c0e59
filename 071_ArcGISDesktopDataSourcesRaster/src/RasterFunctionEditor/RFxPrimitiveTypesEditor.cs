using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    #region Predefined Editors

    /// <summary>
    /// Provides MSImage Sensor picking.
    /// </summary>
    internal class RFxPansharpenSensorPicker : RFxArgTypeEnumEditor
    {
        /// <summary>
        /// Default name of the multispectral image argument. Initialization replaces it with the
        /// host's current name for it.
        /// </summary>
        private string _msImageArgName = "MSImage";

        #region Overridden methods

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
            // get "MSImage" arg name incase it is changed
            _msImageArgName = Host.GetCurrentName(this, _msImageArgName);
            // get the sensor types supported for pansharpening
            IEnumerable<string> sensorArray = await Host.ExecuteAsync("getPansharpeningRasterTypesForGUI", null) as string[];
            // Each sensor name serves as both key and display value.
            SetDomainItems(sensorArray.Select(i => new RasterEnumItemInfo { Key = i, Value = i }));
            // Paired with the removal in Uninitialize, so the host does not keep calling a
            // released editor.
            Host.ArgumentValueChanged += OnArgumentValueChanged;
        }

        public override void Uninitialize()
        {
            Host.ArgumentValueChanged -= OnArgumentValueChanged;
            base.Uninitialize();
        }

        #endregion

        /// <summary>
        /// The sensor is inferred only when the MSImage argument changes and no sensor has been
        /// chosen yet, so a user's pick is never overwritten.
        /// </summary>
        private async void OnArgumentValueChanged(object sender, RFxArgumentValueChangedEventArgs e)
        {
            // only care about the named argument
            if (e.Name != _msImageArgName)
                return;

            // user has picked a valid value already
            if (!string.IsNullOrEmpty(ArgumentValue as string))
                return;

            // only infers the sensor from an input raster
            if (!(e.Value is IRasterFunctionInputRaster raster))
                return;

            // A raster without raster info is skipped before the busy state is set.
            if (raster.GetRasterInfo() == null)
            {
                return;
            }
            Host.SetBusy(true);

            var package = await raster.GetRasterKeyPropertyAsync("SensorName");
            string sensorName = package as string;

            // When the raster has no "SensorName", its "ParentRasterType" is tried instead.
            if (string.IsNullOrEmpty(sensorName))
            {
                package = await raster.GetRasterKeyPropertyAsync("ParentRasterType");
                sensorName = package as string;
            }
            // only set valid items
            if (!string.IsNullOrEmpty(sensorName) && Items.Any(i => i.Key == sensorName))
            {
                ArgumentValue = sensorName;
            }

            // done
            Host.SetBusy(false);
        }
    }

    /// <summary>
    /// Boolean argument.
    /// </summary>
    internal class RFxArgTypeBoolEditor : RFxUniValueEditorBase
    {
        #region Overridden methods

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
            // Read once at initialization. The data type decides whether the shown check state is
            // the reverse of the stored value.
            IsInverted = ArgumentInfo.DataType.IsInvertedBoolean();
        }

        #endregion

        public bool IsInverted { get; private set; }
    }

    /// <summary>
    /// Argument with enumerated values.
    /// </summary>
    internal class RFxArgTypeEnumEditor : RFxUniValueEditorBase
    {
        #region Overridden methods

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
            // Seeds the fallback with the initial value, so a bad first edit reverts to it.
            _lastValidValue = ArgumentValue;
        }

        public override object ArgumentValue
        {
            get
            {
                return base.ArgumentValue;
            }
            set
            {
                // if it is a string and it is null or empty
                if (value is string && string.IsNullOrEmpty(value as string))
                {
                    // An empty or null string clears the argument without conversion and becomes
                    // the new fallback.
                    base.ArgumentValue = _lastValidValue = value;
                    return;
                }

                // if not string or set to a non-empty string value
                try
                {
                    switch (ArgumentInfo.DataType.TypeID)
                    {
                        case "boolean": value = Convert.ToBoolean(value); break;
                        // A "long" argument keeps an Int32 value, so a value of 7 becomes the int
                        // 7, not an Int64.
                        case "long": value = Convert.ToInt32(value); break;
                        case "double": value = Convert.ToDouble(value); break;
                    }
                }
                catch // if anything goes wrong during this conversion, fall back to the last valid value
                {
                    // If conversion fails, such as "abc" for a "double" argument, the argument
                    // keeps the last value that converted.
                    value = _lastValidValue;
                }
                // Only a converted value, or the fallback, becomes the new last valid value, so a
                // failed input never replaces it.
                base.ArgumentValue = _lastValidValue = value;
            }
        }

        #endregion

        private bool _isEditable;
        private object _lastValidValue;

        public RasterEnumItemInfo[] Items => ArgumentInfo.Domain.Items;

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                SetProperty(ref _isEditable, value, () => IsEditable);
            }
        }

        internal void SetDomainItems(IEnumerable<RasterEnumItemInfo> items)
        {
            ArgumentInfo.Domain.Items = items.ToArray();
            // The list is replaced as a whole array, so a change notification is raised by hand.
            NotifyPropertyChanged(nameof(Items));
        }

        internal void ClearDomainItems(object argValue)
        {
            ArgumentInfo.Domain.Items = new RasterEnumItemInfo[0];
            NotifyPropertyChanged(nameof(Items));
            // The value is set after the list is emptied, so it still goes through the conversion
            // and fallback rules of the setter.
            ArgumentValue = argValue;
        }
    }

    #endregion

    /// <summary>
    /// Represents all primitive value types editors such as double, long, string, stringlist, longlist and doublelist
    /// </summary>
    internal abstract class RFxPrimitiveTypesEditorBase : RFxUniValueEditorBase
    {

    }

    /// <summary>
    /// Defines boolean, short and integer editor
    /// </summary>
    /// <typeparam name="T">
    ///     Primtive type of underlying value buffer, for example if you need to edit "long" type you may name your editor as:
    ///     
    ///     internal class LongValueEditor : PrimitiveTypeEditor&lt;int&gt;
    /// </typeparam>
    /// <remarks>
    /// Within argument information "long" type primitive value uses <see cref="int"/> as underlying value. Thus T was chosen as integer (Int32).
    /// </remarks>
    internal class RFxPrimitiveTypesEditor<T> : RFxPrimitiveTypesEditorBase
    {
        #region Overridden methods

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
        }
        public override object ArgumentValue
        {
            get
            {
                return base.ArgumentValue;
            }
            set
            {
                // For a numeric argument limited to non-negative values, an input that does not
                // parse or is below zero is dropped and the old value stays. "-1" is ignored,
                // while "2.5" and null pass through.
                if (IsNumeric && ArgumentInfo.DataType.AllowOnlyPositiveValues())
                    if (value != null && (!double.TryParse(value.ToString(), out var tmp) || tmp < 0))
                        return;
                base.ArgumentValue = value;
            }
        }

        #endregion

        /// <summary>
        /// Only "long" and "double" types count as numeric, so the non-negative rule never applies
        /// to other types.
        /// </summary>
        public bool IsNumeric => IsInt32 || IsDouble;

        public bool IsInt32 => ArgumentInfo.DataType.TypeID == "long";

        public bool IsDouble => ArgumentInfo.DataType.TypeID == "double";

        public bool IsNullableNumeric => ArgumentInfo.DataType.IsNullableNumeric();

    }

    /// <summary>
    /// Represents all array value types editors such as string[], int[], long[], etc.
    /// </summary>
    internal abstract class RFxPrimitiveArrayTypesEditorBase : RFxUniValueEditorBase
    {

    }
}
