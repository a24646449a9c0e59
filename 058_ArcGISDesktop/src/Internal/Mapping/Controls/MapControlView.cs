using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>The view that a map control (a map shown inside another pane or dialog) shows.</summary>
  public partial class MapControlView
  {
    /// <summary>The definition of the map the control shows.</summary>
    public CIMMap MapDefinition { get; set; }

    /// <summary>The definitions of the layers the control's map shows.</summary>
    public CIMBaseLayer[] LayerDefinitions { get; set; }
  }
}
