using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>The toolboxes' helpers: where their caches lie, the thread they are read on, and their loading.</summary>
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

    /// <summary>The system toolboxes: the files of the system toolboxes' folder (none where it is missing).</summary>
    internal static string[] system_toolboxes =>
      Directory.Exists(SysToolsUtil.SystemToolboxesPath) ? Directory.GetFiles(SysToolsUtil.SystemToolboxesPath) : Array.Empty<string>();

    /// <summary>
    /// The toolbox at the path as the engine reads it: the tree's entries of its toolbox elements, each holding its
    /// toolsets and tools and carrying the path it was read from. Nothing where the engine gives nothing.
    /// </summary>
    internal static ToolInfoViewModel[] loadToolbox(string path)
    {
      var xml = GeoprocessingModule.getIGPService()?.QueryTools(path);
      if (string.IsNullOrEmpty(xml))
        return Array.Empty<ToolInfoViewModel>();
      var toolboxes = XDocument.Parse(xml).Root.DescendantsAndSelf("toolbox").ToArray();
      foreach (var toolbox in toolboxes)
        if (toolbox.Attribute("path") == null)
          toolbox.SetAttributeValue("path", path);
      return toolboxes.Select(it => ToolInfoViewModel.create_VM(it, null)).ToArray();
    }

    /// <summary>The tools of the toolboxes, through their toolsets.</summary>
    internal static IEnumerable<ToolInfoViewModel> toflat(ToolInfoViewModel[] toolboxes)
    {
      return toolboxes?.SelectMany(it => it.Node.Descendants("tool")).Select(it => ToolInfoViewModel.create_VM(it, null));
    }

    /// <summary>The toolboxes at the paths, read off the calling thread; a toolbox that fails to load is left out.</summary>
    internal static Task<ToolInfoViewModel[]> LoadToolboxAsync(string[] paths)
    {
      return Task.Run(() => paths.SelectMany(path =>
      {
        try { return loadToolbox(path); }
        catch { return Array.Empty<ToolInfoViewModel>(); }
      }).ToArray());
    }

    private static ToolInfoViewModel[] _portal_tools;
    private static string _portal_tools_url;

    /// <summary>
    /// The tools of the active portal: the engine reads the portal's address as it reads a toolbox (its tools carry
    /// web addresses as their paths). None without a portal that the user is signed on to. The list is kept for the
    /// portal until a refresh is asked for or another portal is active.
    /// </summary>
    internal static async Task<ToolInfoViewModel[]> LoadPortalToolsAsync(bool refresh)
    {
      var portal = ArcGIS.Desktop.Core.ArcGISPortalManager.Current?.GetActivePortal();
      if (portal == null || !portal.IsSignedOn())
        return Array.Empty<ToolInfoViewModel>();
      var url = portal.PortalUri.ToString();
      if (!refresh && _portal_tools != null && _portal_tools_url == url)
        return _portal_tools;
      var tools = await LoadToolboxAsync(new[] { url });
      _portal_tools_url = url;
      _portal_tools = tools;
      return tools;
    }

    /// <summary>The tools of the toolboxes at the paths.</summary>
    internal static async Task<List<ToolInfoViewModel>> GetToolsAsync(string[] paths)
    {
      return toflat(await LoadToolboxAsync(paths)).ToList();
    }
  }
}
