using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Layouts
{
	///<summary>
	///Factory for creating layout elements.
	///</summary>
	public partial class ElementFactory : IElementFactory
	{
		/// <summary>
		/// A single instance is created by the static constructor. The private constructor prevents
		/// any other instance from being made.
		/// </summary>
		private static readonly ElementFactory _instance;
		private ElementFactory() { }
		static ElementFactory() 
		{
			_instance = new ElementFactory();
		}

		///<summary>
		///Get the instance of the element factory.
		///</summary>
		public static IElementFactory Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Inserts the definition into the view's layout as one operation of the layout, selected
		/// (the report's insert operation where a report is hooked in); nothing without a layout or
		/// a definition.
		/// </summary>
		internal static System.Threading.Tasks.Task InsertElement(LayoutViewInternal layoutView, CIMElement cimElement)
		{
			Layout layout = layoutView?.Layout;
			if (layout == null || cimElement == null)
				return System.Threading.Tasks.Task.CompletedTask;
			var operation = LayoutsModule.ReportHook == null
				? new InsertElementsOperation(layout, new CIMElement[] { cimElement }, null, null, -1, true)
				: new ArcGIS.Desktop.Internal.Reports.ReportInsertElementOperation(layout, new CIMElement[] { cimElement }, null);
			return layout.OperationManager.DoAsync(operation);
		}

		#region GraphicElement

		///<summary>
		///Creates a <see cref="GraphicElement"/> on the specified <see cref="IElementContainer"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="cimGraphic">Used to create the GraphicElement.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b>Geometries for CIMGraphics</b></para>
		/// <para>
		/// The geometry is <see cref="ArcGIS.Core.Geometry.Polyline"/> for CIMLineGraphic. It is <see cref="ArcGIS.Core.Geometry.Multipoint"/> for CIMLineGraphic. For all others it is <see cref="ArcGIS.Core.Geometry.Polygon"/>
		/// </para>
		/// <para><b>Symbols for CIMGraphics</b></para>
		/// <para>
		/// For CIMLineGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMLineSymbol"/>
		/// </para>
		/// <para>
		/// For CIMPointGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMPointSymbol"/>
		/// </para>
		/// <para>
		/// For CIMTextGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMTextSymbol"/>
		/// </para>
		/// <para>
		/// For CIMPolygonGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMPolygonSymbol"/>
		/// </para>
		/// <para> 
		/// The property CIMPolygonGraphic.IsAxisAligned in some cases is set to be true. For example 
		/// when the geometry is an envelope and the shape is strictly rectilinear.
		/// </para>
		/// </remarks>> 
		public GraphicElement CreateGraphicElement(IElementContainer elementContainer, CIMGraphic cimGraphic, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			if (cimGraphic == null)
				throw new ArgumentNullException("cimGraphic");
			LayoutUtil.EnsureCIMThread();
			List<ElementInfo> elementInfos = null;
			if (elementInfo != null)
			{
				elementInfos = new List<ElementInfo>() { elementInfo };
			}
			// A null name is turned into an empty string so that the names array always matches
			// the single graphic.
			List<GraphicElement> result = CreateGraphicElementsInternal(elementContainer, new CIMGraphic[] { cimGraphic }, new string[] { elementName ?? "" }, select, elementInfos);
			if (result == null)
				return null;
			// The batch call returns an empty list rather than null on failure, so FirstOrDefault
			// gives null when nothing was created.
			return result.FirstOrDefault();
		}

		///<summary>
		///Creates a <see cref="GraphicElement"/> on the specified <see cref="IElementContainer"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="geometry">The element's frame, all geometry supports are supported - including multipart polygons.</param>
		///<param name="symbol">The symbol for the graphic. If null, a default symbol will be used.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks>> 
		public GraphicElement CreateGraphicElement(IElementContainer elementContainer, Geometry geometry, CIMSymbol symbol = null, 
			                                       string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			// Type None lets the graphic kind be derived from the geometry and symbol, and a null
			// symbol falls back to a default.
			CIMGraphic graphic = ElementUtil.ConstructGraphic(geometry, symbol, ServiceContracts.LayoutElementType.None);
			return CreateGraphicElement(elementContainer, graphic, elementName, select, elementInfo);
		}

		///<summary>
		///Creates a collection <see cref="GraphicElement"/> on the Layout or <see cref="GroupElement"/>. 
		///Returns an empty list if no elements are created.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="cimGraphics">Used to create the GraphicElements.</param>
		///<param name="elementNames">The names of the elements to create. This container must contain the same number as elements as graphics.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfos">Used to set the element's properties after it is created. This container must contain the same number as elements as graphics.</param>
		///<returns>A colleciton of <see cref="GraphicElement"/>.</returns>
		/// <remarks> 
		/// <para> 
		/// The geometry is <see cref="ArcGIS.Core.Geometry.Polyline"/> for CIMLineGraphic. It is <see cref="ArcGIS.Core.Geometry.Multipoint"/> for CIMLineGraphic. For all others it is <see cref="ArcGIS.Core.Geometry.Polygon"/>
		/// </para>
		/// <para> 
		/// For CIMLineGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMLineSymbol"/>
		/// </para>
		/// <para> 
		/// For CIMPointGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMPointSymbol"/>
		/// </para>
		/// <para> 
		/// For CIMTextGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMTextSymbol"/>
		/// </para>
		/// <para> 
		/// For CIMPolygonGraphic the symbol base type is <see cref="ArcGIS.Core.CIM.CIMPolygonSymbol"/>
		/// </para>
		/// <para> 
		/// The property CIMPolygonGraphic.IsAxisAligned in some cases is set to be true. For example 
		/// when the geometry is an envelope and the shape is strictly rectilinear.
		/// </para>
		/// </remarks> 
		public IList<GraphicElement> CreateGraphicElements(IElementContainer elementContainer, IEnumerable<CIMGraphic> cimGraphics, IEnumerable<string> elementNames = null, bool select = true,
																   IEnumerable<ElementInfo> elementInfos = null)
		{
			if (cimGraphics == null)
				throw new ArgumentNullException("cimGraphics");
			// Running on the CIM thread is enforced before any input is enumerated.
			LayoutUtil.EnsureCIMThread();
			return CreateGraphicElementsInternal(elementContainer, cimGraphics, elementNames, select, elementInfos);
		}

		internal List<GraphicElement> CreateGraphicElementsInternal(IElementContainer elementContainer, IEnumerable<CIMGraphic> graphics, IEnumerable<string> elementNames = null, bool select = true,
																   IEnumerable<ElementInfo> elementInfos = null)
		{
			// With an empty input, the method returns before the thread-dependent checks below and
			// before any layout state is touched.
			if (graphics.Count() == 0)
			{
				return new List<GraphicElement>(); // return empty list
			}
			List<CIMGraphic> gs = graphics.ToList();
			int i = 0;
			foreach (var graphic in gs)
			{
				// Each graphic is verified before anything is created. The running index is passed
				// as a prefix, so an error message can name which graphic failed.
				ElementUtil.VerifyGraphic(graphic, $"{i++} ");
			}
			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer, gs);


			List<CIMStringMap[]> customProperties = null;
			if (elementInfos != null)
			{
				// Both count checks run only when elementInfos is supplied. Mismatched
				// elementNames with no elementInfos are passed on unchecked.
				if (elementNames != null && elementNames.Count() != graphics.Count())
				{
					throw new ArgumentException("Number of elementNames does not match the number of graphics");
				}
				if (elementInfos.Count() != graphics.Count())
				{
					throw new ArgumentException("Number of elementInfos does not match the number of graphics");
				}

				customProperties = new List<CIMStringMap[]>();

				int j = 0;
				foreach (var elementInfo in elementInfos)
				{
					// A null or empty CustomProperties still adds an empty array. This keeps
					// customProperties aligned index for index with the graphics.
					if (elementInfo.CustomProperties?.Count() > 0)
					{
						customProperties.Add(elementInfo.CustomProperties.ToArray());
					}
					else
					{
						customProperties.Add(Array.Empty<CIMStringMap>());
					}
					j++;
				}
			}
			// Names and custom properties are passed as arrays aligned by position with the
			// graphics. A null for either array means it is not supplied.
			List<GraphicElement>? result = ElementFactoryInternal.CreateGraphicElements(elementContainer, graphics.ToArray(),
																		   elementNames?.ToArray(), customProperties?.ToArray(), null, select, Progressor.None, true);


			//set the other properties if requested
			if (result?.Count() > 0 && elementInfos != null && elementInfos?.Count() > 0)
			{
				int elementIndex = 0;
				foreach (var elementInfo in elementInfos)
				{
					ApplyElementInfo(result[elementIndex++], elementInfo);
				}
			}

			return result ?? new List<GraphicElement>();
		}

		#endregion

		#region TextGraphicElement
		///<summary>
		///Creates a <see cref="GraphicElement"/> on the specified <see cref="IElementContainer"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="textType">The <see cref="TextType"/> for the text element.</param>
		///<param name="geometry">The geometery geometry used to determine the size and position of the text element.</param>
		///<param name="textSymbol">The <see cref="ArcGIS.Core.CIM.CIMTextSymbol"/> or null. If null, a default symbol will be used.</param>
		///<param name="text">The text for the element. May contain substitution strings.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b>Geometries for TextTypes</b></para>
		/// <para>
		/// - TextType.PointText = <see cref="ArcGIS.Core.Geometry.MapPoint"/> <br></br>
		/// - TextType.SplinedText = <see cref="ArcGIS.Core.Geometry.Multipoint"/> or <see cref="ArcGIS.Core.Geometry.Polyline"/><br></br>
		/// - TextType.RectangleParagraph = <see cref="ArcGIS.Core.Geometry.Envelope"/> or <see cref="ArcGIS.Core.Geometry.Polygon"/><br></br>
		/// - TextType.EllipseParagraph = <see cref="ArcGIS.Core.Geometry.Polygon"/><br></br>
		/// - TextType.PolygonParagraph = <see cref="ArcGIS.Core.Geometry.Envelope"/> or <see cref="ArcGIS.Core.Geometry.Polygon"/><br></br>
		/// - TextType.CircleParagraph = <see cref="ArcGIS.Core.Geometry.Envelope"/> or <see cref="ArcGIS.Core.Geometry.Polygon"/><br></br>
		/// </para>	
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks>> 
		public GraphicElement CreateTextGraphicElement(IElementContainer elementContainer, TextType textType, Geometry geometry,
													   CIMTextSymbol textSymbol = null, string text = "",
													   string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			LayoutUtil.EnsureCIMThread();
			// ValidateGeometry rejects null and empty geometry before GeometryType is read on the
			// next line.
			ValidateGeometry(geometry);

			GeometryType gt = geometry.GeometryType;
			switch (gt)
			{
				// Every point text type listed here is accepted. Only the types not listed, such
				// as splined text, are rejected for a point.
				case GeometryType.Point:
					switch (textType)
					{
						case TextType.PointText:
						case TextType.RectangleParagraph:
							break;
						case TextType.CircleParagraph:
						case TextType.EllipseParagraph:
						case TextType.PolygonParagraph:
							break;
						default:
							throw new ArgumentException(@"invalid textType " + textType.ToString() + @" for point");
					}
					break;
				case GeometryType.Multipoint:
					switch (textType)
					{
						case TextType.SplinedText:
							break;
						default:
							throw new ArgumentException(@"invalid textType " + textType.ToString() + @" for multi point");
					}
					break;
				case GeometryType.Polyline:
					switch (textType)
					{
						case TextType.SplinedText:
							break;
						default:
							throw new ArgumentException(@"invalid textType " + textType.ToString() + @" for line");
					}
					break;
				case GeometryType.Envelope:
					switch (textType)
					{
						case TextType.RectangleParagraph:
						case TextType.CircleParagraph:
						case TextType.PolygonParagraph:
							break;
						default:
							throw new ArgumentException(@"invalid textType " + textType.ToString() + @" for envelope");
					}
					break;
				case GeometryType.Polygon:
					switch (textType)
					{
						case TextType.RectangleParagraph:
						case TextType.CircleParagraph:
						case TextType.EllipseParagraph:
						case TextType.PolygonParagraph:
							break;
						default:
							throw new ArgumentException(@"invalid textType " + textType.ToString() + @" for polygon");
					}
					break;
				default:
					throw new ArgumentException(@"invalid geometry type " + geometry.GeometryType.ToString());
			}

			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer);

			Polygon polyFrame = null;
			// An envelope is converted to a polygon so the stored frame is always a polygon with a
			// definite digitizing direction.
			if (gt == GeometryType.Envelope)
			{
				//important - we want the final envelope to be a polygon and in which direction those are digitized. 
				//so even if someone passes an envelope, we need to change it to a polygon
				polyFrame = PolygonBuilderEx.CreatePolygon(geometry as Envelope);
			}

			//save current default value text
			var defText = LayoutsModule.InsertDefaults.DefaultText;
			//save current default text symbol
			var defTextSymXml = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;

			GraphicElement? result = null;

			try
			{
				// An empty string still replaces the default text. Only null leaves the module
				// default in place, and the restore in the finally block is guarded by the same
				// null test, so the two sides stay paired.
				if (text != null)
					LayoutsModule.InsertDefaults.DefaultText = text;
				if (textSymbol != null)
					LayoutsModule.InsertDefaults.DefaultTextSymbolXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.WrapSymbol(textSymbol));

				//create the element
				result = ElementFactoryInternal.CreateElement(elementContainer, (ServiceContracts.LayoutElementType)textType, elementName, (polyFrame ?? geometry).ToXml(), Progressor.None) as GraphicElement;
			}
			finally
			{
				// The restore runs even when creation throws. Without it, a failed call would
				// leave the caller's text and symbol as the defaults for every later insert.
				if (text != null)
					LayoutsModule.InsertDefaults.DefaultText = defText;//make sure we restore the default text regardless
				if (textSymbol != null)
					LayoutsModule.InsertDefaults.DefaultTextSymbolXml = defTextSymXml;//make sure we restore the default text sym regardless
			}
			if (result == null)
				return null;

			//set the other properties if requested
			ApplyElementInfo(result, elementInfo);

			// Creation selects the element by default. Unselecting afterwards is how select =
			// false is honored.
			if (!select)
				elementContainer.UnselectElements(new[] { result.Name }, true, true);//quick

			return result;
		}

		#endregion

		#region PredefinedShapeGraphicElement

		///<summary>
		///Creates a <see cref="GraphicElement"/> of a specified graphic shape type.
		///The created graphic element element is anchored at the previous default anchor.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="shapeType">The <see cref="PredefinedShape"/> to create the element from.</param>
		///<param name="location">The location to create the element.</param>
		///<param name="width">The target width of the element. If width NaN, or 0, a default width is used.</param>
		///<param name="height">The target height of the element. If height NaN, or 0, a default height is used.</param>
		///<param name="polySymbol">The <see cref="ArcGIS.Core.CIM.CIMPolygonSymbol"/> or null. If null, a default symbol will be used.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks> 
		public GraphicElement CreatePredefinedShapeGraphicElement(IElementContainer elementContainer, PredefinedShape shapeType,
			                                                      MapPoint location, double width = 0.0, double height = 0.0, CIMPolygonSymbol polySymbol = null,
			                                                      string elementName = "", bool select = true,
			                                                      ElementInfo elementInfo = null)
		{
			// The graphic is built before the count limit check, so a shape argument that is
			// invalid is rejected first.
			var graphic = GraphicFactory.Instance.CreatePredefinedShapeGraphic(shapeType, location, width, height, polySymbol);
			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer);
			GraphicElement? result = ElementFactoryInternal.CreateGraphicElement(elementContainer, graphic, elementName);
			if (result == null)
				return null;
			// ApplyElementInfo returns its input unchanged when elementInfo is null, so this cast
			// keeps the same element.
			var graphicElement = ApplyElementInfo(result, elementInfo) as GraphicElement;

			if (!select)
				elementContainer.UnselectElements(new[] { graphicElement.Name }, true, true);//quick

			return graphicElement;
		}

		///<summary>
		///Creates a <see cref="GraphicElement"/> of a specified graphic shape type.
		///The created graphic element is anchored at the previous default anchor.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="shapeType">The <see cref="PredefinedShape"/> to create the element from.</param>
		///<param name="bounds">The frame of the element. Graphic will resize/stretch to fit the bounds</param>
		///<param name="polySymbol">The <see cref="ArcGIS.Core.CIM.CIMPolygonSymbol"/> or null. If null, a default symbol will be used.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks> 
		public GraphicElement CreatePredefinedShapeGraphicElement(IElementContainer elementContainer, PredefinedShape shapeType, Envelope bounds, CIMPolygonSymbol polySymbol = null,
			                                                      string elementName = "", bool select = true,
																  ElementInfo elementInfo = null)
		{
			var graphic = GraphicFactory.Instance.CreatePredefinedShapeGraphic(shapeType, bounds, polySymbol);
			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer);
			GraphicElement? result = ElementFactoryInternal.CreateGraphicElement(elementContainer, graphic, elementName);
			if (result == null)
				return null;
			var graphicElement = ApplyElementInfo(result, elementInfo) as GraphicElement;

			if (!select)
				elementContainer.UnselectElements(new[] { graphicElement.Name }, true, true);//quick

			return graphicElement;
		}

		#endregion

		#region ArrowGraphicElement

		///<summary>
		///Creates a <see cref="GraphicElement"/> of an Arrow graphic.
		///The created graphic element is anchored at the previous default anchor.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="arrowLine">The arrow line used to create the graphic</param>
		///<param name="arrowInfo">The <see cref="ArrowInfo"/></param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks> 
		public GraphicElement CreateArrowGraphicElement(IElementContainer elementContainer, Polyline arrowLine, ArrowInfo arrowInfo,
																string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			// Arrow geometry and arrow info are turned into a graphic before any check against the
			// container is made.
			var graphic = GraphicFactory.Instance.CreateArrowGraphic(arrowLine, arrowInfo);
			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer);
			GraphicElement? result = ElementFactoryInternal.CreateGraphicElement(elementContainer, graphic, elementName);
			if (result == null)
				return null;
			var graphicElement = ApplyElementInfo(result, elementInfo) as GraphicElement;

			if (!select)
				elementContainer.UnselectElements(new[] { graphicElement.Name }, true, true);//quick

			return graphicElement;
		}

		#endregion

		#region PictureGraphicElement

		///<summary>
		///Creates a picture <see cref="GraphicElement"/> from a url (such as a local file or http address).
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="frameOrLocation">The element's frame. If the geometry is a point, the picture will not be resized, otherwise the picture will be resized to a 'fit' the envelope dimensions - while maintaining aspect. Also see 'remarks'.</param>
		///<param name="url">The url of the picture.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GraphicElement"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. Which point is brought to the anchor dependes upon the symbol. If the symbol is a marker symbol
		/// then the geometry must be a point and the point within the geometry that is brought to the anchor is the marker start point. <br></br>
		/// For all other graphic symbols - the border line of the graphic is brought to the anchor based upon the specified 'Anchor' point (one of 16).
		/// For example, if the anchor is 'BottomLeft' then the bottom left corner of the graphic is brought to the anchor (hitching it's post).
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a graphic's geometry is now completely optional. When geometry is specified, the same behavior as defined above applies with the exception
		/// that the final X and Y position will be offset by the extent as defined by the geometry. 
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// <para>
		/// When getting the location and size of a graphic element the properties <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Graphic"/> must be used.
		/// </para>
		/// <para>
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Position"/> always returns a MapPoint with X and Y -1 and an empty spatial reference.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Anchor"/> may be set to anything and always returns Anchor.BottomLeft.
		/// <see cref="ArcGIS.Core.CIM.CIMGraphicElement.Rotation"/> may be set to anything and always returns 0.
		/// </para>
		/// </remarks>> 
		public GraphicElement CreatePictureGraphicElement(IElementContainer elementContainer, Geometry frameOrLocation, string url,
			                                               string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			LayoutUtil.EnsureCIMThread();
			ValidateGeometry(frameOrLocation);

			MapPoint location = null;
			Polygon frame = null;

			if (frameOrLocation is Polygon p)
			{
				frame = p;
			}
			else if (frameOrLocation is Envelope env)
			{
				// An envelope is turned into a polygon so the frame is always passed on as polygon
				// XML.
				frame = PolygonBuilderEx.CreatePolygon(env);
			}
			else if (frameOrLocation is MapPoint mapPoint)
			{
				location = mapPoint;
			}
			else
			{
				throw new ArgumentException(@"invalid geometry type " + frameOrLocation.GeometryType.ToString());
			}

			//Check the number of elements limit before creation so as to prevent an extremely long process of creation and then not being able to add them to the layout.
			ElementUtil.CheckElementCountLimit(elementContainer);
			// The picture element type is chosen from the url. A point location keeps the
			// picture's natural size, while a frame makes it resize to fit.
			GraphicElement? result = ElementFactoryInternal.CreateElement(elementContainer, PictureElement.GetElementType(url), elementName, (frame ?? (Geometry)location).ToXml(), url, Progressor.None) as GraphicElement;
			if (result == null)
				return null;

			var graphicElement = ApplyElementInfo(result, elementInfo) as GraphicElement;

			if (!select)
				elementContainer.UnselectElements(new[] { graphicElement.Name }, true, true);

			return graphicElement;
		}

		#endregion

		#region SurroundElements

		///<summary>
		///Creates a <see cref="MapFrame"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="frameOrLocation">The element's frame or location.</param>
		///<param name="map">The <see cref="Map"/> for the created mapframe.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="MapFrame"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. For MapSurrounds (MapFrames, Scalebars, etc..) the anchor point is always <b> the center point
		/// of the framing envelope </b> as computed from the frame geometry. 
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a mapsurround's geometry is now completely optional. When geometry is specified, the same behavior as defined above still applies with the exception
		/// that the anchor is now exposed/settable as with other graphics. The anchor must still be computed from the frame geometry as with the behavior prior to 1.2 - but the 
		/// XY position will match the requested location exactly.
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// </remarks>> 
		public MapFrame CreateMapFrameElement(IElementContainer elementContainer, Geometry frameOrLocation,
			Map map, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			LayoutUtil.EnsureCIMThread();
			ValidateGeometry(frameOrLocation);
			// A map frame must end up on a layout, either directly or through a group element
			// hosted on a layout.
			ValidateLayoutContainer(elementContainer);

			MapPoint location = null;
			Polygon frame = null;
			MapFrameType mft = MapFrameType.RectangleMapFrame;

			//if the input is a mappoint use it
			if (frameOrLocation is MapPoint mapPoint)
			{
				location = mapPoint;
			}
			else
			{
				if (frameOrLocation is Envelope env)
				{
					// An envelope is converted to a polygon here, and a point is passed on
					// unchanged as a location.
					frame = PolygonBuilderEx.CreatePolygon(env);
				}
				else if (frameOrLocation is Polygon poly)
				{
					frame = poly;
				}
				else
				{
					throw new ArgumentException("frameOrLocation - invalid geometry type");
				}
			}
			//construct the mapframe
			var result = ElementFactoryInternal.CreateElement(elementContainer, (ServiceContracts.LayoutElementType)mft, elementName, (frame ?? (Geometry)location).ToXml(), map, Progressor.None) as MapFrame;
			if (result == null)
				return null;

			ApplyElementInfo(result, elementInfo);

			if (!select)
				elementContainer.UnselectElements(new[] { result.Name }, true, true);//quick

			// The call blocks until the new map frame's view exists. When the container is a group
			// element, the cast gives null and a null URI is passed.
			LayoutsModule.LayoutService.WaitForMapFrameView((elementContainer as Layout)?.URI, result.Name, true);
			return result;
		}

		//utility routines for the MapSurrounds
		private void ValidateGeometry(ArcGIS.Core.Geometry.Geometry geometry, bool isMapSurround = false)
		{
			if (geometry is null || geometry.IsEmpty)
				throw new ArgumentException(@"empty or null geometry");

			// The point-or-envelope restriction applies only when isMapSurround is true. Other
			// callers get only the null and empty check.
			if (isMapSurround)
			{
				switch (geometry.GeometryType)
				{
					case GeometryType.Point:
					case GeometryType.Envelope:
						break;
					default:
						throw new ArgumentException(@"frameOrLocation must be a point or envelope");
				}
			}
		}
		private void ValidateLayoutContainer(IElementContainer elementContainer)
		{
			var ge = elementContainer as GroupElement;
			// A group element qualifies only when its host is itself a layout. A group nested in
			// another group fails this check.
			var lt = elementContainer as Layout ?? ge?._host as Layout;

			if (lt is null)
				throw new ArgumentException(@"elementContainer must be a layout or group element (on a layout)");
		}

		private Element ApplyElementInfo(Element result, ElementInfo elementInfo)
		{
			if (result == null || elementInfo == null)
				return result;

			if (elementInfo.CustomProperties?.Count() > 0)
			{
				//add or replace the custom props (if any)
				result.SetCustomProperties(elementInfo.CustomProperties);
			}
			// CenterPoint is treated as "not requested" and never applied. A caller cannot use
			// this path to move an element's anchor to CenterPoint.
			if (result.GetAnchor() != elementInfo.Anchor && elementInfo.Anchor != ArcGIS.Core.CIM.Anchor.CenterPoint)
			{
				result.SetAnchor(elementInfo.Anchor);
			}
			if (elementInfo.Rotation is not null)
			{
				// Rotations within 0.01 of the current value are skipped. For example, current
				// 45.0 and requested 45.005 makes no change, while a request of 45.02 does.
				if (Math.Abs((result.GetRotation() - (double)elementInfo.Rotation)) > 0.01)
				{
					result.SetRotation((double)elementInfo.Rotation);
				}
			}
			if (elementInfo.CornerRounding > 0.0 && Element.SupportsCornerRounding(result))
			{
				// Corner rounding is clamped to 50. A request of 80 becomes 50, and a request of 0
				// or less is ignored entirely.
				const double maxRounding = 50;
				double newRounding = Math.Min(elementInfo.CornerRounding, maxRounding);
				var ge = result.CIMElement as CIMGraphicElement;
				// A missing "Rounding" attribute is read as 0.0. Double.Parse uses the current
				// culture, so the stored text must parse under that culture.
				var rounding = ge.Graphic.Attributes?.FirstOrDefault(i => i.Key == "Rounding").Value?.ToString() ?? "0.0";
				var elemRounding = Double.Parse(rounding);
				if (Math.Abs(newRounding - elemRounding) > 0.01)
				{
					(result as GraphicElement).SetDoubleAttribute("Rounding", newRounding);

					// SetDoubleAttribute only changes the CIM definition. This update operation
					// pushes the changed CIM element back to the host through its operation
					// manager, so the rounding takes effect on the page.
					var op = new UpdateElementsOperation(result._host, new[] { result.Name }, new[] { result.CIMElement }, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateGraphicElements, false, true);
					(result._host as ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal).OperationManager.Do(op);
				}
			}
			return result;
		}
		#endregion

		#region AttachmentFrame
		/// <summary>
		/// Creates the attachment element.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frame">The frame.</param>
		/// <param name="url">The url. Cannot be null or empty</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="select">if set to <c>true</c> select.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">frame</exception>
		/// <exception cref="ArgumentException">Empty or null url string</exception>
		/// <exception cref="System.ArgumentNullException">frame</exception>
		/// <exception cref="System.ArgumentException">Empty or null url string</exception>
		internal Element CreateAttachmentFrameElement(IElementContainer elementContainer, Envelope frame, string url, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			ValidateGeometry(frame);
			// The envelope is validated before conversion. The internal method then validates the
			// resulting polygon again.
			return CreateAttachmentFrameElementInternal(elementContainer, PolygonBuilderEx.CreatePolygon(frame), url, elementName, select, elementInfo);
		}

		internal AttachmentFrame CreateAttachmentFrameElement(IElementContainer elementContainer, Polygon frame, string url, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			return CreateAttachmentFrameElementInternal(elementContainer, frame, url, elementName, select, elementInfo);
		}

		internal AttachmentFrame CreateAttachmentFrameElementInternal(IElementContainer elementContainer, Polygon frame, string url, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			LayoutUtil.EnsureCIMThread();
			ValidateGeometry(frame);
			ValidateLayoutContainer(elementContainer);
			if (String.IsNullOrEmpty(url))
				throw new ArgumentException(@"Empty or null url string");

			LayoutUtil.EnsureCIMThread();

			// A null result is returned as null before ApplyElementInfo runs and before its Name
			// is read.
			var result = ElementFactoryInternal.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Attachment, elementName, frame.ToXml(), url, Progressor.None) as AttachmentFrame;
			if (result == null)
				return null;
			ApplyElementInfo(result, elementInfo);

			if (!select)
				elementContainer.UnselectElements(new[] { result.Name }, true, true);

			return result;
		}
		#endregion

		#region MapSurroundElement

		///<summary>
		///Creates a <see cref="MapSurround"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param>
		///<param name="frameOrLocation">The element's frame or location. See <see cref="MapSurroundInfo.MapSurroundType"/> for restrictions.</param>
		///<param name="surroundInfo"> Supplies various properties for the map surround to be created.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="elementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="MapSurround"/>if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para><b> Version 1.1x Summary</b></para>
		/// <para>
		/// In pre 1.2 builds geometry is required and is used to specify the size and location of the element. Elements always have an anchor, and the 
		/// point within the geometry that is brought to the anchor. For MapSurrounds (MapFrames, Scalebars, etc..) the anchor point is always <b> the center point
		/// of the framing envelope </b> as computed from the frame geometry. 
		/// </para>
		/// <para><b> 1.2 Changes</b></para>
		/// <para>
		/// As of 1.2 a mapsurround's geometry is now completely optional. When geometry is specified, the same behavior as defined above still applies with the exception
		/// that the anchor is now exposed/settable as with other graphics. The anchor must still be computed from the frame geometry as with the behavior prior to 1.2 - but the 
		/// XY position will match the requested location exactly.
		/// </para>
		/// <para>
		/// The X and Y position, rotation and position anchor are now all element properties (which also may be set using the <see cref="ArcGIS.Desktop.Layouts.ElementInfo"/> class).
		/// </para>
		/// </remarks>> 
		public MapSurround CreateMapSurroundElement(IElementContainer elementContainer, Geometry frameOrLocation,
								MapSurroundInfo surroundInfo, string elementName = "", bool select = true, ElementInfo elementInfo = null)
		{
			LayoutUtil.EnsureCIMThread();

			if (surroundInfo == null)
				throw new ArgumentNullException("surroundInfo");
			// Only a point or an envelope is accepted as a surround frame here. A polygon is
			// rejected before the surround type is examined.
			ValidateGeometry(frameOrLocation, true);
			ValidateLayoutContainer(elementContainer);


			MapSurround? result = null;

			// The order of the cases matters only if one info type derives from another. Any
			// surround info not matched by the specific cases falls through to the generic path,
			// which uses its MapSurroundType directly.
			switch (surroundInfo)
			{
				case NorthArrowInfo narrowInfo:
					result = CreateNorthArrowSurroundInternal(elementContainer, frameOrLocation, narrowInfo, elementName, elementInfo);
					break;
				case ScaleBarInfo scaleBarInfo:
					result = CreateScaleBarSurroundInternal(elementContainer, frameOrLocation, scaleBarInfo, elementName, elementInfo);
					break;
				case LegendInfo legendInfo:
					result = CreateLegendSurroundInternal(elementContainer, frameOrLocation, legendInfo, elementName, elementInfo);
					break;
				case TableFrameInfo tableFrameInfo:
					result = CreateTableFrameSurroundInternal(elementContainer, frameOrLocation, tableFrameInfo, elementName, elementInfo);
					break;
				default:
					result = CreateGenericSurroundInternal(elementContainer, frameOrLocation, surroundInfo, elementName, elementInfo);
					break;
			}

			// Element info is applied here once for every surround type. The
			// Create...SurroundInternal helpers receive elementInfo but do not apply it
			// themselves.
			ApplyElementInfo(result, elementInfo);


			if (!select)
				elementContainer.UnselectElements(new[] { result?.Name }, true, true);//quick

			return result;
		}

		#region MapSurrounds

		/// <summary>
		/// Creates the north arrow surround internal.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <param name="narrowInfo">The narrow information.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns>an element</returns>
		internal NorthArrow CreateNorthArrowSurroundInternal(IElementContainer elementContainer, Geometry frameOrLocation,
													NorthArrowInfo narrowInfo, string elementName, ElementInfo elementInfo)
		{
			//save the current defaults
			var xml = LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml;

			//replace w/ styles
			if (narrowInfo.NorthArrowStyleItem != null)
			{
				var xmlS = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(narrowInfo.NorthArrowStyleItem.NorthArrow);
				// Only the style XML is swapped, and it is swapped only when a style item is
				// given, so the finally block restores it under the same condition. The element
				// type passed below is read from the current default, which this line has just
				// replaced.
				LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml = xmlS;
			}

			string gXml = GetGeometryXml(frameOrLocation);
			try
			{
				// The north arrow type is taken from whatever north arrow style XML is the default
				// at this moment. That is either the style item swapped in above or the prior
				// default left untouched.
				return ElementFactoryInternal.CreateElement(elementContainer, NewNorthArrowTool.GetNorthArrowType(LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml), elementName, gXml, narrowInfo, Progressor.None) as NorthArrow;
			}
			finally
			{
				//restore the default north arrow style regardless
				if (narrowInfo.NorthArrowStyleItem != null)
					LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml = xml;
			}
		}

		/// <summary>
		/// Creates the scale bar surround internal.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <param name="scaleBarInfo">The scale bar information.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns>an element</returns>
		internal ScaleBar CreateScaleBarSurroundInternal(IElementContainer elementContainer, Geometry frameOrLocation,
															ScaleBarInfo scaleBarInfo, string elementName, ElementInfo elementInfo)
		{
			//save the current defaults
			var scaleBarStyleXml = LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml;

			ServiceContracts.LayoutElementType mst = ServiceContracts.LayoutElementType.SingleDivisionScaleBar;
			if (scaleBarInfo.ScaleBarStyleItem != null)
			{
				//replace defaults with the scale bar style
				var xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(scaleBarInfo.ScaleBarStyleItem.ScaleBar);
				LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml = xml;

				// A dual scale bar is detected by its CIM type name appearing in the serialized
				// style XML. Every other style, and the case with no style item, keeps the single
				// division scale bar type.
				if (xml.Contains("CIMDualScaleBar"))
					mst = ServiceContracts.LayoutElementType.DualScaleLine;
			}

			string gXml = GetGeometryXml(frameOrLocation);
			try
			{
				return ElementFactoryInternal.CreateElement(elementContainer, mst, elementName, gXml, scaleBarInfo, Progressor.None) as ScaleBar;
			}
			finally
			{
				//restore the default scale bar style regardless
				if (scaleBarInfo.ScaleBarStyleItem != null)
					LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml = scaleBarStyleXml;
			}
		}

		/// <summary>
		/// Creates the table frame surround internal.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <param name="tableFrameInfo">The table frame information.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns>an element</returns>
		internal TableFrame CreateTableFrameSurroundInternal(IElementContainer elementContainer, Geometry frameOrLocation,
															TableFrameInfo tableFrameInfo, string elementName, ElementInfo elementInfo)
		{
			//save the current defaults
			var tableFrameStyleXml = LayoutsModule.InsertDefaults.DefaultTableFrameStyleXml;

			if (tableFrameInfo.TableFrameStyleItem != null)
			{
				var xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(tableFrameInfo.TableFrameStyleItem.TableFrame);
				LayoutsModule.InsertDefaults.DefaultTableFrameStyleXml = xml;
			}

			try
			{
				// The geometry is converted inside the try block, so a failure during conversion
				// still restores the table frame style.
				string gXml = GetGeometryXml(frameOrLocation);
				return ElementFactoryInternal.CreateElement(elementContainer, (ServiceContracts.LayoutElementType)tableFrameInfo.MapSurroundType, elementName, gXml, tableFrameInfo, Progressor.None) as TableFrame;
			}
			finally
			{
				//restore the default table frame style regardless
				if (tableFrameInfo.TableFrameStyleItem != null)
					LayoutsModule.InsertDefaults.DefaultTableFrameStyleXml = tableFrameStyleXml;
			}
		}

		/// <summary>
		/// Creates the legend surround internal.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <param name="legendInfo">The legend information.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns>an element</returns>
		internal Legend CreateLegendSurroundInternal(IElementContainer elementContainer, Geometry frameOrLocation,
																				LegendInfo legendInfo, string elementName, ElementInfo elementInfo)
		{
			//save the current defaults
			var legendStyleXml = LayoutsModule.InsertDefaults.DefaultLegendStyleXml;

			if (legendInfo.LegendStyleItem != null)
			{
				var xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(legendInfo.LegendStyleItem.Legend);
				LayoutsModule.InsertDefaults.DefaultLegendStyleXml = xml;
			}

			try
			{
				// As with table frames, the geometry is converted inside the try block, so the
				// legend style is restored even if conversion throws.
				string gXml = GetGeometryXml(frameOrLocation);
				return ElementFactoryInternal.CreateElement(elementContainer, (ServiceContracts.LayoutElementType)legendInfo.MapSurroundType, elementName, gXml, legendInfo, Progressor.None) as Legend;
			}
			finally
			{
				//restore the default legend style regardless
				if (legendInfo.LegendStyleItem != null)
					LayoutsModule.InsertDefaults.DefaultLegendStyleXml = legendStyleXml;
			}
		}

		/// <summary>
		/// Creates the generic surround internal.
		/// </summary>
		/// <param name="elementContainer">The element container.</param>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <param name="mapSurroundInfo">The map surround information.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="elementInfo">The element information.</param>
		/// <returns>an element</returns>
		internal MapSurround CreateGenericSurroundInternal(IElementContainer elementContainer, Geometry frameOrLocation,
															MapSurroundInfo mapSurroundInfo, string elementName, ElementInfo elementInfo)
		{
			string gXml = GetGeometryXml(frameOrLocation);
			return ElementFactoryInternal.CreateElement(elementContainer, (ServiceContracts.LayoutElementType)mapSurroundInfo.MapSurroundType, elementName, gXml, mapSurroundInfo, Progressor.None) as MapSurround;
		}

		/// <summary>
		/// Gets the geometry XML.
		/// </summary>
		/// <param name="frameOrLocation">The frame or location.</param>
		/// <returns>an xml string</returns>
		private string GetGeometryXml(Geometry frameOrLocation)
		{
			string gXml = "";
			MapPoint location = frameOrLocation as MapPoint;

			//treat as a location (point) if geometry type is point
			if (location != null)
			{
				gXml = (location).ToXml();
			}
			else
			{
				// Any non-point frame is reduced to its extent. A surround is therefore always
				// framed by an axis-aligned rectangle.
				var poly = PolygonBuilderEx.CreatePolygon(frameOrLocation.Extent);
				gXml = poly.ToXml();
			}
			return gXml;
		}

		#endregion

		#endregion

		#region GroupElement

		///<summary>
		///Creates a <see cref="GroupElement"/> on the specified <see cref="ArcGIS.Desktop.Mapping.IElementContainer"/>.
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="elements">The elements to have in the group element. Optional, but not supported for <see cref="SelectionCapabilities.HasExplicitGroups"/>. An empty group element is created if null.</param>
		///<param name="elementName">The name of the element to create.</param> 
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<param name="groupElementInfo">Used to set the element's properties after it is created.</param>
		///<returns>Returns a <see cref="GroupElement"/>if created, otherwise returns null.</returns>
		public GroupElement CreateGroupElement(IElementContainer elementContainer, IEnumerable<Element> elements = null,
													string elementName = "", bool select = true, ElementInfo groupElementInfo = null)
		{
			if (elements == null)
				elements = new List<Element>();

			LayoutUtil.EnsureCIMThread();
			var realElements = new List<Element>();
			foreach (var element in elements)
			{
				// Only elements found by name in this container are grouped. Elements with unknown
				// names are dropped silently rather than raising an error.
				var ele = elementContainer.FindElement(element.Name) as Element;
				if (ele != null)
					realElements.Add(ele);
			}

			// The group is created empty first, and the members are moved in afterwards. Passing
			// null geometry is how an empty group is created.
			GroupElement groupElement = ElementFactoryInternal.CreateElement(elementContainer, ServiceContracts.LayoutElementType.GroupElement, elementName, null, Progressor.None) as GroupElement;

			if (groupElement is null)
				return null;

			if (realElements.Count() > 0)
			{
				// An index of -1 is passed for the insertion position into the group's own
				// container.
				groupElement.AddElement(groupElement.Container, realElements.ToArray(), -1);
			}

			ApplyElementInfo(groupElement, groupElementInfo);

			if (!select)
				elementContainer.UnselectElements(new[] { groupElement.Name }, true, true);//quick

			return groupElement;
		}

		///<summary>
		///Creates and <see cref="Element"/> from the supplied <see cref="ArcGIS.Core.CIM.CIMElement"/>
		///</summary>
		///<param name="elementContainer">The layout or group element to create the element on.</param> 
		///<param name="cimElement">The <see cref="ArcGIS.Core.CIM.CIMElement"/>.</param>
		///<param name="select">Indicates whether the created element should be selected. Defaults to true.</param>
		///<returns>Returns a <see cref="Element"/> if created, otherwise returns null.</returns>
		///<remarks> 
		/// <para>
		/// Once the cim element has been created, to determine 'what it is', query the cim element's type
		/// (of the return value) etc. For example, to see if the created cim element is a north arrow 
		/// test the created cim element - check that the cim element is of type <see cref="ArcGIS.Core.CIM.CIMGraphicElement"/> and 
		/// the graphic associated with the element is of type <see cref="ArcGIS.Core.CIM.CIMPolygonGraphic"/> and the local part
		/// of the s shape description that the url equals north arrow.
		/// </para>
		///</remarks>> 
		public Element CreateElement(IElementContainer elementContainer, CIMElement cimElement, bool select = true)
		{
			LayoutUtil.EnsureCIMThread();
			if (cimElement == null)
				throw new ArgumentNullException("cimElement");

			// Group elements must go through CreateGroupElement, because there the members are
			// resolved against the container and then moved into the group.
			if (cimElement is CIMGroupElement)
				throw new NotSupportedException("Use ElementFactory.CreateGroupElement(...) to create a group element.");

			return ElementFactoryInternal.CreateElement(elementContainer, cimElement, select);
		}

		#endregion
	}
}
