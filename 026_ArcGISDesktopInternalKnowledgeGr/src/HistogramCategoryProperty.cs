/*
 * Builds a histogram of one graph property (Name) by sending graph queries that count its values
 * over chosen entity and relationship types and OIDs. It keeps separate counts for three value
 * types: all values, selected and highlighted. Setting one of the three TypesAndOIDs tuples stores
 * the dictionaries and flags that value type as needing a query. Once QueryReleased is set,
 * RunQuery moves itself to the worker thread, cancels running queries of the same value type,
 * builds a UNION ALL query with bound OID arrays and sends it. OnQueryCallback clears the old
 * counts on the first row and merges each count into the histogram; OnQueryDone closes the batch
 * update opened before sending and processes a cancelled query only once.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using esriDataSourcesGDB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class HistogramCategoryProperty : HistogramCategory
  {
    /// <summary>
    /// Latches to true through QueryReleased; until then RunQuery returns without sending anything.
    /// </summary>
    private bool _queryReleased = false;

    /// <summary>
    /// Reference object attached to each sent query and handed back by query ID; it records which
    /// value type the rows fill, whether this query already cleared the old counts, and whether its
    /// cancel completion was already processed.
    /// </summary>
    private class QueryInfo
    {
      public QueryInfo(HistogramValueTypes valueType)
      {
        ValueType = valueType;
      }
      public HistogramValueTypes ValueType { get; set; }
      public bool ClearedValues { get; set; }
      public bool CancelHandled { get; set; }
    }

    /// <summary>
    /// Per value type, entity type name mapped to the OIDs to count; a null or empty OID list means
    /// the whole type is matched with no WHERE filter.
    /// </summary>
    private ArrayByEnum<Dictionary<string, List<Int64>>, HistogramValueTypes> _EntityTypesAndOIDs = new ArrayByEnum<Dictionary<string, List<long>>, HistogramValueTypes>();
    private ArrayByEnum<Dictionary<string, List<Int64>>, HistogramValueTypes> _RelationshipTypesAndOIDs = new ArrayByEnum<Dictionary<string, List<long>>, HistogramValueTypes>();

    private object _canceledQueryDict_LOCK = new object();
    /// <summary>
    /// Query ID mapped to the QueryInfo of a cancelled query, so OnQueryDone can tell a repeated
    /// cancel notice from the first one; always read and written under _canceledQueryDict_LOCK.
    /// </summary>
    private Dictionary<int, object> _canceledQueryDict = new Dictionary<int, object>();

    public HistogramCategoryProperty(String serviceURI) 
      : base(serviceURI) {
      // Every value type starts unflagged, so RunQuery sends nothing until one of the tuple
      // setters stores non-null dictionaries.
      foreach (var v in System.Enum.GetValues(typeof(HistogramValueTypes)).Cast<HistogramValueTypes>()) {
        _needQueryArray[v] = false;
      }
    }

    /// <summary>
    /// The setter only stores the dictionaries and flags Value for requery; nothing is sent until
    /// RunQuery runs.
    /// </summary>
    public (Dictionary<string, List<Int64>>, Dictionary<string, List<Int64>>) Value_EntityRelationship_TypesAndOIDs {
      get => (_EntityTypesAndOIDs[HistogramValueTypes.Value], _RelationshipTypesAndOIDs[HistogramValueTypes.Value]);
      set {
        SetTypesAndOIDs_NeedQueryArray(value, HistogramValueTypes.Value);
        NotifyPropertyChanged("Value_EntityRelationship_TypesAndOIDs");
      }
    }

    public (Dictionary<string, List<Int64>>, Dictionary<string, List<Int64>>) SelectedValue_EntityRelationship_TypesAndOIDs {
      get => (_EntityTypesAndOIDs[HistogramValueTypes.SelectedValue], _RelationshipTypesAndOIDs[HistogramValueTypes.SelectedValue]);
      set {
        SetTypesAndOIDs_NeedQueryArray(value, HistogramValueTypes.SelectedValue);
        NotifyPropertyChanged("SelectedValue_EntityRelationship_TypesAndOIDs");
      }
    }

    public (Dictionary<string, List<Int64>>, Dictionary<string, List<Int64>>) HighlightedValue_EntityRelationship_TypesAndOIDs {
      get => (_EntityTypesAndOIDs[HistogramValueTypes.HighlightedValue], _RelationshipTypesAndOIDs[HistogramValueTypes.HighlightedValue]);
      set {
        SetTypesAndOIDs_NeedQueryArray(value, HistogramValueTypes.HighlightedValue);
        NotifyPropertyChanged("HighlightedValue_EntityRelationship_TypesAndOIDs");
      }
    }

    private object _needQueryArray_LOCK = new object();
    private ArrayByEnum<bool, HistogramValueTypes> _needQueryArray = new ArrayByEnum<bool, HistogramValueTypes>();

    /// <summary>
    /// Flags the value type when either dictionary is non-null, so passing (null, null) both
    /// forgets the filter and withdraws a pending query. Only the flag write is locked; the
    /// dictionary writes happen before it.
    /// </summary>
    private void SetTypesAndOIDs_NeedQueryArray((Dictionary<string, List<Int64>> entityTypesAndOIDs, Dictionary<string, List<Int64>> relationshipTypesAndOIDs) typesAndOIDs, HistogramValueTypes valueType) {
      _EntityTypesAndOIDs[valueType] = typesAndOIDs.entityTypesAndOIDs;
      _RelationshipTypesAndOIDs[valueType] = typesAndOIDs.relationshipTypesAndOIDs;
      lock (_needQueryArray_LOCK)
        _needQueryArray[valueType] = (typesAndOIDs.entityTypesAndOIDs != null || typesAndOIDs.relationshipTypesAndOIDs != null) ? true : false;
    }

    public override void ClearAllValues(HistogramValueTypes valueType) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} ClearAllValues HCP -- {valueType}");

      SetTypesAndOIDs_NeedQueryArray((null, null), valueType);
      base.ClearAllValues(valueType);
    }

    /// <summary>
    /// Unlike ClearAllValues, this also cancels running queries of the type, and OnQueryCallback
    /// drops rows of cancelled queries, so late rows cannot refill the cleared counts.
    /// </summary>
    public void ClearAllValuesAndCancelQueryByValueType(HistogramValueTypes valueType) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} ClearAllValuesAndCancelQueryByValueType -- {valueType}");

      SetTypesAndOIDs_NeedQueryArray((null, null), valueType);
      CancelQueryByValueType(valueType);
      base.ClearAllValues(valueType);
    }

    /// <summary>
    /// Assigning false is ignored, so once released the category stays released.
    /// </summary>
    internal bool QueryReleased {
      get => _queryReleased;
      set { if (value) _queryReleased = true; }
    }

    /// <summary>
    /// Each running query whose QueryInfo has this value type is recorded in _canceledQueryDict
    /// before CancelQuery is called, so the matching OnQueryDone finds the entry even if it arrives
    /// at once.
    /// </summary>
    private void CancelQueryByValueType(HistogramValueTypes valueType) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} CancelQueryByValueType -- {valueType}");

      foreach (var t in _queryHelper.GetRunningQueryIDs()) {
        var qi = _queryHelper.GetQueryRefObj(t) as QueryInfo;
        if (qi != null) {
          if (qi.ValueType == valueType) {
            Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} CancelQueryByValueType -- {valueType} canceled {t}");
            lock (_canceledQueryDict_LOCK)
              _canceledQueryDict[t] = _queryHelper.GetQueryRefObj(t);
            _queryHelper.CancelQuery(t);
          }
        }
      }
    }

    public void RunQuery() {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} RunQuery -- 1 {Name}");

      if (!QueryReleased)
        return;
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} RunQuery -- 2 {Name}");

      // Off the worker thread the method queues itself with QueuedTask.Run and returns at once;
      // the query text is built and sent only on the worker.
      if (!QueuedTask.OnWorker) {
        Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} RunQuery -- 3 {Name}");
        QueuedTask.Run(() => RunQuery());
        return;
      }

      // Appends one MATCH ... RETURN branch per type key, joined by UNION ALL; the first branch
      // gets no prefix because the builder is empty, so the relationship call continues after the
      // entity branches. Example: entities {"Person": [1, 2]} and relationships {"Knows": null}
      // give MATCH (x:`Person`) WHERE x.<oid> IN $`Person_oids` RETURN x.<Name>, count(*) UNION
      // ALL MATCH ()-[x:`Knows`]->() RETURN x.<Name>, count(*).
      void addTypeMatches(System.Text.StringBuilder sb, Dictionary<string, List<Int64>> typesAndOIDs, bool isEntity,
        List<string> bindNames, List<IGraphValue> bindParams) {
        if (typesAndOIDs != null) {
          if (0 < typesAndOIDs.Count) {
            bool b_isFirst = sb.Length == 0;
            foreach (var kvp in typesAndOIDs) {
              // Doubling backticks keeps a type name containing a backtick inside one quoted
              // identifier.
              string quotedKey = kvp.Key.Replace("`", "``");
              if (b_isFirst)
                b_isFirst = false;
              else
                sb.Append(" UNION ALL ");
              if (isEntity)
                sb.Append("MATCH (x:`").Append(quotedKey).Append("`) ");
              else
                sb.Append("MATCH ()-[x:`").Append(quotedKey).Append("`]->() ");
              if (kvp.Value != null) {
                if (0 < kvp.Value.Count) {
                  // bindNames and bindParams grow together, so a name and its OID array pair by
                  // list index when the query is sent.
                  string bindParamName = kvp.Key + "_oids";
                  bindNames.Add(bindParamName);
                  var lst = new GraphArrayValue();
                  foreach (var objID in kvp.Value) {
                    lst.AddValue(objID);
                  }
                  bindParams.Add(lst);
                  sb.Append("WHERE x.");
                  // The filter compares against each type's own OID property as reported by the
                  // data model for this service.
                  sb.Append(isEntity
                    ? DataModelHelper.GetEntityType(kvp.Key, ServiceURI).OIDPropertyName
                    : DataModelHelper.GetRelationshipType(kvp.Key, ServiceURI).OIDPropertyName);
                  sb.Append(" IN $`").Append(bindParamName.Replace("`", "``")).Append("` ");
                }
              }
              // Every branch returns the property value and its count, the two columns
              // OnQueryCallback reads as graphRow[0] and graphRow[1].
              sb.Append("RETURN x.").Append(Name).Append(", count(*)");
            }
          }
        }
      }

      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} RunQuery -- 4 {Name}");

      // The lock keeps each flag check and reset atomic against the setters, which write the flag
      // under the same lock.
      lock (_needQueryArray_LOCK) {
        Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} RunQuery -- 5 {Name}  {_needQueryArray[HistogramValueTypes.Value]} {_needQueryArray[HistogramValueTypes.SelectedValue]} {_needQueryArray[HistogramValueTypes.HighlightedValue]}");
        foreach (var valueType in System.Enum.GetValues(typeof(HistogramValueTypes)).Cast<HistogramValueTypes>()) {
          if (_needQueryArray[valueType]) {
            // The flag is reset before sending, so dictionaries set while this query runs flag the
            // type again for the next RunQuery.
            _needQueryArray[valueType] = false;
            Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} Preparing query {Name} {valueType}");
            // Older queries of the same type are cancelled first so only the newest result set
            // fills these counts.
            CancelQueryByValueType(valueType);
            var bindNames = new List<string>();
            var bindParams = new List<IGraphValue>();
            var sb = new System.Text.StringBuilder();
            addTypeMatches(sb, _EntityTypesAndOIDs[valueType], true, bindNames, bindParams);
            addTypeMatches(sb, _RelationshipTypesAndOIDs[valueType], false, bindNames, bindParams);
            // Paired with FinishBatchUpdate in OnQueryDone when this query completes.
            StartBatchUpdate();
            _queryHelper.SendDirectQuery(sb.ToString(), new QueryInfo(valueType), true, bindNames, bindParams);
            NotifyPropertyChanged("QueryRunning");
            Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} Query sent {Name} {valueType}");
          }
        }
      }
    }

    public override void OnQueryCallback(int queryID, IGraphRow graphRow) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryCallback {queryID} -- 1");

      // Rows still arriving from a cancelled query are dropped.
      if (_queryHelper.IsQueryCancelled(queryID))
        return;
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryCallback {queryID} -- 2");

      var qi = _queryHelper.GetQueryRefObj(queryID) as QueryInfo;
      if (qi != null) {
        int count;
        var v = graphRow[1];
        // Only Int32 counts are used; a row whose count column holds another type is skipped.
        if (v is Int32) {
          count = (Int32)v;
          Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryCallback {queryID} -- 3");
          // Clearing waits for the first counted row rather than for the send, so the previous
          // bars stay visible until new data arrives; ClearedValues makes it happen once per
          // query.
          if (!qi.ClearedValues) {
            Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryCallback {queryID} -- 4");
            base.ClearAllValues(qi.ValueType);
            qi.ClearedValues = true;
          }
          Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryCallback {queryID} -- 5 {qi.ValueType}");
          // The value in the first column becomes the item's label, and the count is set only on
          // the field for this query's value type.
          var item = new HistogramItem(QueryResultRow.GetValue_NoNamedObjects(graphRow[0]).ToString("D"), ViewMode);
          switch (qi.ValueType) {
            case HistogramValueTypes.Value:
              item.Value = count;
              break;
            case HistogramValueTypes.SelectedValue:
              item.SelectedValue = count;
              break;
            case HistogramValueTypes.HighlightedValue:
              item.HighlightedValue = count;
              break;
          }
          // The item is merged into the existing item with the same label, so one label's counts
          // for all three value types can meet in one item.
          MergeAllOrSetValueOrAddItem(item, MergeOrSet.MergeAllValues, HistogramValueTypes.Value);
        }
      }
    }

    /// <summary>
    /// For a cancelled query, the first completion notice goes on and later ones for the same ID
    /// return early; a query cancelled outside CancelQueryByValueType is registered as handled
    /// here. A completion not flagged as cancelled still returns if the helper reports the query
    /// cancelled.
    /// </summary>
    public override void OnQueryDone(int queryID, bool wasCancelled) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryDone {queryID} wasCancelled={wasCancelled} -- 1");
      if (wasCancelled) {
        lock (_canceledQueryDict_LOCK) {
          if (_canceledQueryDict.TryGetValue(queryID, out var v) && v is QueryInfo qi) {
            Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryDone {queryID} qi.CancelHandled={qi.CancelHandled} -- 2");
            if (qi.CancelHandled)
              return;
            qi.CancelHandled = true;
          } else {
            if (_queryHelper.GetQueryRefObj(queryID) is QueryInfo refQi) {
              refQi.CancelHandled = true;
              _canceledQueryDict[queryID] = refQi;
            }
          }
        }
      } else {
        if (_queryHelper.IsQueryCancelled(queryID))
          return;
      }
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryDone {queryID} wasCancelled={wasCancelled} -- 3");
      base.OnQueryDone(queryID, wasCancelled);
      // Closes the batch update opened in RunQuery before this query was sent.
      FinishBatchUpdate();
      Trace.Flush();
    }

    /// <summary>
    /// Errors are only traced; no batch update is finished here.
    /// </summary>
    public override void OnQueryError(int queryID, long errorCode, string errorMessage) {
      Trace.WriteLine($"Thread = {System.Threading.Thread.CurrentThread.ManagedThreadId} {Name} OnQueryError {queryID} OnQueryError={errorCode} {errorMessage} -- 1");
    }
  }
}
