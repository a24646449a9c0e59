/*
 * Keeps an argument value inside a min/max range while it is edited. RFxValueRange<T> converts the
 * bounds, default and value to T. On each change of Value it compares them as doubles and snaps an
 * out-of-range value to Min or Max. RFxArgTypeRangeEditor<T> builds the range from the argument's
 * "min" and "max" domain entries and copies each range change back into ArgumentValue.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal abstract class RFxValueRangeBase : Framework.Contracts.PropertyChangedBase
    {
    }
    internal class RFxValueRange<T> : RFxValueRangeBase
    {
        private T _value;

        public bool IsNew { get; private set; }
        public T Min { get; private set; }
        public T Max { get; private set; }
        public T DefaultValue { get; private set; }
        public double TickFrequency { get; private set; }
        public T Value
        {
            get { return _value; }
            set
            {
                IsNew = false;
                // Clamping re-enters this setter with Min or Max, and that inner call finds the
                // value in range and stops. Example: with Min 0 and Max 10, setting 15 ends with
                // Value 10.
                if (SetProperty(ref _value, value, () => Value))
                {
                    double min = (double)Convert.ChangeType(Min, typeof(double));
                    double max = (double)Convert.ChangeType(Max, typeof(double));
                    double v = (double)Convert.ChangeType(Value, typeof(double));
                    if (v < min)
                        Value = Min;
                    else if (v > max)
                        Value = Max;
                }
            }
        }

        public RFxValueRange(object min, object max, object d, object v, bool isNew = false)
        {
            Min = (T)Convert.ChangeType(min, typeof(T));
            Max = (T)Convert.ChangeType(max, typeof(T));
            // Min and Max must be assigned before Value because the Value setter clamps against
            // them. IsNew is set last because the Value setter clears it.
            Value = (T)Convert.ChangeType(v, typeof(T));
            DefaultValue = (T)Convert.ChangeType(d, typeof(T));
            // The tick step is one tenth of the span, e.g. Min 0 and Max 50 give 5.
            TickFrequency = 0.1 * ((double)Convert.ChangeType(Max, typeof(double)) - (double)Convert.ChangeType(Min, typeof(double)));
            IsNew = isNew;
        }
    }
    internal abstract class RFxArgTypeRangeEditorBase : RFxUniValueEditorBase
    {
    }
    internal class RFxArgTypeRangeEditor<T> : RFxArgTypeRangeEditorBase
    {
        public RFxValueRange<T> RangeValue { get; private set; }

        public override async Task InitializeAsync(IRFxArgumentsEditor host, Internal.DataSourcesRaster.RasterFunctionEditor.RFxArgumentInfo argInfo)
        {
            await base.InitializeAsync(host, argInfo);
            IDictionary<string, string> domain = argInfo.Domain.ToDictionary();
            // The base call above has already loaded ArgumentValue from the host, and a missing
            // "min" or "max" key throws. The handler is attached after construction, so any
            // clamping of the initial value does not raise OnValueChanged.
            RangeValue = new RFxValueRange<T>(domain["min"], domain["max"], argInfo.DefaultValue, ArgumentValue);
            RangeValue.PropertyChanged += OnValueChanged;
        }

        public override void Uninitialize()
        {
            RangeValue.PropertyChanged -= OnValueChanged;
            base.Uninitialize();
        }

        private void OnValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The value is copied on any change notification from the range, whatever the property
            // name.
            ArgumentValue = RangeValue.Value;
        }
    }
}
