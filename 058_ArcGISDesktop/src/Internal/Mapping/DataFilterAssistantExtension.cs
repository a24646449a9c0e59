/*
 * Exposes layer definition-query operations as functions an AI assistant can call, with
 * ModelInstructions supplying the prompt text that describes them and the rules for calling them.
 * Each function first resolves the layer through AIUtilities.FindInActiveMap and returns that
 * lookup's error unchanged. It then requires the found object to implement
 * ITableDefinitionQueries. The query list is read on the calling thread, while every change runs
 * inside QueuedTask.Run. Outcomes come back as AIFunctionResult values with readable messages, and
 * exceptions raised inside the try blocks are turned into AIFunctionError instead of propagating.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// The Description attributes on the class, the methods and their parameters carry the wording
	/// attached to each function, so edits to this text change what the assistant is told, not just
	/// documentation.
	/// </summary>
	[Description("Used to filter data using SQL definition queries on a layer, including creating, updating, " +
		"setting, changing, retrieving, and removing active definition queries.")]
	class DataFilterAssistantExtension : AIAssistantExtension
	{
		/// <summary>
		/// The function names listed in this prompt must stay in step with the method names below
		/// if either is renamed, because the rules at the end refer to them by name.
		/// </summary>
		private const string dataFilterAssistantSystemInformation = @"DOMAIN ROLE
 You are an agent that specializes in working with definition queries on Layers.

DOMIAN KNOWLEDGE
 Definition query is an SQL-based expression that filters the data in a layer, making only the features that meet the specified criteria visible on the map.
 It operates dynamically, showing a subset of your layer without altering the original data or removing any features from the underlying dataset.
 By using definition queries, you can create a dynamic and interactive view of your data, focusing only on the information relevant to your current task.

AVAILABLE FUNCTIONS
  - CreateLayerWhereClause: This function is used create the SQL expression based on the user request that can filter the data.
  - ApplyDefinitionQuery: This function is used to add a new definition query (i.e. filter features) to the specified layer. It also allows the user to control if the newly added definition query must be turned on or off as in made the active definition query or not.
  - UpdateActiveDefinitionQuery: This function is used to update the where clause of the active definition query of a layer. When the layer already has an active definition query,
                                 this function updates the where clause of that definition query with the user specified whereClause passed in.
  - GetActiveDefinitionQuery: This function is used to get the active definition query for a layer.
  - RemoveActiveDefinitionQuery: This function is used to remove the active definition query of a layer.
  - GetAllDefinitionQueries: This function is used to get information about all the definition queries available for a layer.
  - RemoveAllDefinitionQueries: This function is used to remove all definition queries of a layer.
  - ChangeActiveDefinitionQuery: This function is used to change the active definition query of a layer to the specified definition query.

RULES (Strict)
- If there is more than one layer that matches the layer name described in the user request (you can ignore case and minor typos) for which definition query has to be generated then you must ask the user for this information before proceeding.
  - Even if you can infer the layer name from the user request, you must still ask the user to confirm the layer name before proceeding.
- Before calling ApplyDefinitionQuery, you must always call CreateLayerWhereClause to create the SQL expression.";

		/// <summary>
		/// The prompt is a constant, so the base AIAssistantExtension receives identical text on
		/// every call.
		/// </summary>
		public override string ModelInstructions { get { return dataFilterAssistantSystemInformation; } }

		/// <summary>
		/// Adds whereClause as a new DefinitionQuery built with an empty name, and activates it
		/// when makeActiveDefQuery is true, which is the default. The clause is not checked here,
		/// so any exception from the registration check or the insert becomes a logged
		/// AIFunctionError.
		/// </summary>
		[AIAssistantFunction]
		[Description("Apply definition query to layer." +
			"Add new definition to the layer" +
			"Create definition query on layer." +
			"Set definition query on layer." +
			"Filter data on layer using definition query." +
			"Filter features on layer using definition query." +
			"Add new filter to the layer." +
			"User can also specify if they want the new query to be turned on or off.")]
		public static async Task<AIFunctionResult> ApplyDefinitionQuery(
			[
				Description("The layer to apply definition query to.")
			]
			AILayerInformation layerInfo,
			[Description("The where clause/filter clause/attribute expression.")]
			string whereClause,
			[Description("A boolean to indicate if the new definition query should be made active definition query or should be turned on.")]
			bool makeActiveDefQuery = true)
		{
			// The lookup's own error is passed back, so the caller learns why the layer was not
			// found rather than getting a generic message.
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			try
			{
				// The as-cast yields null for map members without definition-query support, which
				// is reported as an error instead of throwing.
				var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

				if (layer == null)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				// Proceeds only when QueryLayerIsRegisteredAsObjectAsync returns true for the
				// current project ID and the layer URI. A false result gets the same message as a
				// failed cast, so the two cases cannot be told apart from the text.
				var isQueryLayer = await ArcGIS.Desktop.Mapping.MappingModule.Internal.QueryLayerIsRegisteredAsObjectAsync(ArcGIS.Desktop.Core.Project.Current.GetID(),
					layerInfo.URI, Progressor.None);

				if (!isQueryLayer)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				// Layer changes are made inside QueuedTask.Run, Pro's worker thread for map edits,
				// and awaiting it lets an exception from the insert reach the catch below.
				await QueuedTask.Run(() =>
				{
					layer.InsertDefinitionQuery(new ArcGIS.Desktop.Mapping.DefinitionQuery(String.Empty, whereClause), makeActiveDefQuery);
				});

				return new AIFunctionResult($"Active definition query of {layerInfo.Name} has been updated");
			}
			catch(Exception)
			{
				// The message is also logged as a warning, and err.Result is cast to string to
				// read that message back out.
				var err = new AIFunctionError($"Active definition query of {layerInfo.Name} could not be updated");
				Utilities.LogWarning(err.Result as string);
				return err;
			}
		}

		/// <summary>
		/// Runs the same lookup, cast and registration checks as ApplyDefinitionQuery, but hands
		/// whereClause to SetDefinitionQuery instead of inserting a new DefinitionQuery object.
		/// </summary>
		[AIAssistantFunction]
		[Description("Update the active definition query of the layer." +
			"Update where clause of active definition query on the layer.")]
		public static async Task<AIFunctionResult> UpdateActiveDefinitionQuery(
			[
				Description("The layer to apply definition query to.")
			]
			AILayerInformation layerInfo,
			[Description("The where clause/filter clause/attribute expression.")]
			string whereClause)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			try
			{
				var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;
				
				if (layer == null)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				var isQueryLayer = await ArcGIS.Desktop.Mapping.MappingModule.Internal.QueryLayerIsRegisteredAsObjectAsync(ArcGIS.Desktop.Core.Project.Current.GetID(),
					layerInfo.URI, Progressor.None);

				if (!isQueryLayer)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				await QueuedTask.Run(() =>
				{
					layer.SetDefinitionQuery(whereClause);
				});

				return new AIFunctionResult($"Active definition query of {layerInfo.Name} has been updated");
			}
			catch(Exception)
			{
				var err = new AIFunctionError($"Active definition query of {layerInfo.Name} could not be updated");
				Utilities.LogWarning(err.Result as string);
				return err;
			}
		}

		/// <summary>
		/// Synchronous read with no try block, so an exception from the lookup or from property
		/// access propagates to the caller instead of becoming an AIFunctionError. A layer with no
		/// active query yields a normal result, not an error, and an existing one is wrapped
		/// through AIDefinitionQuery.From.
		/// </summary>
		[AIAssistantFunction]
		[Description("Get the active definition query of layer.")]
		public static AIFunctionResult GetActiveDefinitionQuery(
			[Description("The layer to get the active definition query for")]
			AILayerInformation layerInfo)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

			if (layer == null)
				return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

			if (layer.ActiveDefinitionQuery == null)
				return new AIFunctionResult($"{layerInfo.Name} does not have an active definition query");
			
			return new AIFunctionResult(AIDefinitionQuery.From(layer.ActiveDefinitionQuery));
		}

		/// <summary>
		/// Rebuilds the CIM definition filters from every query on the layer and writes them back
		/// through MappingHelpers.SetDefinitionFilters with null as the last argument. Every
		/// existing query is passed back, which is how this differs from
		/// RemoveActiveDefinitionQuery.
		/// </summary>
		[AIAssistantFunction]
		[Description("Turn off the active definition query of layer. Stop filtering features on the layer")]
		public static async Task<AIFunctionResult> DisableActiveDefinitionQuery(
			[Description("The layer to disable the active definition query for")]
			AILayerInformation layerInfo)
		{
			var layerResult = AIUtilities.FindInActiveMap(layerInfo);
			if (layerResult is AIFunctionError)
				return layerResult;

			var layer = layerResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

			if (layer == null)
				return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

			// Returning here means a layer without an active query is never rewritten.
			if (layer.ActiveDefinitionQuery == null)
				return new AIFunctionResult($"{layerInfo.Name} does not have an active definition query");

			_ = ArcGIS.Desktop.Mapping.MapView.Active.Map;

			try
			{
				// Each query is converted to a CIMDefinitionFilter on the calling thread before
				// the QueuedTask starts, and only the write happens inside it.
				var definitionFilters = new List<CIMDefinitionFilter>();
				foreach(var defQ in layer.DefinitionQueries)
                {
					definitionFilters.Add(defQ.ToCIMDefinitionFilter());
                }
				await QueuedTask.Run(() =>
				{
					// layerResult.Result is cast again, this time to MapMember, because
					// SetDefinitionFilters takes the map member rather than the definition-query
					// interface.
					MappingHelpers.SetDefinitionFilters(layerResult.Result as ArcGIS.Desktop.Mapping.MapMember,
						definitionFilters.ToArray(),
						null);
				});
			}
			catch (Exception)
			{
				// Unlike the apply and update paths, this failure is not logged.
				return new AIFunctionError($"The active definition query for {layerInfo.Name} could not be disabled");
			}

			return new AIFunctionResult($"The active definition query for {layerInfo.Name} has been disabled");
		}


		/// <summary>
		/// Passes an empty clause to SetDefinitionQuery for the active query only, and this code
		/// does not touch the other queries in the layer's list. The early return for a missing
		/// active query is a plain result, not an error.
		/// </summary>
		[AIAssistantFunction]
		[Description("Remove only active definition query of layer.")]
		public static async Task<AIFunctionResult> RemoveActiveDefinitionQuery(
			[Description("The layer to remove the active definition query for")]
			AILayerInformation layerInfo)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			try
			{
				var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

				if (layer == null)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				if (layer.ActiveDefinitionQuery == null)
					return new AIFunctionResult($"{layerInfo.Name} does not have an active definition query");

				await QueuedTask.Run(() =>
				{
					layer.SetDefinitionQuery(string.Empty);
				});
				
				return new AIFunctionResult($"The active definition query for {layerInfo.Name} has been removed");
			}
			catch (Exception)
			{
				return new AIFunctionError($"The active definition query for {layerInfo.Name} could not be removed");
			}
		}

		/// <summary>
		/// Copies each DefinitionQuery into an AIDefinitionQuery array of the same length and
		/// order. For example, a layer with three queries yields a three-element array whose index
		/// 0 matches DefinitionQueries[0]. A null or empty list returns a message, not an empty
		/// array.
		/// </summary>
		[AIAssistantFunction]
		[Description("Get all available definition queries for layer.")]
		public static AIFunctionResult GetAllDefinitionQueries(
			[Description("The layer to get all the definition queries for")]
			AILayerInformation layerInfo)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

			if (layer == null)
				return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

			var dqs = layer.DefinitionQueries;

			if (dqs == null || dqs.Count == 0)
				return new AIFunctionResult($"{layerInfo.Name} does not have any definition queries");

			AIDefinitionQuery[] results = new AIDefinitionQuery[dqs.Count];
			for (int idx = 0; idx < dqs.Count; idx++)
			{
				results[idx] = AIDefinitionQuery.From(dqs[idx]);
			}

			return new AIFunctionResult(results);
		}

		[AIAssistantFunction]
		[Description("Remove all definition queries of layer. Remove all filters for layer")]
		public static async Task<AIFunctionResult> RemoveAllDefinitionQueries(
			[Description("The layer for which all definition queries are to be removed.")]
			AILayerInformation layerInfo)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

			if (layer == null)
				return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

			var dqs = layer.DefinitionQueries;

			// Because this check runs before the QueuedTask, a layer with no queries returns a
			// non-error message and RemoveAllDefinitionQueries is never called.
			if (dqs == null || dqs.Count == 0)
				return new AIFunctionResult($"{layerInfo.Name} does not have any definition queries");

			try
			{
				await QueuedTask.Run(() =>
				{
					layer.RemoveAllDefinitionQueries();
				});				
			}
			catch (Exception)
			{
				return new AIFunctionError($"All definition queries for {layerInfo.Name} could not be removed");
			}

			return new AIFunctionResult($"All definition queries for {layerInfo.Name} have been removed");
		}

		/// <summary>
		/// Matches the requested name against the layer's queries ignoring case, then activates it
		/// by name. For example, a stored "Pop2020" matches a requested "pop2020", and
		/// SetActiveDefinitionQuery then receives "pop2020" as the caller spelled it, not the
		/// stored spelling. A null defQueryMakeActive, once the list is non-empty, throws inside
		/// the try and returns the generic could-not-change error.
		/// </summary>
		[AIAssistantFunction]
		[Description("Change the active definition query of layer to specified definition query." +
			"Set the active definition query of layer to specified definition query.")]
		public static async Task<AIFunctionResult> ChangeActiveDefinitionQuery(
			[Description("The layer to change the active definition query for")]
			AILayerInformation layerInfo,
			[Description("The definition query object to be set as active.")]
			AIDefinitionQuery defQueryMakeActive)
		{
			var operationResult = AIUtilities.FindInActiveMap(layerInfo);
			if (operationResult is AIFunctionError)
				return operationResult;

			try
			{
				var layer = operationResult.Result as ArcGIS.Desktop.Mapping.ITableDefinitionQueries;

				if (layer == null)
					return new AIFunctionError($"{layerInfo.Name} does not support definition queries.");

				var dqs = layer.DefinitionQueries;

				// Here an empty list is an AIFunctionError, whereas GetAllDefinitionQueries and
				// RemoveAllDefinitionQueries treat it as a plain result.
				if (dqs == null || dqs.Count == 0)
					return new AIFunctionError($"{layerInfo.Name} does not have any definition queries");
				
				bool queryFound = false;
				// Stops at the first match, since only existence matters and activation goes by
				// name.
				foreach(var dq in dqs)
				{
					if (String.Equals(dq.Name, defQueryMakeActive.Name, StringComparison.OrdinalIgnoreCase))
					{
						queryFound = true;
						break;
					}
				}

				if(!queryFound)
					return new AIFunctionError($"{layerInfo.Name} does not have a definition query named {defQueryMakeActive.Name}");

				await QueuedTask.Run(() =>
				{
					layer.SetActiveDefinitionQuery(defQueryMakeActive.Name);
				});

				return new AIFunctionResult($"The active definition query for {layerInfo.Name} has been changed to {defQueryMakeActive.Name}");
			}
			catch (Exception)
			{
				return new AIFunctionError($"The active definition query for {layerInfo.Name} could not be changed");
			}
		}
	}
}
