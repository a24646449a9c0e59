/*
 * Backs a ribbon label that copies its enabled status and tooltip texts from a partner control.
 * The partner is found by looking up the label's own ID in a fixed map of label IDs to control
 * IDs. The first OnUpdate call runs initialization, and every update repeats the copy so that the
 * label follows the partner's current status.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class BuddyLabelViewModel : CustomControl, IDisposable
    {
        /// <summary>
        /// Set by Initialize so that OnUpdate runs initialization only once.
        /// </summary>
        private bool _initialized = false;
        private bool _disposed = false;

        private BuddyLabelViewModel() { }

        /// <summary>
        /// Dispose only sets the flag, so finalization releases nothing else.
        /// </summary>
        ~BuddyLabelViewModel()
        {
            if (!_disposed)
                Dispose();
        }

        #region Public Methods

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        #endregion

        #region Internal Methods

        internal void Initialize()
        {
            _initialized = true;

            Refresh();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// A label whose ID is absent from the map, or maps to an empty string, keeps its own
        /// status and tooltips. The plug-in wrapper is fetched with false as the second argument,
        /// and nothing is copied when it comes back null.
        /// </summary>
        protected override void OnUpdate()
        {
            //lazy init
            if (!_initialized)
                Initialize();

            //if there is a buddy, then copy over state
            if ((IdMap.TryGetValue(ID, out string buddyID)) && (!string.IsNullOrEmpty(buddyID)))
            {
                //retrieving a PlugInWrapper is JIT operation, so make sure to wait until this control is actively being updated
                var pluginWrapper = FrameworkApplication.GetPlugInWrapper(buddyID, false);
                if (pluginWrapper != null)
                {
                    Enabled = pluginWrapper.Enabled;
                    TooltipHeading = pluginWrapper.TooltipHeading;
                    Tooltip = pluginWrapper.Tooltip;
                    DisabledTooltip = pluginWrapper.DisabledTooltip;
                }
            }

            // The base update runs after the copy, so the partner's values are already in place.
            base.OnUpdate();
        }

        #endregion

        #region Internal Methods

        internal void Refresh()
        {
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// A new dictionary is built on every access, so each OnUpdate allocates one. Keys are
        /// label IDs, and values are the IDs of the controls whose status the labels copy.
        /// </summary>
        private static Dictionary<string, string> IdMap
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_Type_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_Type_Cbo" },
                    { "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_TransformationFactor_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_TransformationFactor_Edit" },
                    { "esri_networkanalysis_transportation_LocationAllocation_ProblemType_TargetMarketSharePercentage_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_TargetMarketSharePercentage_Spinner" },
                    { "esri_networkanalysis_transportation_LocationAllocation_ProblemType_Capacity_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_Capacity_Edit" },
                };
            }
        }

        #endregion
    }
}
