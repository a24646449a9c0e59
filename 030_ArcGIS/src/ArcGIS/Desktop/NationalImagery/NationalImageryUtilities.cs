using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.NationalImagery
{
  /// <summary>Helpers the image viewer code shares.</summary>
  internal static class NationalImageryUtilities
  {
    /// <summary>CIM elements are read and written on the worker thread only.</summary>
    internal static void EnsureWorkerThread() => MappingUtilities.EnsureWorkerThread();

    /// <summary>View models of the viewer's contents are touched on the UI thread only (throws off it, as the mapping check does).</summary>
    internal static void EnsureGUIThread(bool throwException) => MappingUtilities.EnsureGUIThread();

    /// <summary>Asks for a file to save to under the given browse filter id; null when the user cancels.</summary>
    internal static string ShowSaveDialog(string title, string filterId, string initialLocation, string defaultExt)
    {
      var dialog = new Catalog.SaveItemDialog { Title = title, Filter = filterId, InitialLocation = initialLocation, DefaultExt = defaultExt };
      return dialog.ShowDialog() == true ? dialog.FilePath : null;
    }
  }
}
