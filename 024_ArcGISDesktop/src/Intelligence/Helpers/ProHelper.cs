using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Mapping;
using Resources = ArcGIS.Desktop.Intelligence.Common.Properties.Resources;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// Helpers over the application's panes, maps, geodatabases and tasks.
    /// </summary>
    internal static class ProHelper
    {
        /// <summary>
        /// The placeholders take the caller's member name, file and line, in that order.
        /// </summary>
        private const string NonAwaitExceptionString = "Exception while waiting for a Task to complete. Caller: {0}, File: {1}, Line: {2}. See the inner exception for additional information.";

        /// <summary>
        /// Asks the user whether to go on after a warning, offering a "don't remind me" check box.
        /// </summary>
        /// <returns>True if the user answered yes.</returns>
        public static bool PromptUserWithWarningAndAskToProceed(IMessageBox msgBox, ref bool noRemind)
        {
            if (msgBox == null) { throw new ArgumentNullException(nameof(msgBox)); }
            return msgBox.ShowWithCheckBox(ref noRemind, Resources.MsgDontRemindMe ?? "") == System.Windows.MessageBoxResult.Yes;
        }

        /// <summary>
        /// The maps shown in the open map panes, each map once however many panes show it.
        /// </summary>
        public static IEnumerable<Map> GetMapsFromMapPanes()
        {
            return FrameworkApplication.Panes.OfType<IMapPane>()
                                             .Select(p => p.MapView?.Map)
                                             .Where(m => m != null)
                                             .GroupBy(m => m.URI)
                                             .Select(g => g.First());
        }

        /// <summary>
        /// Lets layers and standalone tables through, the map members that hold features or rows.
        /// </summary>
        public static bool MapMemberFilterFuncForLayerAndStandaloneTable(MapMember mapMember)
        {
            return mapMember is Layer || mapMember is StandaloneTable;
        }

        /// <summary>
        /// Opens the geodatabase at a file (.gdb), mobile (.geodatabase) or enterprise (.sde)
        /// path, or at a feature service URL. Must be called on the worker thread.
        /// </summary>
        /// <returns>The geodatabase, or null for a blank path or one of no known kind.</returns>
        public static Geodatabase GetGeodatabase(string pathOrUrl)
        {
            if (string.IsNullOrWhiteSpace(pathOrUrl))
                return null;
            var path = pathOrUrl.Trim();

            if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return new Geodatabase(new ServiceConnectionProperties(new Uri(path)));
            if (path.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase))
                return new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(path)));
            if (path.EndsWith(".geodatabase", StringComparison.OrdinalIgnoreCase))
                return new Geodatabase(new MobileGeodatabaseConnectionPath(new Uri(path)));
            if (path.EndsWith(".sde", StringComparison.OrdinalIgnoreCase))
                return new Geodatabase(new DatabaseConnectionFile(new Uri(path)));
            return null;
        }

        /// <summary>
        /// Starts the function's task without the caller waiting for it; the afterwards action
        /// runs once the task has ended, whether or not it failed.
        /// </summary>
        public static async Task NonAwaitCall(Func<Task> function, Action afterwards = null,
            [CallerMemberName] string callerName = "",
            [CallerFilePath] string callerFile = "",
            [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                // A function that returns a null Task is treated as completed.
                var task = function?.Invoke();
                if (task != null)
                    await task;
            }
            catch (Exception e)
            {
                // Rethrown with the caller's place, so the failing call can be found.
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), e);
            }
            finally
            {
                afterwards?.Invoke();
            }
        }

        /// <summary>
        /// Lets the task run without the caller waiting for it; the afterwards action runs once
        /// the task has ended, whether or not it failed.
        /// </summary>
        public static Task NonAwaitCall(Task task, Action afterwards = null,
            [CallerMemberName] string callerName = "",
            [CallerFilePath] string callerFile = "",
            [CallerLineNumber] int callerLine = 0)
        {
            return NonAwaitCall(() => task, afterwards, callerName, callerFile, callerLine);
        }
    }
}
