/*
 * Wraps topology geoprocessing tools as GPOperation subclasses: each constructor passes its tool
 * tag to the base class and then registers its named parameters through SetParameters. The list
 * order follows the constructor arguments. A third argument of true marks a parameter as optional,
 * so only the unflagged parameters must be filled. The classes hold no state beyond these fixed
 * tags and the values they pass on.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.Catalog.Geodatabase.Topology
{
	internal class CreateTopologyOperation : GPOperation
	{
		private const string CreateTopologyTag = "CreateTopology";
		private const string TopologyNameTag = "out_name";
		private const string ClusterToleranceTag = "in_cluster_tolerance";

		public CreateTopologyOperation(string name, string clusterTolerance) : base(CreateTopologyTag)
		{
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(TopologyNameTag, name),
				new GPOperationParameter(ClusterToleranceTag, clusterTolerance, true) // this parameter is optional
			});
		}
	}

	internal class AddFeatureClassToTopologyOperation : GPOperation
	{
		private const string AddFeatureClassToTopologyTag = "AddFeatureClassToTopology";
		private const string FeatureClassPathTag = "in_featureclass";
		private const string XYRankTag = "xy_rank";
		private const string ZRankTag = "z_rank";

		public AddFeatureClassToTopologyOperation(string featureClassPath, string xyRank, string zRank) : base(AddFeatureClassToTopologyTag)
		{
			// All three parameters are registered without the optional flag, so a feature class
			// path, an XY rank and a Z rank must all be supplied.
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(FeatureClassPathTag, featureClassPath),
				new GPOperationParameter(XYRankTag, xyRank),
				new GPOperationParameter(ZRankTag, zRank)
			});
		}
	}

	internal class RemoveFeatureClassFromTopologyOperation : GPOperation
	{
		private const string RemoveFeatureClassFromTopologyTag = "RemoveFeatureClassFromTopology";
		/// <summary>
		/// This key is the same "in_featureclass" key the add operation uses, although here the
		/// constructor takes a name rather than a path.
		/// </summary>
		private const string FeatureClassNameTag = "in_featureclass";
		public RemoveFeatureClassFromTopologyOperation(string featureClassName) : base(RemoveFeatureClassFromTopologyTag)
		{
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(FeatureClassNameTag, featureClassName)
			});
		}
	}

	internal class SetClusterToleranceOperation : GPOperation
	{
		private const string SetClusterToleranceTag = "SetClusterTolerance";
		/// <summary>
		/// The tolerance key here is "cluster_tolerance", which differs from the
		/// "in_cluster_tolerance" key used when creating a topology.
		/// </summary>
		private const string ClusterToleranceTag = "cluster_tolerance";

		public SetClusterToleranceOperation(string clusterTolerance) : base(SetClusterToleranceTag)
		{
			// String.ToString with a format provider returns the same string, so the tolerance
			// reaches the tool exactly as the caller formatted it; culture-invariant number
			// formatting is up to the caller.
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(ClusterToleranceTag, clusterTolerance.ToString(System.Globalization.CultureInfo.InvariantCulture))
			});
		}
	}

	internal class AddRuleToTopologyOperation : GPOperation
	{
		private const string AddRuleToTopologyTag = "AddRuleToTopology";
		private const string RuleTypeTag = "rule_type";

		private const string FeatureClass1Tag = "in_featureclass";
		private const string Subtype1Tag = "subtype";

		// optional parameters
		private const string FeatureClass2Tag = "in_featureclass2";
		private const string Subtype2Tag = "subtype2";

		public AddRuleToTopologyOperation(string ruleType, string featureClass1, string subtype1, string featureClass2, string subtype2) : base(AddRuleToTopologyTag)
		{
			// Only the rule type and first feature class are required; the first subtype and the
			// whole second class/subtype pair are flagged optional, so single-class rules can pass
			// them empty.
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(RuleTypeTag, ruleType),
				new GPOperationParameter(FeatureClass1Tag, featureClass1),
				new GPOperationParameter(Subtype1Tag, subtype1, true),
				new GPOperationParameter(FeatureClass2Tag, featureClass2, true),
				new GPOperationParameter(Subtype2Tag, subtype2, true),
			});
		}
	}

	internal class RemoveRuleFromTopologyOperation : GPOperation
	{
		private const string RemoveRuleFromTopologyTag = "RemoveRuleFromTopology";
		private const string RuleTag = "in_rule";

		public RemoveRuleFromTopologyOperation(string rule) : base(RemoveRuleFromTopologyTag)
		{
			SetParameters(new List<IGPOperationParameter>
			{
				new GPOperationParameter(RuleTag, rule)
			});
		}
	}
}
