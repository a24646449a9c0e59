/*
 * Sets up the yFiles styling for link chart graphs: node, edge and edge-label styles, the colors
 * and brushes they use, and how edge and label settings from a link chart are turned into yFiles
 * styles and label placements. ApplyDefaultGraphStyling copies shared defaults from the nested
 * NodeStyler, EdgeStyler and LabelStyler onto a graph. The Get… methods take a link chart drawing
 * or labeling info object and build a matching style. Null input gives the shared default, and an
 * exception is logged and also gives the default. Many static fields are built from fields
 * declared above them, so their textual order is part of how they are initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Helpers;
using static ArcGIS.Desktop.Intelligence.Helpers.ExtensionsForLinkChart;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.Fast;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.LevelOfDetail;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.Virtualization;
using ArcGIS.Desktop.Intelligence.yFiles.Styles.Wrapper;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using ColorConverter = System.Windows.Media.ColorConverter;
using DashStyle = System.Windows.Media.DashStyle;
using DashStyles = System.Windows.Media.DashStyles;
using DefaultLabelStyle = yWorks.Graph.Styles.DefaultLabelStyle;
using FontFamily = ArcGIS.Desktop.Intelligence.Helpers.FontHelper;
using FontStyle = System.Windows.FontStyle;
using FontStyles = System.Windows.FontStyles;

namespace ArcGIS.Desktop.Intelligence.yFiles.Helpers
{
	/// <summary>
	/// Only ApplyDefaultGraphStyling is a method of the outer class, and calling it is what first
	/// loads the nested styler classes and runs their static initializers.
	/// </summary>
	internal static class GraphStyler
	{
		/// <summary>
		/// To assign the default styles of nodes, edges, labels, and label placement to a graph.
		/// </summary>
		/// <param name="graph"></param>
		internal static void ApplyDefaultGraphStyling(IGraph graph)
		{
			//Set defaults
			graph.NodeDefaults.Style = NodeStyler.DefaultNodeStyle;
			graph.EdgeDefaults.Style = EdgeStyler.DefaultEdgeStyle;
			// Edge labels get both a style and a layout parameter here, so new edge labels are
			// placed parallel to the edge. No label defaults are set for nodes.
			graph.EdgeDefaults.Labels.Style = LabelStyler.DefaultLabelStyle;
			graph.EdgeDefaults.Labels.LayoutParameter = LabelStyler.LabelPlacement.DefaultLabelModelParameter;
		}

		/// <summary>
		/// Provides definitions for Node Styler colors and styles
		/// </summary>
		internal static class NodeStyler
		{
			/// <summary>
			/// These static readonly fields must stay above _nodeStyle, because static initializers
			/// run in textual order and a later field would still read 0 when _nodeStyle is built.
			/// </summary>
			internal static readonly double MinimalNodeStyleThreshold = 0.05;
			internal static readonly double IntermediateNodeStyleThreshold = 0.15;
			internal static readonly double DetailedNodeStyleThreshold = 0.3;
			internal static readonly double VirtualizationThreshold = 0.15;

			/// <summary>
			/// One level-of-detail style is built once and shared by every node. Its Styles map
			/// pairs each threshold with a style: a fast style, then intermediate and detailed
			/// control styles named by resource key.
			/// </summary>
			private static readonly WrapperNodeStyle _nodeStyle = new WrapperNodeStyle(new LevelOfDetailNodeStyle
			{
				Styles =
				{
					{MinimalNodeStyleThreshold, new FastNodeStyle()},
					{IntermediateNodeStyleThreshold, new NodeControlNodeStyle("YWorksNodeStyleFeatureNodeIntermediate")},
					{DetailedNodeStyleThreshold, new NodeControlNodeStyle("YWorksNodeStyleFeatureNodeDetailed")}
				}
			});

			/// <summary>
			/// This is an expression-bodied property, so each read makes a new virtualization
			/// decorator, but every decorator wraps the same shared _nodeStyle.
			/// </summary>
			internal static INodeStyle DefaultNodeStyle => new VirtualizationNodeStyleDecorator(VirtualizationThreshold, _nodeStyle);

			internal static Color DefaultNodeColor { get; } = Color.FromRgb(230, 230, 230);
			internal static Color SourceNodeColor { get; } = Colors.LimeGreen;
			internal static Color TargetNodeColor { get; } = Colors.Red;
			internal static Color SourceAndTargetNodeColor { get; } = Colors.DarkOrange;
			internal static Color PathNodeColor { get; } = Colors.RoyalBlue;

			/// <summary>
			/// Built from the RGB channels of DefaultNodeColor, so changing that color also changes
			/// this CIM value.
			/// </summary>
			internal static CIMColor DefaultNodeCIMColor { get; } =
				CIMColor.CreateRGBColor(DefaultNodeColor.R, DefaultNodeColor.G, DefaultNodeColor.B, 100);

			/// <summary>
			/// The brushes are frozen once at type initialization, so they can be shared across
			/// graph items and threads without being copied.
			/// </summary>
			internal static System.Windows.Media.Brush DefaultNodeFillBrush { get; } =
				DefaultNodeColor.GetSolidColorBrushAsFrozen();

			internal static System.Windows.Media.Brush DefaultNodeStrokeBrush { get; } =
				Colors.Gray.GetSolidColorBrushAsFrozen();

			internal static System.Windows.Media.Brush SourceNodeFillBrush { get; } = SourceNodeColor.GetSolidColorBrushAsFrozen();
			internal static System.Windows.Media.Brush TargetNodeFillBrush { get; } = TargetNodeColor.GetSolidColorBrushAsFrozen();

			internal static System.Windows.Media.Brush SourceAndTargetNodeFillBrush { get; } =
				SourceAndTargetNodeColor.GetSolidColorBrushAsFrozen();

			internal static System.Windows.Media.Brush PathNodeFillBrush { get; } = PathNodeColor.GetSolidColorBrushAsFrozen();
		}

		/// <summary>
		/// Provides definitions for Edge Styler colors and styles
		/// </summary>
		internal static class EdgeStyler
		{
			/// <summary>
			/// Thresholds for the edge level-of-detail tiers built in BuildEdgeStyle. They must
			/// stay above DefaultEdgeStyle, whose initializer reads them.
			/// </summary>
			internal static readonly double SimpleEdgeStyleThreshold = 0.001;
			internal static readonly double IntermediateEdgeStyleThreshold = 0.05;
			internal static readonly double DetailedEdgeStyleThreshold = 0.15;
			internal static readonly double DrawBendsThreshold = 0.15;
			internal static readonly double VirtualizationThreshold = 0.15;
			internal static readonly double EdgeLengthThreshold = 10;

			/// <summary>
			/// To select a thickness for edges, e.g. in an OptionsPage.
			/// </summary>
			internal static double DefaultThickness => _defaultThickness;

			/// <summary>
			/// It must be declared before the pens below. Otherwise those pens, and
			/// DefaultEdgeStyle, would be built while this value is still 0.
			/// </summary>
			private static readonly double _defaultThickness = 4;
			private static Pen _solidPen = GetEdgePen(Brushes.Black, DashStyles.Solid, _defaultThickness);
			private static Pen _dotPen = GetEdgePen(Brushes.Black, DashStyles.Dot, _defaultThickness);
			private static Pen _dashPen = GetEdgePen(Brushes.Black, DashStyles.Dash, _defaultThickness);
			private static Pen _dashDotPen = GetEdgePen(Brushes.Black, DashStyles.DashDot, _defaultThickness);
			private static Pen _dashDotDotPen = GetEdgePen(Brushes.Black, DashStyles.DashDotDot, _defaultThickness);

			/// <summary>
			/// The display names here are the same strings that LinkEffectDashStyleStringToClass
			/// maps back to dash styles, so the two must be renamed together.
			/// </summary>
			private static List<LinkChartEdgeStyleItem> LinkEffectList { get; } = new List<LinkChartEdgeStyleItem>
			{
				new LinkChartEdgeStyleItem("Solid", _solidPen),
				new LinkChartEdgeStyleItem("Dot", _dotPen),
				new LinkChartEdgeStyleItem("Dash", _dashPen),
				new LinkChartEdgeStyleItem("DashDot", _dashDotPen),
				new LinkChartEdgeStyleItem("DashDotDot", _dashDotDotPen)
			};

			/// <summary>
			/// Wraps the list built above so it can be bound from the UI. It is created after
			/// LinkEffectList, which must already exist when this initializer runs.
			/// </summary>
			internal static ThreadSafeObservableCollection<LinkChartEdgeStyleItem> LinkEffectObservableCollection { get; } = new ThreadSafeObservableCollection<LinkChartEdgeStyleItem>(LinkEffectList);

			/// <summary>
			/// Provides a default edge style that can be overridden when calling GetEdgeStyleFromLinkChartLinkDrawingInfo
			/// </summary>
			internal static IEdgeStyle DefaultEdgeStyle { get; } = BuildEdgeStyle(LinkChartService.GetBrush("110 110 110"), DashStyles.Solid, _defaultThickness);

			internal static EdgeStyleDecorationInstaller EdgeStyleDecorationInstallerForSelection(
				IEdgeStyle edgeStyle = null)
			{
				// If no style is passed, a selection style is used: solid, default thickness,
				// drawn in the selection color. World-coordinate zoom makes the decoration scale
				// with the graph as the view zooms.
				var esd = new EdgeStyleDecorationInstaller
				{
					EdgeStyle = edgeStyle ?? GetEdgeStyleSelection(DashStyles.Solid, _defaultThickness),
					ZoomPolicy = StyleDecorationZoomPolicy.WorldCoordinates
				};

				return esd;
			}

			/// <summary>
			/// Provides an IEdgeStyle derived from a LinkChartLinkDrawingInfo and optional override color.
			/// </summary>
			/// <param name="drawingInfo">LinkChartLinkDrawingInfo containing IEdgeStyle parameters.</param>
			/// <param name="overrideColor">Optional override color</param>
			/// <returns></returns>
			internal static IEdgeStyle GetEdgeStyleFromLinkChartLinkDrawingInfo(
				LinkChartLinkDrawingInfo drawingInfo, CIMColor overrideColor = null)
			{
				try
				{
					// With no drawing info, the shared DefaultEdgeStyle is returned unchanged,
					// unless an override color is given. In that case a new solid, directional
					// style of default thickness is built in that color.
					if (drawingInfo == null)
						return overrideColor == null
							? DefaultEdgeStyle
							: BuildEdgeStyle(overrideColor.GetSolidColorBrushAsFrozen(), DashStyles.Solid,
								_defaultThickness);

					// The override color, when present, replaces only the link color. Dash style,
					// width and direction still come from the drawing info.
					var colorBrush = (overrideColor ?? drawingInfo.LinkColor).GetSolidColorBrushAsFrozen();
					var dashStyle = SharedCIMAndMappingConversions.GetIntelEdgeLinkDashStyle(drawingInfo.LinkDashStyle);
					var thickness = drawingInfo.LinkWidth;
					var directional = drawingInfo.ShowDirection;
					return BuildEdgeStyle(colorBrush, dashStyle, thickness, directional);
				}
				catch (Exception e)
				{
					// Any failure while building is logged, and the shared default is returned, so
					// callers always get a usable style.
					ProDiagnosticsEventLogger.Instance?.EventLogException(e);
					return DefaultEdgeStyle;
				}
			}

			private static IEdgeStyle BuildEdgeStyle(System.Windows.Media.Brush colorBrush, DashStyle dashStyle, double thickness, bool directional = true)
			{
				// Example: a 4-wide directional link gets a solid-stroke pen and a diamond target
				// arrow scaled by 1.75, both filled with the same brush.
				var edgePen = GetEdgePen(colorBrush, dashStyle, thickness);
				var arrow = directional
					? GetArrow(ArrowType.Diamond, colorBrush, thickness)
					: Arrows.None;
				var polylineEdgeStyle = new PolylineEdgeStyle
				{
					Pen = edgePen,
					SmoothingLength = 10,
					TargetArrow = arrow
				};

				// Three tiers: an empty style, then a fast style with 1.5 times the thickness (6
				// for the default 4), then the full polyline style.
				var levelOfDetailEdgeStyle = new LevelOfDetailEdgeStyle
				{
					Styles =
					{
						{SimpleEdgeStyleThreshold, VoidEdgeStyle.Instance},
						{
							IntermediateEdgeStyleThreshold,
							new FastEdgeStyle
							{
								DrawBendsThreshold = DrawBendsThreshold,
								MinimumEdgeLength = EdgeLengthThreshold,
								BrushColor = colorBrush,
								Thickness = thickness*1.5
							}
						},
						{DetailedEdgeStyleThreshold, polylineEdgeStyle}
					}
				};
				// The level-of-detail style is wrapped in a virtualization decorator, so every
				// style built here goes through the same virtualization threshold.
				return new VirtualizationEdgeStyleDecorator(VirtualizationThreshold, levelOfDetailEdgeStyle);
			}

			internal static Pen GetEdgePen(System.Windows.Media.Brush colorBrush, DashStyle dashStyle, double thickness)
			{
				// The brush and dash style go directly into the pen. When DashStyles values are
				// used, the pen shares those static dash instances.
				var edgePen = new Pen(colorBrush, thickness)
				{
					DashStyle = dashStyle
				};
				// Freezing lets one pen be reused by many edges and threads. GetAsFrozen returns a
				// frozen copy, and pens that cannot freeze are returned as they are.
				if (edgePen.CanFreeze && !edgePen.IsFrozen)
					return (Pen) edgePen.GetAsFrozen();
				return edgePen;
			}

			private static Arrow GetArrow(ArrowType type, System.Windows.Media.Brush colorBrush, double thickness)
			{
				Arrow arrow;
				//This ratio was determined experimentally to best emulate ProSymbolology
				//1 represents no change to initial size
				var scale = 1.0 + ((thickness - 1.0)/4.0);
				// Example of the scale: thickness 1 gives 1.0, thickness 4 gives 1 + 3/4 = 1.75,
				// and thickness 9 gives 3.0. A thickness below 1 gives a scale under 1.
				switch (type)
				{
					// ArrowType.None sets only the type, so no pen, brush or scale is applied.
					case ArrowType.None:
						arrow = new Arrow {Type = type};
						break;
					case ArrowType.Plain:
					case ArrowType.Triangle:
					case ArrowType.Circle:
					case ArrowType.Crows_foot_many:
					case ArrowType.Diamond:
						arrow = new Arrow
						{
							Type = type,
							Pen = null,
							Brush = colorBrush,
							Scale = scale
						};
						break;
					// These types are drawn with a solid pen of the edge thickness and no fill.
					// The cases above are filled with the brush and have no outline.
					case ArrowType.Block:
					case ArrowType.Dash:
						arrow = new Arrow
						{
							Type = type,
							Pen = GetEdgePen(colorBrush, DashStyles.Solid, thickness),
							Brush = null,
							Scale = scale
						};
						break;
					// Any arrow type not listed falls back to a filled diamond.
					default:
						arrow = new Arrow
						{
							Type = ArrowType.Diamond,
							Pen = null,
							Brush = colorBrush,
							Scale = scale
						};
						break;
				}
				return arrow;
			}

			/// <summary>
			/// Provides an edge style for use when a link chart link is selected
			/// </summary>
			/// <param name="dashStyle"></param>
			/// <param name="thickness"></param>
			/// <returns></returns>
			private static IEdgeStyle GetEdgeStyleSelection(DashStyle dashStyle, double thickness)
			{
				// The color comes from the mapping selection environment, so selected links match
				// the map selection color. Unlike BuildEdgeStyle, there is no level-of-detail or
				// virtualization wrapper, and a diamond arrow is always added.
				var colorBrush = ArcGIS.Desktop.Mapping.SelectionEnvironment.DefaultColor.GetSolidColorBrushAsFrozen();
				var edgePen = GetEdgePen(colorBrush, dashStyle, thickness);
				return new PolylineEdgeStyle
				{
					Pen = edgePen,
					SmoothingLength = 10,
					SourceArrow = GetArrow(ArrowType.None, colorBrush, thickness),
					TargetArrow = GetArrow(ArrowType.Diamond, colorBrush, thickness)
				};
			}

			internal static DashStyle LinkEffectDashStyleStringToClass(string linkEffect)
			{
				// Null or unrecognized names fall through to default and give a solid line.
				switch (linkEffect)
				{
					case "Dash":
						return DashStyles.Dash;
					case "Dot":
						return DashStyles.Dot;
					case "DashDot":
						return DashStyles.DashDot;
					case "DashDotDot":
						return DashStyles.DashDotDot;
					case "Solid":
					default:
						return DashStyles.Solid;
				}
			}
		}

		/// <summary>
		/// Provides definitions for Label Styler colors and styles
		/// </summary>
		internal static class LabelStyler
		{
			/// <summary>
			/// Label thresholds for the three tiers used in both DefaultLabelStyle and
			/// GetLabelStyleFromLinkChartLinkLabelingInfo.
			/// </summary>
			internal static readonly double SimpleLabelStyleThreshold = 0.25;
			internal static readonly double IntermediateLabelStyleThreshold = 0.4999;
			internal static readonly double DetailedLabelStyleThreshold = 0.5;

			/// <summary>
			/// The brushes here are built once, when LabelStyler is first used, so the
			/// theme-dependent text color is read only at that time.
			/// </summary>
			internal static ILabelStyle DefaultLabelStyle { get; } =
				new LevelOfDetailLabelStyle
				{
					Styles =
						{
							{SimpleLabelStyleThreshold, VoidLabelStyle.Instance},
							{
								IntermediateLabelStyleThreshold,
								new FastLabelStyle(AutoFlipMode.AutoFlip)
							},
							{
								DetailedLabelStyleThreshold,
								new DefaultLabelStyle
								{
									BackgroundBrush = DefaultBackgroundBrush(),
									TextBrush = DefaultFontBrush(),
									TextSize = DefaultFontSize,
									Insets = new InsetsD(5)
								}
							}
						}
				};
			internal static string DefaultFontFamily => "Segoe UI";
			internal static int DefaultFontSize => 16;
			internal static int MinimumFontSize => 8;
			internal static int MaximumFontSize => 72;
			internal static string DefaultFontStyle => "Normal";
			internal static string DefaultFontWeight => "Normal";

			/// <summary>
			/// Provides an ILabelStyle derived from a LinkChartLinkLabelingInfo.
			/// </summary>
			/// <param name="linkLabelingInfo">LinkChartLinkLabelingInfo containing ILabelStyle parameters.</param>
			/// <returns></returns>
			internal static ILabelStyle GetLabelStyleFromLinkChartLinkLabelingInfo(
				LinkChartLinkLabelingInfo linkLabelingInfo)
			{
				try
				{
					// No labeling info gives the shared default style. Labels that are turned off
					// get the empty VoidLabelStyle, so nothing is drawn.
					if (linkLabelingInfo == null)
					{
						return DefaultLabelStyle;
					}

					if (!linkLabelingInfo.ShowLabels)
					{
						return VoidLabelStyle.Instance;
					}

					// The font color drives both the detailed text brush and the intermediate-tier
					// stroke. The stroke is frozen so the fast style can share it.
					var textBrush = linkLabelingInfo.FontColor.GetSolidColorBrushAsFrozen();
					var stroke = new Pen(textBrush, linkLabelingInfo.FontSize);
					stroke.Freeze();
					// "Arial" is passed as the last argument to BuildTypeface, together with the
					// family and style names from the labeling info.
					var typeface = FontHelper.BuildTypeface(linkLabelingInfo.FontFamilyName,
						linkLabelingInfo.FontStyleName,
						linkLabelingInfo.FontStyleName,
						"Arial");
					var defaultStyle = new DefaultLabelStyle
					{
						TextSize = linkLabelingInfo.FontSize,
						Insets = new InsetsD(5),
						Typeface = typeface,
						TextBrush = textBrush
					};
					var adornerLabelStyle = new FastLabelStyle(AutoFlipMode.AutoFlip)
					{
						Stroke = stroke
					};

					// Same three-tier layout as DefaultLabelStyle, but built from the labeling
					// info's font, size and color.
					var model = new LevelOfDetailLabelStyle
					{
						Styles =
						{
							{SimpleLabelStyleThreshold, VoidLabelStyle.Instance},
							{IntermediateLabelStyleThreshold, adornerLabelStyle},
							{DetailedLabelStyleThreshold, defaultStyle}
						}
					};

					return model;
				}
				catch (Exception e)
				{
					// A failure while building any part of the style is logged, and the shared
					// default label style is used in its place.
					ProDiagnosticsEventLogger.Instance?.EventLogException(e);
					return DefaultLabelStyle;
				}
			}

			internal static CIMColor FontColorAsCIMColor()
			{
				// The channels match the hex colors in DefaultFontBrush: 74 is 0x4A and 209 is
				// 0xD1, so the CIM and WPF defaults give the same gray for each theme.
				if (GetApplicationTheme() == ApplicationTheme.Dark)
				{
					return CIMColor.CreateRGBColor(
						74, //74
						74, //74 
						74, //74 
						100);

				}
				return CIMColor.CreateRGBColor(
					209, //209
					209, //209 
					209, //209 
					100);
			}
			internal static CIMColor FontBackgroundColorAsCIMColor()
			{
				return CIMColor.NoColor();
			}

			private static System.Windows.Media.Brush DefaultBackgroundBrush()
			{
				return FontBackgroundColorAsCIMColor().GetSolidColorBrushAsFrozen();
			}

			private static System.Windows.Media.Brush DefaultFontBrush()
			{
				// Dark theme gives #4A4A4A, and any other theme, including Default, gives #D1D1D1.
				return ((Color) ColorConverter.ConvertFromString(GetApplicationTheme() == ApplicationTheme.Dark ? "#4A4A4A" : "#D1D1D1"))
									 .GetSolidColorBrushAsFrozen();
			}

			private static ApplicationTheme GetApplicationTheme()
			{
				// If the theme cannot be read, the error is logged and Default is returned, which
				// callers treat as the non-dark branch.
				var applicationTheme = ApplicationTheme.Default;
				try
				{
					applicationTheme = FrameworkApplication.ApplicationTheme;
				}
				catch (Exception e)
				{
					ProDiagnosticsEventLogger.Instance?.EventLogException(e);
				}
				return applicationTheme;
			}

			/// <summary>
			/// Provides definitions for Label Styler label placement models
			/// </summary>
			internal static class LabelPlacement
			{
				/// <summary>
				/// Matches the first entry of LabelPlacementList, which is the display text for the
				/// parallel model.
				/// </summary>
				internal const string DefaultValue = "Parallel to Link";

				private static EdgePathLabelModel DefaultLabelModel => ParallelLabelModel;

				internal static ILabelModelParameter DefaultLabelModelParameter =>
					ParallelLabelModelParameter;

				/// <summary>
				/// Provides an ILabelModelParameter derived from a LinkChartLinkLabelingInfo.
				/// </summary>
				/// <param name="labelingInfo">LinkChartLinkLabelingInfo containing ILabelModelParameter parameters.</param>
				/// <returns></returns>
				internal static ILabelModelParameter GetLabelModelParameterFromLinkChartLinkLabelingInfo(
					LinkChartLinkLabelingInfo labelingInfo)
				{
					// Null info or a placement value not handled below gives the parallel
					// parameter.
					if (labelingInfo == null)
						return DefaultLabelModelParameter;

					switch (labelingInfo.LabelPlacement)
					{
						case LinkChartLinkLabelPlacement.Parallel:
							return ParallelLabelModelParameter;
						case LinkChartLinkLabelPlacement.Perpendicular:
							return PerpendicularLabelModelParameter;
						default:
							return DefaultLabelModelParameter;
					}
				}

				/// <summary>
				///     Converts the specified angle from degree to radians.
				/// </summary>
				/// <param name="degrees">The angle expressed in degrees.</param>
				/// <returns>
				///     A double typed value representing the angle expressed in
				///     radians.
				///     </returns>
				private static double DegreesToRadians(double degrees)
				{
					// Example: 90 degrees gives 90 × π/180 ≈ 1.5708 radians, which is used for the
					// perpendicular model.
					return degrees * (System.Math.PI / 180);
				}

				/// <summary>
				/// The display strings for the placement choices, in the same order as the parallel
				/// and perpendicular models.
				/// </summary>
				private static List<string> LabelPlacementList { get; } = new List<string>
				{
					"Parallel to Link",
					"Perpendicular to Link"
				};

				internal static ThreadSafeObservableCollection<string> LabelPlacementObservableCollection { get; } = new ThreadSafeObservableCollection<string>(LabelPlacementList);

				#region label models
				//used by the label style if selected by label properties control
				private static EdgePathLabelModel ParallelLabelModel { get; } =
					new EdgePathLabelModel(10, 0, 0, true, EdgeSides.AboveEdge);

				/// <summary>
				/// It differs from ParallelLabelModel only in its angle, a quarter turn. The other
				/// arguments match the parallel model, so both models share the same distance and
				/// side.
				/// </summary>
				private static EdgePathLabelModel PerpendicularLabelModel { get; } =
					new EdgePathLabelModel(10, 0.0, DegreesToRadians(90), true, EdgeSides.AboveEdge);

				/// <summary>
				/// Each parameter is created once from its model, so every edge label with the same
				/// placement shares one instance. ParallelLabelModel must be declared above this
				/// line, because it is read here.
				/// </summary>
				private static ILabelModelParameter ParallelLabelModelParameter { get; } =
					ParallelLabelModel.CreateDefaultParameter();

				private static ILabelModelParameter PerpendicularLabelModelParameter { get; } =
					PerpendicularLabelModel.CreateDefaultParameter();
				#endregion
			}
		}
	}
}
