using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// What a catalog entry reads from its element: a toolbox holds toolsets and tools, a toolset holds toolsets and
  /// tools; each element carries its name attribute and displayname element, a toolbox (or an entry read alone) its
  /// path attribute, a tool its description, image and keywords.
  /// </summary>
  internal static class toolInfoExt
  {
    /// <summary>The displayname element, else the name attribute.</summary>
    internal static string getDisplayName(in XElement node)
    {
      return node?.Element("displayname")?.Value ?? node?.Attribute("name")?.Value ?? string.Empty;
    }

    /// <summary>
    /// The entry's own path attribute; else a tool lies under its container's path by its name, and a toolset has the
    /// path of its toolbox.
    /// </summary>
    internal static string getFullPath(in XElement node)
    {
      if (node == null)
        return string.Empty;
      var path = node.Attribute("path")?.Value;
      if (!string.IsNullOrEmpty(path))
        return path;
      var parent = node.Parent;
      if (parent == null || parent.Name.LocalName != "toolbox" && parent.Name.LocalName != "toolset")
        return string.Empty;
      var containerPath = getFullPath(in parent);
      if (node.Name.LocalName != "tool" || string.IsNullOrEmpty(containerPath))
        return containerPath;
      return containerPath + "\\" + node.Attribute("name")?.Value;
    }

    private static XElement toolbox_node(ToolInfo ti)
    {
      return ti.Node?.AncestorsAndSelf("toolbox").FirstOrDefault();
    }

    /// <summary>The path of the toolbox that holds the entry (a toolbox's own path); a tool read alone gives the folder part of its path.</summary>
    internal static string getToolboxPath(this ToolInfo ti)
    {
      var toolbox = toolbox_node(ti);
      if (toolbox != null)
        return getFullPath(in toolbox);
      var node = ti.Node;
      var path = getFullPath(in node);
      if (string.IsNullOrEmpty(path) || ti.IsContainer)
        return path;
      var cut = path.LastIndexOf('\\');
      return cut > 0 ? path.Substring(0, cut) : string.Empty;
    }

    /// <summary>The display name of the toolbox that holds the entry.</summary>
    internal static string getToolBoxName(ToolInfo ti)
    {
      var toolbox = toolbox_node(ti);
      if (toolbox != null)
        return getDisplayName(in toolbox);
      return Path.GetFileNameWithoutExtension(ti.getToolboxPath() ?? string.Empty);
    }

    /// <summary>The display names of the toolsets from the toolbox down to the entry, joined by a backslash.</summary>
    internal static string getCategory(this ToolInfo ti)
    {
      var node = ti.Node;
      if (node == null)
        return string.Empty;
      var category = node.Attribute("category")?.Value;
      if (category != null)
        return category;
      var toolsets = node.Ancestors("toolset").Reverse().Select(it => getDisplayName(in it));
      return string.Join("\\", toolsets);
    }

    /// <summary>The name by which the tool is called: "name_alias" where its toolbox has an alias, with python_form "alias.name".</summary>
    internal static string getExecutePathShort(this ToolInfo ti, bool python_form)
    {
      var alias = ti.toolboxalias;
      if (string.IsNullOrEmpty(alias))
        return ti.toolName;
      return python_form ? alias + "." + ti.toolName : ti.toolName + "_" + alias;
    }

    /// <summary>A system tool is run by its short name, any other by the path of its toolbox and its name.</summary>
    internal static string get_execute_path(ToolInfo ti)
    {
      if (ti.IsSystem)
        return getExecutePathShort(ti, false);
      var toolbox = ti.getToolboxPath();
      return string.IsNullOrEmpty(toolbox) ? getExecutePathShort(ti, false) : toolbox + "\\" + ti.toolName;
    }

    internal static string getExecutePath(ToolInfo ti) => get_execute_path(ti);

    internal static string description(this ToolInfo ti)
    {
      return ti.Node?.Element("description")?.Value ?? string.Empty;
    }

    /// <summary>The image the entry names, empty where it names none.</summary>
    internal static string get_image(ToolInfo ti)
    {
      return ti.Node?.Attribute("image")?.Value ?? string.Empty;
    }

    /// <summary>The tool's attributes (its attributes attribute, comma separated).</summary>
    internal static HashSet<string> all_attribute(this ToolInfo ti)
    {
      var text = ti.Node?.Attribute("attributes")?.Value ?? string.Empty;
      return text.Split(',').Select(it => it.Trim()).Where(it => it.Length > 0).ToHashSet();
    }

    /// <summary>The tool has the attribute (among its attributes attribute's names).</summary>
    internal static bool has_attribute(this ToolInfo ti, string attribute)
    {
      return ti.all_attribute().Contains(attribute);
    }

    /// <summary>The tool's keywords in lower case, split at commas and semicolons.</summary>
    internal static ISet<string> getKeys(ToolInfo ti)
    {
      var text = ti.Node?.Element("keywords")?.Value ?? string.Empty;
      return text.Split(',', ';')
        .Select(it => it.Trim().ToLower())
        .Where(it => it.Length > 0)
        .ToHashSet();
    }

    /// <summary>The keywords of a tool given by its item information (none where it is no tool of the toolboxes).</summary>
    internal static ISet<string> getKeys(ArcGIS.Desktop.Core.Geoprocessing.IGPItemInfo ti) => ti is ToolInfo tool ? getKeys(tool) : new HashSet<string>();
  }
}
