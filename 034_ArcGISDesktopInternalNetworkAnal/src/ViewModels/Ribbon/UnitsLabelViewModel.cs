using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// A label representing Network Analyst units in use at the time of display refresh.
    /// </summary>
    internal sealed class UnitsLabelViewModel : CustomControl, IDisposable
    {
        #region fields
        /// <summary>
        /// These cache the active cost attribute's units from the last Refresh.
        /// </summary>
        private NDAttributeUnitsDomainType _unitDomainType;
        private NDAttributeUnitsType _unitType;
        private bool _initialized;
        private bool _disposed;
        #endregion fields


        #region constructors
        /// <summary>
        /// Create an instance. Initialize method MUST be called once ArcGIS UI (i.e. not splash) is active.
        /// </summary>
        private UnitsLabelViewModel()
        {
        }

        /// <summary>
        /// Finalizer. Called by the runtime sometime after the last reference to an instance of this class is released.
        /// </summary>
        ~UnitsLabelViewModel()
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
        /// Initialize a UnitsLabel instance, custom tool part one!
        ///   Note: For the control to appropriately function, this class's Initialize() method must be called immediately after ArcGIS initialization is complete.
        /// </summary>
        internal void Initialize()
        {
            // The flag is set before Refresh. If Refresh throws, OnUpdate will not retry
            // Initialize, and Dispose will still try to detach the handler.
            _initialized = true;
            Refresh();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
        }

        //.NET might call this method on the UI thread or a BG thread.
        //PLUGIN WRITE -> UI code executed here isn't necessarily on the UI thread.
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Off the UI thread the event is marshalled to the dispatcher, so Caption and Tooltip
            // are only set on the UI thread. In test mode it runs inline.
            if (!FrameworkApplication.TestMode && Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged,
                    System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                #region Properties Changed Queues
                // The units follow the active cost, which is only re-read when the solver's
                // generic properties change.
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
            //a) Refresh state / member variables
            NDXAttribute ndxAttribute = NetworkAnalysisTransportationModule.AnalysisContext.ActiveCost;
            _unitDomainType = ndxAttribute.UnitsDomain;
            _unitType = ndxAttribute.Units;

            string unitDomainString = string.Empty;
            string unitTypeAbbreviationString = string.Empty;

            //b) Update the caption and tooltip
            string unitDescription;
            // A cost with no unit domain shows an empty caption, and its tooltip uses the
            // undefined-unit text with an empty domain name.
            if (_unitDomainType != NDAttributeUnitsDomainType.None)
            {
                string unitTypeString = NAEnumConverter.UnitTypeToString(_unitType);
                string unitTypeAbbreviation = NAEnumConverter.UnitTypeToAbbreviation(_unitType);

                unitTypeAbbreviationString = unitTypeAbbreviation;

                unitDomainString = NAEnumConverter.UnitDomainToString(_unitDomainType);
                // The composed description is passed through bidirectional punctuation adornment
                // so the parentheses around the abbreviation render correctly in right-to-left
                // locales.
                unitDescription = StringUtility.AdornBidirectionalPunctuation(
                    string.Format(CommandsRes.TipText_UnitLabel_UnitDescriptionPartFormat2ArgFullAndAbbreviatedUnitNames,
                        unitTypeString, unitTypeAbbreviation), false);
            }
            else
            {
                unitDescription = CommandsRes.TipText_UnitLabel_UnitDescriptionPart_Undefined;
            }
            // Trim removes the padding the format leaves when the domain string is empty, as it is
            // in the undefined case.
            string tooltip = string.Format(CommandsRes.TipText_UnitLabelFormat2ArgDomainNameAndUnitDescription, unitDomainString, unitDescription).Trim();
            
            Caption = unitTypeAbbreviationString;
            Tooltip = tooltip;
        }
        #endregion methods
    }
}
