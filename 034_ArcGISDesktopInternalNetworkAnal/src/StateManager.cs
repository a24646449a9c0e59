/*
 * Keeps named framework states in the application state container in step with network analysis
 * settings, so that bindings keyed on those states can react. Data source type and solve type
 * values are mapped to state IDs, and an empty ID means no state. The Set methods deactivate the
 * ID of the previous value and activate the ID of the new one. The Reset methods deactivate the
 * IDs of every value of an enum. Each operation reads the container anew and does nothing when it
 * is null or the state ID is blank.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using ArcGIS.Desktop.Mapping.NA;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    internal static class StateManager
    {
        #region Internal Methods

        /// <summary>
        /// A blank ID or a missing container reports false rather than throwing, so callers can ask
        /// about values that have no mapped state.
        /// </summary>
        internal static bool IsStateActive(string state)
        {
            if (string.IsNullOrWhiteSpace(state))
                return false;

            var container = TargetStateContainer;

            if (container == null)
                return false;

            return container.Contains(state);
        }

        /// <summary>
        /// Acts only when the current status differs from updateValue, so the toggle always moves
        /// the state to the requested value; asking for true on an already active state changes
        /// nothing.
        /// </summary>
        internal static void SetState(string state, bool updateValue)
        {
            if (string.IsNullOrWhiteSpace(state))
                return;

            var container = TargetStateContainer;

            if (container == null)
                return;

            if (container.Contains(state) == updateValue)
                return;

            ToggleState(state);
        }

        /// <summary>
        /// Flips the state and returns its new status: an active state is deactivated and false
        /// comes back, and an inactive one is activated and true comes back. A blank ID or a
        /// missing container returns false without changing anything.
        /// </summary>
        internal static bool ToggleState(string state)
        {
            if (string.IsNullOrWhiteSpace(state))
                return false;

            var container = TargetStateContainer;

            if (container == null)
                return false;

            bool wasActive = container.Contains(state);

            if (wasActive == true)
                container.Deactivate(state);
            else
                container.Activate(state);

            return !wasActive;
        }

        /// <summary>
        /// Undefined, None and any unlisted value give an empty string, which the callers treat as
        /// no state at all.
        /// </summary>
        internal static string GetNDDataSourceTypeState(NDDataSourceType ndDataSourceType)
        {
            switch (ndDataSourceType)
            {
                case NDDataSourceType.Undefined:
                    return string.Empty;
                case NDDataSourceType.None:
                    return string.Empty;
                case NDDataSourceType.AGOL:
                    return "esri_networkanalysis_transportation_NDSType_AGOL";
                case NDDataSourceType.Portal:
                    return "esri_networkanalysis_transportation_NDSType_Portal";
                case NDDataSourceType.Geodatabase:
                    return "esri_networkanalysis_transportation_NDSType_Geodatabase";
                case NDDataSourceType.Enterprise:
                    return "esri_networkanalysis_transportation_NDSType_Enterprise";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// For example, moving from Geodatabase to AGOL deactivates the Geodatabase ID and
        /// activates the AGOL ID, while moving from None to Portal only activates the Portal ID,
        /// since None maps to an empty string.
        /// </summary>
        internal static void SetNDDataSourceTypeState(NDDataSourceType fromNDDataSourceType, NDDataSourceType toNDDataSourceType)
        {
            string fromState = GetNDDataSourceTypeState(fromNDDataSourceType);
            string toState = GetNDDataSourceTypeState(toNDDataSourceType);
            ChangeState(fromState, toState);
        }

        /// <summary>
        /// Deactivates the ID of every data source type, so none of them is active afterwards,
        /// whatever was set before.
        /// </summary>
        internal static void ResetNDDataSourceTypeState()
        {
            ResetStates(QueryAssociatedStates<NDDataSourceType>(GetNDDataSourceTypeState));
        }

        /// <summary>
        /// None and unlisted values map to an empty string, so no solve type state is active for
        /// them after SetSolveTypeState.
        /// </summary>
        internal static string GetSolveTypeState(NASolveType solveType)
        {
            switch (solveType)
            {
                case NASolveType.None:
                    return string.Empty;
                case NASolveType.Mixed:
                    return "esri_networkanalysis_transportation_SolveType_Mixed";
                case NASolveType.Custom:
                    return "esri_networkanalysis_transportation_SolveType_Custom";
                case NASolveType.ServiceArea:
                    return "esri_networkanalysis_transportation_SolveType_ServiceArea";
                case NASolveType.Route:
                    return "esri_networkanalysis_transportation_SolveType_Route";
                case NASolveType.ClosestFacility:
                    return "esri_networkanalysis_transportation_SolveType_ClosestFacility";
                case NASolveType.LocationAllocation:
                    return "esri_networkanalysis_transportation_SolveType_LocationAllocation";
                case NASolveType.OriginDestinationCostMatrix:
                    return "esri_networkanalysis_transportation_SolveType_OriginDestinationCostMatrix";
                case NASolveType.VehicleRoutingProblem:
                    return "esri_networkanalysis_transportation_SolveType_VehicleRoutingProblem";
                case NASolveType.LastMileDelivery:
                    return "esri_networkanalysis_transportation_SolveType_LastMileDelivery";
                case NASolveType.WasteCollection:
                    return "esri_networkanalysis_transportation_SolveType_WasteCollection";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Swaps the solve type state in the same way as the data source type, then clears the arc
        /// routing expand state as described below.
        /// </summary>
        internal static void SetSolveTypeState(NASolveType fromSolveType, NASolveType toSolveType)
        {
            string fromState = GetSolveTypeState(fromSolveType);
            string toState = GetSolveTypeState(toSolveType);
            ChangeState(fromState, toState);

            // note: DAML control state bindings do not support triggering based on two states (that is, "is A and is not B --> do something...")
            //       therefore to support this handling, we have User State "ExpandLocationSelectionStateCondition" that handles the "is A" part of the condition,
            //       while we trigger the "is not B" part of the condition here by applying the "ExpandLocationSelection" state. In essence, we are setting this
            //       state to "pass" the entire condition in SetSolveTypeState, so that the DAML state binding can now simply be triggered on the
            //       activation of the "ExpandLocationSelection" state, which is easy to bind to
            if (fromSolveType.HasLocationTypeThatRequiresUniformConsolidationByArc() && (!toSolveType.HasLocationTypeThatRequiresUniformConsolidationByArc()))
                SetState("esri_networkanalysis_transportation_ArcRouting_ExpandLocationSelection", false);
        }

        /// <summary>
        /// Deactivates every solve type ID but leaves the arc routing expand state that
        /// SetSolveTypeState may clear.
        /// </summary>
        internal static void ResetSolveTypeState()
        {
            ResetStates(QueryAssociatedStates<NASolveType>(GetSolveTypeState));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Queries all available enum type values and converts them into a corresponding state ID using the supplied function pointer
        /// </summary>
        private static IEnumerable<string> QueryAssociatedStates<T>(Func<T, string> fnQueryState) where T: Enum
        {
            // Enum.GetValues lists every declared value, so several values can map to one ID, as
            // Undefined and None both do with the empty string.
            var enums = Enum.GetValues(typeof(T)).OfType<T>();
            // The Select is lazy, so the mapping function runs only when ResetStates iterates the
            // result.
            return enums.Select(enumValue => fnQueryState(enumValue));
        }

        /// <summary>
        /// Deactivation is skipped when the old ID is blank, equals the new one or is not active,
        /// so reapplying the current value never turns its state off. The new ID is then activated
        /// unless it is blank, so a blank target only clears the old state.
        /// </summary>
        private static void ChangeState(string fromState, string toState)
        {
            var container = TargetStateContainer;

            if (container == null)
                return;

            if ((!string.IsNullOrWhiteSpace(fromState)) && (fromState != toState) && container.Contains(fromState))
                container.Deactivate(fromState);

            if (!string.IsNullOrWhiteSpace(toState))
                container.Activate(toState);
        }

        /// <summary>
        /// Blank IDs, such as the one produced by None, are skipped, and only states that are
        /// active are deactivated.
        /// </summary>
        private static void ResetStates(IEnumerable<string> states)
        {
            if (states == null)
                return;

            var container = TargetStateContainer;

            if (container == null)
                return;

            foreach (string state in states)
            {
                if (string.IsNullOrWhiteSpace(state))
                    continue;
                if (container.Contains(state))
                    container.Deactivate(state);
            }
        }

        /// <summary>
        /// Makes the depart state active exactly when TimeUsageType is DepartTime and the arrive
        /// state active exactly when it is ArriveTime; any other value clears both. The container
        /// is checked before naGenericProps is read.
        /// </summary>
        internal static void UpdateTimeUsageTypeStates(NAGenericProperties naGenericProps)
        {
            var container = TargetStateContainer;

            if (container == null)
                return;

            bool bDepartTime = naGenericProps.TimeUsageType == NATimeUsageType.DepartTime;
            bool bArriveTime = naGenericProps.TimeUsageType == NATimeUsageType.ArriveTime;
            bool bUsingTimeOfDay_Depart = container.Contains("esri_networkanalysis_transportation_UsingTimeOfDay_Depart");
            bool bUsingTimeOfDay_Arrive = container.Contains("esri_networkanalysis_transportation_UsingTimeOfDay_Arrive");
            if (bDepartTime)
            {
                if (!bUsingTimeOfDay_Depart)
                {
                    container.Activate("esri_networkanalysis_transportation_UsingTimeOfDay_Depart");
                    bUsingTimeOfDay_Depart = true;
                }
            }
            else
            {
                if (bUsingTimeOfDay_Depart)
                {
                    container.Deactivate("esri_networkanalysis_transportation_UsingTimeOfDay_Depart");
                    bUsingTimeOfDay_Depart = false;
                }
            }

            if (bArriveTime)
            {
                if (!bUsingTimeOfDay_Arrive)
                {
                    container.Activate("esri_networkanalysis_transportation_UsingTimeOfDay_Arrive");
                    bUsingTimeOfDay_Arrive = true;
                }
            }
            else
            {
                if (bUsingTimeOfDay_Arrive)
                {
                    container.Deactivate("esri_networkanalysis_transportation_UsingTimeOfDay_Arrive");
                    bUsingTimeOfDay_Arrive = false;
                }
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Read from FrameworkApplication.State on every access rather than cached, so each method
        /// works on the container current at call time and checks it for null.
        /// </summary>
        private static State TargetStateContainer
        {
            get { return FrameworkApplication.State; }
        }

        #endregion
    }
}
