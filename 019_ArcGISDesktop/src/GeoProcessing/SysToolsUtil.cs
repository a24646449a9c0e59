using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// Where the installed system tools and their help lie, and whether a tool is one of them.
  /// </summary>
  public static class SysToolsUtil
  {
    static string _installPath;

    /// <summary>The install folder: the parent of the folder the program runs from (it holds bin and Resources).</summary>
    public static string InstallPath
    {
      get
      {
        if (_installPath == null)
        {
          var bin = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
          _installPath = Directory.GetParent(bin)?.FullName ?? bin;
        }
        return _installPath;
      }
    }

    /// <summary>The folder of the system toolboxes.</summary>
    internal static string SystemToolboxesPath => Path.Combine(InstallPath, "Resources", "ArcToolBox", "Toolboxes");

    /// <summary>The help of the system tools in the user interface's language.</summary>
    public static string gpHelpPath => Path.Combine(InstallPath, "Resources", "Help", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, "gp");

    /// <summary>The help document of the environment (by its name) from the system help's environments folder; null where it has none.</summary>
    public static string get_environment_help(ref string name)
    {
      var path = Path.Combine(gpHelpPath, "Environments", name + ".xml");
      return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    /// <summary>The system toolboxes' aliases with their toolboxes' display names (the alias where the toolbox element is not read).</summary>
    static readonly Lazy<Dictionary<string, string>> _systemAliases = new Lazy<Dictionary<string, string>>(() =>
    {
      var aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      try
      {
        var service = GeoprocessingModule.getIGPService();
        if (service != null && Directory.Exists(SystemToolboxesPath))
          foreach (var toolbox in Directory.EnumerateFiles(SystemToolboxesPath))
            foreach (var node in XDocument.Parse(service.QueryTools(toolbox)).Descendants())
            {
              var alias = node.Attribute("toolboxalias")?.Value;
              if (node.Name.LocalName == "toolbox" && !string.IsNullOrEmpty(node.Attribute("alias")?.Value))
                aliases[node.Attribute("alias").Value] = toolInfoExt.getDisplayName(in node);
              else if (!string.IsNullOrEmpty(alias))
                aliases.TryAdd(alias, alias);
            }
      }
      catch
      {
        // pass
      }
      return aliases;
    });

    /// <summary>The alias names a system toolbox (as the engine reads the system toolboxes' folder).</summary>
    public static bool isSystemAlias(string alias) => !string.IsNullOrEmpty(alias) && _systemAliases.Value.ContainsKey(alias);

    /// <summary>The display name of the system toolbox of the alias; the alias itself where no system toolbox has it.</summary>
    public static string AliasToDisplayName(in string alias)
    {
      return !string.IsNullOrEmpty(alias) && _systemAliases.Value.TryGetValue(alias, out var name) ? name : alias;
    }

    /// <summary>A tool or toolbox that lies in the system toolboxes' folder.</summary>
    public static bool isSystem(IGPItemInfo item)
    {
      var path = item?.GetPhysicalPath();
      if (string.IsNullOrEmpty(path))
        return false;
      var folder = SystemToolboxesPath + Path.DirectorySeparatorChar;
      return path.Replace('/', '\\').StartsWith(folder.Replace('/', '\\'), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A tool of a portal: its path is a web address.</summary>
    public static bool isPortal(IGPItemInfo item)
    {
      var path = item?.GetPhysicalPath();
      return !string.IsNullOrEmpty(path)
        && (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
    }
  }
}
