using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge.Analytics;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	/// <summary>
	/// Extension methods for the UtilityNetwork.
	/// </summary>
	public static class UtilityNetworkExtensions
	{
		/// <summary>
		/// Validates geometric network topology and flags network features that have crossed the uncertain boundaries of the utility network.
		/// </summary>
		/// <param name="utilityNetwork">The utility network.</param>
		/// <returns><see cref="ValidationResult"/></returns>
		/// <remarks>
		///<para>Validating topology will only identify and report the boundary crossers. No changes will be made to the network.</para> 
		///<para>In order to begin validation, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static ValidationResult ValidateNetworkTopologyInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork)
		{
			// This overload passes a null extent and Synchronous service synchronization. The
			// other short overloads default to Asynchronous.
			return ValidateNetworkTopologyInEditOperation(utilityNetwork, (ArcGIS.Core.Geometry.Geometry)null, ServiceSynchronizationType.Synchronous);
		}

		/// <summary>
		/// Validates geometric network topology and flags network features that have crossed the uncertain boundaries of the utility network.
		/// </summary>
		/// <param name="utilityNetwork">The utility network.</param>
		/// <param name="extent">The extent.</param>
		/// <returns><see cref="ValidationResult"/></returns>
		/// <remarks>
		///<para>Validating topology will only identify and report the boundary crossers. No changes will be made to the network.</para> 
		///<para>In order to begin validation, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static ValidationResult ValidateNetworkTopologyInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, ArcGIS.Core.Geometry.Geometry extent)
		{
			// This overload defaults to Asynchronous service synchronization. That setting only
			// matters when the network is a feature service.
			return ValidateNetworkTopologyInEditOperation(utilityNetwork, extent, ServiceSynchronizationType.Asynchronous);
		}

		/// <summary>
		/// Validates geometric network topology and flags network features that have crossed the uncertain boundaries of the utility network.
		/// </summary>
		/// <param name="utilityNetwork">The utility network.</param>
		/// <param name="extent">The extent.</param>
		/// <param name="serviceSynchronizationType">Specifies whether the service edits will wait for the operation to finish on the server (Synchronous) or not (Asynchronous). Applicable only when editing a feature service.</param>
		/// <returns><see cref="ValidationResult"/></returns>
		/// <remarks>
		///<para>Validating topology will only identify and report the boundary crossers. No changes will be made to the network.</para> 
		///<para>In order to begin validation, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static ValidationResult ValidateNetworkTopologyInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, ArcGIS.Core.Geometry.Geometry extent, ServiceSynchronizationType serviceSynchronizationType)
		{
			// The thread check runs before the map view lookup and before the edit operation is
			// built. A call from the wrong thread therefore fails with
			// CalledOnWrongThreadException, not a layer error.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The layer is looked up in the active map view, not from utilityNetwork. With no
			// active view, or no utility network layer in it, this throws
			// InvalidOperationException before any edit is created.
			var utilityNetworkLayer = GetUtilityNetworkLayer();
			// Every text on the operation is built from the same method-name resource. The name
			// shown in undo, progress, error and cancel messages therefore always matches.
			var op = new ArcGIS.Desktop.Editing.EditOperation()
			{
				Name = ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod,
				ErrorMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ErrorMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
				ProgressMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ProgressMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
				CancelMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.CancelMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
			};

			// The edit is registered against this single layer, which is the layer the operation
			// is tied to for undo.
			var layer = new List<ArcGIS.Desktop.Mapping.Layer>() { utilityNetworkLayer };

			ValidationResult result = null;
			// The result is captured by the callback and stays null unless op.Execute runs it. A
			// caller that gets null back should assume the validation did not run, for example
			// because the operation failed or was cancelled, and not that nothing was found.
			// ValidationType.Normal is the core's own default, and the extent is what limits the
			// area.
			ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.AddCallback(op, () => { result = utilityNetwork.ValidateNetworkTopologyInternal(extent, serviceSynchronizationType, ValidationType.Normal, null); return new Tuple<bool, string>(true, string.Empty); }, layer, null);
			// Execute runs the registered callback. How it runs depends on the calling thread, as
			// the remarks describe.
			op.Execute();

			return result;
		}

		/// <summary>
		/// Validates geometric network topology and flags network features that have crossed the uncertain boundaries of the utility network.
		/// </summary>
		/// <param name="utilityNetwork">The utility network.</param>
		/// <param name="selections">The selections.</param>
		/// <returns><see cref="ValidationResult"/></returns>
		/// <remarks>
		///<para>Validating topology will only identify and report the boundary crossers. No changes will be made to the network.</para> 
		///<para>In order to begin validation, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static ValidationResult ValidateNetworkTopologyInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, IEnumerable<ArcGIS.Core.Data.Selection> selections)
		{
			// This overload defaults to Asynchronous service synchronization, the same as the
			// extent overload.
			return ValidateNetworkTopologyInEditOperation(utilityNetwork, selections, ServiceSynchronizationType.Asynchronous);
		}


		/// <summary>
		/// Validates geometric network topology and flags network features that have crossed the uncertain boundaries of the utility network.
		/// </summary>
		/// <param name="utilityNetwork">The utility network.</param>
		/// <param name="selections">The selections.</param>
		/// <param name="serviceSynchronizationType">Specifies whether the service edits will wait for the operation to finish on the server (Synchronous) or not (Asynchronous). Applicable only when editing a feature service.</param>
		/// <returns><see cref="ValidationResult"/></returns>
		/// <remarks>
		/// <para>Validating topology will only identify and report the boundry crossers. No changes will be made to the network.</para> 
		///<para>In order to begin validation, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static ValidationResult ValidateNetworkTopologyInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, IEnumerable<ArcGIS.Core.Data.Selection> selections, ServiceSynchronizationType serviceSynchronizationType)
		{
			// Same order as the extent overload: thread check first, then layer lookup, then
			// operation setup.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The layer lookup can throw InvalidOperationException before any edit operation
			// exists.
			var utilityNetworkLayer = GetUtilityNetworkLayer();
			var op = new ArcGIS.Desktop.Editing.EditOperation()
			{
				Name = ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod,
				ErrorMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ErrorMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
				ProgressMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ProgressMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
				CancelMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.CancelMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ValidateNetworkTopologyMethod),
			};

			// A one-element list. The operation is tied only to the layer found in the active map.
			var layer = new List<ArcGIS.Desktop.Mapping.Layer>() { utilityNetworkLayer };

			ValidationResult result = null;
			// This path passes a null extent, so the selections alone decide what is validated.
			// The same Normal type is used as in the extent overload. As in that overload,
			// result stays null if the callback never runs.
			ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.AddCallback(op, () => { result = utilityNetwork.ValidateNetworkTopologyInternal(null, serviceSynchronizationType, ValidationType.Normal, selections); return new Tuple<bool, string>(true, string.Empty); }, layer, null);
			op.Execute();

			return result;
		}

		/// <summary>
		/// Get the utility network layer from the active mapview
		/// </summary>
		/// <exception cref="InvalidOperationException">Cannot find utility network layer.</exception>
		/// <returns>UtilityNetworkLayer</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		static ArcGIS.Desktop.Mapping.UtilityNetworkLayer GetUtilityNetworkLayer()
		{
			// Using MapView.Active ties the result to whichever view has focus at call time, not
			// to the map the network came from.
			var mapView = ArcGIS.Desktop.Mapping.MapView.Active;
			if (mapView == null)
				throw new InvalidOperationException(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ActiveMapViewErrorMessage);

			//try to get the utility network from the selected layer if it's a utility network layer
			var utilityNetworkLayer = (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_networkanalysis_utility_module") as ArcGIS.Desktop.Internal.Mapping.IUtilityNetworkLayerFinder)?.GetSelectedUtilityNetworkLayerInMap(mapView.Map);
			//if we can't find any selected utility network layer, then find the first one
			if (utilityNetworkLayer == null)
				utilityNetworkLayer = (ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_networkanalysis_utility_module") as ArcGIS.Desktop.Internal.Mapping.IUtilityNetworkLayerFinder)?.FindUtilityNetworkLayer(mapView.Map);

			// Both lookups can return null, and this is the only place that case is turned into an
			// exception. Callers never receive a null layer.
			if (utilityNetworkLayer == null)
				throw new InvalidOperationException(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.UtilityNetworkLayerErrorMessage);

			// The returned layer is never null.
			return utilityNetworkLayer;
		}

		/// <summary>
		/// Enables the network controller device as one of the terminals for the subsequent subnetwork.
		/// </summary>
		/// <param name="subnetworkManager"></param>
		/// <param name="tier">The tier for the new subnetwork.</param>
		/// <param name="device">The element that is to be declared as a subnetwork controller.</param>
		/// <param name="subnetworkName">The name of the new subnetwork created by the controller.</param>
		/// <param name="controllerName">The name of the new subnetwork controller.</param>
		/// <param name="description">The description of the new subnetwork controller.</param>
		/// <param name="notes">The notes of the new subnetwork controller.</param>
		/// <returns>The new created subnetwork.</returns>
		/// <remarks>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// <para>In order to edit, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// </remarks>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="UtilityNetworkException"></exception>
		public static Subnetwork EnableControllerInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.SubnetworkManager subnetworkManager, ArcGIS.Core.Data.UtilityNetwork.Tier tier, ArcGIS.Core.Data.UtilityNetwork.Element device, string subnetworkName, string controllerName, string description, string notes)
		{
			// The thread check comes first so that no edit operation is created on the wrong
			// thread.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// Throws InvalidOperationException when there is no active view or no utility network
			// layer, before the controller arguments are used.
			var utilityNetworkLayer = GetUtilityNetworkLayer();
			var op = new ArcGIS.Desktop.Editing.EditOperation()
			{
				Name = ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.EnableSubnetworkControllerMethod,
				ErrorMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ErrorMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.EnableSubnetworkControllerMethod),
				ProgressMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ProgressMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.EnableSubnetworkControllerMethod),
				CancelMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.CancelMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.EnableSubnetworkControllerMethod),
			};

			// The edit is recorded against the utility network layer from the active map.
			var layer = new List<ArcGIS.Desktop.Mapping.Layer>() { utilityNetworkLayer };

			// Stays null unless the callback runs.
			Subnetwork subnetwork = null;
			// The new subnetwork comes only from the callback. If op.Execute does not invoke it,
			// the method returns null and does not throw. Callers must check the return value
			// before using it.
			ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.AddCallback(op, () => { subnetwork = subnetworkManager.EnableControllerInternal(tier, device, subnetworkName, controllerName, description, notes); return new Tuple<bool, string>(true, string.Empty); }, layer, null);
			op.Execute();

			return subnetwork;
		}

		/// <summary>
		/// Disables the network controller status of the controller device.
		/// </summary>
		/// <param name="subnetworkManager"></param>
		/// <param name="device">The device that is to be unflagged from a controller status.</param>
		/// <exception cref="UtilityNetworkException">Controller cannot be disabled.</exception>
		/// <exception cref="InvalidOperationException">Subnetworks can be disabled only when geometric network's edit session is started</exception>
		/// <exception cref="ArgumentNullException">device</exception>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		/// <remarks>
		/// <para>If this is called off of a QueuedTask then the edit operation will run on the QueuedTask directly</para>
		/// <para>If this is called on a QueuedTask and there is already an active edit operation, this will throw an InvalidOperationException</para>
		/// <para>If this is not called on a QueuedTask, then the edit operation will make a call to <see cref="ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(Action)"/> </para>
		/// <para>In order to edit, there must be an active MapView that contains a UtilityNetworkLayer that references this 
		///same UtilityNetwork.  Otherwise this will throw an InvalidOperationException.</para>
		/// </remarks>
		public static void DisableControllerInEditOperation(this ArcGIS.Core.Data.UtilityNetwork.SubnetworkManager subnetworkManager, ArcGIS.Core.Data.UtilityNetwork.Element device)
		{
			// The thread check comes first, matching the enable path.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			// The layer lookup can fail before the device argument is touched. A null device
			// therefore reports an InvalidOperationException first when no layer is found.
			var utilityNetworkLayer = GetUtilityNetworkLayer();
			var op = new ArcGIS.Desktop.Editing.EditOperation()
			{
				Name = ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.DisableSubnetworkControllerMethod,
				ErrorMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ErrorMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.DisableSubnetworkControllerMethod),
				ProgressMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.ProgressMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.DisableSubnetworkControllerMethod),
				CancelMessage = string.Format(ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.CancelMessage, ArcGIS.Desktop.Internal.Extensions.LocalResources.DesktopExtensionsRes.DisableSubnetworkControllerMethod),
			};

			// A single-layer list for the operation, as in the other edits.
			var layer = new List<ArcGIS.Desktop.Mapping.Layer>() { utilityNetworkLayer };

			// There is no return value, so a disable that never ran cannot be told apart here from
			// one that succeeded. Errors raised by DisableControllerInternal surface through the
			// edit operation.
			ArcGIS.Desktop.Internal.Editing.EditingModuleInternal.AddCallback(op, () => { subnetworkManager.DisableControllerInternal(device); return new Tuple<bool, string>(true, string.Empty); }, layer, null);
			// Execute carries out the disable as one undoable edit.
			op.Execute();
		}
	}

}

namespace ArcGIS.Core.Data.Knowledge.Extensions
{
	/// <summary>
	/// Extended functionality for knowledge graphs.
	/// </summary>
	public static class KnowledgeGraphExtensions
	{
		/// <summary>
		/// Computes the centrality scores for a subset of graph elements over a knowledge graph datastore.
		/// </summary>
		/// <param name="kg">The knowledge graph datastore.</param>
		/// <param name="configuration">Contains configuration parameters for centrality calculations, including input features and categorical attributes to create additional graphs for analysis.</param>
		/// <param name="subGraph">Defines the subset of graph elements (nodes/relationships) to analyze</param>
		/// <param name="centralityMeasures">The required centrality measures.</param>
		/// <returns>Centrality calculation results</returns>
		/// <exception cref="ArgumentException">
		///		<para>Invalid input features or attribute values</para>
		///		<para>Invalid node or relationship identifiers in the subgraph object</para>
		/// </exception>
		/// <exception cref="ArcGIS.Core.Data.Knowledge.KnowledgeGraphException">Task failed.</exception>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException">Called off of the worker thread.</exception>
		/// <remarks>
		/// <para>This method must be called on the worker thread and returns a <see cref="KnowledgeGraphCentralityResults"/>.</para>
		/// </remarks>
		public static KnowledgeGraphCentralityResults ComputeCentrality(
			this KnowledgeGraph kg,
			CIMKnowledgeGraphCentralityConfiguration configuration,
			CIMKnowledgeGraphSubGraph subGraph,
			IEnumerable<CentralityMeasure> centralityMeasures)
		{
			// Unlike the edit helpers, this method never moves work onto the worker thread itself.
			// It throws at once when called from any other thread.
			if (!ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.OnWorker)
				throw new ArcGIS.Core.CalledOnWrongThreadException();

			// The direct cast throws InvalidCastException if the connector is not
			// KnowledgeGraphConnectionProperties.
			var connProperties = (KnowledgeGraphConnectionProperties)kg.GetConnector();
			// PathOrURL is normalized before use, so the same call works for both local paths and
			// service URLs.
			var pathOrUrl = ArcGIS.Desktop.Internal.Mapping.KG.Utils.GetPathOrServiceUrl(connProperties.PathOrURL);

			// The configuration and subGraph are passed through unchanged. Validation of
			// identifiers and attributes happens inside ComputeCentrality and surfaces as the
			// documented ArgumentException.
			var result = ArcGIS.Desktop.Internal.Mapping.KG.Utils.ComputeCentrality(
				pathOrUrl,
				configuration,
				subGraph,
				[.. centralityMeasures]);

			// The results type is created directly and then filled below. It is empty until
			// Initialize has run.
			var kgCentralityResults = new KnowledgeGraphCentralityResults();
			((ArcGIS.Core.Internal.Knowledge.Analytics.IKGCentralityInternal)kgCentralityResults).Initialize(result.Item1, result.Item2, [.. centralityMeasures]);

			// Exceptions from ComputeCentrality propagate to the caller, so a partially filled
			// result is never returned.
			return kgCentralityResults;
		}

		/// <summary>
		/// Analyzes connectivity between features by searching knowledge graph relationships and returns filtered path geometries.
		/// </summary>
		/// <param name="kg">The knowledge graph datastore.</param>
		/// <param name="configuration">Specifies paths for directed/undirected relationship search, various constraints on connectivity and path, classes to avoid/focus on, and types for designators.</param>
		/// <returns>The filtered path results</returns>
		/// <exception cref="ArgumentException">
		///		<para>Damage assessment relationship classes are not set in configuration</para>
		///		<para>Invalid input restrictions: string value contains an invalid delimiter</para>
		/// </exception>
		/// <exception cref="ArcGIS.Core.Data.Knowledge.KnowledgeGraphException">Task failed.</exception>
		/// <exception cref="ArcGIS.Core.CalledOnWrongThreadException">Called off of the worker thread.</exception>
		/// <remarks>
		/// This method must be called on the worker thread and returns a <see cref="KnowledgeGraphFilteredFindPathsResults"/> object. 	
		/// </remarks>
		public static KnowledgeGraphFilteredFindPathsResults RunFilteredFindPaths(
			this KnowledgeGraph kg, 
			CIMFilteredFindPathsConfiguration configuration)
		{
			// The same worker-thread rule applies as in ComputeCentrality. Calling this from the
			// UI thread throws; it does not marshal.
			if (!ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.OnWorker)
				throw new ArcGIS.Core.CalledOnWrongThreadException();

			// The same cast as in ComputeCentrality. A connector of another type throws
			// InvalidCastException.
			var connProperties = (KnowledgeGraphConnectionProperties)kg.GetConnector();
			// The connection location is resolved the same way as for centrality, so both analyses
			// target the same store.
			var pathOrUrl = ArcGIS.Desktop.Internal.Mapping.KG.Utils.GetPathOrServiceUrl(connProperties.PathOrURL);

			// The result is returned as produced. Configuration errors, such as missing
			// relationship classes or bad delimiters, surface as exceptions from this call.
			return ArcGIS.Desktop.Internal.Mapping.KG.Utils.RunFilteredFindPaths(pathOrUrl, configuration);
		}
	}
}
