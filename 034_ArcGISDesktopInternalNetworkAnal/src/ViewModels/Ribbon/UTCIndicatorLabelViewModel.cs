using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// A label indicating whether UTC time reference is in use at the time of display refresh.
    /// </summary>
    internal sealed class UTCIndicatorLabelViewModel : CustomControl, IDisposable
    {
        #region constructors
        /// <summary>
        /// Create an instance. Initialize method MUST be called once ArcGIS UI (i.e. not splash) is active.
        /// </summary>
        private UTCIndicatorLabelViewModel()
        {
        }

        /// <summary>
        /// Finalizer. Called by the runtime sometime after the last reference to an instance of this class is released.
        /// </summary>
        ~UTCIndicatorLabelViewModel()
        {
            if (_disposed) return;
            Dispose();
        }
        #endregion constructors


        #region methods
        /// <summary>
        /// Dispose of resources.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (_initialized)
            {
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }

        /// <summary>
        /// Initialize a UTCIndicatorLabel instance, custom tool part one!
        ///   Note: For the control to appropriately function, this class's Initialize() method must be called immediately after ArcGIS initialization is complete.
        /// </summary>
        internal void Initialize()
        {
            // As with the units label, the flag is set before the first Refresh and the
            // subscription.
            _initialized = true;
            Refresh();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
        }

        //.NET might call this method on the UI thread or a BG thread.
        //PLUGIN WRITE -> UI code executed here isn't necessarily on the UI thread.
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The caption is only changed on the UI thread. Background notifications are
            // re-dispatched synchronously.
            if (!FrameworkApplication.TestMode && Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged,
                    System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                #region Properties Changed Queues
                case nameof(AnalysisContext.NAGenericProperties):
                    {
                        Refresh();
                        break;
                    }
                    #endregion
            }
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();
            Enabled = true;
            base.OnUpdate();
        }

        internal void Refresh()
        {
            string strCaption = string.Empty;
            NAGenericProperties solverProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
            // UTC is only shown when synchronization is in use. The extra integer check also
            // treats any enum value of 0 as no synchronization, in case None is not 0.
            if (solverProperties.SynchronizeUsageType != NASynchronizeUsageType.None && (int)solverProperties.SynchronizeUsageType != 0)
            {
                if (NATimeReferenceEnumsConverter.IsGeneralUTCUsageIndicated(solverProperties.TimeReferenceUsageFlag))
                {
                    strCaption = NAEnumConverterRes.TimeReferenceUsageValue_UTC;
                }
            }

            // With no synchronization or no general UTC usage, the caption is cleared, so the
            // label shows nothing.
            Caption = strCaption;
        }

        private bool _initialized;
        private bool _disposed;
        #endregion methods
    }
}
