using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>The presentations' calls that start a task without awaiting it, in the extension form they use.</summary>
  internal static class PresentationTaskExtensions
  {
    /// <summary>Starts the task without awaiting it; a failure is raised again under the caller's name.</summary>
    internal static void NonAwaitCall(this Task task, [CallerMemberName] string callerName = "") => Util.NonAwaitCall(task, null, callerName);
  }
}
