using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// How the module's commands run: with the data model refreshed and the command tried again
    /// when it failed on a changed data model, or directly with the caller's thread.
    /// </summary>
    public sealed partial class KnowledgeGraphModule
    {
        /// <summary>
        /// Runs the command (cmdFunc on the worker thread, or else the task cmdTask) under the
        /// progress dialog; when it fails in a way that a data model refresh may fix, the data
        /// model is refreshed and the command tried again (see GetKGModelInfoAsync).
        /// </summary>
        internal Task<T> RunWithAutoRefreshDataModel<T>(ProgressDialog progressDialog, CancelableProgressorSource cps, string cmdName,
            Func<CancelableProgressor, T> cmdFunc, Func<Task<T>> cmdTask = null)
        {
            return GetKGModelInfoAsync(cmdFunc, cps, cmdTask, cmdName, progressDialog);
        }

        /// <summary>
        /// Runs a link chart command on the caller's thread, which is already the worker thread,
        /// with the progressor of the command's dialog where one runs it (ExpandLinkChartAsyncUsingProgressor),
        /// else with a progressor that nothing cancels.
        /// </summary>
        private T InvokeCore<T>(Func<CancelableProgressor, T> command)
        {
            return command(_commandProgressor ?? CancelableProgressor.None);
        }

        /// <summary>
        /// Whether a view's connection reaches the same knowledge graph service as the connection
        /// given as XML.
        /// </summary>
        private static bool HasSameDataConnection(ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string dataConnectionXML)
        {
            if (dataConnection == null || string.IsNullOrEmpty(dataConnectionXML))
                return false;
            var other = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<ArcGIS.Core.CIM.CIMWorkspaceConnection>(dataConnectionXML);
            return string.Equals(Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection),
                Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(other), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether an undo step is a layout applied to a link chart (the edit operation that
        /// ApplyLayoutToLinkChartMap names with ApplyLayoutTitle).
        /// </summary>
        private static bool IsLayoutOperation(ArcGIS.Desktop.Framework.Contracts.Operation operation)
        {
            return operation?.Name == LocalResources.LinkChartRes.ApplyLayoutTitle;
        }
    }
}
