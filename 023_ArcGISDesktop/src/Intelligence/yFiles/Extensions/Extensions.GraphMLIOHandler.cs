/*
 * Extension methods that load GraphML into a yFiles graph, either from an in-memory string or from
 * a file path. Both reject a null handler, a null graph or blank input before any read, and both
 * turn exceptions into a logged false result instead of letting them escape. The file variant also
 * checks that the file exists and makes up to three read attempts.
 */
using System;
using System.IO;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Models;
using yWorks.Graph;
using yWorks.GraphML;

namespace ArcGIS.Desktop.Intelligence.yFiles.Extensions
{
    /// <summary>
    /// <see href="https://docs.yworks.com/yfileswpf/doc/api/yWorks.GraphML.GraphMLIOHandler.html"/>
    /// </summary>
    internal static class ExtensionsForGraphMLIOHandler
    {
        internal static bool ReadGraphMLFromString(this GraphMLIOHandler ioh, IGraph graph, string graphML)
        {
            // Blank or whitespace-only text returns false without writing to the log, unlike a
            // read that fails.
            if (ioh == null || graph == null || string.IsNullOrWhiteSpace(graphML))
            {
                return false;
            }

            try
            {
                // UTF-8 encoding keeps every character, so names with accents or other scripts
                // survive this path.
                using var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(graphML));
                ioh.Read(graph, stream);
                return true;
            }
            catch (Exception exc)
            {
                // The exception is logged, not rethrown, so callers only see false; the
                // null-conditional call skips logging when no logger instance exists.
                ProDiagnosticsEventLogger.Instance?.EventLogException(exc);
            }

            return false;
        }

        internal static bool ReadGraphMLFromFile(this GraphMLIOHandler ioh, IGraph graph, string graphMLPath)
        {
            if (ioh == null || graph == null || string.IsNullOrWhiteSpace(graphMLPath))
            {
                return false;
            }

            // A missing file is logged as an error and not retried.
            if (!File.Exists(graphMLPath))
            {
                ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, $"graphML file missing, {graphMLPath}");
                return false;
            }

            var doLoop = true;
            var maxLoopCount = 3;
            var loopCount = 0;
            // The postfix increment compares before adding, so the loop passes for loopCount 0, 1
            // and 2. That allows at most three reads, each failure logged, with no pause between
            // them.
            while (doLoop && loopCount++ < maxLoopCount)
            {
                try
                {
                    ioh.Read(graph, graphMLPath);
                    doLoop = false;
                }
                catch (Exception exc)
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogException(exc);
                }
            }

            // doLoop turns false only after a read returns without throwing, so this is true
            // exactly when one attempt succeeded.
            return !doLoop;
        }
    }
}
