/*
 * Ribbon label control that mirrors the state of a paired input control. On each update it looks
 * up its own ID in a fixed map from label IDs to control IDs, fetches the plug-in wrapper of the
 * paired control and copies that control's Enabled flag and tooltips. Initialization happens
 * lazily on the first update, and Dispose only marks the instance as disposed.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class EnableLabelViewModel : CustomControl, IDisposable
    {
        #region Constructors
        private EnableLabelViewModel()
        {
        }

        /// <summary>
        /// The finalizer calls Dispose only if it has not already run; Dispose releases nothing and
        /// only sets the flag.
        /// </summary>
        ~EnableLabelViewModel()
        {
            if (!_disposed)
                Dispose();
        }
        #endregion Constructors


        #region IDisposable Implementation
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }
        #endregion IDisposable Implementation
        private bool _initialized;
        private bool _disposed;

        #region Private Methods
        internal void Initialize()
        {
            // Setting the flag before Refresh keeps OnUpdate from calling Initialize again;
            // Refresh has an empty body.
            _initialized = true;

            Refresh();
        }
        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();
            
            string otherId = string.Empty;
            // A label whose ID is not in the map, or maps to an empty ID, keeps its own state; the
            // same holds when no wrapper comes back for the paired ID.
            if (IdMap.TryGetValue(ID, out otherId) && !string.IsNullOrEmpty(otherId))
            {
                IPlugInWrapper otherControl = FrameworkApplication.GetPlugInWrapper(otherId, false);
                if (otherControl != null)
                {
                    // Copying all four properties keeps the label's enabled look and its tooltips
                    // in step with the control it describes.
                    Enabled = otherControl.Enabled;
                    TooltipHeading = otherControl.TooltipHeading;
                    Tooltip = otherControl.Tooltip;
                    DisabledTooltip = otherControl.DisabledTooltip;
                }
            }            
            base.OnUpdate();
        }
        internal void Refresh()
        {
        }
        /// <summary>
        /// Maps each location-allocation problem-type label ID to the ID of the combo box, edit box
        /// or spinner it labels; a new dictionary is built on every access, so each OnUpdate
        /// allocates one.
        /// </summary>
        private static Dictionary<string, string> IdMap
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    {"esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_Type_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_Type_Cbo"},
                    {"esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_TransformationFactor_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_CostTransformationFunction_TransformationFactor_Edit"},
                    {"esri_networkanalysis_transportation_LocationAllocation_ProblemType_TargetMarketSharePercentage_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_TargetMarketSharePercentage_Spinner"},
                    {"esri_networkanalysis_transportation_LocationAllocation_ProblemType_Capacity_Label", "esri_networkanalysis_transportation_LocationAllocation_ProblemType_Capacity_Edit"},
                };
            }
        }
        #endregion Private Methods        
    }
}
