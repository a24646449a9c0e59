using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Utilities.Trace(message), which the module's refresh calls: a static extension member of Utilities, so
    /// that Utilities itself declares no member named Trace that would hide System.Diagnostics.Trace in the
    /// files that import Utilities statically and call Trace.WriteLine.
    /// </summary>
    internal static class UtilitiesTraceExtensions
    {
        extension(Utilities)
        {
            /// <summary>Writes the message to the trace listeners.</summary>
            public static void Trace(string message)
            {
                System.Diagnostics.Trace.WriteLine(message);
            }
        }
    }
}
