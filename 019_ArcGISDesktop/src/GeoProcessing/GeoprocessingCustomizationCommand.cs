using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A tool as the customize views and the galleries' customization list it: its caption, help and images from the tool,
  /// and the arguments (its toolPath and name) that the execute-tool command opens the tool's page with.
  /// </summary>
  internal sealed class GeoprocessingCustomizationCommand : ICommandSearchTerm, ICustomizeCommand, ICustomizeItem
  {
    private readonly ToolInfo _tool;
    private XElement _args;

    public GeoprocessingCustomizationCommand(ToolInfo tool, float[][] embeddings)
    {
      _tool = tool;
      Embeddings = embeddings;
    }

    /// <summary>The tool's embeddings for the semantic search; null where none were made.</summary>
    public float[][] Embeddings { get; }

    /// <summary>The tool's keywords, toolbox and call name, so a search for them finds the tool.</summary>
    public string SearchTerms => string.Join(",", _tool.keys.Append(_tool.ToolBoxName).Append(_tool.getExecutePathShort(true)));

    /// <summary>Each listed character becomes an underscore: "analysis.Buffer" gives "esri_geoprocessing_tool_analysis_Buffer".</summary>
    public string ID => "esri_geoprocessing_tool_" + MakeDAMLCompliant(_tool.ItemID);

    public string Caption => _tool.Title;

    public string SmallImagePath => _tool.ImageSource;

    public string LargeImagePath => _tool.ImageSource;

    public string Tooltip => _tool.Description;

    public string DisabledTooltip => string.Empty;

    public string HelpContextID => _tool.ItemID;

    public string ExtendedCaption => _tool.ToolBoxName;

    public string AssemblyPath => string.Empty;

    public string ClassName => "esri_geoprocessing_module:ExecuteGPToolButton";

    /// <summary>Built once on first read: the tool's path to run it by and its title.</summary>
    public XElement Args => _args ??= new XElement("params", new XAttribute("toolPath", _tool.GetPath()), new XAttribute("name", _tool.Title));

    internal static string MakeDAMLCompliant(string id)
    {
      id = id ?? string.Empty;
      foreach (char c in "[{(<#@^*+&$%~`'\":-?!,.;\\|/>)}] ")
        id = id.Replace(c, '_');
      return id;
    }
  }
}
