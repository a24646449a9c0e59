/*
 * Builds and reads histogram queries that count, for each requested entity type, the distinct
 * entities linked by each relationship type to each neighbouring type, in both directions.
 * AppendQueryText writes one query branch per type and direction and joins the branches with UNION
 * ALL. It also appends bind names and bind values in matching pairs. GetResult_OnQueryCallback
 * turns each result row into a histogram item. The item's axis label and connected-filter ends
 * depend on the direction flag in column 3.
 */
using System.Collections.Generic;
using System.Text;
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public abstract class HistogramCategoryQueryConnBase : HistogramCategoryQueryBase
    {
        protected HistogramCategoryQueryConnBase(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
            : base(dataConnection, filterParams)
        {
        }
    }

    public class HistogramCategoryQueryConnViaEntity : HistogramCategoryQueryConnBase
    {
        public HistogramCategoryQueryConnViaEntity(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
            : base(dataConnection, filterParams)
        {
        }

        /// <summary>
        /// Uses a plain QueryInfo for the requested value type, with nothing specific to this
        /// subclass attached.
        /// </summary>
        internal override QueryInfo GetNewQueryInfo(HistogramValueTypes v)
        {
            return new QueryInfo(v);
        }

        protected override void AppendQueryText(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs, bool isEntity, List<string> bindNames, List<IGraphValue> bindParams, IReadOnlyList<Filter> filterList, bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
        {
            // Only entity queries produce text; for relationships the builder is left unchanged.
            if (!isEntity)
            {
                return;
            }
            if (null != typesAndIDs && 0 < typesAndIDs.Count)
            {
                // If the builder already holds text from an earlier call, the first branch written
                // here is prefixed with UNION ALL so it joins that text.
                bool isBeginning = 0 == sb.Length;
                // The per-type WHERE fragments and WITH data come from the filter list, built with
                // x as the entity alias and p as the provenance alias to match the clauses below.
                var (wherePerType, withPerType) = Filter.MakeWhereExpressionDictsForTypes(
                    FilterList,
                    new Filter.WhereExpressionInput(ObjectTypeKind.Entity, typesAndIDs.Keys, "x", "p", _queryHelper.DataConnection));

                // Pass 0 counts outgoing relationships and pass 1 counts incoming ones; the pass
                // number is returned as ft so the callback can tell the direction.
                for (int outer = 0; outer < 2; ++outer)
                {
                    foreach (var kvp in typesAndIDs)
                    {
                        wherePerType.TryGetValue(kvp.Key, out string extraCondition);

                        if (isBeginning)
                        {
                            isBeginning = false;
                        }
                        else
                        {
                            sb.Append($" UNION ALL ");
                        }

                        // Provenance clauses are written before the entity MATCH because the
                        // exclusion's WITH produces exIDs, which the main WHERE below refers to.
                        if (filterListHasProvenanceExclusion)
                        {
                            sb.Append(_queryHelper.CreateProvenanceMatchClause("p"))
                                .Append(_queryHelper.CreateExcludeProvenanceWhereClauseAndWith("p", new List<string> { kvp.Key }, withPerType, "exIDs"));
                        }
                        if (filterListHasProvenanceInclusion)
                        {
                            sb.Append(_queryHelper.CreateProvenanceMatchClause("p"));
                        }

                        // A separate MATCH on x is used whenever x must be filtered before
                        // expanding to its neighbours; otherwise the typed pattern in the else
                        // branch is enough.
                        if ((null != kvp.Value && 0 < kvp.Value.Count) || !string.IsNullOrEmpty(extraCondition) || filterListHasProvenanceExclusion)
                        {
                            sb.Append($"MATCH (x:`{kvp.Key}`) ");

                            // Example: the type Person gives the bind name Person_ids, which the
                            // query refers to as $`Person_ids`.
                            string pNameId = kvp.Key + "_ids";
                            bool hasFiltered = false;
                            if (null != kvp.Value && 0 < kvp.Value.Count)
                            {
                                // The ID array is bound only on pass 0; pass 1 refers to the same
                                // name, so each type gets exactly one bind entry.
                                if (0 == outer)
                                {
                                    bindNames.Add(pNameId);
                                    var pBindValue = new GraphArrayValue();
                                    foreach (var id in kvp.Value)
                                    {
                                        pBindValue.AddValue(id);
                                    }
                                    bindParams.Add(pBindValue);
                                }

                                hasFiltered = true;
                                sb.Append($"WHERE id(x) IN $`{pNameId}` ");
                                if (!string.IsNullOrEmpty(extraCondition))
                                {
                                    sb.Append($"AND {extraCondition} ");
                                }
                            }
                            else if (!string.IsNullOrEmpty(extraCondition))
                            {
                                sb.Append($"WHERE {extraCondition} ");
                                hasFiltered = true;
                            }

                            // The exclusion test joins any earlier condition with AND, or starts
                            // the WHERE itself if nothing was filtered yet.
                            if (filterListHasProvenanceExclusion)
                            {
                                if (hasFiltered)
                                {
                                    sb.Append(" AND ");
                                }
                                else
                                {
                                    sb.Append("WHERE ");
                                }
                                sb.Append(_queryHelper.CreateExcludeProvenanceWhereClauseForMainQuery("x", "exIDs"));
                            }

                            sb.Append(0 == outer ? "MATCH (x)-[r]->(y) " : "MATCH (x)<-[r]-(y) ");
                        }
                        else
                        {
                            sb.Append(0 == outer ? $"MATCH (x:`{kvp.Key}`)-[r]->(y) " : $"MATCH (x:`{kvp.Key}`)<-[r]-(y) ");
                            if (!string.IsNullOrEmpty(extraCondition))
                            {
                                sb.Append($"WHERE {extraCondition}");
                            }
                        }

                        // Every branch returns the same four columns so UNION ALL can combine
                        // them: count, relationship type, the neighbour's first label and the pass
                        // number.
                        sb.Append($"RETURN count(DISTINCT x), type(r), labels(y)[0], {outer} AS ft");
                    }
                }
            }
        }

        /// <summary>
        /// Reads columns 1 to 3; column 0, the count, is not read here.
        /// </summary>
        internal override HistogramItem GetResult_OnQueryCallback(QueryInfo qi, IGraphRow graphRow)
        {
            // リンクタイプ
            string relType = QueryResultRow.GetValue_NoNamedObjects(graphRow[1], graphRow.get_DataType(1)).ToString("D");
            // 相手方の名前
            string otherName = QueryResultRow.GetValue_NoNamedObjects(graphRow[2], graphRow.get_DataType(2)).ToString("D");
            // 自分側か相手側か
            long fromType = graphRow[3];

            string hiAxisLabel;
            // Example: with relType KNOWS and otherName City, pass 0 gives the label () - KNOWS ->
            // City and pass 1 gives City - KNOWS -> ().
            if (0 == fromType)
            {
                // [自分] - [リンクタイプ] -> (相手方)
                hiAxisLabel = $"() - {relType} -> {otherName}";
            }
            else
            {
                // (相手方)<- [リンクタイプ] - [自分]
                hiAxisLabel = $"{otherName} - {relType} -> ()";
            }
            // Copies the current connected filter and then sets its two ends. On pass 0 the
            // queried type becomes FromType and the neighbour becomes ToType; on pass 1 they are
            // swapped.
            var filterParams = new FilterParams_Connected(this.FilterParams as FilterParams_Connected)
            {
                FromType = 0 == fromType ? FilterParams.Name : otherName,
                RelType = relType,
                ToType = 0 == fromType ? otherName : FilterParams.Name,
                IsFromType = 0 == fromType,
            };
            HistogramItem result = new(hiAxisLabel, ViewMode, filterParams);
            return result;
        }
    }
}
