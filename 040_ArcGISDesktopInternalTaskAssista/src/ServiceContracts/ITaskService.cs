using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>The engine's task service, as the task assistant calls it: the XML of the project's task item at a path.</summary>
  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("E094D7D0-2108-4CBD-93B0-2B2F3963A969")]
  internal interface ITaskService
  {
    string QueryTask(int projectID, string taskPath);
  }
}
