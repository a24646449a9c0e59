/*
 * Describes a named job search with its query text, folder, ID, display columns and sort order,
 * and offers two constructors. The short one builds an entry that is not selectable, with empty
 * column lists and one ascending sort on jobName. The full one marks the entry selectable and
 * stores the caller's lists as given, except the sort fields. It copies each sort field, so later
 * edits to the caller's list or its items do not reach this search.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class SavedSearch
    {
        public string SearchQuery { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        public string SearchId { get; set; }
        public bool IsSelectable { get; set; }
        public int? SearchIndex { get; set; }
        public SavedSearchItemType ItemType {  get; set; }
        public List<string> DisplayNames { get; set; }
        public List<string> Fields { get; set; }
        public List<SortField> SortFields { get; set; }

        public SavedSearch(string searchName, string searchQuery, SavedSearchItemType itemType = SavedSearchItemType.Search)
        {
            SearchQuery = searchQuery;
            Name = searchName;
            ItemType = itemType;
            DisplayNames = new List<string>();
            Fields = new List<string>();
            SortFields = new List<SortField> { new SortField() { FieldName = "jobName", SortOrder = SortOrder.Asc } };
        }

        /// <summary>
        /// A null sortFields makes Select throw ArgumentNullException, while null displayNames or
        /// fields are simply stored as null.
        /// </summary>
        public SavedSearch(string searchName, string searchQuery, string folder, string searchId, int? searchIndex, List<string> displayNames, List<string> fields, List<SortField> sortFields, SavedSearchItemType itemType = SavedSearchItemType.Search)
        {
            SearchQuery = searchQuery;
            Name = searchName;
            Folder = folder;
            SearchId = searchId;
            IsSelectable = true;
            ItemType = itemType;
            SearchIndex = searchIndex;
            DisplayNames = displayNames;
            Fields = fields;
            SortFields = sortFields.Select(sf => new SortField() { FieldName = sf.FieldName, SortOrder = sf.SortOrder }).ToList();
        }
    }

}
