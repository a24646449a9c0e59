using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class LinkChart
  {
    /// <summary>
    /// The knowledge graph layer whose chart this is: the layer of the chart's URI in the map of
    /// its map path (null where the map is not open or holds no such layer).
    /// </summary>
    internal KnowledgeGraphLayer KnowledgeGraphLayer =>
      MappingModule.Current?.FindMapInternal(MapPath)?.FindLayer(URI) as KnowledgeGraphLayer;

    /// <summary>
    /// The organic layout's time budget in seconds (the active layout's organic settings).
    /// </summary>
    public double ForceDirectedLayoutBudgetTheoreticalSeconds
    {
      get => ActiveLayout.OrganicLayoutSettings.ComputationTimeBudget;
      set => ActiveLayout.OrganicLayoutSettings.ComputationTimeBudget = value;
    }

    /// <summary>
    /// The organic layout's repulsion radius multiplier; a negative value stands for the radius
    /// that the layout computes itself (and is read back as -1).
    /// </summary>
    public double OrganicLayoutRepulsionRadius
    {
      get => ActiveLayout.OrganicLayoutSettings.AutoComputeRepulsionRadius ? -1 : ActiveLayout.OrganicLayoutSettings.RepulsionRadiusMultiplier;
      set
      {
        var settings = ActiveLayout.OrganicLayoutSettings;
        settings.AutoComputeRepulsionRadius = value < 0;
        if (value >= 0)
          settings.RepulsionRadiusMultiplier = value;
      }
    }

    /// <summary>
    /// The organic layout's ideal edge length: a multiplier where positive or zero, an absolute
    /// length given negated where negative (an absolute 40 is -40).
    /// </summary>
    public double ForceDirectedLayoutIdealEdgeLength
    {
      get
      {
        var settings = ActiveLayout.OrganicLayoutSettings;
        return settings.IdealEdgeLengthType == LinkChartLayoutIdealEdgeLengthType.Multiplier
          ? settings.MultiplicativeIdealEdgeLength
          : -settings.AbsoluteIdealEdgeLength;
      }
      set
      {
        var settings = ActiveLayout.OrganicLayoutSettings;
        if (value >= 0)
        {
          settings.IdealEdgeLengthType = LinkChartLayoutIdealEdgeLengthType.Multiplier;
          settings.MultiplicativeIdealEdgeLength = value;
        }
        else
        {
          settings.IdealEdgeLengthType = LinkChartLayoutIdealEdgeLengthType.AbsoluteValue;
          settings.AbsoluteIdealEdgeLength = -value;
        }
      }
    }

    /// <summary>The algorithm of the chart's active layout.</summary>
    public KnowledgeLinkChartLayoutAlgorithm ActiveLayoutAlgorithm => ActiveLayout.Algorithm;

    /// <summary>
    /// An organic layout setting's default, in the form of the properties above: the repulsion radius
    /// negative where the layout computes it, the absolute ideal edge length positive.
    /// </summary>
    public double GetOrganicLayoutSettingDefaultValue(OrganicLayoutSettingDefaultValueType type)
    {
      var defaults = new CIMKnowledgeLinkChartOrganicLayoutSettings();
      return type switch
      {
        OrganicLayoutSettingDefaultValueType.ComputationBudget => defaults.ComputationTimeBudget,
        OrganicLayoutSettingDefaultValueType.RepulsionRadius => defaults.AutoComputeRepulsionRadius ? -1 : defaults.RepulsionRadiusMultiplier,
        OrganicLayoutSettingDefaultValueType.IdealEdgeLengthMultiplicative => defaults.MultiplicativeIdealEdgeLength,
        _ => defaults.AbsoluteIdealEdgeLength
      };
    }
  }

  /// <summary>The organic layout settings whose defaults the layout settings pane resets to.</summary>
  public enum OrganicLayoutSettingDefaultValueType
  {
    ComputationBudget,
    RepulsionRadius,
    IdealEdgeLengthMultiplicative,
    IdealEdgeLengthAbsolute
  }
}
