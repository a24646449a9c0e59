/*
 * Declares geoprocessing entry points: running tools, opening tool dialogs, showing message boxes
 * and turning arguments into value strings. IGeoprocessing2 extends it with notebook handling, an
 * awaitable dialog that returns the tool's result, a message box tied to a parent view model, and
 * lookup of recent arguments.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Core.Geoprocessing;

    public interface IGeoprocessing
    {
        /// <summary>
        /// Reports progress through the callback and takes a nullable token, so cancellation is
        /// optional.
        /// </summary>
        Task<ArcGIS.Desktop.Core.Geoprocessing.IGPResult> ExecuteTool(
            string toolPath,
            IEnumerable<string> values,
            IEnumerable<KeyValuePair<string, string>> environments,
            System.Threading.CancellationToken? cancelToken,
            GPToolExecuteEventHandler callback,
            GPExecuteToolFlags flags);

        /// <summary>
        /// Runs the same way, but progress and cancellation come from one CancelableProgressor.
        /// </summary>
        Task<ArcGIS.Desktop.Core.Geoprocessing.IGPResult> ExecuteTool(
            string toolPath,
            IEnumerable<string> values,
            IEnumerable<KeyValuePair<string, string>> environments,
            CancelableProgressor progressor,
            GPExecuteToolFlags flags);

        /// <summary>
        /// Returns nothing; the async form in IGeoprocessing2 returns the result and takes dialog
        /// flags instead of newSubPane.
        /// </summary>
        void OpenToolDialog(
            string toolPath,
            IEnumerable<string> values,
            IEnumerable<KeyValuePair<string, string>> environments,
            bool newSubPane,
            GPToolExecuteEventHandler callback);

        void ShowMessageBox(
            IEnumerable<IGPMessage> messages,
            string content_header,
            GPMessageBoxStyle style,
            string window_title,
            string icon_source);

        /// <summary>
        /// Returns the string form of arg and hands back a second object through the out parameter.
        /// </summary>
        string MakeValueString(
            object arg,
            out object arg_obj);
    }

    public interface IGeoprocessing2 : IGeoprocessing
    {
        void ShowMessageBox(
            IEnumerable<IGPMessage> messages,
            string content_header,
            GPMessageBoxStyle style,
            string window_title,
            string icon_source,
            ArcGIS.Desktop.Framework.Contracts.ViewModelBase parentViewModel);

        void OpenNotebook(string path);
        void RenameNotebook(string oldPath, string newPath);
        void SaveNotebook(string path);
        Task<IGPResult> OpenToolDialogAsync(
            string toolPath,
            IEnumerable<string> values,
            IEnumerable<KeyValuePair<string, string>> environments,
            GPToolExecuteEventHandler callback,
            GPExecuteToolFlags executeFlags,
            GPToolDialogFlags dialogFlags,
            string dialogTitle
        );

        /// <summary>
        /// parameter_index defaults to -1 and parameter_value defaults to null.
        /// </summary>
        IReadOnlyList<string> query_recent_args(string toolname, int parameter_index = -1, object parameter_value = null);
    }
}
