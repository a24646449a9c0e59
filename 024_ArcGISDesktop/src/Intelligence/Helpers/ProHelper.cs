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
    internal partial class ProHelper
    {
        #region PromptUserWithWarningAndAskToProceed

        /// <summary>
        /// Prompts the user for a warning and whether they want to proceed
        /// </summary>
        /// <param name="msgBox">This is intentionally a delegate to an Interface, not a static class. This means that MapView + MessageBox can simply DI the static helper and it will actually work at runtime. Whereas for XAML preview it won't work at design time but then the real values will be supplied at runtime.</param>
        /// <param name="noRemind">This is a default 'Don't remind me' we can pass when we call the message box.</param>
        /// <returns>Returns true if yes</returns>
        public static bool PromptUserWithWarningAndAskToProceed(IMessageBox msgBox, ref bool noRemind)
        {
            if (msgBox == null) { throw new NullReferenceException(); }
            // SUCCESS
            return (msgBox.ShowWithCheckBox(ref noRemind, Resources.MsgDontRemindMe ?? "") == System.Windows.MessageBoxResult.Yes);
        }

        #endregion

        #region GetMapsFromMapPanes

        /// <summary>
        /// NOTE: This returns ALL the mapviews open - but only one map. If we support multiple mapviews of the same map we need to do more work here.
        /// </summary>
        public static IEnumerable<Map> GetMapsFromMapPanes()
        {
            // Panes are grouped by map URI, so several views of one map produce that map only
            // once.
            IEnumerable<IMapPane> panes = FrameworkApplication.Panes.OfType<IMapPane>().Where(p => { return (p.MapView?.Map != null); })
                                                                        .GroupBy(mp => mp.MapView.Map.URI)
                                                                        .Select(grp => grp.FirstOrDefault());

            foreach (IMapPane mp in panes)
            {
                if (mp?.MapView?.Map != null)
                {
                    {
                        yield return mp.MapView.Map;
                    }
                }
            }
        }

        #endregion

        #region NonAwaitCall

        /// <summary>
        /// The placeholders take the caller's member name, file and line, in that order.
        /// </summary>
        private const string NonAwaitExceptionString = "Exception while waiting for a Task to complete. Caller: {0}, File: {1}, Line: {2}. See the inner exception for additional information.";
        /// <summary>
        /// Provides a means for calling the method but not awaiting the completion.
        /// Similarly, if we need to pass through an action to do afterwards.
        /// </summary>
        /// <param name="function">The Task we're calling</param>
        /// <param name="afterwards">Any Action to be done afterwards</param>
        public async static void NonAwaitCall(Func<Task> function, Action afterwards = null,
        [CallerMemberName] string callerName = "",
        [CallerFilePath] string callerFile = "",
        [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                if (function != null)
                {
                    // A function that returns a null Task is treated as completed.
                    var _task = function();
                    if (_task != null)
                    {
                        await _task;
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrowing to embed info about actual awaitee that failed, including the awaitee's caller info if it was itself an ICAP NonAwaitCall
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), e);
            }
            finally
            {
                if (afterwards != null)
                {
                    // This runs after both success and failure. If it throws, that exception
                    // replaces the wrapped one.
                    afterwards();
                }
            }
        }

        /// <summary>
        /// Provides a means for calling the method but not awaiting the completion.
        /// Similarly, if we need to pass through an action to do afterwards.
        /// </summary>
        /// <param name="task">The Task we're calling</param>
        /// <param name="afterwards">Any Action to be done afterwards</param>
        public async static void NonAwaitCall(Task task, Action afterwards = null,
        [CallerMemberName] string callerName = "",
        [CallerFilePath] string callerFile = "",
        [CallerLineNumber] int callerLine = 0)
        {
            try
            {
                if (task != null)
                {
                    await task;
                }
            }
            catch (Exception e)
            {
                // Rethrowing to embed info about actual awaitee that failed, including the awaitee's caller info if it was itself an ICAP NonAwaitCall
                throw new Exception(string.Format(NonAwaitExceptionString, callerName, callerFile, callerLine), e);
            }
            finally
            {
                if (afterwards != null)
                {
                    afterwards();
                }
            }
        }

        #endregion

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
    }
}
