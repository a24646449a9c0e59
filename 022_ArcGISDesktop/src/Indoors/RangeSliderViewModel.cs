/*
 * Slider view model holding one optional numeric value, driven by drag events from its view. A
 * drag starts by taking a snapshot of the selected values. Each delta is forwarded to
 * InteractiveApplyAsync only when the value has changed. Completion hands the snapshot to
 * SyncSelected, then calls ApplyAsync. The first OnUpdate triggers one refresh, which reloads
 * Value from QueryAsync.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Indoors
{
    internal class RangeSliderViewModel : CustomControl
    {
        public RangeSliderViewModel()
        {
        }

        private bool initialized;
        private async void Initialize()
        {
            await RefreshAsync();
        }
        protected override void OnUpdate()
        {
            // The flag is set before Initialize runs, so later updates never start a second
            // refresh.
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
        }

        #region Properies
        private double? _value = null;
        public double? Value
        {
            get => _value;
            set => SetProperty(ref _value, value, () => Value);
        }
        #endregion

        #region Methods
        public Task OnDragStarted()
        {
            _originalValues = GetSelectedValues();
            return Task.FromResult(false);
        }

        private double[] _originalValues;
        private double? _lastValue;
        private bool _waiting;
        public async Task OnDragDelta()
        {
            // _lastValue holds the value seen at the previous delta, so deltas that repeat it
            // return at once.
            if (_lastValue == _value)
                return;
            _lastValue = _value;
            // While _waiting is set, the delta is dropped after a 30 ms pause instead of being
            // applied.
            if (_waiting)
            {
                await Task.Delay(30);
                // skip this drag-delta; it will come back to OnDragDelta
                return;
            }
            await InteractiveApplyAsync();
        }

        public Task OnDragCompleted()
        {
            SyncSelected(_originalValues);
            _originalValues = null;
            return ApplyAsync();
        }

        public async Task RefreshAsync()
        {
            // Skipped while _waiting is set, so Value isn't overwritten during an apply.
            if (_waiting)
                return;

            var update = await QueryAsync();
            SetProperty(ref _value, update, () => Value);
        }

        /// <summary>
        /// Returns an empty array when Value is null, otherwise a one-element array.
        /// </summary>
        public double[] GetSelectedValues()
        {
            List<double> values = new List<double>();
            if (_value.HasValue)
                values.Add(_value.Value);
            return values.ToArray();
        }

        public void SyncSelected(double[] values)
        {
        }

        public Task<double?> QueryAsync()
        {
            return Task.FromResult(_value);
        }

        public Task InteractiveApplyAsync()
        {
            return Task.FromResult(0);
        }

        public Task ApplyAsync()
        {
            return Task.FromResult(0);
        }
        #endregion
    }
}
