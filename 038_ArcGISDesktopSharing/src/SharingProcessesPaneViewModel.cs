using System.IO;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Sharing
{
  // The sharing status pane. The sharing processes keep their job log (SharingProcessJobs) in their staging folder,
  // where the module watches it and the sharing access reads a job's status.
  internal class SharingProcessesPaneViewModel : DockPane
  {
    internal static string SharingMainLogPath => Path.Combine(LocationOptionsManager.DefaultStagingLocation, "SharingProcessJobs.xml");
  }
}
