using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Loads one level of a cascading pick list from a table. displayFields are ordered from the
    /// top level down, and storeField holds the value that is finally saved.
    /// </summary>
    internal class MLTLoader : IMLTLoader
    {
        private Table table;
        private List<string> displayFields;
        string storeField;
        
        public MLTLoader(Table table, List<string> displayFields, string storeField)
        {
            this.table = table;
            this.displayFields = displayFields;
            this.storeField = storeField;
        }

        /// <summary>
        /// Gets values for list item, in asynchronous manner.
        /// </summary>
        /// <param name="selectedValues">The list of previously selected values - in display value form.</param>
        /// <returns>A task for running value loader in backgroud thread which returns a value list with items represented as store/display value pairs.</returns>
        public Task<List<KeyValuePair<object, string>>> GetItemsAsync(List<string> selectedValues)
        {
            // Table access has to run on the QueuedTask thread, which is why GetItems is wrapped
            // here.
            return QueuedTask.Run(() => {
                return GetItems(selectedValues);
            });
        }

        /// <summary>
        /// selectedValues holds the choices already made for the first N levels. The result lists
        /// the distinct values of level N, filtered by those choices.
        /// </summary>
        public List<KeyValuePair<object, string>> GetItems(List<string> selectedValues)
        {
            List<KeyValuePair<object, string>> retVals = new List<KeyValuePair<object, string>>();
            // Once every level has a choice there is no further level to load, so an empty list
            // comes back.
            if (selectedValues.Count == displayFields.Count)
            {
                return retVals;
            }

            StringBuilder where = new StringBuilder();
            for (int i = 0; i < selectedValues.Count; i++)
            {
                var value = selectedValues[i];
                // An empty choice matches both NULL and empty-string rows.
                if (string.IsNullOrEmpty(value))
                {
                    where.AppendFormat("({0} IS NULL OR {0} = '') AND ", displayFields[i]);
                }
                else
                {
                    where.AppendFormat("UPPER({0}) = UPPER('{1}') AND ", displayFields[i], value.Replace("'", "''"));
                }
            }

            // DISTINCT keeps repeated parent combinations from producing duplicate entries.
            QueryFilter filter = new QueryFilter();
            filter.PrefixClause = "DISTINCT";

            //select the next level of attribute fields
            string selectDisplayField = displayFields[selectedValues.Count];
            filter.SubFields = selectDisplayField;

            //filter based on the previous values
            if (where.Length > 0)
            {
                where.Remove(where.Length - 5, 5);
                // The trailing " AND " is five characters long and is stripped before use. With no
                // prior choices the query has no where clause.
                filter.WhereClause = where.ToString();
            }

            //select the store field only when the next field is the least level field whose value is stored in the associated attribute
            bool isLChild = selectedValues.Count == displayFields.Count-1;
            if (isLChild)
            {
                filter.SubFields += "," + storeField;
            }

            using (RowCursor cursor = table.Search(filter, true))
            {
                int iStoreField = cursor.FindField(storeField);
                int iDisplayField = cursor.FindField(selectDisplayField);

                while (cursor.MoveNext())
                {
                    using (ArcGIS.Core.Data.Row row = cursor.Current)
                    {
                        //KV pair for combobox with value member and display member
                        //the display field may be empty or null
                        if (isLChild)
                            retVals.Add(new KeyValuePair<object, string>(row[iStoreField], row[iDisplayField]?.ToString()));
                        else
                            retVals.Add(new KeyValuePair<object, string>(null, row[iDisplayField]?.ToString()));
                    }
                }
            }
            return retVals;
        }

        /// <summary>
        /// This maps a saved value back to one display value per level. Only the first matching row
        /// is used, and the method returns null when no row matches.
        /// </summary>
        public List<string> GetValuesFromStoredValue(string storedValue)
        {
            string whereClause = string.Format("UPPER({0}) = UPPER('{1}')", storeField, storedValue?.Replace("'", "''"));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < displayFields.Count; i++)
            {
                sb.AppendFormat("{0},", displayFields[i]);
            }
            // This drops the trailing comma. It expects displayFields to hold at least one entry.
            sb.Remove(sb.Length - 1, 1);

            QueryFilter filter = new QueryFilter();
            filter.SubFields = sb.ToString();
            filter.WhereClause = whereClause;

            using (RowCursor cursor = table.Search(filter, true))
            {
                cursor.MoveNext();

                using (ArcGIS.Core.Data.Row row = cursor.Current)
                {
                    if (row == null)
                    {
                        Logger.Log(() => "Unable to find multi-level table list with store field using " + whereClause);
                        return null;
                    }

                    return displayFields.Select(x => row[x]?.ToString()).ToList();
                }
            }
        }
    }
}
