/*
 * Holds a table's name, alias and observable column list for data binding. Each setter raises
 * change notification through SetProperty, and Dispose empties whatever column list is currently
 * assigned.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Represents a table name and contains a list of columns
    /// </summary>
    internal class QueryTable : ViewModelBase,IDisposable
    {

        /// <summary>
        /// Starts as an empty collection, so QueryColumnsList is non-null unless a caller assigns
        /// null.
        /// </summary>
        private ObservableCollection<QueryColumn> queryColumnsList = new ObservableCollection<QueryColumn>();

        public QueryTable()
        {
            
        }


        private string tableName;
        public string TableName
        {
            get { return tableName; }
            set
            {
                SetProperty(ref tableName, value, () => TableName);
            }
        }


        private string tableAlias;
        public string TableAlias
        {
            get { return tableAlias; }
            set
            {
                SetProperty(ref tableAlias, value, () => TableAlias);
            }
        }

        public ObservableCollection<QueryColumn> QueryColumnsList
        {
            get
            {
                return queryColumnsList;
            }
            set
            {
                SetProperty(ref queryColumnsList, value, () => QueryColumnsList);
            }
        }

        public void Dispose()
        {
            // Clears the collection held at the time, including one assigned through
            // QueryColumnsList, so its other holders see it emptied.
            queryColumnsList.Clear();
        }


        
    }
}
