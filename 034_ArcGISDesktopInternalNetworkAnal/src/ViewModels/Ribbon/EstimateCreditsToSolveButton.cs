/*
 * Drives a ribbon button that shows a credit-use estimate for the selected network analysis layer,
 * and keeps its tooltips and enabled state in step with the shared analysis context. The first
 * OnUpdate calls Initialize, which refreshes the button and subscribes to the context's change
 * events. Every later OnUpdate refreshes again, and so does a ConsumesCredits change. Handlers
 * marshal to the UI dispatcher unless the application is in test mode. Dispose removes the
 * subscriptions only if Initialize ran, and a second call does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class EstimateCreditsToSolveButton : ArcGIS.Desktop.Framework.Contracts.Button, IDisposable
    {
        /// <summary>
        /// Tooltip as first read from the button, captured on the first refresh while this is still
        /// empty, so the credits note can be appended on every refresh without stacking.
        /// </summary>
        private string _baseTooltip = string.Empty;
        private bool _disposed = false;
        /// <summary>
        /// Set by Initialize after subscribing; OnUpdate uses it to subscribe once, and Dispose
        /// uses it to decide whether there is anything to unsubscribe.
        /// </summary>
        private bool _initialized = false;

        #region Constructor
        private EstimateCreditsToSolveButton() { }
        #endregion //Constructor

        #region Destructor
        /// <summary>
        /// Dispose of any unmanaged resources that may not already be cleaned up.
        /// </summary>
        ~EstimateCreditsToSolveButton()
        {
            // Routes through Dispose so the event subscriptions are removed even if Dispose was
            // never called explicitly.
            if (!_disposed) { Dispose(); }
        }

        #endregion //Destructor

        #region IDisposable Interface Implementation
        public void Dispose()
        {
            if (!_disposed)
            {
                // Set before unsubscribing so a repeat call, including one from the finalizer,
                // returns at once.
                _disposed = true;

                if (_initialized == true)
                {
                    NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.PropertyChanged -= NDSourceConnections_PropertyChanged;
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }
        #endregion //IDisposable Interface Implementation

        #region Internal Methods
        /// <summary>
        /// Refreshes before subscribing so the button is correct even if no change event ever
        /// fires.
        /// </summary>
        internal void Initialize()
        {
            RefreshProperties();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.PropertyChanged += NDSourceConnections_PropertyChanged;
            _initialized = true;
        }
        #endregion //Internal Methods

        #region Event Handlers
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event may arrive on a background thread. The handler re-invokes itself
            // synchronously on the UI dispatcher at Input priority and returns, so the property
            // setters in RefreshProperties run on the UI thread; in test mode it runs on the
            // calling thread.
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Input, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            // Only ConsumesCredits affects this button; every other property name is ignored.
            switch (e.PropertyName)
            {
                case "ConsumesCredits":
                    RefreshProperties();
                    break;
            }
        }

        private void NDSourceConnections_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Input, new Action<object, PropertyChangedEventArgs>(NDSourceConnections_PropertyChanged), sender, e);
                return;
            }
        }
        #endregion //Event Handlers

        #region Overrides
        /// <summary>
        /// The framework calls this repeatedly; on the first call Initialize already refreshes, so
        /// that call refreshes twice.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();
            RefreshProperties();
        }

        /// <summary>
        /// Uses only the first layer of the current selection and returns silently when it does not
        /// resolve to a NetworkAnalystLayer. The report is queried asynchronously and shown when it
        /// is non-null.
        /// </summary>
        protected override async void OnClick()
        {
            Project theActiveProject;
            Map theActiveMap;
            IEnumerable<NALayerIdentifier> theNALayerIdentifiers;
            NetworkAnalystLayer theNAL;
            Desktop.Mapping.NA.NASolveType theActiveSolveType;
            NDDataSourceConnectionData theServerConnectionData;

            // Get the current context data
            NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out theActiveProject, out theActiveMap,
                out theNALayerIdentifiers, out theActiveSolveType, out theServerConnectionData);

            // Transform active network analyst layer
            var theNALayers = AnalysisContext.TransformToLayers(theActiveMap, theNALayerIdentifiers);
            // The as-cast yields null both for an empty selection and for a first layer of another
            // type.
            theNAL = theNALayers.FirstOrDefault() as Desktop.Mapping.NetworkAnalystLayer;
            if (theNAL == null)
                return;
            // query credits report
            var theCreditsReport = await CreditsReportUtility.QueryCreditCheckReport(theNAL);
            // if query credits report result is not null, show report
            if (theCreditsReport != null)
            {
                bool isExceeded;
                // Nothing follows the report here, so the isExceeded result is not used; the flag
                // arguments differ from those the solve button passes.
                CreditsReportUtility.ShowCreditCheckReport(theCreditsReport.Value, out isExceeded,
                    false, true, true);
            }
        }
        #endregion Overrides

        #region Private C# Methods
        /// <summary>
        /// Rebuilds the tooltip, disabled tooltip and Enabled from the context. Example: with one
        /// selected layer and ConsumesCredits true, the tooltip is the base text, two newlines and
        /// the consumed note, DisabledTooltip is empty and Enabled is true; with ConsumesCredits
        /// false, DisabledTooltip is the not-consumed message and Enabled is false.
        /// </summary>
        private void RefreshProperties()
        {
            var consumesCredits = NetworkAnalysisTransportationModule.AnalysisContext.ConsumesCredits;

            if (string.IsNullOrEmpty(_baseTooltip))
                _baseTooltip = Tooltip;

            var tooltipBuilder = new StringBuilder();
            tooltipBuilder.Append(_baseTooltip);
            if (consumesCredits)
            {
                var pleaseNoteMessage = NASolveRes.Solve_Credits_AreConsumed;
                tooltipBuilder.Append(Environment.NewLine);
                tooltipBuilder.Append(Environment.NewLine);
                tooltipBuilder.Append(pleaseNoteMessage);
            }
            // Built from _baseTooltip each time, so the note appears at most once and vanishes
            // when ConsumesCredits turns false.
            Tooltip = tooltipBuilder.ToString();

            //Update disabled tooltip when no NA layer is selected
            var selectedNALayerIdentifiers = AnalysisContext.NALayerIdentifiers.ToArray();
            // Only exactly one selected identifier counts as a selection; zero or several leave
            // this null.
            var selectedNALayerIdentifier = selectedNALayerIdentifiers.Length == 1
                ? selectedNALayerIdentifiers.First()
                : null;
            var disabledTooltip = string.Empty;
            if (selectedNALayerIdentifier == null)
            {
                if (selectedNALayerIdentifiers.Length == 0)
                    disabledTooltip = CommandsRes.NALayers_Selected_None;
                else if (selectedNALayerIdentifiers.Length > 1)
                    disabledTooltip = CommandsRes.NALayers_Selected_Multiple;
            }
            else
            {
                if (!consumesCredits)
                {
                    //disabled tooltip
                    disabledTooltip = NASolveRes.Solve_Credits_AreNotConsumed;
                }
            }
            DisabledTooltip = disabledTooltip;

            //Update Enable property
            Enabled = (consumesCredits  && selectedNALayerIdentifier != null);
        }
        #endregion Private Methods
    }
}
