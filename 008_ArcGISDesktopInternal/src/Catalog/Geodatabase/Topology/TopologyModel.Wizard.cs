using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
  /// <summary>
  /// What the create topology wizard sets on the shared model: the new topology's name, cluster
  /// tolerances and units (read from the feature dataset's spatial reference), ranks, the feature
  /// dataset's point, multipoint, line and polygon classes, and the rules; the commit runs the
  /// geoprocessing tools that create the topology, add the checked classes and the valid rules.
  /// </summary>
  internal partial class TopologyModel
  {
    private static List<KeyValuePair<TopologyRuleType, string>> _ruleTypes;

    public string CurrentName { get; set; }

    public string CurrentXYClusterTolerance { get; set; }

    public string XYUnit { get; set; }

    public bool IsZAware { get; set; }

    public string CurrentZClusterTolerance { get; set; }

    public string ZUnit { get; set; }

    /// <summary>The number of XY ranks; a class checked in the wizard takes it as its rank.</summary>
    public string NumXYRanks { get; set; } = Constants.MinXYRanks.ToString(CultureInfo.InvariantCulture);

    public string NumZRanks { get; set; } = Constants.MinZRanks.ToString(CultureInfo.InvariantCulture);

    public CheckableObservableCollection<TopologyFeatureClassViewModel> FeatureClasses { get; } = new CheckableObservableCollection<TopologyFeatureClassViewModel>();

    public ObservableCollection<TopologyRuleViewModel> Rules { get; } = new ObservableCollection<TopologyRuleViewModel>();

    /// <summary>
    /// The rule types that a rule can take, each with its name from the property page resources
    /// (the rule type's own name where the resources have none).
    /// </summary>
    public IReadOnlyList<KeyValuePair<TopologyRuleType, string>> RuleTypes =>
      _ruleTypes ??= Enum.GetValues<TopologyRuleType>()
        .Where(type => type != TopologyRuleType.Any && type != TopologyRuleType.Parcel)
        .Select(type => new KeyValuePair<TopologyRuleType, string>(type,
          typeof(PropertyPagesRes).GetProperty(type.ToString())?.GetValue(null) as string ?? type.ToString()))
        .ToList();

    /// <summary>
    /// Reads the feature dataset: its spatial reference gives the tolerances and units, and its
    /// point, multipoint, line and polygon classes (with their ObjectID width) become the classes the
    /// wizard offers. False when the item is not a feature dataset or cannot be read.
    /// </summary>
    internal Task<bool> InitializeFromFeatureDatasetAsync(ItemInfoValue iiv)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          Item item = ItemFactory.Instance.Create(iiv.catalogPath);
          if (DataFactory.GetDataset(item) is not FeatureDataset featureDataset)
            return false;

          var spatialReference = featureDataset.GetDefinition().GetSpatialReference();
          if (spatialReference != null)
          {
            CurrentXYClusterTolerance = spatialReference.XYTolerance.ToString(CultureInfo.CurrentCulture);
            XYUnit = spatialReference.Unit?.Name;
            IsZAware = spatialReference.HasVcs;
            CurrentZClusterTolerance = spatialReference.ZTolerance.ToString(CultureInfo.CurrentCulture);
            ZUnit = spatialReference.ZUnit?.Name;
          }

          FeatureClasses.Clear();
          string datasetName = featureDataset.GetName();
          if (featureDataset.GetDatastore() is not ArcGIS.Core.Data.Geodatabase geodatabase)
            return false;
          foreach (FeatureClassDefinition definition in geodatabase.GetDefinitions<FeatureClassDefinition>())
          {
            ShapeType shapeType = ToShapeType(definition.GetShapeType());
            if (shapeType is ShapeType.Unknown or ShapeType.Multipatch)
              continue;
            using FeatureClass featureClass = geodatabase.OpenDataset<FeatureClass>(definition.GetName());
            if (featureClass.GetFeatureDataset()?.GetName() != datasetName)
              continue;
            Field objectIDField = definition.GetFields().FirstOrDefault(field => field.FieldType == FieldType.OID);
            FeatureClasses.Add(new TopologyFeatureClassViewModel
            {
              FeatureClassName = definition.GetName(),
              ShapeType = shapeType,
              // An ObjectID of 8 bytes is a 64-bit one, else it is 32-bit.
              ObjectIDType = objectIDField?.Length == 8 ? "64-bit" : "32-bit",
            });
          }
          return true;
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> TopologyModel : InitializeFromFeatureDatasetAsync failed: \n" + ex);
          return false;
        }
      });
    }

    /// <summary>Whether no child of the feature dataset already has the topology's name.</summary>
    internal Task<bool> IsNameUniqueFromChildrenAsync(ItemInfoValue iiv)
    {
      return ItemInfoHelper.GetIsTopologyNameUniqueFromItemInfoAsync(iiv, CurrentName);
    }

    /// <summary>
    /// Creates the topology in the feature dataset at featureDatasetPath, adds the checked classes
    /// with their ranks and the rules whose classes are checked. Stops at the first tool that fails.
    /// A null progressor gets one that shows progressorMessage.
    /// </summary>
    internal async Task<bool> CommitAsyncInternal(ItemInfoValue iiv, string featureDatasetPath, CancelableProgressor progressor, string progressorMessage)
    {
      progressor ??= new CancelableProgressorSource(progressorMessage, string.Empty).Progressor;
      string topologyPath = System.IO.Path.Combine(featureDatasetPath, CurrentName);

      var result = await Geoprocessing.ExecuteToolAsync("CreateTopology_management",
        Geoprocessing.MakeValueArray(featureDatasetPath, CurrentName, CurrentXYClusterTolerance), null, progressor);
      if (result.IsFailed)
        return false;

      var checkedClasses = FeatureClasses.CheckedItems.ToList();
      foreach (TopologyFeatureClassViewModel featureClass in checkedClasses)
      {
        result = await Geoprocessing.ExecuteToolAsync("AddFeatureClassToTopology_management",
          Geoprocessing.MakeValueArray(topologyPath, System.IO.Path.Combine(featureDatasetPath, featureClass.FeatureClassName),
            featureClass.XYRank ?? NumXYRanks, IsZAware ? featureClass.ZRank ?? NumZRanks : NumZRanks), null, progressor);
        if (result.IsFailed)
          return false;
      }

      foreach (TopologyRuleViewModel rule in Rules.Where(r => r.SelectedRuleType != null && checkedClasses.Contains(r.FeatureClass1)
        && (r.FeatureClass2 == null ? !r.HasDestinationFeatureClasses : checkedClasses.Contains(r.FeatureClass2))))
      {
        result = await Geoprocessing.ExecuteToolAsync("AddRuleToTopology_management",
          Geoprocessing.MakeValueArray(topologyPath, ToRuleKeyword(rule.SelectedRuleType.Value.Key),
            System.IO.Path.Combine(featureDatasetPath, rule.FeatureClass1.FeatureClassName), rule.Subtype1,
            rule.FeatureClass2 == null ? string.Empty : System.IO.Path.Combine(featureDatasetPath, rule.FeatureClass2.FeatureClassName), rule.Subtype2), null, progressor);
        if (result.IsFailed)
          return false;
      }
      IsCommitted = true;
      return true;
    }

    private static ShapeType ToShapeType(ArcGIS.Core.Geometry.GeometryType geometryType) => geometryType switch
    {
      ArcGIS.Core.Geometry.GeometryType.Point => ShapeType.Point,
      ArcGIS.Core.Geometry.GeometryType.Multipoint => ShapeType.Multipoint,
      ArcGIS.Core.Geometry.GeometryType.Polyline => ShapeType.Line,
      ArcGIS.Core.Geometry.GeometryType.Polygon => ShapeType.Polygon,
      ArcGIS.Core.Geometry.GeometryType.Multipatch => ShapeType.Multipatch,
      _ => ShapeType.Unknown,
    };

    /// <summary>
    /// The rule as the add rule tool names it: the words of the rule type's name and its shapes,
    /// Area_MustNotHaveGaps as "Must Not Have Gaps (Area)", AreaLine_BoundaryMustBeCoveredBy as
    /// "Boundary Must Be Covered By (Area-Line)".
    /// </summary>
    internal static string ToRuleKeyword(TopologyRuleType ruleType)
    {
      if (ruleType == TopologyRuleType.FeatureLargerThanClusterTolerance)
        return "Must Be Larger Than Cluster Tolerance";
      string[] parts = ruleType.ToString().Split('_');
      string words = Regex.Replace(parts[1], "(?<=[a-z])(?=[A-Z])", " ")
        .Replace("Self ", "Self-").Replace("Pseudo Nodes", "Pseudo-Nodes");
      string shapes = Regex.Replace(parts[0], "(?<=[a-z])(?=[A-Z])", "-");
      return $"{words} ({shapes})";
    }
  }
}
