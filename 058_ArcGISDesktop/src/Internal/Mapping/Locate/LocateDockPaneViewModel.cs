/*
 * Builds the field list of a layer or standalone table for the locate pane and handles
 * find-service events for the pane's current session. When a new item is being added,
 * GetFieldsAsync also marks the item searchable. If no field is searchable yet, it marks indexed
 * fields searchable as well. Each event handler first drops events from other sessions; the result
 * handlers also drop other providers or invalid results. The handlers then notify
 * FindServiceThread, update the session state and pass candidates to _table while holding
 * _candidateLocationVMsLock. RemoveResults clears candidates, selection and suggestions, and can
 * also clear the search text.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	public partial class LocateDockPaneViewModel : DockPane, ILocateDockPaneViewModel
	{
		/// <summary>
		/// Matches provider.Path against the URIs of the active map's flattened layers. It returns
		/// null when no match is found or the provider is neither a layer nor a table type.
		/// </summary>
		public async Task<List<FieldDescription>> GetFieldsAsync()
		{
			IDisplayTable displayTable = null;
			CIMRelQueryTableDataConnection relQueryTableDataConnection = null;
			CIMDataConnection cimDataConnection = null;

			// layer
			if (provider.IsLayerType)
			{
				var foundLayers = MappingModule.ActiveMapViewInternal.Map.GetLayersAsFlattenedList();
				if (foundLayers == null)
					return null;
				var featureLayer = foundLayers.Where((Layer tempLayer) => tempLayer.URI == provider.Path).FirstOrDefault() as FeatureLayer;
				if (featureLayer == null)
					return null;
				CIMBaseLayer layerDef = null;
				if (addingNew)
				{
					layerDef = featureLayer.GetDefinition();
					layerDef.Searchable = true;
					featureLayer.SetDefinition(layerDef);
				}
				displayTable = featureLayer;
				// A join (RelQueryTable) connection has two tables, and indexed names from both
				// are merged below.
				relQueryTableDataConnection = ((IInternalMapMember)featureLayer).DataConnection as CIMRelQueryTableDataConnection;
				if (relQueryTableDataConnection == null)
				{
					// layerDef is only read when addingNew, so otherwise a non-join layer gets no
					// data connection and no indexed field names.
					var basicLayerDef = layerDef as CIMBasicFeatureLayer;
					if (basicLayerDef != null)
						cimDataConnection = basicLayerDef.FeatureTable.DataConnection;
				}
			}
			// standalone table
			else if (provider.IsTableType)
			{
				var tables = LocateUtil.GetStandaloneTablesAsFlatList(MappingModule.ActiveMapViewInternal.Map.GetLayersAsFlattenedList());
				var tempTable = tables.Where((StandaloneTable tempTable) => tempTable.URI == provider.Path).FirstOrDefault();
				if (tempTable == null)
					return null;
				if (addingNew)
				{
					var tableDef = tempTable.GetDefinition();
					tableDef.Searchable = true;
					tempTable.SetDefinition(tableDef);
				}
				displayTable = tempTable;
				cimDataConnection = tempTable.GetDataConnection();
			}

			if (displayTable == null)
				return null;

			// check if a field is indexed
			List<FieldDescription> fieldsInternal = await QueuedTask.Run(() => displayTable.GetFieldDescriptions());
			// Field descriptions are read on the QueuedTask thread, and the indexed-name list
			// stays empty when no connection was found.
			var indexedFldList = new List<string>();
			if (relQueryTableDataConnection != null)
			{
				indexedFldList = await GetIndexedFieldNames(relQueryTableDataConnection.SourceTable);
				indexedFldList.AddRange(await GetIndexedFieldNames(relQueryTableDataConnection.DestinationTable));
			}
			else if (cimDataConnection != null)
				indexedFldList = await GetIndexedFieldNames(cimDataConnection);

			// fts field already exists
			bool existFTSField = false;
			// If any field is already searchable, existFTSField blocks every change in the loop
			// below.
			var searchableField = fieldsInternal.Where(f => (f.CIMFieldDescription.Searchable == true)).FirstOrDefault();
			if (searchableField != null)
				existFTSField = true;

			// set extra searchable flags on fields that do not have one
			foreach (var fldDesc in fieldsInternal)
			{
				if (fldDesc.CIMFieldDescription.Searchable == false)
				{
					var indexfld = indexedFldList.Where(fldname => (fldname == fldDesc.Name)).FirstOrDefault();
					// A field qualifies if it has an attribute index or an FTS index and passes
					// isSearchableField. For example, with NAME having an FTS index and CODE only
					// an attribute index, adding a new item makes NAME FullText and CODE
					// Tokenized.
					if ((indexfld != null || provider.HasFTSIndex(fldDesc.Name)) && !existFTSField && isSearchableField(fldDesc))
					{
						if (addingNew)
						{
							fldDesc.CIMFieldDescription.Searchable = true;

							// if the field is also indexed set the searchmode to DataSearchMode.FullText
							fldDesc.CIMFieldDescription.SearchMode = provider.HasFTSIndex(fldDesc.Name) ? DataSearchMode.FullText : DataSearchMode.Tokenized;
							// bNewFldDesc is a member, not a local, and it triggers the write-back
							// below.
							bNewFldDesc = true;
						}
					}
				}
			}
			if (bNewFldDesc)
				await QueuedTask.Run(() => displayTable.SetFieldDescriptions(fieldsInternal));
			return fieldsInternal;
		}

		/// <summary>
		/// Handles a single result and passes it to _table as a one-element list.
		/// </summary>
		public void OnMapFindResult(MapFindResultsEventArgs e)
		{
			if (CurrentFindSession == null)
				return;

			if (e.FindSession.FindSessionId != CurrentFindSession.FindSessionId)
				return;

			if (e.FindProvider != provider)
				return;
			if (!IsResultValid(e.FindResult))
				return;

			FindServiceThread.FireFindSessionStarted(CurrentFindSession.FindSessionId, connectInApplyHandler);
			CurrentFindSession.FindSessionState = MapFindSessionState.Finished;

			// The search text is reloaded only when both the old and the new index are the locate
			// pane.
			if (e.OldIndex == Convert.ToInt32(MapFindIndexes.LocatePane) && e.NewIndex == Convert.ToInt32(MapFindIndexes.LocatePane))
				LoadSearchText(e.FindSession.SearchText);

			lock (_candidateLocationVMsLock)
			{
				// A result that is not a CandidateLocation is dropped after the session is already
				// marked Finished.
				CandidateLocation candidate = e.FindResult as CandidateLocation;
				if (candidate == null)
					return;
				List<CandidateLocation> fetch = new List<CandidateLocation>() { candidate };

				_table?.on_fetch(candidate.FindProvider, fetch, this);
			}
		}

		/// <summary>
		/// Handles a batch of results; if FindResult is not a List&lt;CandidateLocation&gt;, null
		/// is passed to on_fetch.
		/// </summary>
		public void OnFetch(MapFindResultsEventArgs e)
		{
			if (CurrentFindSession == null)
				return;

			if (e.FindSession.FindSessionId != CurrentFindSession.FindSessionId)
				return;

			if (e.FindProvider != provider)
				return;
			if (!IsResultValid(e.FindResult))
				return;

			FindServiceThread.FireFindSessionStarted(CurrentFindSession.FindSessionId, connectInApplyHandler);
			CurrentFindSession.FindSessionState = MapFindSessionState.Finished;

			if (e.OldIndex == Convert.ToInt32(MapFindIndexes.LocatePane) && e.NewIndex == Convert.ToInt32(MapFindIndexes.LocatePane))
				LoadSearchText(e.FindSession.SearchText);

			lock (_candidateLocationVMsLock)
			{
				List<CandidateLocation> results = e.FindResult as List<CandidateLocation>;

				_table?.on_fetch(e.FindProvider as FindProvider, results, this);
			}
		}

		public void OnStartSearch(MapFindStartedEventArgs e)
		{
			if (CurrentFindSession == null)
				return;

			// Unlike the other handlers, this one matches the session by reference rather than by
			// id.
			if (e.FindSession != CurrentFindSession)
				return;

			FindServiceThread.FireFindSessionStarted(CurrentFindSession.FindSessionId, connectInApplyHandler);
			CurrentFindSession.FindSessionState = MapFindSessionState.Running;
			IsLocating = true;
			_table?.on_startSearch();
		}

		public void OnEndSearch(MapFindEventArgs e)
		{
			if (CurrentFindSession == null)
				return;

			if (e.FindSession.FindSessionId != CurrentFindSession.FindSessionId)
				return;

			// An end event that carries MapFindResultEventArguments leaves IsLocating and the
			// session state unchanged.
			if (!(e.Arguments is MapFindResultEventArguments))
			{
				IsLocating = false;
				if (CurrentFindSession.FindSessionState == MapFindSessionState.Running)
				{
					CurrentFindSession.FindSessionState = MapFindSessionState.Finished;
				}
				SetInitialSelection();
			}
		}

		/// <summary>
		/// Has no provider check. It forwards the candidate only when no item is being added and
		/// the pane is switching to the locate index from another one.
		/// </summary>
		public void OnZoomOrSeleceted(MapFindResultsEventArgs e)
		{
			if (CurrentFindSession == null)
				return;

			if (e.FindSession.FindSessionId != CurrentFindSession.FindSessionId)
				return;

			if (!IsResultValid(e.FindResult))
				return;

			FindServiceThread.FireFindSessionStarted(CurrentFindSession.FindSessionId, connectInApplyHandler);
			CurrentFindSession.FindSessionState = MapFindSessionState.Finished;

			lock (_candidateLocationVMsLock)
			{
				CandidateLocation zoomResults = e.FindResult as CandidateLocation;
				if (zoomResults == null)
					return;

				if (this.addingNew)
					return;

				if (e.OldIndex != Convert.ToInt32(MapFindIndexes.LocatePane) && e.NewIndex == Convert.ToInt32(MapFindIndexes.LocatePane))
				{
					List<CandidateLocation> fetch = new List<CandidateLocation>() { zoomResults };
					_table?.on_fetch(zoomResults.FindProvider, fetch, this);
				}
			}
		}

		public void RemoveResults(bool removeResults)
		{
			// RemoveResultsAsync is queued but not awaited, so the clearing below runs without
			// waiting for it.
			QueuedTask.Run(async () => await RemoveResultsAsync(removeResults, null));
			ResetSuggestions();
			ClearSelection();
			lock (_candidateLocationVMsLock)
			{
				_candidateLocationVMs.Clear();
				_table?.Reset();
			}

			if (removeResults)
			{
				SearchText = String.Empty;
				PresetSearchText = String.Empty;
			}

			IsLocating = false;
		}
	}
}
