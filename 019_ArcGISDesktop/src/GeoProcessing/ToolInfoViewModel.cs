using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>An entry of the toolboxes' tree.</summary>
  internal sealed class ToolInfoViewModel : ToolInfoViewModelBase
  {
    private ToolInfoViewModel(XElement element)
      : base(element)
    {
    }

    /// <summary>The entry of an element; one read alone (a tool's properties) is made without its parent in the tree.</summary>
    internal static ToolInfoViewModel create_VM(XElement element, ToolInfoViewModel parent)
    {
      return new ToolInfoViewModel(element);
    }
  }
}
