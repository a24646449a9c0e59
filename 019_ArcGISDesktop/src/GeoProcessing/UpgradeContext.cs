using System.Collections.Generic;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// What the fast upgrade of a model diagram's XML learns of its items: the class of each node and
	/// link by Id, so that every later reference to the item is given the same class and version.
	/// </summary>
	internal class UpgradeContext
	{
		/// <summary>
		/// The item kinds, in the rows of ClassNames: the four link kinds first (a link's LinkType less
		/// 101), then the model's node, the group and the plain label or parameter node.
		/// </summary>
		internal enum itemTypes
		{
			ParameterLink,
			EnvironmentLink,
			PreConditionLink,
			FeedbackLink,
			MBNode,
			GroupNode,
			Label_Parameter
		}

		/// <summary>The class name and version that the diagram's XML gives each item kind (DiagramUIAutomation registers them).</summary>
		internal static readonly string[,] ClassNames =
		{
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBParameterLink", "2" },
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBEnvironmentLink", "2" },
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBPreConditionLink", "2" },
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBFeedbackLink", "2" },
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode", "3" },
			{ "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode", "4" },
			{ "std:ShapeNode", "1" }
		};

		/// <summary>The kind of each item by its Id (nodes and links share the Ids).</summary>
		internal Dictionary<int, itemTypes> Items = new Dictionary<int, itemTypes>();
	}
}
