using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework.DDE
{
  /// <summary>
  /// Answers the DDE requests that Windows hands to the running application (e.g. "open this
  /// project" from the shell): registers itself with the native DDE server, which calls back for
  /// each topic and command; the application decides (DDEIsTopicSupported, DDEExecuteCommand).
  /// </summary>
  internal sealed class DDEInterop : IDDECallback
  {
    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode)]
    private static extern int DDEServer_Register([MarshalAs(UnmanagedType.Interface)] IDDECallback callback, string serviceName);

    internal DDEInterop()
    {
      if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        DDEServer_Register(this, FrameworkApplication.AppShortName);
    }

    public bool OnTopicSupported(string topicName) =>
      ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent?.DDEIsTopicSupported(topicName) == true;

    /// <summary>Busy while the application is not ready or its task queue runs; else whether the command ran.</summary>
    public DDEDisposition OnExecute(string topicName, string commandString)
    {
      var app = ArcGIS.Desktop.Framework.FrameworkApplication.ProCurrent;
      if (app == null || !ArcGIS.Desktop.Framework.FrameworkApplication.Initialized || ArcGIS.Desktop.Framework.FrameworkApplication.IsBusy)
        return DDEDisposition.busy;
      return app.Dispatcher.Invoke(() => app.DDEExecuteCommand(topicName, commandString)) ? DDEDisposition.yes : DDEDisposition.no;
    }
  }
}
