using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A toolbox that the project connects to (its "GP" container holds it). Its geoprocessing record, the toolbox as
  /// the engine reads it, is there once its children have been read.
  /// </summary>
  public sealed class GeoprocessingProjectItem : ProjectItem
  {
    internal const string ContainerTypeName = "GP";

    internal GeoprocessingProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      IsContainer = true;
      ContainerType = ContainerTypeName;
    }

    /// <summary>The toolbox as the engine reads it; null until the item's children have been read.</summary>
    public IGPItemInfo GPItemInfo { get; private set; }

    /// <summary>The toolbox's tool information as read on the last fetch; null before it.</summary>
    internal ToolInfo ToolInfo => GPItemInfo as ToolInfo;

    /// <summary>Whether the toolbox's limits name the limit ("create", ...).</summary>
    public bool HasLimit(string name) => GPItemInfo?.HasLimit(name) ?? false;

    /// <summary>Reads the toolbox through the engine and keeps its record, then its children as any container.</summary>
    protected internal override void Fetch(BrowseConcerns concerns)
    {
      GPItemInfo = string.IsNullOrEmpty(Path) ? null : ToolboxUtil.loadToolbox(Path).FirstOrDefault();
      base.Fetch(concerns);
    }

    /// <summary>Puts a tool newly written to the toolbox into the toolbox's tool information, in its toolset where the toolbox has it.</summary>
    internal void InsertTool(ToolInfo tool)
    {
      var node = ToolInfo?.Node;
      if (node == null || tool?.Node == null)
        return;
      var toolsetName = tool.Node.Parent?.Name == "toolset" ? (string)tool.Node.Parent.Attribute("name") : null;
      var toolset = toolsetName == null ? null : node.Descendants("toolset").FirstOrDefault(it => (string)it.Attribute("name") == toolsetName);
      (toolset ?? node).Add(new System.Xml.Linq.XElement(tool.Node));
    }

    /// <summary>Selects the project's toolbox item with the path in the catalog pane (and shows it, where asked).</summary>
    internal static async Task make_selected(string path, bool expand)
    {
      if (Project.Current == null || string.IsNullOrEmpty(path))
        return;
      var container = Project.Current.GetProjectItemContainer(ContainerTypeName);
      var item = await QueuedTask.Run(() => container?.GetItems().FirstOrDefault(it => string.Equals(it.Path, path, System.StringComparison.OrdinalIgnoreCase)));
      var pane = Project.GetCatalogPane(true);
      if (item != null && pane != null)
        await pane.SelectItemAsync(item, true, expand, container);
    }
  }
}
