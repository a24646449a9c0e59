using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;
using System.Collections.Generic;
using Grid = System.Windows.Controls.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Layout data type with mandatory properties
	/// </summary>
	public class LinkChartLayout
	{
		/// <summary>
		/// Free-form extra settings; ToCIMLayout and EqualsCIMLayout take no account of them.
		/// </summary>
		public Dictionary<string, object> Parameters { get; } = [];
		#region Ctor internal
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Internal name used as unique identifier and for management.</param>
		/// <param name="displayName">User visible mandatory name, i.e. caption.</param>
		/// <param name="tooltip">User visible mandatory tooltip.</param>
		/// <param name="group">Mandatory name for grouping this layout panel commands, e.g. for 'Time' layouts.</param>
		/// <param name="image">Mandatory image.</param>
		/// <param name="layoutAlgorithm">
		/// ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm mandatory layout algorithm.
		///</param>
		public LinkChartLayout(string name, string displayName, string tooltip, string group, ImageSource image
			, KnowledgeLinkChartLayoutAlgorithm layoutAlgorithm)
		{
			Name = name;
			DisplayName = displayName;
			Tooltip = tooltip;
			Group = group;
			Image = image;
			LayoutAlgorithm = layoutAlgorithm;
		}
		#endregion

		#region Public Internal Mandatory Read properties
		/// <summary>
		/// The mandatory name for the tool.
		/// </summary>
		public string Name
		{
			get;
			private set;
		}

		/// <summary>
		/// The mandatory display name.
		/// </summary>
		public string DisplayName
		{
			get;
			private set;
		}

		/// <summary>
		/// The mandatory tooltip for the tool.
		/// </summary>
		public string Tooltip
		{
			get;
			private set;
		}

		/// <summary>
		/// The underlying grouping property for the tool.
		/// </summary>
		public string Group
		{
			get;
			private set;
		}

		/// <summary>
		/// The icon.
		/// </summary>
		public System.Windows.Media.ImageSource Image
		{
			get;
			private set;
		}

		/// <summary>
		/// The mandatory tool layout algorithm.
		/// </summary>
		public KnowledgeLinkChartLayoutAlgorithm LayoutAlgorithm
		{
			get;
			private set;
		}
		/// <summary>
		/// True if the layout uses Lat Long layout.
		/// </summary>
		public bool IsGeographicLayout => KnowledgeGraphModule.GetIsLinkChartGeographicLayout(LayoutAlgorithm);
		/// <summary>
		/// True if the layout uses time layout.
		/// </summary>
		public bool IsChronologicalLayout => KnowledgeGraphModule.GetIsLinkChartChronologicalLayout(LayoutAlgorithm);

		#endregion

		#region Static

		/// <summary>
		/// Convert LinkChartLayout to the corresponding CIM layout.
		/// </summary>
		/// <param name="layout"></param>
		/// <returns></returns>
		public static CIMKnowledgeLinkChartLayout ToCIMLayout(LinkChartLayout layout)
		{
			// A null layout yields a CIM layout with default settings rather than null, so callers
			// always get an object.
			var cimLayout = new CIMKnowledgeLinkChartLayout();
			if (layout is null)
				return cimLayout;
			cimLayout.Algorithm = layout.LayoutAlgorithm;
			return cimLayout;
		}
		#endregion

		#region Instance Methods

		/// <summary>
		/// Two layouts count as equal when the algorithms match, ignoring name, caption, group,
		/// image and parameters; a null argument throws.
		/// </summary>
		internal bool EqualsCIMLayout(CIMKnowledgeLinkChartLayout newLayout)
		{
			return this.LayoutAlgorithm == newLayout.Algorithm;
		}
		#endregion
	}
}
