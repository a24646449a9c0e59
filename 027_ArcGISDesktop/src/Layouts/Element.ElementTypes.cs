using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Reports;
using System.Drawing;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Base class for all layout elements.
	/// </summary>
	public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
	{
		#region Internal

		/// <summary>
		/// set an element flag
		/// </summary>
		/// <param name="flagType">flag type</param>
		/// <param name="includeChildren">include child elements/element parts</param>
		/// <param name="flag">value to set</param>
		internal void SetFlag(ServiceContracts.ElementFlagTypes flagType, bool includeChildren, bool flag)
		{
			// The flag calls below must run on the CIM thread.
			LayoutUtil.EnsureCIMThread();

			// don't set if they're already set
			if (flag != GetFlag(flagType))
			{
				ElementUtil.SetElementFlag(_host, new string[] { Name }, flagType, new bool[] { flag }, Progressor.None);
			}

			if (includeChildren)
			{
				// partIDs is a deferred query, so each Count and ToArray call re-runs GetParts.
				// The names, ids and values arrays are index-aligned and always the same length.
				var partIDs = ElementPart.GetParts(this, null).Select(p => ElementPart.GetID(this, p));
				var names = Enumerable.Repeat(Name, partIDs.Count());
				var values = Enumerable.Repeat(flag, partIDs.Count());
				// Part flags are written only for elements hosted by a Layout. For any other host,
				// includeChildren has no effect on parts.
				if (_host is Layout)
					(_host as Layout).SetElementPartFlag(names.ToArray(), partIDs.ToArray(), flagType, values.ToArray(), Progressor.None);
			}
		}

		/// <summary>
		/// Does nothing when the host is not a Layout.
		/// </summary>
		internal async Task SetPartFlagAsync(string partID, ServiceContracts.ElementFlagTypes flagType, bool flag)
		{
			if (_host is Layout)
				await (_host as Layout).SetElementPartFlagAsync(new string[] { Name }, new string[] { partID }, flagType, new bool[] { flag }, Progressor.None);
		}

		/// <summary>
		/// Child elements (children of a group or report section) cannot be individually locked
		/// </summary>
		internal bool LockEnabled
		{
			// True for top-level elements (null parent) and for children of a report section.
			// False only for direct children of a group that is not a report section.
			get { return _parent is ReportSectionElement || !(_parent is GroupElement); }
		}

		/// <summary>
		/// With exactly one element, the sheet title uses that element's name; otherwise it uses
		/// typeName. An Element name is checked last, so it takes precedence over a CIMElement
		/// name.
		/// </summary>
		internal static bool ShowProperties(string typeName, string sheetID, string defaultPageID, params object[] elements)
		{
			var name = typeName;
			if (elements.Length == 1)
			{
				CIMElement cim = elements[0] as CIMElement;
				if (cim != null)
				{
					name = cim.Name;
				}

				Element ele = elements[0] as Element;
				if (ele != null)
				{
					name = ele.Name;
				}
			}

			var title = string.Format(Resources.ElementPropertySheetTitle, name);
			var result = PropertySheet.ShowDialog(sheetID, title, defaultPageID, elements);
			// Reading Value on the nullable dialog result throws InvalidOperationException if the
			// sheet returns null.
			return result.Value;
		}

		/// <summary>
		/// False when this is not a text graphic or when its text is null or empty. The type
		/// argument is passed through unchanged.
		/// </summary>
		internal bool IsDynamicText(string type)
		{
			var cim = (CIMElement as CIMGraphicElement)?.Graphic as CIMTextGraphicBase;
			var text = cim?.Text;
			if (String.IsNullOrEmpty(text))
				return false;

			return DynamicTextUtil.ContainsDynamicText(text, type);
		}

		internal string GetText()
		{
			// Null when the element is not a text graphic.
			var cim = (CIMElement as CIMGraphicElement)?.Graphic as CIMTextGraphicBase;
			return cim?.Text;
		}

		/// <summary>
		/// Matches on exact type strings, so only those two classes count. A subclass of either is
		/// not treated as text here.
		/// </summary>
		internal static bool IsTextElement(Element element)
		{
			if (element == null)
				return false;

			return element.GetTypeString() == "ArcGIS.Desktop.Layouts.ParagraphElement" ||
					element.GetTypeString() == "ArcGIS.Desktop.Layouts.TextElement";
		}

		/// <summary>
		/// A null element gives false, because the null-conditional comparison never equals an enum
		/// value.
		/// </summary>
		internal static bool IsStraightOrLineText(Element element)
		{
			return element?.ElementType == ServiceContracts.LayoutElementType.PointText ||
				element?.ElementType == ServiceContracts.LayoutElementType.SplinedText;
		}

		internal static bool IsRectangleText(Element element)
		{
			return element?.ElementType == ServiceContracts.LayoutElementType.RectangleParagraph;
		}

		/// <summary>
		/// Returns 0 for null, for non-graphic elements and for graphics that are not paragraph
		/// text.
		/// </summary>
		internal static int GetParagraphColumnCount(Element element)
		{
			var graphicElement = element as GraphicElement;
			var graphicParagraph = graphicElement?.Graphic as CIMParagraphTextGraphic;
			return graphicParagraph?.ColumnCount ?? 0;
		}

		/// <summary>
		/// A map frame counts only while it has grids. Every other listed type counts
		/// unconditionally.
		/// </summary>
		internal static bool HasTextStyle(Element element)
		{
			if (element == null)
				return false;

			return element.GetTypeString() == "ArcGIS.Desktop.Layouts.ParagraphElement" ||
					element.GetTypeString() == "ArcGIS.Desktop.Layouts.TextElement" ||
					element is ScaleBar ||
					element is Legend ||
					element is TableFrame ||
					(element is MapFrame && (element as MapFrame).HasGrids) ||
					element is TopoNorthArrow ||
					element is ElevationGuideBar ||
					element is MeterReferenceGuide ||
					element is SlopeGuide ||
					element is ProductFeatureGuide ||
					element is ProductGridStreetIndex ||
					element is GlossaryTable ||
					element is AviationNorthArrow ||
					element is CruisingAltitudeDiagram ||
					element is AviationVerticalScaleBar;
		}

		/// <summary>
		/// Paragraph, picture and group elements count as frames here, alongside map frames,
		/// surrounds and chart frames. The result drives the FrameElement name for mixed
		/// selections.
		/// </summary>
		private static bool IsFrameElement(Element element)
		{
			if (element == null)
				return false;

			return element is MapFrame ||
				element is MapSurround ||
				element is ChartFrame ||
				element.GetTypeString() == "ArcGIS.Desktop.Layouts.ParagraphElement" ||
				element.GetTypeString() == "ArcGIS.Desktop.Layouts.PictureElement" ||
				element.GetTypeString() == "ArcGIS.Desktop.Layouts.GroupElement" ||
				element.GetTypeString() == "ArcGIS.Desktop.Layouts.AttachmentFrame" ||
				element is CruisingAltitudeDiagram ||
				element is AviationVerticalScaleBar;
		}

		/// <summary>
		/// An element is treated as a map graphic when its host is a graphics layer rather than a
		/// layout. Such elements cannot be locked or spell-checked.
		/// </summary>
		internal virtual bool IsMapGraphic => _host is GraphicsLayer;

		internal virtual bool CanLock => !IsMapGraphic;

		internal virtual bool SupportsSpellCheck => !IsMapGraphic;

		/// <summary>
		/// Paragraph and map frame shapes are included because their outlines are polygons.
		/// </summary>
		internal static bool IsPolygonElement(Element element)
		{
			if (element == null)
				return false;

			switch (element.ElementType)
			{
				case ServiceContracts.LayoutElementType.Polygon:
				case ServiceContracts.LayoutElementType.Rectangle:
				case ServiceContracts.LayoutElementType.Circle:
				case ServiceContracts.LayoutElementType.Ellipse:
				case ServiceContracts.LayoutElementType.Lasso:
				case ServiceContracts.LayoutElementType.Triangle:
				case ServiceContracts.LayoutElementType.RightTriangle:
				case ServiceContracts.LayoutElementType.Cross:
				case ServiceContracts.LayoutElementType.X:
				case ServiceContracts.LayoutElementType.RoundedRectangle:
				case ServiceContracts.LayoutElementType.HalfCircle:
				case ServiceContracts.LayoutElementType.Cloud:
				case ServiceContracts.LayoutElementType.OneSidedBlockArrow:
				case ServiceContracts.LayoutElementType.TwoSidedBlockArrow:
				case ServiceContracts.LayoutElementType.PolygonParagraph:
				case ServiceContracts.LayoutElementType.RectangleParagraph:
				case ServiceContracts.LayoutElementType.CircleParagraph:
				case ServiceContracts.LayoutElementType.EllipseParagraph:
				case ServiceContracts.LayoutElementType.PolygonMapFrame:
				case ServiceContracts.LayoutElementType.RectangleMapFrame:
				case ServiceContracts.LayoutElementType.CircleMapFrame:
				case ServiceContracts.LayoutElementType.EllipseMapFrame:
				case ServiceContracts.LayoutElementType.LassoMapFrame:
					return true;
			}

			return false;
		}

		/// <summary>
		/// The three Integration types are allowed here even though IsPolygonElement does not list
		/// them.
		/// </summary>
		internal static bool SupportsCornerRounding(Element element)
		{
			if (element == null)
				return false;

			var eType = element.ElementType;
			if ((eType == ServiceContracts.LayoutElementType.Rectangle) ||
				(eType == ServiceContracts.LayoutElementType.RoundedRectangle) ||
				(eType == ServiceContracts.LayoutElementType.RectangleParagraph) ||
				(eType == ServiceContracts.LayoutElementType.RectangleMapFrame) ||
				(eType == ServiceContracts.LayoutElementType.CloudsIntegration) ||
				(eType == ServiceContracts.LayoutElementType.OvalWingletIntegration) ||
				(eType == ServiceContracts.LayoutElementType.OvalWinglet2Integration))
				return true;

			return false;
		}

		/// <summary>
		/// SplinedText is listed, so spline text is treated both as a line and as text by
		/// IsStraightOrLineText.
		/// </summary>
		internal static bool IsLineElement(Element element)
		{
			if (element == null)
				return false;

			switch (element.ElementType)
			{
				case ServiceContracts.LayoutElementType.Line:
				case ServiceContracts.LayoutElementType.BezierCurve:
				case ServiceContracts.LayoutElementType.OpenLasso:
				case ServiceContracts.LayoutElementType.Arc:
				case ServiceContracts.LayoutElementType.OneSidedLinearArrow:
				case ServiceContracts.LayoutElementType.TwoSidedLinearArrow:
				case ServiceContracts.LayoutElementType.OneSidedCurvedArrow:
				case ServiceContracts.LayoutElementType.TwoSidedCurvedArrow:
				case ServiceContracts.LayoutElementType.SplinedText:
					return true;
			}

			return false;
		}

		#region GetType

		/// <summary>
		/// Returns null when nothing is selected. A multi-selection of different runtime types, or
		/// one mixing plain and dual scale bars, gives the generic Element name. Otherwise the
		/// first selected element's type decides, and shapes collapse into the broad Graphic and
		/// Text names.
		/// </summary>
		internal static string GetGUITypeString()
		{
			var selected = ElementUtil.SelectedElements;
			if (selected == null || !selected.Any())
				return null;

			if (selected.Length > 1)
			{
				var distinctTypes = selected.Select(e => e.GetType()).Distinct().Count();
				if (distinctTypes > 1)
					return Resources.Element;

				if (ScaleBar.IsBothScaleBarAndDualScaleBarSelected(selected))
					return Resources.Element;
			}

			// Past the checks above, every selected element shares one runtime type, so the first
			// element stands for the whole selection.
			var elementType = GetSelectedElementType();
			switch (elementType)
			{
				case ServiceContracts.LayoutElementType.Point:
				case ServiceContracts.LayoutElementType.Line:
				case ServiceContracts.LayoutElementType.BezierCurve:
				case ServiceContracts.LayoutElementType.OpenLasso:
				case ServiceContracts.LayoutElementType.Polygon:
				case ServiceContracts.LayoutElementType.Rectangle:
				case ServiceContracts.LayoutElementType.Circle:
				case ServiceContracts.LayoutElementType.Ellipse:
				case ServiceContracts.LayoutElementType.Lasso:
				case ServiceContracts.LayoutElementType.Triangle:
				case ServiceContracts.LayoutElementType.RightTriangle:
				case ServiceContracts.LayoutElementType.Cross:
				case ServiceContracts.LayoutElementType.X:
				case ServiceContracts.LayoutElementType.RoundedRectangle:
				case ServiceContracts.LayoutElementType.Arc:
				case ServiceContracts.LayoutElementType.HalfCircle:
				case ServiceContracts.LayoutElementType.Cloud:
				case ServiceContracts.LayoutElementType.OneSidedLinearArrow:
				case ServiceContracts.LayoutElementType.TwoSidedLinearArrow:
				case ServiceContracts.LayoutElementType.OneSidedCurvedArrow:
				case ServiceContracts.LayoutElementType.TwoSidedCurvedArrow:
				case ServiceContracts.LayoutElementType.OneSidedBlockArrow:
				case ServiceContracts.LayoutElementType.TwoSidedBlockArrow:
					return Resources.Graphic;

				case ServiceContracts.LayoutElementType.PointText:
				case ServiceContracts.LayoutElementType.SplinedText:
				case ServiceContracts.LayoutElementType.PolygonParagraph:
				case ServiceContracts.LayoutElementType.RectangleParagraph:
				case ServiceContracts.LayoutElementType.CircleParagraph:
				case ServiceContracts.LayoutElementType.EllipseParagraph:
				case ServiceContracts.LayoutElementType.AutoText:
					return Resources.Text;

				case ServiceContracts.LayoutElementType.Picture:
					return Resources.Picture;

				case ServiceContracts.LayoutElementType.DynamicPicture:
					return Resources.ElementDynamicPicture;

				case ServiceContracts.LayoutElementType.GroupElement:
					return Resources.Group;

				default:
					return GetHumanReadableTypeString(elementType);
			}
		}

		/// <summary>
		/// Passing None, the default, means "use the first selected element's type". Types that
		/// match no case here are handed to the report module's hook. The result is an empty string
		/// when that hook is absent or returns null.
		/// </summary>
		internal static string GetHumanReadableTypeString(ServiceContracts.LayoutElementType type = ServiceContracts.LayoutElementType.None)
		{
			if (type == ServiceContracts.LayoutElementType.None)
				type = GetSelectedElementType();

			switch (type)
			{
				// Graphics
				case ServiceContracts.LayoutElementType.Point:
					return Resources.Point;

				case ServiceContracts.LayoutElementType.Arc:
					return Resources.Arc;

				case ServiceContracts.LayoutElementType.OneSidedLinearArrow:
				case ServiceContracts.LayoutElementType.TwoSidedLinearArrow:
				case ServiceContracts.LayoutElementType.OneSidedCurvedArrow:
				case ServiceContracts.LayoutElementType.TwoSidedCurvedArrow:
					return Resources.LineArrow;

				case ServiceContracts.LayoutElementType.Line:
					return Resources.Line;

				case ServiceContracts.LayoutElementType.BezierCurve:
					return Resources.BezierCurve;

				case ServiceContracts.LayoutElementType.OpenLasso:
					return Resources.OpenLasso;

				case ServiceContracts.LayoutElementType.Triangle:
					return Resources.Triangle;

				case ServiceContracts.LayoutElementType.RightTriangle:
					return Resources.RightTriangle;

				case ServiceContracts.LayoutElementType.Cross:
					return Resources.Cross;

				case ServiceContracts.LayoutElementType.X:
					return Resources.LayoutX;

				case ServiceContracts.LayoutElementType.HalfCircle:
					return Resources.HalfCircle;

				case ServiceContracts.LayoutElementType.RoundedRectangle:
					return Resources.RoundedRectangle;

				case ServiceContracts.LayoutElementType.Cloud:
					return Resources.Cloud;

				case ServiceContracts.LayoutElementType.OneSidedBlockArrow:
				case ServiceContracts.LayoutElementType.TwoSidedBlockArrow:
					return Resources.BlockArrow;

				case ServiceContracts.LayoutElementType.Polygon:
					return Resources.Polygon;

				case ServiceContracts.LayoutElementType.Rectangle:
					return Resources.Rectangle;

				case ServiceContracts.LayoutElementType.Circle:
					return Resources.Circle;

				case ServiceContracts.LayoutElementType.Ellipse:
					return Resources.Ellipse;

				case ServiceContracts.LayoutElementType.Lasso:
					return Resources.Lasso;

				// Texts
				case ServiceContracts.LayoutElementType.PointText:
				case ServiceContracts.LayoutElementType.SplinedText:
				case ServiceContracts.LayoutElementType.PolygonParagraph:
				case ServiceContracts.LayoutElementType.RectangleParagraph:
				case ServiceContracts.LayoutElementType.CircleParagraph:
				case ServiceContracts.LayoutElementType.EllipseParagraph:
				case ServiceContracts.LayoutElementType.AutoText:
					return Resources.PointText;

				// Pictures
				case ServiceContracts.LayoutElementType.Picture:
					return Resources.Picture;

				case ServiceContracts.LayoutElementType.DynamicPicture:
					return Resources.ElementDynamicPicture;

				// Surrounds
				case ServiceContracts.LayoutElementType.PolygonMapFrame:
				case ServiceContracts.LayoutElementType.RectangleMapFrame:
				case ServiceContracts.LayoutElementType.CircleMapFrame:
				case ServiceContracts.LayoutElementType.EllipseMapFrame:
				case ServiceContracts.LayoutElementType.LassoMapFrame:
					return Resources.MapFrame;

				case ServiceContracts.LayoutElementType.GroupElement:
					return Resources.Group;

				case ServiceContracts.LayoutElementType.MarkerNorthArrow:
					return Resources.NorthArrow;

				case ServiceContracts.LayoutElementType.ScaleLine:
				case ServiceContracts.LayoutElementType.SteppedScaleLine:
				case ServiceContracts.LayoutElementType.SingleDivisionScaleBar:
				case ServiceContracts.LayoutElementType.HollowScaleBar:
				case ServiceContracts.LayoutElementType.AlternatingScaleBar:
				case ServiceContracts.LayoutElementType.DoubleAlternatingScaleBar:
					return Resources.ScaleBar;

				case ServiceContracts.LayoutElementType.Legend:
					return Resources.Legend;

				case ServiceContracts.LayoutElementType.Chart:
					return Resources.ChartFrame;

				case ServiceContracts.LayoutElementType.Table:
					return Resources.TableFrame;

				case ServiceContracts.LayoutElementType.TopoNorthArrow:
					return Resources.NorthArrow;

				case ServiceContracts.LayoutElementType.MeterReferenceGuide:
					return Resources.MeterReferenceGuide;

				case ServiceContracts.LayoutElementType.ElevationGuideBar:
					return Resources.ElevationGuideBar;

				case ServiceContracts.LayoutElementType.TerrainObstacleProfile:
					return Resources.TerrainObstacleProfile;

				case ServiceContracts.LayoutElementType.SlopeGuide:
					return Resources.SlopeGuide;

				case ServiceContracts.LayoutElementType.ProductFeatureGuide:
					return Resources.ProductFeatureGuide;

				case ServiceContracts.LayoutElementType.ProductGridStreetIndex:
					return Resources.ProductGridStreetIndex;

				case ServiceContracts.LayoutElementType.GlossaryTable:
					return Resources.GlossaryTable;

				case ServiceContracts.LayoutElementType.Attachment:
					return Resources.AttachmentFrame;

				case ServiceContracts.LayoutElementType.AviationNorthArrow:
					return Resources.NorthArrow;

				case ServiceContracts.LayoutElementType.CruisingAltitudeDiagram:
					return Resources.CruisingAltitudeDiagram;

				case ServiceContracts.LayoutElementType.AviationVerticalScaleBar:
					return Resources.AviationVerticalScaleBar;

				case ServiceContracts.LayoutElementType.DualScaleLine:
				case ServiceContracts.LayoutElementType.DualHollowScaleBar:
				case ServiceContracts.LayoutElementType.DualAlternatingScaleBar:
					return Resources.DualScaleBar;

				// Catch All if above returns None for the CIMElement.
				case ServiceContracts.LayoutElementType.None:
					switch (GetSelectedTypeString(null))
					{
						case "ArcGIS.Desktop.Layouts.Element":
							return Resources.Element;

						// Generic
						case "ArcGIS.Desktop.Layouts.GroupElement":
							return Resources.SEGroup;

						// Takes care of all Graphics
						case "ArcGIS.Desktop.Layouts.PointElement":
							return Resources.SEPoint;

						case "ArcGIS.Desktop.Layouts.LineElement":
							return Resources.SELine;

						case "ArcGIS.Desktop.Layouts.PolygonElement":
							return Resources.SEPolygon;

						// Takes care of all Texts (STLE/NSTLE/PPE/RPE/CPE/EPE)
						case "ArcGIS.Desktop.Layouts.TextElement":
							return Resources.SEText;

						case "ArcGIS.Desktop.Layouts.ParagraphElement":
							return Resources.SEParagraph;

						case "ArcGIS.Desktop.Layouts.PictureElement":
							return Resources.SEPicture;

						// Surrounds
						case "ArcGIS.Desktop.Layouts.FrameElement":
							return Resources.SEFrame;

						case "ArcGIS.Desktop.Layouts.MapSurround":
							return Resources.SEMapSurround;

						case "ArcGIS.Desktop.Layouts.NorthArrow":
							return Resources.SENorthArrow;

						case "ArcGIS.Desktop.Layouts.ScaleLine":
						case "ArcGIS.Desktop.Layouts.ScaleBar":
							return Resources.SEScaleBar;

						case "ArcGIS.Desktop.Layouts.Legend":
							return Resources.SELegend;

						case "ArcGIS.Desktop.Layouts.ChartFrame":
							return Resources.SEChartFrame;

						case "ArcGIS.Desktop.Layouts.TableFrame":
							return Resources.SETableFrame;

						case "ArcGIS.Desktop.Layouts.MapFrame":
							return Resources.SEMapFrame;

						case "ArcGIS.Desktop.Internal.Layouts.TopoNorthArrow":
							return Resources.SENorthArrow;

						case "ArcGIS.Desktop.Internal.Layouts.MeterReferenceGuide":
							return Resources.SEMeterReferenceGuide;

						case "ArcGIS.Desktop.Layouts.ElevationGuideBar":
							return Resources.SEElevationGuideBar;

						case "ArcGIS.Desktop.Internal.Layouts.SlopeGuide":
							return Resources.SESlopeGuide;

						case "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide":
							return Resources.SEProductFeatureGuide;

						case "ArcGIS.Desktop.Layouts.ProductGridStreetIndex":
							return Resources.SEProductGridStreetIndex;

						case "ArcGIS.Desktop.Layouts.GlossaryTable":
							return Resources.SEGlossaryTable;

						case "ArcGIS.Desktop.Internal.Layouts.ProfileFrame":
							return Resources.TerrainObstacleProfile;

						case "ArcGIS.Desktop.Layouts.AttachmentFrame":
							return Resources.SEAttachmentFrame;

						case "ArcGIS.Desktop.Internal.Layouts.AviationNorthArrow":
							return Resources.SENorthArrow;

						case "ArcGIS.Desktop.Internal.Layouts.CruisingAltitudeDiagram":
							return Resources.CruisingAltitudeDiagram;

						case "ArcGIS.Desktop.Internal.Layouts.AviationVerticalScaleBar":
							return Resources.AviationVerticalScaleBar;

						case "ArcGIS.Desktop.Layouts.DualScaleLine":
						case "ArcGIS.Desktop.Layouts.DualScaleBar":
							return Resources.SEDualScaleBar;
					}
					// An unmatched type string falls through to the report hook below, the same as
					// an unmatched enum value.
					break;
			}

			// ask the report module if it has a string representation of this elemenet type
			return LayoutsModule.ReportHook?.GetHumanReadableTypeString(type) ?? string.Empty;
		}

		/// <summary>
		/// Get the element type of the first selected element
		/// </summary>
		/// <param name="selectedElements">elements to get the type of - use <see cref="ElementUtil.SelectedElements"/></param>
		/// <returns>layout element type</returns>
		internal static ServiceContracts.LayoutElementType GetSelectedElementType(Element[] selectedElements = null)
		{
			// A null argument means the current selection is used. A null or empty selection gives
			// None.
			if (selectedElements == null)
				selectedElements = ElementUtil.SelectedElements;

			if (selectedElements == null || !selectedElements.Any())
				return ServiceContracts.LayoutElementType.None;

			var element = selectedElements.FirstOrDefault();
			// A null first entry also gives None.
			if (element == null)
				return ServiceContracts.LayoutElementType.None;

			return element.ElementType;
		}


		/// <summary>
		/// Get a string representation of the first selected element
		/// </summary>
		/// <param name="elements">Elements to get the type of or null (defaults to ElementUtil.SelectedElements)</param>
		/// <returns>A full type string for the selected element, or any TextElements and ScaleBars
		/// that may be selected</returns>
		internal static string GetSelectedTypeString(Element[] elements = null)
		{
			string layoutTypeString = GetSelectedTypeString(true, elements); // ignore text elements unless it is what is selected

			//No other element types are selected
			if (string.IsNullOrEmpty(layoutTypeString))
			{
				layoutTypeString = GetSelectedTypeString(false, elements); //Get the MagicString for PointText, RectangleParagraph etc.
			}
			return layoutTypeString;
		}

		/// <summary>
		/// Gets a string representation of selected elements (the first element)
		/// </summary>
		/// <param name="ignoreText">Should text elements be ignored</param>
		/// <param name="elements">Type of the elements</param>
		/// <returns>Full type string for the selected element, or any TextElements and ScaleBars that may be selected</returns>
		internal static string GetSelectedTypeString(bool ignoreText, Element[] elements = null)
		{
			if (elements == null)
				elements = ElementUtil.SelectedElements;

			if (elements == null)
				return string.Empty;

			string layoutTypeString = string.Empty;
			bool? allMapSurrounds = null;
			bool? allFrameElements = null;
			bool? allTextElements = null;

			foreach (var element in elements)
			{
				// With ignoreText set, text and paragraph elements take no part in the type string
				// or the flags, so [TextElement, MapFrame] gives the MapFrame string.
				if (!ignoreText || !IsTextElement(element))
				{
					if (string.IsNullOrEmpty(layoutTypeString))
					{
						layoutTypeString = element.GetTypeString();
						allMapSurrounds = element is MapSurround;
						allFrameElements = IsFrameElement(element);
						allTextElements = IsTextElement(element);
					}
					else
					{
						// Comparison is on the exact type string, so two subclasses of one base
						// still count as different types here.
						if (element.GetTypeString() != layoutTypeString)
							layoutTypeString = "ArcGIS.Desktop.Layouts.Element"; // use the generic string

						allMapSurrounds = allMapSurrounds.GetValueOrDefault() && element is MapSurround;
						allFrameElements = allFrameElements.GetValueOrDefault() && IsFrameElement(element);
						allTextElements = allTextElements.GetValueOrDefault() && IsTextElement(element);
					}
				}
			}

			//Special Case: Scale Bars are in the layout XML as (ScaleLine)
			//and the element placed on your layout will show up as "ScaleLine" type
			//in UWP, but SE/tool respectfully wants you to know it is a Scale Bar
			if (SelectionIsScaleBars())
			{
				layoutTypeString = "ArcGIS.Desktop.Layouts.ScaleBar";
			}

			//Special Case: Dual Scale Bars are in the layout XML as (DualScaleLine) or (DualScaleBar)
			//and the element placed on your layout will show up as (DualScaleLine) or (DualScaleBar)
			//but SE/tool respectfully wants you to know it is a Dual Scale Bar
			if (SelectionIsDualScaleBars())
			{
				layoutTypeString = "ArcGIS.Desktop.Layouts.DualScaleBar";
			}
			else if (allMapSurrounds.GetValueOrDefault() && layoutTypeString == "ArcGIS.Desktop.Layouts.Element")
			{
				layoutTypeString = "ArcGIS.Desktop.Layouts.MapSurround";
			}
			else if (allFrameElements.GetValueOrDefault() && layoutTypeString == "ArcGIS.Desktop.Layouts.Element")
			{
				layoutTypeString = "ArcGIS.Desktop.Layouts.FrameElement";
			}
			else if (allTextElements.GetValueOrDefault() && layoutTypeString == "ArcGIS.Desktop.Layouts.Element")
			{
				layoutTypeString = "ArcGIS.Desktop.Layouts.ParagraphElement";
			}

			return layoutTypeString;
		}

		#endregion GetType

		#endregion
	}
}
