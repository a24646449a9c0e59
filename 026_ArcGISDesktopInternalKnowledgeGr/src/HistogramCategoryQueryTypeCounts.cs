/*
 * Builds histogram bars that count knowledge graph objects per type, either directly from a map of
 * type names to ID lists or by issuing a Cypher count query. SetUniverse resets state and the
 * filter list, then calls SetValue, which chooses between the local path and the query path. On
 * the query path the base class calls AppendQueryText to write the query text and
 * GetResult_OnQueryCallback for each returned row. Subclasses supply IsEntity, which decides
 * whether an instance counts entities or relationships.
 */
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public abstract class HistogramCategoryQueryTypeCounts : HistogramCategoryQueryBase
    {
        /// <summary>
        /// AppendQueryText writes nothing for the object kind that does not match this value, and
        /// the row parser strips the label brackets only when it is true.
        /// </summary>
        internal abstract bool IsEntity { get; }

        public HistogramCategoryQueryTypeCounts(CIMKnowledgeGraphDataConnection dataConnection,
            FilterParams filterParams)
            : base(dataConnection, filterParams)
        {
        }


        /// <summary>
        /// Clear runs before FilterList is replaced, so SetValue's path choice sees the new
        /// filters.
        /// </summary>
        public void SetUniverse(Dictionary<string, List<object>> typeIDDict, IReadOnlyList<Filter> filterList, bool preserveDisplayedItemsCount)
        {
            Clear(preserveDisplayedItemsCount);
            FilterList = filterList;
            SetValue(typeIDDict, HistogramValueTypes.Value);
        }


        public void SetValue(Dictionary<string, List<object>> typeIDDict, HistogramValueTypes valueType)
        {
            // numNull counts types whose ID list is null, meaning their IDs are not known locally.
            int numNull = 0;
            if (typeIDDict != null)
            {
                foreach (var kv in typeIDDict)
                {
                    if (kv.Value == null)
                        numNull++;
                }
            }

            // The query path is taken when every list is null, when the dictionary is null or
            // empty (0 == 0), or when any filter is set; otherwise the counts come from the list
            // lengths.
            if (numNull == (typeIDDict?.Count ?? 0) || !(FilterList == null || Utilities.IsEmpty(FilterList)))
            {
                // always clear then set value before calling query to cancel previously issued queries
                ClearAllValuesAndCancelQueryByValueType(valueType);

                switch (valueType)
                {
                    case HistogramValueTypes.Value:
                        // The same dictionary fills both halves of the tuple, so entity and
                        // relationship queries start from the same types; AppendQueryText then
                        // keeps only the half matching IsEntity.
                        Value_EntityRelationship_TypesAndIDs = (typeIDDict, typeIDDict);
                        break;
                    case HistogramValueTypes.SelectedValue:
                        SelectedValue_EntityRelationship_TypesAndIDs = (typeIDDict, typeIDDict);

                        break;
                    case HistogramValueTypes.HighlightedValue:
                        HighlightedValue_EntityRelationship_TypesAndIDs = (typeIDDict, typeIDDict);
                        break;
                }
                QueryReleased = true;
                RunQuery();
            }
            else
            {
                // Inside the batch, the per-item merges below are grouped into one update.
                StartBatchUpdate();

                if (typeIDDict != null)
                {
                    // always clear then set value before calling query to cancel previously issued queries
                    ClearAllValuesAndCancelQueryByValueType(valueType);
                    foreach (KeyValuePair<string, List<object>> kv in typeIDDict)
                    {
                        // Null and empty lists add no bar. For example, {A:[1,2,3], B:null} with
                        // no filters gives one bar A with count 3.
                        if (kv.Value != null && kv.Value.Count > 0)
                        {
                            var htItem = new HistogramItem(kv.Key, ViewMode, new FilterParams_ER(FilterParams as FilterParams_ER));
                            switch (valueType)
                            {
                                case HistogramValueTypes.Value:
                                    htItem.Value = kv.Value.Count;
                                    break;
                                case HistogramValueTypes.SelectedValue:
                                    htItem.SelectedValue = kv.Value.Count;
                                    break;
                                case HistogramValueTypes.HighlightedValue:
                                    htItem.HighlightedValue = kv.Value.Count;
                                    break;
                            }
                            MergeAllOrSetValueOrAddItem(htItem, MergeOrSet.SetValue, valueType);
                        }
                    }
                }

                FinishBatchUpdate();
            }
        }


        /// <summary>
        /// The query info keeps only the value type; no extra state is needed here.
        /// </summary>
        internal override QueryInfo GetNewQueryInfo(HistogramValueTypes v)
        {
            var q = new QueryInfo(v);
            return q;
        }


        protected override void AppendQueryText(StringBuilder sb,
            Dictionary<string, List<object>> typesAndIDs,
            bool isEntity,
            List<string> bindNames,
            List<IGraphValue> bindParams,
            IReadOnlyList<Filter> filterList,
            bool filterListHasProvenanceInclusion,
            bool filterListHasProvenanceExclusion)
        {
            if (this.IsEntity != isEntity)
            {
                return;
            }

            // An empty type map writes no query text for this kind.
            if (typesAndIDs == null || typesAndIDs.Count == 0)
            {
                return;
            }

            var objKind = isEntity ? ObjectTypeKind.Entity : ObjectTypeKind.Relationship;
            var forbittenTypes = Filter.GetAllObjectTypes(objKind, filterList, typesAndIDs.Keys);

            var (typeWhereExprDictMatch, typeWhereExprDictMiss) = Filter.MakeWhereExpressionDictsForTypes(filterList,
                new Filter.WhereExpressionInput(objKind, forbittenTypes, "x", "p", _queryHelper.DataConnection));

            // numGl is the total number of supplied IDs, with null lists counted as 0.
            var numGl = typesAndIDs.Values.Sum(l => l?.Count ?? 0);
            var allWhereMatchNullOrEmpty = Utilities.IsEmpty(typeWhereExprDictMatch) || typeWhereExprDictMatch.Values.All(s => string.IsNullOrEmpty(s));
            var allWhereMissNullOrEmpty = Utilities.IsEmpty(typeWhereExprDictMiss) || typeWhereExprDictMiss.Values.All(s => string.IsNullOrEmpty(s));
            // Only when no IDs, provenance filters or where expressions narrow the match can a
            // single overall count be returned instead of one count per type.
            var isTotalCount = numGl == 0 && !filterListHasProvenanceInclusion && !filterListHasProvenanceExclusion && allWhereMissNullOrEmpty && allWhereMatchNullOrEmpty;

            if (isEntity)
            {
                // With provenance inclusion x is joined to p, so DISTINCT counts each x once even
                // when it matches several p rows.
                var r = filterListHasProvenanceInclusion ? "RETURN count(DISTINCT x), labels(x)" : "RETURN count(*), labels(x)";
                if (isTotalCount)
                    r = "WITH count(*) AS count RETURN count, ['##typename##'] AS typename";

                _queryHelper?.AppendQueryUsingTypeAndIDs(sb,
                    typesAndIDs, true,
                    "x",
                    r,
                    bindNames,
                    bindParams, null, null, typeWhereExprDictMatch,
                    filterListHasProvenanceInclusion ? "p" : null,
                    filterListHasProvenanceExclusion ? typeWhereExprDictMiss : null,
                    filterListHasProvenanceExclusion ? "p" : null,
                    false
                    );

            }
            else
            {
                var r = filterListHasProvenanceInclusion ? "RETURN count(DISTINCT x), type(x)" : "RETURN count(*), type(x)";
                // For relationships the placeholder is a plain string, matching what type(x)
                // returns.
                if (isTotalCount)
                    r = "WITH count(*) AS count RETURN count, '##typename##' AS typename";

                _queryHelper?.AppendQueryUsingTypeAndIDs(sb,
                    typesAndIDs, false,
                    "x",
                    r,
                    bindNames,
                    bindParams, null, null, typeWhereExprDictMatch,
                    filterListHasProvenanceInclusion ? "p" : null,
                    filterListHasProvenanceExclusion ? typeWhereExprDictMiss : null,
                    filterListHasProvenanceExclusion ? "p" : null,
                    isTotalCount
                    );
            }
        }


        internal override HistogramItem GetResult_OnQueryCallback(QueryInfo qi, IGraphRow graphRow)
        {
            // A count of 0 makes the callback return null, so no bar is produced for that row.
            if (graphRow[0] is long count && count == 0)
                return null; // simply return

            var typeName = QueryResultRow.GetValue_NoNamedObjects(graphRow[1], graphRow.DataType[1]).ToString();
            if (this.IsEntity)
            {
                // The entity type comes from the text form of the labels list, and the first and
                // last characters are cut off. For example, a text of length 8 keeps characters 1
                // through 6.
                typeName = typeName.Substring(1, typeName.Length - 2);
            }
            return new HistogramItem(typeName, ViewMode, new FilterParams_ER((FilterParams_ER)FilterParams));
        }
    }
}
