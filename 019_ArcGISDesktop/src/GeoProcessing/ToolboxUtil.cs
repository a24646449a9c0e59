using System;
using System.Globalization;
using System.IO;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>The system toolboxes' helpers: where their caches lie and the thread they are read on.</summary>
  internal static class ToolboxUtil
  {
    /// <summary>
    /// The path of the geoprocessing cache file of the number (0 the system tools, 3 their search
    /// embeddings, 4 the assistant's tool schemas), one a user interface language where asked:
    /// "g3-en-US.cache". The folder is made if missing.
    /// </summary>
    internal static string gen_cache_filename(int index, bool per_language)
    {
      var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName, "Geoprocessing");
      Directory.CreateDirectory(folder);
      var name = per_language ? $"g{index}-{CultureInfo.CurrentUICulture.Name}.cache" : $"g{index}.cache";
      return Path.Combine(folder, name);
    }

    /// <summary>The toolboxes are read off the user interface's thread: called on it, this throws.</summary>
    internal static void EnsureWorkerThread()
    {
      if (System.Windows.Application.Current?.Dispatcher.CheckAccess() == true)
        throw new ArcGIS.Core.CalledOnWrongThreadException();
    }
  }
}
