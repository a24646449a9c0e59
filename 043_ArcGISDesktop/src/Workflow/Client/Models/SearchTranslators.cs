/*
 * Converts between the client's search models and the generated Swagger request and response
 * types. A SearchQuery becomes a job query body whose sort orders are mapped to the Swagger enum.
 * A query result becomes a SearchResult, whose positional value rows turn into dictionaries keyed
 * by field name. Job statistics are reduced to their total. Every public translator returns null
 * for null input.
 */
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    static class SearchTranslators
    {
        /// <summary>
        /// Only Asc maps to ascending; Desc and any other value, including an undefined cast
        /// number, map to descending.
        /// </summary>
        internal static EsriWorkflowModelsRestSortField.SortOrderEnum ConvertToSortOrderEnum(SortOrder order)
        {
            switch (order)
            {
                case SortOrder.Asc:
                    return EsriWorkflowModelsRestSortField.SortOrderEnum.Asc;

                case SortOrder.Desc:
                default:
                    return EsriWorkflowModelsRestSortField.SortOrderEnum.Desc;
            }
        }

        public static EsriWorkflowModelsRestJobQuery ToSearchBody(this SearchQuery search)
        {
            if (search is null) { return null; }

            string q = search.Q;
            string Search = search.Search;
            System.Collections.Generic.List<string> Fields = search.Fields;
            // A null sort list stays null rather than becoming empty.
            System.Collections.Generic.List<EsriWorkflowModelsRestSortField> SortFields = search.SortFields?.Select(x => new EsriWorkflowModelsRestSortField(x.FieldName, ConvertToSortOrderEnum(x.SortOrder))).ToList();
            int? Start = search.Start;
            int? Num = search.Num;

            return new EsriWorkflowModelsRestJobQuery(q, Search, Fields, null, SortFields,
                                                        null, null, Start, Num, null);
        }

        public static SearchResult ToSearchResult(this EsriWorkflowModelsRestJobQueryResult result)
        {
            if (result is null) { return null; }
            return new SearchResult
            {
                Q = result.Q,
                Fields = result.Fields.Select(f => new SearchResultField { Name = f.Name }).ToList(),
                Results = ConvertResults(result.Results, result.Fields),
                Start = result.Start,
                Num = result.Num,
                NextStart = result.NextStart
            };
        }

        /// <summary>
        /// Pairs each value with the field at the same index, so row [5, "Open"] with fields id and
        /// status becomes {id: 5, status: "Open"}. A shorter row just gets fewer keys, and two
        /// fields with one name make ToDictionary throw.
        /// </summary>
        private static List<Dictionary<string, object>> ConvertResults(this List<List<object>> results, List<EsriWorkflowModelsRestQueryResultFieldDefinition> fields)
        {
            return results.Select(row =>
                row.Select((value, i) =>
                   {
                       // Surplus values have no name to take, so the whole conversion fails rather
                       // than dropping them.
                       if (i >= fields.Count) { throw new ArgumentOutOfRangeException("Results contain more values than fields"); }
                       return Tuple.Create(fields[i].Name, ConvertValue(value));
                   }).ToDictionary(x => x.Item1, x => x.Item2))
                .ToList();
        }

        /// <summary>
        /// Reached for each element of a JArray. A JValue is unwrapped to its plain .NET value,
        /// while objects, arrays and a JValue holding JSON null come back as the token itself.
        /// </summary>
        private static object ConvertValue(JToken value)
        {
            // Our server has fields that are structures of id/value (for lookup values).
            // The default serialization logic converts it to a JArray, instead of just using the value
            //  so explicitly convert it here.
            var lookup = value as JValue;
            var converted = lookup?.Value ?? value;

            return converted;
        }

        /// <summary>
        /// Row cells are typed as object, so this overload is picked for each cell. Only a JArray
        /// is expanded, into a list of converted elements, and every other value passes through
        /// unchanged.
        /// </summary>
        private static object ConvertValue(object value)
        {
            if (value is JArray jarray)
            {
                return jarray.Select(x => ConvertValue(x)).ToList();
            }
            return value;
        }

        public static JobStatistics ToJobStatistics(this EsriWorkflowModelsRestJobStatistics stats)
        {
            if (stats is null) { return null; }

            return new JobStatistics() { Total = stats.Total };
        }
    }
}
