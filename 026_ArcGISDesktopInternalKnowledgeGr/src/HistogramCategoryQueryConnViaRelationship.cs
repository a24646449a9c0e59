/*
 * Builds one query that counts relationships of each requested relationship type, grouped by the
 * labels of their origin and destination entities, and turns each result row into a histogram
 * item. Each type gets its own MATCH block, and the blocks are joined with UNION ALL. Per-type ID
 * lists become bind parameters, added to the caller's parallel name and value lists. Provenance
 * filters add extra match clauses in front of each block, and either distinct counting or
 * exclusion conditions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class HistogramCategoryQueryConnViaRelationship : HistogramCategoryQueryConnBase
    {
        public HistogramCategoryQueryConnViaRelationship(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
            : base(dataConnection, filterParams) { }

        internal override QueryInfo GetNewQueryInfo(HistogramValueTypes v) => new QueryInfo(v);

        protected override void AppendQueryText(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs, bool isEntity,
                                                List<string> bindNames, List<IGraphValue> bindParams, IReadOnlyList<Filter> filterList,
                                                bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
        {
            // Only relationship types are handled here, so for entity input or an empty type set
            // the builder is left unchanged.
            if (isEntity || typesAndIDs == null || typesAndIDs.Count < 1)
                return;

            // If the builder already holds text, the first block written here is still joined to
            // it with UNION ALL.
            var atFirst = sb.Length == 0;

            (var whereDict, var excludeProvenanceDict) = Filter.MakeWhereExpressionDictsForTypes(FilterList,
                new Filter.WhereExpressionInput(ObjectTypeKind.Relationship, typesAndIDs.Keys, "r", "p", _queryHelper.DataConnection));

            foreach (var item in typesAndIDs)
            {
                // A type with no filter expression leaves whereExpr null, and the checks below
                // then add no condition for it.
                whereDict.TryGetValue(item.Key, out string whereExpr);

                if (atFirst) atFirst = false;
                else sb.Append(" UNION ALL ");

                // The exclusion preamble is built for this one type and gathers the excluded IDs
                // under "exIDs", which the WHERE condition further down refers to.
                if (filterListHasProvenanceExclusion)
                    sb.Append(_queryHelper.CreateProvenanceMatchClause("p"))
                      .Append(_queryHelper.CreateExcludeProvenanceWhereClauseAndWith("p", new List<string>() { item.Key }, excludeProvenanceDict, "exIDs"));
                
                if (filterListHasProvenanceInclusion)
                    sb.Append(_queryHelper.CreateProvenanceMatchClause("p"));
                
                // We assume that relationships are Directed (have FROM and TO entities. Otherwise, this needs to be reconsidered
                sb.Append("MATCH (f)-[r:`").Append(item.Key).Append("`]->(t) ");

                // Records whether a WHERE has been written, so that the exclusion condition is
                // joined with AND instead of opening a second WHERE.
                var hasWhere = false;
                if (item.Value != null && 0 < item.Value.Count)
                {
                    // The bind name comes from the type key, so type Owns gives Owns_ids, which
                    // the query references as $`Owns_ids`; one name and one value are added,
                    // keeping both lists index-aligned.
                    var myBind = item.Key + "_ids";
                    bindNames.Add(myBind);
                    var val = (GraphArrayValue)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E"))); 
                    foreach (var id in item.Value) 
                        val.AddValue(id);
                    bindParams.Add((IGraphValue)val);

                    hasWhere = true;
                    sb.Append("WHERE id(r) IN $`").Append(myBind).Append("` ");
                    if (!string.IsNullOrEmpty(whereExpr))
                        sb.Append("AND ").Append(whereExpr);
                }
                else if (!string.IsNullOrEmpty(whereExpr))
                {
                    hasWhere = true;
                    sb.Append("WHERE ").Append(whereExpr);
                }

                if (filterListHasProvenanceExclusion)
                {
                    if (hasWhere)
                        sb.Append(" AND ");
                    else
                        sb.Append("WHERE ");

                    sb.Append(_queryHelper.CreateExcludeProvenanceWhereClauseForMainQuery("r", "exIDs"));
                }

                // With provenance inclusion, DISTINCT r counts each relationship once even when it
                // matches several provenance rows; otherwise every matched row is counted.
                sb.Append(filterListHasProvenanceInclusion ? "RETURN count(DISTINCT r), labels(f)[0], labels(t)[0] " : "RETURN count(*), labels(f)[0], labels(t)[0] ");
            }
        }

        internal override HistogramItem GetResult_OnQueryCallback(QueryInfo qi, IGraphRow graphRow)
        {
            // Columns 1 and 2 are the origin and destination labels from the RETURN clause above.
            string fromTypeName = QueryResultRow.GetValue_NoNamedObjects(graphRow[1], graphRow.get_DataType(1)).ToString("D");
            string toTypeName = QueryResultRow.GetValue_NoNamedObjects(graphRow[2], graphRow.get_DataType(2)).ToString("D");
            // A row with labels Person and Company gives the label "Person - [] -> Company", and
            // its filter copies the connected parameters with these types and the relationship
            // name.
            return new HistogramItem(fromTypeName + " - [] -> " + toTypeName, ViewMode,
                                     new FilterParams_Connected(FilterParams as FilterParams_Connected) { FromType = fromTypeName, RelType = FilterParams.Name, ToType = toTypeName});
        }
    }
}
