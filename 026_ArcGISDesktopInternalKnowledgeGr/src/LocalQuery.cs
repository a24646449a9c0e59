/*
 * Adapts the query engine's callback interface to optional caller-supplied delegates and passes
 * each one the QueryHelper built over this object and the workspace connection. Rows, result
 * column names, completion with its cancelled flag, and errors arrive through the four interface
 * methods. Each method forwards its arguments unchanged, plus the helper, and does nothing when
 * its delegate is null.
 */
using ArcGIS.Core.CIM;
using ESRI.ArcGIS.ItemIndex;
using System;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class LocalQuery : IKnowledgeGraphQueryCallback
    {
        private Action<int, esriDataSourcesGDB.IGraphRow, QueryHelper> _onQueryCallback;
        private Action<int, bool, QueryHelper> _onQueryDone;
        private Action<int, string[], QueryHelper> _onQueryResultsColumns;
        private Action<int, long, string, QueryHelper> _onQueryError;

        public LocalQuery(CIMWorkspaceConnection kgwc,
            Action<int, esriDataSourcesGDB.IGraphRow, QueryHelper> onQueryCallback,
            Action<int, bool, QueryHelper> onQueryDone,
            Action<int, string[], QueryHelper> onQueryResultsColumns = null,
            Action<int, long, string, QueryHelper> onQueryError = null)
        {
            // The helper gets this object as its callback, which ties every query it runs to the
            // delegates stored below.
            this.QueryHelper = new QueryHelper(this, kgwc);
            _onQueryCallback = onQueryCallback;
            _onQueryDone = onQueryDone;
            _onQueryResultsColumns = onQueryResultsColumns;
            _onQueryError = onQueryError;

        }

        public QueryHelper QueryHelper { get; private set; }

        public void OnQueryCallback(int queryID, esriDataSourcesGDB.IGraphRow graphRow)
        {
            // Each row is forwarded as it arrives; with no row delegate, rows are dropped.
            if (_onQueryCallback != null)
                _onQueryCallback(queryID, graphRow, this.QueryHelper);
        }

        public void OnQueryDone(int queryID, bool wasCancelled)
        {
            if (_onQueryDone != null)
            {
                _onQueryDone(queryID, wasCancelled, this.QueryHelper);
            }
        }

        public void OnQueryResultsColumns(int queryID, string[] colNames)
        {
            // Column names and errors are optional constructor arguments that default to null, so
            // callers can leave them out.
            if (_onQueryResultsColumns != null)
                _onQueryResultsColumns(queryID, colNames, this.QueryHelper);
        }

        public void OnQueryError(int queryID, long errorCode, string errorMessage)
        {
            if (_onQueryError != null)
                _onQueryError(queryID, errorCode, errorMessage, this.QueryHelper);
        }
    }
}
