using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions.LocalResources;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility;

namespace ArcGIS.Core.Data.UtilityNetwork.Extensions
{
    /// <summary>
    /// The extension methods for <see cref="UtilityNetwork"/> and <see cref="SubnetworkManager"/>.
    /// </summary>
    public static class UtilityNetworkExtensions
    {
        #region Network Validation class extensions

        /// <summary>
        /// Validates the topology of the <see cref="UtilityNetwork"/> database in the whole dataset.
        /// </summary>
        /// <param name="utilityNetwork">Utility Network to validate.</param>
        /// <returns>The result of validation.</returns>
        /// <remarks>
        /// To validate network records inside an edit operation, use in your operation
        /// code the value returned by this method; comsuming the returned value
        /// outside edit operation code may cause errors.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// UtilityNetworkLayer cannot be found in the active map view.
        /// </exception>
        public static ValidationResult ValidateNetworkTopologyInEditOperation(this UtilityNetwork utilityNetwork)
        {
            // The parameterless overload passes a null extent and asks for the background-thread
            // invocation target, unlike the extent overload which passes the default enum value.
            return ValidateNetworkTopologyInEditOperation(utilityNetwork, null, InvocationTarget.OnPostExecutionBackgroundThread);
        }

        /// <summary>
        /// Validates the topology of the <see cref="UtilityNetwork"/> database in the provided extent.
        /// </summary>
        /// <param name="utilityNetwork">The <see cref="UtilityNetwork"/> to validate.</param>
        /// <param name="extent">The extent of the validation. If this parameter is empty, validation scope defaults to whole dataset.</param>
        /// <returns>The result of validation.</returns>
        /// <remarks>
        /// To validate network records inside an edit operation, use in your operation
        /// code the value returned by this method; comsuming the returned value
        /// outside edit operation code may cause errors.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// UtilityNetworkLayer cannot be found in the active map view.
        /// </exception>
        public static ValidationResult ValidateNetworkTopologyInEditOperation(this UtilityNetwork utilityNetwork, Geometry.Geometry extent)
        {
            // default(InvocationTarget) is the enum's zero member, so the thread the delegate runs
            // on depends on how that enum is declared, not on this overload.
            return ValidateNetworkTopologyInEditOperation(utilityNetwork, extent, default(InvocationTarget));
        }

        /// <summary>
        /// Validates the topology of the <see cref="UtilityNetwork"/> database in the provided extent.
        /// </summary>
        /// <param name="utilityNetwork">The <see cref="UtilityNetwork"/> to validate.</param>
        /// <param name="extent">The extent of the validation. If this parameter is empty, validation scope defaults to whole dataset.</param>
        /// <param name="invocationTarget">The delegate executing on background thread during edit operation processing if value is <see cref="InvocationTarget.OnPostExecutionBackgroundThread"/>; otherwise on main thread.</param>
        /// <returns>The result of validation.</returns>
        /// <remarks>
        /// To validate network records inside an edit operation, use in your operation
        /// code the value returned by this method; comsuming the returned value
        /// outside edit operation code may cause errors.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// UtilityNetworkLayer cannot be found in the active map view.
        /// </exception>
        public static ValidationResult ValidateNetworkTopologyInEditOperation(this UtilityNetwork utilityNetwork, Geometry.Geometry extent, InvocationTarget invocationTarget)
        {
            // Fails fast when called from the wrong thread, before any layer lookup or edit
            // operation is built.
            Interop.ThrowOnWrongThread();

            // Resolved before the edit operation exists, so a missing map view or layer throws
            // InvalidOperationException and no operation is ever executed.
            UtilityNetworkLayer utilityNetworkLayer = GetUtilityNetworkLayer();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.ValidateNetworkTopologyMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.ValidateNetworkTopologyMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.ValidateNetworkTopologyMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.ValidateNetworkTopologyMethod)
            };
            // The edit operation is tied to this layer only; its callback is registered against
            // these map members.
            IList<Layer> mapMembers = new List<Layer>
            {
                utilityNetworkLayer
            };

            // Stays null if the callback never runs, for example when the operation fails or is
            // cancelled, so callers must handle a null result.
            ValidationResult validationResult = null;
            // The validation runs inside the callback so it becomes part of the undoable
            // operation; the result is captured through the closure.
            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                validationResult = utilityNetwork.ValidateNetworkTopologyInternal(extent, invocationTarget);
                // Always reports success; any failure has to surface as an exception from the
                // validation call itself.
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            // The result is only read after Execute returns, which relies on Execute running the
            // callback before it returns.
            editOperation.Execute();

            return validationResult;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static UtilityNetworkLayer GetUtilityNetworkLayer()
        {
            // No active map view means there is no map to search, so this is treated as a caller
            // error.
            MapView activeMapView = MapView.Active;
            if (activeMapView == null)
            {
                throw new InvalidOperationException(DesktopExtensionsRes.ActiveMapViewErrorMessage);
            }

            // A layer selected in the map takes priority over any other utility network layer in
            // it.
            UtilityNetworkLayer utilityNetworkLayer = NetworkAnalysisFacilityModule.GetSelectedUtilityNetworkLayerInMap(activeMapView.Map);
            if (utilityNetworkLayer == null)
            {
                // Fallback when nothing is selected: search the map for any utility network layer.
                utilityNetworkLayer = NetworkAnalysisFacilityModule.FindUtilityNetworkLayer(activeMapView.Map);
            }

            if (utilityNetworkLayer == null)
            {
                // Both lookups failed, so there is no map member to attach the edit operation to.
                throw new InvalidOperationException(DesktopExtensionsRes.UtilityNetworkLayerErrorMessage);
            }

            return utilityNetworkLayer;
        }

        #endregion

        #region SubnetworkManager class extensions

        /// <summary>
        /// Enables the controller feature in an edit operation.
        /// </summary>
        /// <param name="subnetworkManager">The subnetwork manager.</param>
        /// <param name="tier">The tier.</param>
        /// <param name="device">The device feature object.</param>
        /// <param name="subnetworkName">The subnetwork name.</param>
        /// <param name="controllerName">The controller feature name.</param>
        /// <param name="description">The description.</param>
        /// <param name="notes">The notes.</param>
        /// <returns>The created subnetwork.</returns>
        public static Subnetwork EnableControllerInEditOperation(this SubnetworkManager subnetworkManager, Tier tier, Element device, string subnetworkName, string controllerName, string description, string notes)
        {
            // Same order as validation: thread check, then layer lookup, then the operation, so a
            // missing layer throws before anything is queued.
            Interop.ThrowOnWrongThread();

            UtilityNetworkLayer utilityNetworkLayer = GetUtilityNetworkLayer();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.EnableSubnetworkControllerMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.EnableSubnetworkControllerMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.EnableSubnetworkControllerMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.EnableSubnetworkControllerMethod)
            };
            IList<Layer> mapMembers = new List<Layer>
            {
                utilityNetworkLayer
            };

            // Null is returned when the callback did not run or the operation did not complete.
            Subnetwork subnetwork = null;
            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                // Every argument is passed through unchanged; no checks are done here on tier,
                // device or names.
                subnetwork = subnetworkManager.EnableControllerInternal(tier, device, subnetworkName, controllerName, description, notes);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();

            // This is the subnetwork captured inside the callback, not one looked up again after
            // the edit.
            return subnetwork;
        }

        /// <summary>
        /// Disables the controller feature in an edit operation.
        /// </summary>
        /// <param name="subnetworkManager">The subnetwork manager.</param>
        /// <param name="device">The device feature object.</param>
        public static void DisableControllerInEditOperation(this SubnetworkManager subnetworkManager, Element device)
        {
            // Mirrors the enable path but returns nothing, so a failed or cancelled operation is
            // not visible from the return value.
            Interop.ThrowOnWrongThread();

            UtilityNetworkLayer utilityNetworkLayer = GetUtilityNetworkLayer();

            EditOperation editOperation = new EditOperation
            {
                Name = DesktopExtensionsRes.DisableSubnetworkControllerMethod,
                ErrorMessage = string.Format(DesktopExtensionsRes.ErrorMessage, DesktopExtensionsRes.DisableSubnetworkControllerMethod),
                ProgressMessage = string.Format(DesktopExtensionsRes.ProgressMessage, DesktopExtensionsRes.DisableSubnetworkControllerMethod),
                CancelMessage = string.Format(DesktopExtensionsRes.CancelMessage, DesktopExtensionsRes.DisableSubnetworkControllerMethod)
            };
            IList<Layer> mapMembers = new List<Layer>
            {
                utilityNetworkLayer
            };

            EditingModuleInternal.AddCallback(editOperation, () =>
            {
                // The device is passed through unchanged; no checks are done on it here.
                subnetworkManager.DisableControllerInternal(device);
                return new Tuple<bool, string>(true, string.Empty);
            }, mapMembers);
            editOperation.Execute();
        }

        #endregion
    }
}
