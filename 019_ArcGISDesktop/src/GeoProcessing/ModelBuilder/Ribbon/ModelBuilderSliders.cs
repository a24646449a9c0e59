/*
 * Ribbon view models that keep slider and grid-router controls in step with the settings of the
 * active ModelBuilder pane. SliderViewModelBase holds the range, selection and value, reads the
 * value through the abstract GetValue and forwards each changed Value to SetValue. Its subclasses
 * supply the event subscription: MBSliderViewModelBase ties it to MBPaneActivatedEvent so the
 * value reloads whenever a ModelBuilder pane activates. Three concrete sliders map to
 * LayerDistance, NodeDistance and Margins. GridRouterSettingsViewModel does the same for six
 * routing costs and sizes, loading them on pane activation, or on update until the first load
 * succeeds.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing.ModelBuilder;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;

namespace ArcGIS.Desktop.GeoProcessing.ModelBuilder.Ribbon
{
    abstract class SliderViewModelBase : CustomControl, IDisposable
    {
        /// <summary>
        /// True once GetValue has returned a value and Value was set from it.
        /// </summary>
        private Boolean Initialized;
        private ArcGIS.Core.Events.SubscriptionToken token;

        protected double _Max;
        protected double _Min;
        protected double _SelectionStart;
        protected double _SelectionEnd;
        protected double _Value;

        /// <summary>
        /// Defaults to a 0–100 range with the selection covering all of it. The abstract GetValue
        /// and InitEventSubscribe run here, before any subclass constructor body, so overrides must
        /// not depend on fields those bodies set.
        /// </summary>
        public SliderViewModelBase()
        {
            Initialized = false;
            _Min = _SelectionStart = 0;
            _Max = _SelectionEnd = 100;
            TryInitializeValue();
            token = InitEventSubscribe();
        }

        private void TryInitializeValue()
        {
            // With no ModelBuilder pane active GetValue yields null, leaving Value and Initialized
            // unchanged.
            var val = GetValue();
            if(val.HasValue)
            {
                // Assigning through Value also calls SetValue when the value differs, writing it
                // back to the pane settings.
                Value = val.Value;
                Initialized = true;
            }
        }

        protected abstract SubscriptionToken InitEventSubscribe();
        protected abstract void InitEventUnsubscribe(SubscriptionToken token);

        /// <summary>
        /// Reloads on every event, even after Initialized is set, so the slider follows the newly
        /// activated pane.
        /// </summary>
        protected void OnInitEvent(EventArgs arg)
        {
            TryInitializeValue();
        }

        protected abstract Double? GetValue();
        protected abstract void SetValue(double val);

        private void OnUpDate()
        {
            if(Initialized)
            {
                return;
            }
            TryInitializeValue();   
        }

        public double Value
        {
            get => _Value;
            set
            {
                // SetProperty returns true only when the value actually changes, so SetValue runs
                // only on real changes.
                if (SetProperty(ref _Value, value))
                {
                    SetValue(value);
                }
            }
        }
        public double Maximum
        {
            get => _Max;
            set => SetProperty(ref _Max, value);
        }
        public double Minimum
        {
            get => _Min;
            set => SetProperty(ref _Min, value);
        }
        public double SelectionStart
        {
            get => _SelectionStart;
            set => SetProperty(ref _SelectionStart, value);
        }
        public double SelectionEnd
        {
            get => _SelectionEnd;
            set => SetProperty(ref _SelectionEnd, value);
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Unsubscribes only on the first explicit dispose; later calls do nothing.
                    InitEventUnsubscribe(token);
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }


    abstract class MBSliderViewModelBase : SliderViewModelBase
    {
       public MBSliderViewModelBase() : base()
        {
        }
        protected override SubscriptionToken InitEventSubscribe()
        {
            return MBPaneActivatedEvent.Subscribe(OnInitEvent, false);
        }
        protected override void InitEventUnsubscribe(SubscriptionToken token)
        {
            MBPaneActivatedEvent.Unsubscribe(token);
        }

        /// <summary>
        /// Null when no pane is active or the active pane is not a ModelBuilder pane; callers check
        /// for null.
        /// </summary>
        protected  ModelBuilderPaneViewModel ViewModel
        {
            get
            {
                return FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            }
        }
    }


    class ElementSlider : MBSliderViewModelBase
    {
        public ElementSlider() : base()
        {
           // Sets the same range as the base defaults, after the base constructor has already read
           // the value.
           _Min = _SelectionStart = 0;
            _Max = _SelectionEnd = 100;
        }
        protected override double? GetValue()
        {
            // The null-conditional yields null without a ModelBuilder pane, which
            // TryInitializeValue treats as not ready yet.
            return ViewModel?.Settings.LayerDistance;
        }
        protected override void SetValue(double val)
        {
            if(null != ViewModel)
            {
                ViewModel.Settings.LayerDistance = val;
            }
        }
    }
    class LevelSlider : MBSliderViewModelBase
    {
        public LevelSlider() : base()
        {
            _Min = _SelectionStart = 0;
            _Max = _SelectionEnd = 100;
        }
        protected override double? GetValue()
        {
            return ViewModel?.Settings.NodeDistance;
        }
        protected override void SetValue(double val)
        {
            if (null != ViewModel)
            {
                ViewModel.Settings.NodeDistance = val;
            }
        }
    }
    class SubGraphSlider : MBSliderViewModelBase
    {
        public SubGraphSlider() : base()
        {
            _Min = _SelectionStart = 0;
            _Max = _SelectionEnd = 100;
        }
        protected override double? GetValue()
        {
            return ViewModel?.Settings.Margins;
        }
        protected override void SetValue(double val)
        {
            if (null != ViewModel)
            {
                ViewModel.Settings.Margins = val;
            }
        }
    }

    #region GridRouterSettingsViewModel

    internal class GridRouterSettingsViewModel : CustomControl, IDisposable
    {
        /// <summary>
        /// Becomes true once Initialize has read the settings from an active ModelBuilder pane.
        /// </summary>
        private bool Initialised;
        private SubscriptionToken token;

        private Double _GridSize;
        private int _LengthCost;
        private Int32 _CrossingCost;
        private int _TurnCost;
        private Int32 _NodeVicinityCost;
        private Int32 _NodeVicinitySize;
        public GridRouterSettingsViewModel() : base()
		{
            Initialised = false;
            token = MBPaneActivatedEvent.Subscribe(OnInitEvent,false);
		}
        /// <summary>
        /// Runs on every pane activation, reloading all six values from the newly active pane.
        /// </summary>
        protected void OnInitEvent(EventArgs arg)
        {
            Initialised = Initialize();
        }

        /// <summary>
        /// Returns false without a ModelBuilder pane, leaving the fields as they were.
        /// </summary>
        private bool Initialize()
        {
            if(null == ViewModel)
            {
                return false;
            }

            // Each assignment also writes the same value back through its setter.
            LengthCost = ViewModel.Settings.LengthCost;
            GridSize = ViewModel.Settings.GridSize;
            TurnCost = ViewModel.Settings.TurnCost;
            CrossingCost = ViewModel.Settings.CrossingCost;
            NodeVicinityCost = ViewModel.Settings.NodeVicinityCost;
            NodeVicinitySize = ViewModel.Settings.NodeVicinitySize;
            return true;
        }

        /// <summary>
        /// Retries the load on each update until it succeeds; after that only pane activation
        /// reloads.
        /// </summary>
        protected override void OnUpdate()
        {
            if(!Initialised)
            {
                Initialised = Initialize(); 
            }
        }

        protected ModelBuilderPaneViewModel ViewModel
        {
            get
            {
                return FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            }
        }



        public double GridSize
        {
            get => _GridSize;
            // The result of SetProperty is ignored, so unlike the slider Value the pane settings
            // are written even when the value did not change; the value is narrowed to byte on the
            // way.
            set
            {
                SetProperty(ref _GridSize, value);
                if (null != ViewModel)
                    ViewModel.Settings.GridSize = (byte)value;
            }
        }

        public Int32 LengthCost
        {
            get => _LengthCost;
            set
            {
                SetProperty(ref _LengthCost, value);
                if (null != ViewModel)
                    ViewModel.Settings.LengthCost = (byte)value;
            }
        }

        public Int32 CrossingCost
        {
            get => _CrossingCost;
            set
            {
                SetProperty(ref _CrossingCost, value);
                if (null != ViewModel)
                    ViewModel.Settings.CrossingCost = (byte)value;
            }
        }
        public int TurnCost
        {
            get => _TurnCost;
            set
            {
                SetProperty(ref _TurnCost, value);
                if (null != ViewModel)
                    ViewModel.Settings.TurnCost = (byte)value;

            }
        }
        public Int32 NodeVicinityCost
        {
            get => _NodeVicinityCost;
            set
            {
                SetProperty(ref _NodeVicinityCost, value);
                if (null != ViewModel)
                    ViewModel.Settings.NodeVicinityCost = (byte)value;
            }
        }
        public Int32 NodeVicinitySize
        {
            get => _NodeVicinitySize;
            set
            {
                SetProperty(ref _NodeVicinitySize, value);
                if (null != ViewModel)
                    ViewModel.Settings.NodeVicinitySize = (byte)value;

            }
         }


        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Unsubscribes on the first call whatever the disposing flag; later calls do
                // nothing.
                MBPaneActivatedEvent.Unsubscribe(token);
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
    #endregion
}
