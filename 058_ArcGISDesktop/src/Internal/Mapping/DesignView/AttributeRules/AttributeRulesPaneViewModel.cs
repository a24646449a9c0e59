using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing.AttributeRules;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// The attribute rules view of a table (<see cref="Key"/>, its name) of a workspace: the table's connection and the
  /// properties of it that the rules read. No file holds its view, so it shows no content.
  /// </summary>
  internal class AttributeRulesPaneViewModel : Pane, IAttributeRulesPane
  {
    internal const string PaneID = "esri_mapping_AttributeRulesPaneViewModel";

    public CIMDataConnection DataConnection { get; private set; }

    /// <summary>The shown table's connection as XML.</summary>
    public string DataConnectionXML => CartoXSerializer.SerializeObject(DataConnection);

    public WorkspaceViewModel ParentWorkspace { get; private set; }

    public string Key { get; private set; }

    public TableProperties SourceTableProperties { get; private set; }

    /// <summary>The rules the view shows.</summary>
    public AttributeRulesCollection CurrentRules { get; } = new AttributeRulesCollection();

    /// <summary>
    /// Adds a new check of the reviewer rule type to the composite rule named, as a rule of the type, and selects it; the checks
    /// of the reviewer rules that are in are made (others add nothing).
    /// </summary>
    internal void AddCompositeCheck(ArcGIS.Core.Data.AttributeRuleType type, ReviewerRuleType reviewerRuleType, bool isCompositeRule, string compositeRuleName)
    {
      AttributeRuleViewModel rule = reviewerRuleType switch
      {
        ReviewerRuleType.PolygonSliverRule => new PolygonSliverRuleViewModel(type, reviewerRuleType, isCompositeRule, compositeRuleName, ParentWorkspace, Key),
        ReviewerRuleType.PolylineOrPathClosesOnSelfRule => new PolylineOrPathClosesOnSelfRuleViewModel(type, reviewerRuleType, isCompositeRule, compositeRuleName, ParentWorkspace, Key),
        ReviewerRuleType.UnnecessaryPolygonBoundariesRule => new UnnecessaryPolygonBoundariesRuleViewModel(type, reviewerRuleType, isCompositeRule, compositeRuleName, ParentWorkspace, Key),
        _ => null,
      };
      if (rule == null)
        return;
      CurrentRules.Add(rule);
      CurrentRules.SelectedRule = rule;
    }

    /// <summary>Shows the rules of the data connection's table: reads the table's properties from its definition.</summary>
    internal async Task LoadAsync(CIMDataConnection dataConnection)
    {
      var properties = await QueuedTask.Run(() =>
      {
        using (var table = MapMember.OpenDatasetOfDataConnection<ArcGIS.Core.Data.Table>(dataConnection))
        {
          if (table == null)
            return new TableProperties();
          var definition = table.GetDefinition();
          var tableProperties = new TableProperties
          {
            Name = definition.GetName(),
            HasSubtype = !string.IsNullOrEmpty(definition.GetSubtypeField()),
            HasDomain = definition.GetFields().Any(field => field.GetDomain() != null),
          };
          if (definition is FeatureClassDefinition featureClass)
          {
            var spatialReference = featureClass.GetSpatialReference();
            tableProperties.GeometryType = featureClass.GetShapeType();
            tableProperties.HasZ = featureClass.HasZ();
            tableProperties.HasM = featureClass.HasM();
            tableProperties.IsPCS = spatialReference?.IsProjected ?? false;
            tableProperties.Wkid = spatialReference?.Wkid ?? 0;
            tableProperties.XYTolerance = spatialReference?.XYTolerance ?? 0;
            tableProperties.ToleranceUnit = spatialReference?.Unit;
          }
          return tableProperties;
        }
      });
      Load(dataConnection, properties);
    }

    internal void Load(CIMDataConnection dataConnection, TableProperties properties)
    {
      DataConnection = dataConnection;
      SourceTableProperties = properties;
      Key = properties.Name;
      ParentWorkspace = new WorkspaceViewModel { WorkspaceConnection = DesignViewUtil.CreateWorkspaceConnection(dataConnection) };
      ParentWorkspace.WorkspaceKey = ParentWorkspace.WorkspaceConnection?.WorkspaceConnectionString;
    }
  }
}
