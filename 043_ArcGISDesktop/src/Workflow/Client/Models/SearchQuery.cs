/*
 * Models the request and result shapes for job searches and statistics, and holds static helpers
 * that build query text. A query carries text, fields, sort fields and a paging window whose size
 * defaults to 10. A result mirrors it with field names, row dictionaries and the next start. The
 * helpers test whether typed text looks like an expression, append an AND filter and build a
 * clause for jobs assigned to one user.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    public class SearchQuery
    {
        public string Q { get; set; }
        public string Search { get; set; }
        public List<string> Fields { get; set; }
        public List<SortField> SortFields { get; set; }
        public int Start { get; set; }
        public int Num { get; set; } = 10;

        /// <summary>
        /// Matches an operator or keyword only outside single-quoted literals, since the lookahead
        /// needs an even count of quotes after it. In name='a' the = counts, but in find 'x=y' it
        /// does not. Plain text holding the whole word in, such as jobs in review, also counts.
        /// </summary>
        internal static readonly Regex rx = new Regex(@"(<|>|=|\bIN\b|\bNOT_IN\b|\bIS\b|\bIS_NOT\b|\bBETWEEN\b|\bLIKE\b)(?=(?:[^']|'[^']*')*$)",
                                                      RegexOptions.Compiled | RegexOptions.IgnoreCase);

        internal static bool IsQuerySearch(string searchText)
        {
            return rx.Match(searchText).Success;
        }

        internal static string CreateFilteredQuery(string query, string filterClause)
        {
            // When the trimmed query starts with a double quote, the filter is appended as a
            // second quoted string joined by +, so "a" becomes "a" + " AND f". A null query yields
            // just " AND f".
            var filterString = query?.Trim().StartsWith("\"") ?? false ? $" + \" AND {filterClause}\"" : $" AND {filterClause}";
            return $"{query}{filterString}";
        }

        /// <summary>
        /// For example, O'Neil becomes 'O''Neil', and a null name gives an empty literal.
        /// </summary>
        internal static string UserClause(string username)
        {
            // The username is inserted between quotes, with any quote inside it doubled.
            return $" {FieldNames.AssignedType}='{AssignedType.User}' AND {FieldNames.AssignedTo}='{username?.Replace("'", "''")}'";
        }
    }

    public partial class SortField
    {
        public string FieldName { get; set; }
        public SortOrder SortOrder { get; set; }
    }

    class JobTileField : SortField
    {
        public string DisplayName { get; set; }
        public String Value { get; set; }
        public Boolean IsCurrentStep { get; set; }
    }

    public class SearchResult
    {
        public string Q { get; internal set; }
        public List<SearchResultField> Fields { get; internal set; }
        public List<Dictionary<string, object>> Results { get; internal set; }
        public int Start { get; internal set; }
        public int NextStart { get; internal set; }
        public int Num { get; internal set; }
    }

    public class JobStatisticsQuery
    {
        public string Q { get; set; }
        public string Search { get; set; }
        public string GroupBy { get; set; }
    }

    public class JobStatistics
    {
        public long Total { get; internal set; }
    }
    public class SearchResultField
    {
        public string Name { get; internal set; }
    }
}
