using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public abstract class HistogramCategoryQueryBase : HistogramCategory
	{
		#region member variables

		// these TypesAndIDs are ENTITY and RELATIONSHIP query parameters which the base query can bind and provide to the extension classes
		// note: entities and relationships that the categories define queries for do NOT have to appear in the TypesAndIDs in order for the
		// extension query class to use them, but they DO have to appear in these TypesAndIDs for them to be part of the filtering
		private ArrayByEnum<Dictionary<string, List<object>>, HistogramValueTypes> _EntityTypesAndIDs = new ArrayByEnum<Dictionary<string, List<object>>, HistogramValueTypes>();
		private ArrayByEnum<Dictionary<string, List<object>>, HistogramValueTypes> _RelationshipTypesAndIDs = new ArrayByEnum<Dictionary<string, List<object>>, HistogramValueTypes>();

		// holds all the running and completed queries that were cancelled
		// we need this because a query can be cancelled after we've finished using it for another (newer) query,
		// so we can't always tell that the query was cancelled, e.g. by calling IsQueryCancelled(queryID)
		// this is an unfortunate workaround, if only we had some GraphQueryClass-provided object we could use for this query that
		// wouldn't be needed for the other use
		private object _canceledQueryDict_LOCK = new object();
		private Dictionary<int, object> _canceledQueryDict = new Dictionary<int, object>();

		// if we create multiple NeedQueryArrays, with one for each value, we wouldn't need this lock
		private ArrayByEnum<bool, HistogramValueTypes> _needQueryArray = new ArrayByEnum<bool, HistogramValueTypes>();
		private object _needQueryArray_LOCK = new object();
		private bool _queryReleased;

		#endregion member variables

		#region constructors and related properties

		public HistogramCategoryQueryBase(
			CIMKnowledgeGraphDataConnection dataConnection,
			FilterParams filterParams) :
			base(dataConnection, filterParams)
		{
			foreach (HistogramValueTypes valueType in Enum.GetValues(typeof(HistogramValueTypes)).Cast<HistogramValueTypes>())
			{
				_needQueryArray[valueType] = false;
			}
		}

		public (Dictionary<string, List<object>> EntityTypesAndIDs, Dictionary<string, List<object>> RelationshipTypesAndIDs) Value_EntityRelationship_TypesAndIDs
		{
			get
			{
				return (_EntityTypesAndIDs[HistogramValueTypes.Value], _RelationshipTypesAndIDs[HistogramValueTypes.Value]);
			}
			set
			{
				SetTypesAndIDs_NeedQueryArray(value, HistogramValueTypes.Value);
				NotifyPropertyChanged(nameof(this.Value_EntityRelationship_TypesAndIDs));
			}
		}

		public (Dictionary<string, List<object>> EntityTypesAndIDs, Dictionary<string, List<object>> RelationshipTypesAndIDs) SelectedValue_EntityRelationship_TypesAndIDs
		{
			get
			{
				return (_EntityTypesAndIDs[HistogramValueTypes.SelectedValue], _RelationshipTypesAndIDs[HistogramValueTypes.SelectedValue]);
			}
			set
			{
				SetTypesAndIDs_NeedQueryArray(value, HistogramValueTypes.SelectedValue);
				NotifyPropertyChanged(nameof(this.SelectedValue_EntityRelationship_TypesAndIDs));
			}
		}

		public (Dictionary<string, List<object>> EntityTypesAndIDs, Dictionary<string, List<object>> RelationshipTypesAndIDs) HighlightedValue_EntityRelationship_TypesAndIDs
		{
			get
			{
				return (_EntityTypesAndIDs[HistogramValueTypes.HighlightedValue], _RelationshipTypesAndIDs[HistogramValueTypes.HighlightedValue]);
			}
			set
			{
				SetTypesAndIDs_NeedQueryArray(value, HistogramValueTypes.HighlightedValue);
				NotifyPropertyChanged(nameof(this.HighlightedValue_EntityRelationship_TypesAndIDs));
			}
		}

		private void SetTypesAndIDs_NeedQueryArray((Dictionary<string, List<object>> EntityTypesAndIDs, Dictionary<string, List<object>> RelationshipTypesAndIDs) typesAndIDs, HistogramValueTypes valueType)
		{
			// These two assignments are outside the lock, so a running RunQuery may read the new
			// dictionaries before the flag changes.
			_EntityTypesAndIDs[valueType] = typesAndIDs.EntityTypesAndIDs;
			_RelationshipTypesAndIDs[valueType] = typesAndIDs.RelationshipTypesAndIDs;
			lock (_needQueryArray_LOCK)
			{
				// if we change TypesAndIDs and they're both null, then don't query, and delete any query that's still pending or running;
				// if either TypesAndIDs is non-null, then issue a query, and delete any query that's still pending or running
				bool needQuery = !((typesAndIDs.EntityTypesAndIDs == null) && (typesAndIDs.RelationshipTypesAndIDs == null));

				// always need to set needQuery value, because might be changing between two non-null TypesAndIDs,
				// that might be changing because of filtering or just because a map extent change requires a new query
				_needQueryArray[valueType] = needQuery;
			}
		}
		/// <summary>
		/// The settable filter list for the histogram query. To be set before running the query.
		/// </summary>
		public IReadOnlyList<Filter> FilterList { get; internal set; }

		#endregion constructors and related properties

		#region base methods overridden and new methods

		public override void ClearAllValues(HistogramValueTypes valueType)
		{
			// clear the types and IDs and notify the property that changes the NeedQueryArray
			SetTypesAndIDs_NeedQueryArray((null, null), valueType);

			base.ClearAllValues(valueType);
		}

		public void ClearAllValuesAndCancelQueryByValueType(HistogramValueTypes valueType)
		{
			// clear the types and IDs and notify the property that changes the NeedQueryArray
			SetTypesAndIDs_NeedQueryArray((null, null), valueType);

			// Unlike ClearAllValues, this also cancels running queries for the value type, so they
			// cannot refill the values just cleared.
			CancelQueryByValueType(valueType);
			base.ClearAllValues(valueType);
		}

		/// <summary>
		/// Used by ClassHistogram to signal when it's ready for the category to issue its query
		/// </summary>
		internal bool QueryReleased
		{
			get
			{
				return _queryReleased;
			}
			set
			{
				// Setting false is ignored, so a released category can never be held back again.
				if (value)
				{
					_queryReleased = true;
				}
			}
		}

		private void CancelQueryByValueType(HistogramValueTypes valueType)
		{
			var queryIDs = _queryHelper.GetRunningQueryIDs();
			foreach (int queryID in queryIDs)
			{
				QueryInfo qi = _queryHelper.GetQueryRefObj(queryID) as QueryInfo;
				if ((qi != null) && (qi.ValueType == valueType))
				{
					// add to dictionary to signal this query was cancelled, as explained in definition of _canceledQueryDict;
					// lock it because we'll iterate through the dictionary's contents when cancelling all queries
					lock (_canceledQueryDict_LOCK)
					{
						// The reference object is recorded before cancelling, so OnQueryDone can
						// still identify this query as cancelled even if the helper reuses its ID.
						_canceledQueryDict[queryID] = _queryHelper.GetQueryRefObj(queryID);
					}
					_queryHelper.CancelQuery(queryID);
				}
			}
		}
		
		public virtual void RunQuery()
		{
			// this call should be async, in order to not issue a new query every time the BeforeDraw gets called and
			// see that the TypesAndIDs has changed --- pass a bool so when next call comes in, we'll know we're already
			// issuing that repeat query
			if (!QueryReleased)
			{
				// the category was disabled before starting... just return
				return;
			}

			// Queries are only built and sent on the worker; a call from any other thread
			// re-enters itself there and returns at once.
			if (!QueuedTask.OnWorker)
			{
				QueuedTask.Run(() => { RunQuery(); });
				return;
			}

			// Holding this lock for the whole loop keeps SetTypesAndIDs_NeedQueryArray from
			// changing a flag between reading and clearing it.
			lock (_needQueryArray_LOCK)
			{
				foreach (var valueType in Enum.GetValues(typeof(HistogramValueTypes)).Cast<HistogramValueTypes>())
				{
					if (_needQueryArray[valueType])
					{
						// reset the needQuery value in case we don't change TypesAndIDs while the query is running and we need to requery
						_needQueryArray[valueType] = false;

						// Any older query for this value type is cancelled first, so that stale
						// counts for it are not merged after the new ones.
						CancelQueryByValueType(valueType);

						var filterListHasProvenanceInclusion = Filter.FilterListContainsProvenanceInclusion(FilterList);
						var filterListHasProvenanceExclusion = Filter.FilterListContainsProvenanceExclusion(FilterList);

						// the derived class creates the query and parameters, which might include global query parameters, e.g. subtypes, from the appState,
						// or filter parameters (which the base query class needs to support)
						List<string> bindNames = new List<string>();
						List<esriDataSourcesGDB.IGraphValue> bindParams = new List<esriDataSourcesGDB.IGraphValue>();
						StringBuilder sb = new StringBuilder();

						AppendQueryTextBoth(sb, _EntityTypesAndIDs[valueType], _RelationshipTypesAndIDs[valueType], bindNames, bindParams, FilterList, filterListHasProvenanceInclusion, filterListHasProvenanceExclusion);

						// An empty query text skips only this value type; value types later
						// in the enum order are still queried on this pass.
						if (sb.Length == 0)
						{
							continue;
						}

						// Include-provenance behavior is chosen when the subclass asks for it or
						// when any provenance filter is present; otherwise records matching
						// provenance are excluded.
						var runningIncludeStateOrProvenanceExclusion = (UseIncludeProvenance() | filterListHasProvenanceInclusion | filterListHasProvenanceExclusion);

						// Every StartBatchUpdate here must be matched by the FinishBatchUpdate in
						// OnQueryDone, including the path where the query is cancelled.
						StartBatchUpdate();
						_queryHelper.SendDirectQuery(sb.ToString(), GetNewQueryInfo(valueType), true, bindNames, bindParams,
							runningIncludeStateOrProvenanceExclusion ? esriDataSourcesGDB.esriProvenanceBehavior.esriProvenanceBehaviorIncludeProvenance : esriDataSourcesGDB.esriProvenanceBehavior.esriProvenanceBehaviorExcludeRecordsMatchingProvenance);

						// treat this the same as QueryCompleted since Running isn't actually changed until the first query result comes in
						NotifyPropertyChanged(nameof(QueryRunning));

						HistogramCategoryQueryIssuedEvent.Publish(new HistogramCategoryEventArgs(this));
					}
				}
			}
		}

		internal virtual bool UseIncludeProvenance()
		{
			return false;
		}

		protected virtual void AppendQueryTextBoth(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs_entities, Dictionary<string, List<object>> typesAndIDs_relationships, List<string> bindNames, List<esriDataSourcesGDB.IGraphValue> bindParams, IReadOnlyList<Filter> filterList, bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
		{
			// so we can use AppendQueryText generically for both entities (true) and relationships (false)
			AppendQueryText(sb, typesAndIDs_entities, true, bindNames, bindParams, FilterList, filterListHasProvenanceInclusion, filterListHasProvenanceExclusion);
			AppendQueryText(sb, typesAndIDs_relationships, false, bindNames, bindParams, FilterList, filterListHasProvenanceInclusion, filterListHasProvenanceExclusion);
		}

		public override void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow graphRow)
		{
			// Rows from a cancelled query are dropped so its counts never mix with those of the
			// query that replaced it.
			if (_queryHelper.IsQueryCancelled(queryID))
			{
				return;
			}

			QueryInfo qi = _queryHelper.GetQueryRefObj(queryID) as QueryInfo;

			if (qi != null)
			{
				// Only a long in the first column is treated as a count; rows with any other value
				// are ignored.
				object rowObj = graphRow[0];
				if (rowObj is long value)
				{
					// no need to clear selection because the settings passed to the query already clear the selected value from the attributes
					// we need to ClearAllValues to remove old filter count and any remaining entities that were intended for previous HistogramValueTypes
					// otherwise computed values (e.g. Dictionary<GraphID, Dictionary<GraphID,object>>) would just accumulate
					if (!qi.ClearedValues)
					{
						base.ClearAllValues(qi.ValueType);

						qi.ClearedValues = true;
					}

					var item = GetResult_OnQueryCallback(qi, graphRow);
					// A null item from the subclass skips the row, but the values were already
					// cleared for this query.
					if (item == null)
					{
						return;
					}
					switch (qi.ValueType)
					{
						case HistogramValueTypes.Value:
							item.Value = value;
							break;
						case HistogramValueTypes.SelectedValue:
							item.SelectedValue = value;
							break;
						case HistogramValueTypes.HighlightedValue:
							item.HighlightedValue = value;
							break;
						default:
							break;
					}
					// The item carries only the count for this query's value type, and
					// MergeAllValues folds it into any existing item with the same key.
					MergeAllOrSetValueOrAddItem(item, MergeOrSet.MergeAllValues, HistogramValueTypes.Value);
				}
			}
		}

		public override void OnQueryDone(int queryID, bool wasCancelled)
		{
			if (wasCancelled)
			{
				lock (_canceledQueryDict_LOCK)
				{
					// if this was a cancelled query, then it should have been added to the canceled query dictionary;
					// if not in the dictionary, add it and call finish;
					// if it is in the dictionary, call finish only if it's the first time here
					if (_canceledQueryDict.TryGetValue(queryID, out object queryObj) && (queryObj is QueryInfo cancelledQi))
					{
						if (cancelledQi.CancelHandled)
						{
							return;
						}
						else
						{
							cancelledQi.CancelHandled = true;
						}
					}
					else
					{
						// A cancel that did not go through CancelQueryByValueType is recorded
						// here, so a repeat done report for it returns early.
						QueryInfo qi = _queryHelper.GetQueryRefObj(queryID) as QueryInfo;
						if (qi != null)
						{
							qi.CancelHandled = true;
							_canceledQueryDict[queryID] = qi;
						}
					}
				}
			}
			else if (_queryHelper.IsQueryCancelled(queryID))
			{
				return;
			}

			// base class does the reset of the running flag
			base.OnQueryDone(queryID, wasCancelled);

			// necessary to finish here or later on can get start update without finish update
			FinishBatchUpdate();

			HistogramCategoryQueryCompletedEvent.Publish(new HistogramCategoryEventArgs(this));
		}

		internal abstract QueryInfo GetNewQueryInfo(HistogramValueTypes v);

		protected abstract void AppendQueryText(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs, bool isEntity, List<string> bindNames, List<esriDataSourcesGDB.IGraphValue> bindParams, IReadOnlyList<Filter> filterList, bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion);

		internal abstract HistogramItem GetResult_OnQueryCallback(QueryInfo qi, esriDataSourcesGDB.IGraphRow graphRow);

		#endregion base methods overridden and new methods
	}

	/// <summary>
	/// QueryInfo is the per-query reference object, so its flags last for one query and are never
	/// shared between queries.
	/// </summary>
	internal class QueryInfo
	{
		public QueryInfo(HistogramValueTypes valueType)
		{
			ValueType = valueType;
		}
		public HistogramValueTypes ValueType { get; set; }
		public bool ClearedValues { get; set; }

		public bool CancelHandled { get; set; }
	};
}
