/*
 * Builds a query that counts entities or relationships grouped by the value of one property, and
 * turns each result row into a histogram item labelled with that value. The query helper writes
 * the MATCH and WHERE text from the where expressions and bind lists prepared here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;
using mitaDor;
using braroZo;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class HistogramCategoryQueryProperty : HistogramCategoryQueryBase
    {
        public HistogramCategoryQueryProperty(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams) : base(dataConnection, filterParams) { }

        internal override QueryInfo GetNewQueryInfo(HistogramValueTypes v) => new QueryInfo(v);
        
        protected override void AppendQueryText(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs, bool isEntity,
                                                List<string> bindNames, List<IGraphValue> bindParams, IReadOnlyList<Filter> filterList,
                                                bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
        {
            var objectTypeKind = isEntity ? ObjectTypeKind.Entity : ObjectTypeKind.Relationship;
            // Where expressions are built for every type gathered from the filters and the
            // requested types, not only the keys of typesAndIDs.
            var allTypes       = Filter.GetAllObjectTypes(objectTypeKind, filterList, typesAndIDs.Keys);

            (var whereDict, var excludeProvenanceDict) = Filter.MakeWhereExpressionDictsForTypes(filterList, new Filter.WhereExpressionInput(objectTypeKind, allTypes, "x", "p", _queryHelper.DataConnection));

            // For a property named Age without provenance inclusion, the return text is RETURN
            // count(*), x.`Age`. The provenance alias "p" is passed only when the matching filter
            // kind is present.
            _queryHelper?.AppendQueryUsingTypeAndIDs(
                sb, typesAndIDs, isEntity, "x",
                filterListHasProvenanceInclusion ? "RETURN count(DISTINCT " + "x" + "), " + "x" + ".`" + Name + "`" : "RETURN count(*), " + "x" + ".`" + Name + "`",
                bindNames, bindParams, null, null, whereDict, filterListHasProvenanceInclusion ? "p" : null,
                filterListHasProvenanceExclusion ? excludeProvenanceDict : null, filterListHasProvenanceExclusion ? "p" : null);
        }

        internal override HistogramItem GetResult_OnQueryCallback(QueryInfo qi, IGraphRow graphRow)
        {
            // Column 1 is the property value from the RETURN clause.
            var propertyValue = graphRow[1];
            FilterParams_Prop fp = new FilterParams_Prop(this.FilterParams as FilterParams_Prop);
            // Only plain values are stored in the copied filter parameters; for graph values and
            // geometries, PropertyValue keeps what was copied from the original parameters.
            if (!(propertyValue is IGraphValue) && !(propertyValue is IGeometry))
            {
                // Being a moment is sort of geometric in spirit, so we could have added this to the previous condition.
                // But, the moment type does work with some of the paths in this GP code, such as IGraphValue.GetXXXType.
                // Instead, we just do something special for the this case.
                if (propertyValue is ITimestampOffset ms)
                    fp.PropertyValue = new DateTimeOffset(DateTime.FromOADate(ms.TimeStamp), TimeSpan.FromMinutes(ms.GetOffsetInMinutes()));
                else
                    fp.PropertyValue = propertyValue;
            }
            // The item label is the converted value formatted with "D", while the filter keeps the
            // raw or converted value set above.
            return new HistogramItem(QueryResultRow.GetValue_NoNamedObjects(propertyValue, graphRow.get_DataType(1)).ToString("D"), ViewMode, fp);
        }
    }
}
