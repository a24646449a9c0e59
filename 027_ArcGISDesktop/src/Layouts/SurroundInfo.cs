using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Base for every surround option class. Each subclass fixes its MapSurroundType through its
	/// parameterless constructor, so the type always matches the subclass unless a caller sets it
	/// afterwards.
	/// </summary>
	public abstract class MapSurroundInfo
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="surroundType">Type of map surround to be created</param>
		public MapSurroundInfo(MapSurroundType surroundType)
		{
			// This is the only place the surround type is set during construction. The setter
			// stays public, so callers can still change it later.
			this.MapSurroundType = surroundType;
		}

		/// <summary>
		/// Name of the map frame
		/// </summary>
		public string MapFrameName { get; set; }

		/// <summary>
		/// Uri of MapMember associated with the table. This is specified using LayerProjectItem.LayerDocument.URI, make sure to use a valid path as LayerDocument.URI can sometimes contain fake paths. 
		/// </summary>
		public string MapMemberUri { get; set; }

		/// <summary>
		/// Type of MapSurround
		/// </summary>
		public MapSurroundType MapSurroundType { get; set; }
	}

	/// <summary>
	/// Settings class for adding a table frame to a layout
	/// </summary>
	public class TableFrameInfo : MapSurroundInfo
	{
		#region Constructors

		/// <summary>
		/// Public parameterless constructor, so the settings can be built with an object
		/// initializer. FieldNames starts as an empty list, which means all fields are shown.
		/// </summary>
		public TableFrameInfo() : base(MapSurroundType.Table) { }

		/// <summary>
		/// Chains to this() first, so the surround type and the empty FieldNames list already exist
		/// before the names are copied in.
		/// </summary>
		internal TableFrameInfo(string mapFrameName, string mapMemberUri, string[] fieldNames = null)
			: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = mapMemberUri;

			// A null fieldNames leaves FieldNames empty, which means all fields are shown.
			// Duplicate names are copied as they are and not removed.
			if (fieldNames != null)
			{
				// Copies the items into the existing list rather than keeping the caller's array.
				// Later changes to the array therefore do not reach this object.
				foreach (string item in fieldNames)
				{
					this.FieldNames.Add(item);
				}
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// An IList of field names to be added to the table frame. If this field is empty, then all fields on the table will be shown.
		/// </summary>
		public IList<string> FieldNames { get; set; } = new List<string>();

		/// <summary>
		/// The <see cref="TableFrameStyleItem"/> to be used for the table frame.
		/// </summary>
		public TableFrameStyleItem TableFrameStyleItem { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a chart frame to a layout
	/// </summary>
	public class ChartFrameInfo : MapSurroundInfo
	{
		public ChartFrameInfo() : base(MapSurroundType.Chart) { }

		/// <summary>
		/// The chart is found by ChartName on the host element, so the name has to match an
		/// existing chart there.
		/// </summary>
		internal ChartFrameInfo(string mapFrameName, string mapMemberUri, string chartName)
			: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = mapMemberUri;
			this.ChartName = chartName;
		}

		#region Properties

		/// <summary>
		/// Name of the chart on the host element
		/// </summary>
		public string ChartName { get; set; }
		#endregion Properties

	}


	/// <summary>
	/// Settings class for adding a scale bar to a layout
	/// </summary>
	public class ScaleBarInfo : MapSurroundInfo
	{
		public ScaleBarInfo() : base(MapSurroundType.ScaleBar) { }

		#region Properties

		/// <summary>
		/// the <see cref="ScaleBarStyleItem"/> to be used for the scale bar.
		/// </summary>
		public ScaleBarStyleItem ScaleBarStyleItem { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a north arrow to a layout
	/// </summary>
	public class NorthArrowInfo : MapSurroundInfo
	{
		public NorthArrowInfo() : base(MapSurroundType.NorthArrow) { }

		#region Properties

		/// <summary>
		/// the <see cref="NorthArrowStyleItem"/> to be used for the north arrow.
		/// </summary>
		public NorthArrowStyleItem NorthArrowStyleItem { get; set; }
		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a legend to a layout
	/// </summary>
	public class LegendInfo : MapSurroundInfo
	{
		public LegendInfo() : base(MapSurroundType.Legend) { }

		#region Properties

		/// <summary>
		/// Style used for the legend. It is left null unless a caller sets it.
		/// </summary>
		public LegendStyleItem LegendStyleItem { get; set; }
		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a DMA meter reference guide to a layout.
	/// </summary>
	public class MeterReferenceGuideInfo : MapSurroundInfo
	{
		#region Constructors

		public MeterReferenceGuideInfo() : base(MapSurroundType.MeterReferenceGuide) { }

		/// <summary>
		/// Chains to this() first, so MapSurroundType is already MeterReferenceGuide when the spec
		/// type is stored.
		/// </summary>
		internal MeterReferenceGuideInfo(string mapFrameName, MapProductSpecType specType)
				: this()
		{
			this.MapFrameName = mapFrameName;
			MapProductSpecType = specType;
		}

		#endregion Constructors

		#region Properties
		/// <summary>
		/// Type of product specification to build the meter reference guide for
		/// </summary>
		public MapProductSpecType MapProductSpecType { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a terrain obstacle profile frame to a layout.<br />
	/// See the <a href="https://pro.arcgis.com/en/pro-app/latest/help/data/databases/terrain-obstacle-profile.htm">terrain obstacle profile frame topic</a> in ArcGIS Pro help for more details.
	/// </summary>
	public class ProfileFrameInfo : MapSurroundInfo
	{
		#region Constructors

		public ProfileFrameInfo() : base(MapSurroundType.TerrainObstacleProfile) { }

		/// <summary>
		/// RunwayCenterlineID and Specification start as empty strings rather than null. The three
		/// list properties start as empty lists from their initializers.
		/// </summary>
		internal ProfileFrameInfo(string mapFrameName, string layerUri)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = layerUri;
			this.RunwayCenterlineID = "";
			this.Specification = "";
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Name of the Specifications to be used when building the terrain profile
		/// </summary>
		public IList<string> Specifications { get; set; } = new List<string>();

		/// <summary>
		/// Name of the point obstacle to be used when building the terrain profile
		/// </summary>
		public IList<string> PointObstacles { get; set; } = new List<string>();

		/// <summary>
		/// Name of the poly obstacle to be used when building the terrain profile
		/// </summary>
		public IList<string> PolyObstacles { get; set; } = new List<string>();

		/// <summary>
		/// Name of the RunwayCenterLineID to be used when building the terrain profile
		/// </summary>
		public string RunwayCenterlineID { get; set; }

		/// <summary>
		/// Name of the MapProductSpecType to be used when building the terrain profile
		/// </summary>
		public string Specification { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a slope guide to a layout
	/// </summary>
	public class SlopeGuideInfo : MapSurroundInfo
	{
		public SlopeGuideInfo() : base(MapSurroundType.SlopeGuide) { }

		/// <summary>
		/// The mapScale argument is an int. It widens without loss into the double MapScale
		/// property.
		/// </summary>
		internal SlopeGuideInfo(string mapFrameName, string layerUri, string contourField, int contourInterval, int mapScale)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = layerUri;
			this.ContourIntervalField = contourField;
			this.ContourInterval = contourInterval;
			this.MapScale = mapScale;
		}

		#region Properties

		/// <summary>
		/// Name of the ContourIntervalField Field to be used when building the slope guide
		/// </summary>
		public string ContourIntervalField { get; set; }

		/// <summary>
		/// Name of the ContourInterval to be used when building the slope guide
		/// </summary>
		public int ContourInterval { get; set; }

		/// <summary>
		/// Name of the MapScale to be used when building the slope guide
		/// </summary>
		public double MapScale { get; set; }

		#endregion Properties

	}

	/// <summary>
	/// Settings class for adding a product feature guide to a layout.<br />
	/// See the <a href="https://pro.arcgis.com/en/pro-app/latest/help/data/miscellaneous-data/product-feature-grid-guide-and-street-index.htm">product feature grid guide topic</a> in ArcGIS Pro help for more details.
	/// </summary>
	public class ProductFeatureGuideInfo : MapSurroundInfo
	{
		public ProductFeatureGuideInfo() : base(MapSurroundType.ProductFeatureGuide) { }

		/// <summary>
		/// All field names are stored as given. This constructor checks none of them for null or
		/// existence.
		/// </summary>
		internal ProductFeatureGuideInfo(string mapFrameName, string layerUri, string mgrsField, string idnField, string nameField)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = layerUri;
			this.MGRSValueField = mgrsField;
			this.IDNField = idnField;
			this.NameField = nameField;
		}

		#region Properties

		/// <summary>
		/// Name of the MGRS Value Field to be used when building the product feature guide
		/// </summary>
		public string MGRSValueField { get; set; }

		/// <summary>
		/// Name of the IDN Field to be used when building the product feature guide
		/// </summary>
		public string IDNField { get; set; }

		/// <summary>
		/// Name of the name field used when building the product feature guide
		/// </summary>
		public string NameField { get; set; }

		/// <summary>
		/// the <see cref="MapSurroundStyleItem"/> to be used for the product feature guide.
		/// </summary>
		public MapSurroundStyleItem ProductFeatureGuideStyleItem { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a product grid street index to a layout.<br />
	/// See the <a href="https://pro.arcgis.com/en/pro-app/latest/help/data/miscellaneous-data/product-feature-grid-guide-and-street-index.htm">product grid street index topic</a> in ArcGIS Pro help for more details.
	/// </summary>
	public class ProductGridStreetIndexInfo : MapSurroundInfo
	{
		public ProductGridStreetIndexInfo() : base(MapSurroundType.ProductGridStreetIndex) { }

		/// <summary>
		/// Same shape as ProductFeatureGuideInfo without the IDN field. Its style property shares
		/// the name ProductFeatureGuideStyleItem.
		/// </summary>
		internal ProductGridStreetIndexInfo(string mapFrameName, string layerUri, string mgrsField, string nameField)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = layerUri;
			this.MGRSValueField = mgrsField;
			this.NameField = nameField;
		}

		#region Properties

		/// <summary>
		/// Name of the MGRS Value Field to be used when building the product grid street index
		/// </summary>
		public string MGRSValueField { get; set; }

		/// <summary>
		/// Name of the name field used when building the product grid street index
		/// </summary>
		public string NameField { get; set; }

		/// <summary>
		/// the <see cref="MapSurroundStyleItem"/> to be used for the product grid street index.
		/// </summary>
		public MapSurroundStyleItem ProductFeatureGuideStyleItem { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a glossary table to a layout
	/// </summary>
	public class GlossaryTableInfo : MapSurroundInfo
	{
		public GlossaryTableInfo() : base(MapSurroundType.GlossaryTable) { }

		/// <summary>
		/// TermField and DefinitionField are not set here and stay null until a caller assigns
		/// them.
		/// </summary>
		internal GlossaryTableInfo(string mapFrameName, string mapMemberURI)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = mapMemberURI;
		}

		#region Properties

		/// <summary>
		/// Name of the Term Field to be used when building the glossary table
		/// </summary>
		public string TermField { get; set; }

		/// <summary>
		/// Name of the Definition Field to be used when building the glossary table
		/// </summary>
		public string DefinitionField { get; set; }

		/// <summary>
		/// the <see cref="MapSurroundStyleItem"/> to be used for the glossary table.
		/// </summary>
		public MapSurroundStyleItem GlossaryTableStyleItem { get; set; }

		#endregion Properties
	}

	/// <summary>
	/// Settings class for adding a elevation guide bar to a layout
	/// </summary>
	public class ElevationGuideBarInfo : MapSurroundInfo
	{
		public ElevationGuideBarInfo() : base(MapSurroundType.ElevationGuideBar) { }

		/// <summary>
		/// Only the map frame and layer are carried. This surround has no extra settings.
		/// </summary>
		internal ElevationGuideBarInfo(string mapFrameName, string layerUri)
				: this()
		{
			this.MapFrameName = mapFrameName;
			this.MapMemberUri = layerUri;
		}
	}

	/// <summary>
	/// Settings class for adding new elements to a element container (e.g. layout). 
	/// </summary>
	public class ElementInfo
	{
		#region Constructors

		/// <summary>
		/// Parameterless constructor of ElementInfo
		/// </summary>
		public ElementInfo()
		{
			// These defaults match the ones the static CreateElementInfo overloads pass:
			// CenterPoint anchor, null rotation and zero corner rounding.
			this.Anchor = ArcGIS.Core.CIM.Anchor.CenterPoint;
			this.Rotation = null;
			this.CornerRounding = 0.0;
			// Starts as an empty list rather than null, so callers can add properties without a
			// null check.
			this.CustomProperties = new List<CIMStringMap>();
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Creates a new ElementInfo with default value but with the passed in properties.
		/// eg CreateElementInfo(null) => default properties and no custom properties
		/// </summary>
		/// <param name="customProperties">A collection of name-value pairs that are stored as custom properties of the new element.</param>
		/// <returns>the ElementInfo object</returns>
		public static ElementInfo CreateElementInfo(IEnumerable<CIMStringMap> customProperties)
		{
			// Uses the same defaults as the constructor. A null customProperties gives an empty
			// list, not null.
			return CreateElementInfo(anchor: ArcGIS.Core.CIM.Anchor.CenterPoint, rotation: null, cornerRounding: 0.0, customProperties: customProperties);
		}

		/// <summary>
		/// Creates a new ElementInfo with the specified Anchor, Rotation and CornerRounding properties
		/// eg CreateElementInfo(Anchor.BottomLeftCorner, 0.0, 0.0) => Bottom left corner and no rotation or corner rounding 
		/// </summary>
		/// <param name="anchor">the anchor location of the new element</param>
		/// <param name="rotation">the angular rotation (degrees, CCW) of the new element</param>
		/// <param name="cornerRounding">the radius, in layout units, for rounding the corners of the new element</param>
		/// <returns>the ElementInfo object</returns>
		public static ElementInfo CreateElementInfo(Anchor anchor, double? rotation, double cornerRounding)
		{
			// Passes null custom properties, so the result gets a fresh empty list.
			return CreateElementInfo(anchor, rotation, cornerRounding, null);
		}

		/// <summary>
		/// Creates a new ElementInfo with the passed properties.
		/// If no custom properties are passed, the new element has an empty collection of custom properties.
		/// </summary>
		/// <param name="anchor">the anchor location of the new element.</param>
		/// <param name="rotation">the angular rotation (degrees, CCW) of the new element. May be null.</param>
		/// <param name="cornerRounding">the radius, in layout units, for rounding the corners of the new element.</param>
		/// <param name="customProperties">A collection of name-value pairs that are stored as custom properties of the new element.</param>
		/// <returns>the ElementInfo object</returns>
		public static ElementInfo CreateElementInfo(Anchor anchor, double? rotation, double cornerRounding, IEnumerable<CIMStringMap> customProperties)
		{
			// ToList copies the sequence into a new list, so it is enumerated once here. Later
			// changes to a source list do not change this object, though the CIMStringMap objects
			// inside are shared.
			ElementInfo elementInfo = new ElementInfo()
			{
				Anchor = anchor,
				Rotation = rotation,
				CornerRounding = cornerRounding,
				CustomProperties = customProperties?.ToList() ?? new List<CIMStringMap>()
			};
			return elementInfo;
		}

		/// <summary>
		/// Creates an IList of ElementInfo for the passed collection of custom properties
		/// </summary>
		/// <param name="customProperties">A collection of collection of name-value pairs that are stored as custom properties of the new element.</param>
		/// <returns>the list of ElementInfo objects</returns>
		public static IList<ElementInfo> CreateElementInfos(IEnumerable<IEnumerable<CIMStringMap>> customProperties)
		{
			// Each inner sequence becomes one ElementInfo with the default anchor, rotation and
			// rounding.
			return CreateElementInfos(anchor: ArcGIS.Core.CIM.Anchor.CenterPoint, rotation: null, cornerRounding: 0.0, customProperties: customProperties);
		}

		/// <summary>
		/// Creates an IList of ElementInfo for the passed collection of custom properties
		/// </summary>
		/// <param name="anchor">the anchor location of the new element</param>
		/// <param name="rotation">the angular rotation (degrees, CCW) of the new element</param>
		/// <param name="cornerRounding">the radius, in layout units, for rounding the corners of the new element</param>
		/// <param name="customProperties">A collection of collection of name-value pairs that are stored as custom properties of the new element.</param>
		/// <returns>the list of ElementInfo objects</returns>
		public static IList<ElementInfo> CreateElementInfos(Anchor anchor, double? rotation, double cornerRounding, IEnumerable<IEnumerable<CIMStringMap>> customProperties)
		{
			List<ElementInfo> elementInfos = new List<ElementInfo>();

			// A null outer sequence yields an empty list, never null.
			if (customProperties == null)
				return elementInfos;

			// Produces one ElementInfo per inner sequence, in order. For example, three inner
			// sequences give three infos. A null inner sequence still yields an ElementInfo with
			// empty custom properties.
			foreach (var x in customProperties)
			{
				elementInfos.Add(CreateElementInfo(anchor, rotation, cornerRounding, x));
			}

			return elementInfos;
		}
		#endregion Methods

		#region Properties

		/// <summary>
		/// A collection of name-value pairs that are stored as custom properties of the new element.
		/// </summary>
		/// <value>The custom properties.</value>
		public IList<CIMStringMap> CustomProperties { get; set; }

		/// <summary>
		/// The position of the new element as it relates to the parent (element) container. 
		/// By default, the anchor position is Anchor.CenterPoint.
		/// </summary>
		/// <value>The type of the anchor.</value>
		public Anchor Anchor { get; set; }

		/// <summary>
		/// Gets or sets the element rotation.
		/// </summary>
		/// <value>The rotation.</value>
		public double? Rotation { get; set; }

		/// <summary>
		/// Gets or sets the element corner rounding.
		/// </summary>
		/// <value>The corner rounding.</value>
		public double CornerRounding { get; set; }

		#endregion Properties

	}
}
