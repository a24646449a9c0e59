/*
 * Reads and sets font style and text alignment on the model diagram's nodes, and saves and
 * restores per-node formatting around a diagram load. The toggles act on every selected node, or
 * on the diagram's own default fields when nothing is selected. The Check and State methods report
 * whether every selected node already has the style. The style setters, and the alignment setter
 * when nodes are selected, create a FormatElementOperation and run it through OperationManager.
 * DiagramMetaData flattens a diagram into label, element and group lists plus a link dictionary,
 * and ApplyMetaData writes them back in a fixed order. A static helper gathers the nodes that feed
 * a given node, and small classes carry connection, group and debug data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using Microsoft.Win32;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, ArcGIS.Desktop.Framework.DragDrop.IDropTarget, IDisposable
	{
		/// <summary>
		/// Returns true only when every selected node is bold: the loop returns false at the first
		/// node that is not bold. With no selection it reports the diagram-level fontWeight default
		/// instead.
		/// </summary>
		internal bool CheckFontBolds()
		{
			int selectedElementNum = diagram.Selection.Nodes.Count;
			bool validate = false;
			if (selectedElementNum == 0)
			{
				return this.diagram.fontWeight == FontWeights.Bold; ;
			}
			foreach (DiagramNode s in this.diagram.Selection.Nodes)
			{
				if (FontWeights.Bold == s.FontWeight)
				{
					validate = true;
					continue;
				}
				return false;
			}
			return validate;
		}

		internal void FontBoldButton(bool bold)
		{
			// With a selection, only the selected nodes change and the diagram default is left
			// alone. Without one, only the default changes.
			if (this.diagram.Selection.Nodes.Count > 0)
			{
				foreach (DiagramNode s in this.diagram.Selection.Nodes)
				{
					s.FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
				}
			}
			else
				this.diagram.fontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
		}

		internal void FontItalicButton(bool italic)
		{
			if (this.diagram.Selection.Nodes.Count > 0)
			{
				foreach (DiagramNode s in this.diagram.Selection.Nodes)
				{
					s.FontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
				}
			}
			else
				this.diagram.fontStyle = (italic ? FontStyles.Italic : FontStyles.Normal);
		}

		internal void FontUnderlineButton(bool underline)
		{
			if (this.diagram.Selection.Nodes.Count > 0)
			{
				foreach (DiagramNode s in this.diagram.Selection.Nodes)
				{
					// An empty TextDecorationCollection clears the underline. The Underline value
					// set here is the one MBElementFormat.Init compares against when it records
					// Underlined.
					s.TextDecorations = underline ? TextDecorations.Underline : new TextDecorationCollection();
				}
			}
			else
				this.diagram.isNodeTextUnderlined = underline;
		}

		/// <summary>Gets all elements style state(async).</summary>
		internal Task<bool?> AllElementsStyleStateAsync(FontStyleCommand action)
		{
			return Task.FromResult<bool?>( AllElementsStyleState(action));
		}

		internal bool AllElementsStyleState(FontStyleCommand action)
		{
			// A missing diagram, or an action other than the three handled cases, reports false.
			if (this.diagram == null) { return false; }
			bool state = false;
			switch (action)
			{
				case FontStyleCommand.Bold:
					state = CheckFontBolds();
					break;
				case FontStyleCommand.Italic:
					state = CheckFontItalics();
					break;
				case FontStyleCommand.Underline:
					state = CheckFontUnderlines();
					break;
			}
			return state;
		}

		/// <summary>Sets the element style state(async)</summary>
		internal async Task SetElementStyleStateAsync(FontStyleCommand action, bool isChecked)
		{
			await this.SetElemenStyleStateAsync(action, isChecked);
		}

		internal async Task SetElemenStyleStateAsync(FontStyleCommand action, bool isChecked)
		{
			// The operation is built from the selection count before the switch changes any node.
			// It is then passed to OperationManager after the nodes are already changed.
			var op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontStyleOperation, action.ToString(), this.diagram.Selection.Nodes.Count);

			switch (action)
			{
				case FontStyleCommand.Bold:
					FontBoldButton(isChecked);
					break;
				case FontStyleCommand.Italic:
					FontItalicButton(isChecked);
					break;
				case FontStyleCommand.Underline:
					FontUnderlineButton(isChecked);
					break;
			}

			await this.OperationManager.DoAsync(op);
		}

		/// <summary>Checks text alignment.</summary>
		internal bool CheckAlignment(TextAlignment alignment)
		{
			if (this.diagram == null) { return false; }
			int count = this.diagram.Selection.Nodes.Count;

			if (count == 0)
			{
				// With nothing selected, reports whether the diagram-level default alignment
				// matches. Otherwise the result is true only if all selected nodes match.
				return this.diagram.nodeTextAlignment == alignment;
			}

			bool allMatch = false;

			if (count > 0)
			{
				foreach (DiagramNode s in this.diagram.Selection.Nodes)
				{
					if (s.TextAlignment == alignment)
					{
						allMatch = true;
						continue;
					}
					return false;
				}
			}
			return allMatch;
		}

		/// <summary>Sets the Font alignment(async).</summary>
		internal async Task SetFontAlignmentAsync(TextAlignment alignment)
		{
			int count = this.diagram.Selection.Nodes.Count;

			// With no selection, only the diagram default changes, and no operation goes through
			// OperationManager.
			if (count <= 0)
			{
				this.diagram.nodeTextAlignment = alignment;
				return;
			}

			var fop = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontAlignmentOperation, alignment.ToString(), count);

			foreach (DiagramNode s in this.diagram.Selection.Nodes)
			{
				s.TextAlignment = alignment;
			}
			await this.OperationManager.DoAsync(fop);	
		}

		/// <summary>Gets all elements alignment state(async).</summary>
		internal Task<bool?> AllElementsAlignmentStateAsync(FontAlignemt action)
		{
			return Task.FromResult<bool?>(AllElementsAlignmentState(action));
		}

		internal bool AllElementsAlignmentState(FontAlignemt action)
		{
			bool state = false;
			switch (action)
			{
				case FontAlignemt.Left:
					state = CheckAlignment(TextAlignment.Left);
					break;
				case FontAlignemt.Center:
					state = CheckAlignment(TextAlignment.Center);
					break;
				case FontAlignemt.Right:
					state = CheckAlignment(TextAlignment.Right);
					break;
			}
			return state;
		}

		/// <summary>Sets the element alignment state(async).</summary>
		internal async Task SetElementAlignmentStateAsync(FontAlignemt action, bool isChecked)
		{
			// An action outside Left, Center and Right falls back to Left. Unchecking does nothing
			// at all, so alignment is only ever set, never cleared.
			TextAlignment alignment = TextAlignment.Left;
			switch (action)
			{
				case FontAlignemt.Left:
					alignment = TextAlignment.Left;
					break;
				case FontAlignemt.Center:
					alignment = TextAlignment.Center;
					break;
				case FontAlignemt.Right:
					alignment = TextAlignment.Right;
					break;
			}
			if (isChecked)
			{
				await this.SetFontAlignmentAsync(alignment);
			}
		}

		// Recursively collect linked elements starting from the given node.
		internal static void CollectLinkedElements(in MBNode n, in HashSet<MBNode> hs, in List<MBNode> elements)
		{
			// hs records the nodes already visited, which stops the walk from looping on cycles
			// and from adding duplicates. elements may be null, in which case only hs is filled.
			// The walk is depth-first backwards over incoming Parameter, PreCondition and
			// Environment links whose origin is an MBNode. For example, starting at tool T with a
			// Parameter link D1→T, both T and D1 are collected, and the walk then continues from
			// D1's own incoming links.
			if (hs.Contains(n))
			{
				return;
			}
			hs.Add(n);
			elements?.Add(n);

			foreach (DiagramLink link in n.IncomingLinks)
			{
				MBLink mbLink = link as MBLink;
				if (mbLink != null)
				{
					MBNode prevMbNode = mbLink.Origin as MBNode;
					if (prevMbNode != null)
					{
						if (mbLink.LinkType == LinkTypeEnum.Parameter || mbLink.LinkType == LinkTypeEnum.PreCondition || mbLink.LinkType == LinkTypeEnum.Environment)
						{
							CollectLinkedElements(prevMbNode, hs, elements);
						}
					}
				}
			}

			// When a tool is selected, also collect linked datasets
			if (n.MBElementType == MBElementType.mbETProcess)
			{
				foreach (DiagramLink link in n.OutgoingLinks)
				{
					MBNode nextMbNode = link.Destination as MBNode;
					if (nextMbNode != null)
					{
						if (!hs.Contains(nextMbNode))
						{
							hs.Add(nextMbNode);
							elements?.Add(nextMbNode);
						}
					}
				}
			}
		}

		[Serializable]
		internal struct ConnectionProperties
		{
			/// <summary>
			/// Bundles the origin and destination names with int type codes, a parameter name and a
			/// connection type into a serializable value.
			/// </summary>
			public ConnectionProperties(string o, int ot, string d, int dt, string p, int c)
			{
				Origin = o; OriginType = ot;
				Destination = d; DestinationType = dt;
				ParameterName = p; ConnectionType = c;
			}

			public string Origin;
			public string Destination;
			public string ParameterName;
			public int OriginType;
			public int DestinationType;
			public int ConnectionType;
			public override string ToString()
			{
				return "";
			}
		}

		/// <summary>
		/// Class to maintian the Group properties
		/// </summary>
		[Serializable]
		internal class GroupDissolveData
		{
			/// <summary>
			/// Holds the data for one group: caption, id, parent group id, bounds, member ids and
			/// folded state.
			/// </summary>
			public string groupCaption { get; set; }
			public string groupId { get; set; }
			public string parentGroupId { get; set; }
			public Rect groupBounds { get; set; }
			public List<string> groupMemberIds { get; set; }
			public bool groupFoldedStatus { get; set; }
			public GroupDissolveData(string name, string id, string parentGroupid, Rect bounds, List<string> memeberIds, Boolean folded)
			{
				groupCaption = name;
				groupBounds = bounds;
				groupId = id;
				groupMemberIds = memeberIds;
				parentGroupId = parentGroupid;
				groupFoldedStatus = folded;
			}
		}

		internal class DebugOptions
		{
			public static bool BeepDirty = false;
			public static bool PerfLog = false;
			public static string PerfLogPath = "";

			/// <summary>
			/// The static constructor runs once, on first use of DebugOptions. A flag is enabled
			/// only when its registry value is the string "1". If the key is absent,
			/// Registry.GetValue returns null, so both flags stay false and PerfLogPath becomes
			/// null. If only the value is absent, the supplied default is returned.
			/// </summary>
			static DebugOptions()
			{
				BeepDirty = "1" == (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\ESRI\ElraVo\ModelBuilder\DebugOptions", "BeepOnDirty", "0");
				PerfLog = "1" == (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\ESRI\ElraVo\ModelBuilder\DebugOptions", "PerfLog", "0");
				PerfLogPath = Registry.GetValue(@"HKEY_CURRENT_USER\Software\ESRI\ElraVo\ModelBuilder\DebugOptions", "PerfLogPath", @"c:\Temp") as string;
			}
		};

		// Support structure for connecting a ModelBuilder tool to its parameters, comprising names and IDs of the two participating
		// elements and references to the respective DiagramNodes.
		internal class ConnectionInfo
		{
			internal string FromElementTag;
			internal string ToElementTag;
			/// <summary>
			/// Each tuple holds a parameter's name, value, type code and id for the connection
			/// between the two tagged elements. link may be null.
			/// </summary>
			internal List<(string name, string value, int type, string id)> Params = new List<(string name, string value, int type, string id)>();
			internal DiagramLink link;			// Store link if provided
			internal bool enableToolTips = false;

			public ConnectionInfo(string fromElement, string ToElement, DiagramLink l)
			{
				FromElementTag = fromElement;
				ToElementTag = ToElement;
				this.link = l;
			}
		};

		// Support structure for connections (for ModelBuilderChooseConnectionsDialog)
		private class LinkInfo : IComparable<LinkInfo>
		{
			internal string OtherElementTag;
			internal string ParameterName;
			internal LinkTypeEnum LinkType;

			internal DiagramLink Link;

			/// <summary>
			/// Orders by the other element's tag, then by parameter name, then by link type. The
			/// enum subtraction gives the sign of the type order, for example a negative result
			/// when this LinkType has the smaller underlying value.
			/// </summary>
			public int CompareTo(LinkInfo other)
			{
				int i;
				i = OtherElementTag.CompareTo(other.OtherElementTag);
				if (i != 0) return i;
				i = ParameterName.CompareTo(other.ParameterName);
				if (i != 0) return i;
				return LinkType - other.LinkType;
			}
		}

		// To support model builder postprocessing, the diagram is structured into flattened lists of elements suitable for
		// XmlSerializer, without any parent relationships.
		public partial struct DiagramMetaData
		{
			/// <summary>
			/// Set when the source diagram had no items. ApplyMetaData then returns without
			/// changing anything.
			/// </summary>
			public bool InvalidDiagram;
			public List<MBElementFormat> Labels;
			public List<MBElementFormat> Elements;
			public List<MBGroupFormat> Groups;
			public Dictionary<string, MBLinkFormat> Links;
			public Rect DiagramBounds;

			// Major options properties that have moved to diagram properties
			public MBOptionSettings mBOptionSettings;
			public MBExtendedOptionSettings mBExtendedOptionSettings;

			internal static DiagramMetaData GetMetaData(string diagramXML)
			{
				// Parses the XML into a new, detached diagram and collects its metadata. The
				// caller's diagram is not touched.
				DiagramUIAutomation diagram = new DiagramUIAutomation();
				diagram.LoadFromString(diagramXML);
				return GetMetaData(diagram);
			}

			internal static DiagramMetaData GetMetaData(DiagramUIAutomation diagram)
			{
				DiagramMetaData metaData = default(DiagramMetaData);
				metaData.InvalidDiagram = diagram.Items.Count == 0;
				metaData.DiagramBounds = diagram.Bounds;

				// Settings fall back in turn to MBSettings, then to the diagram Tag when it is an
				// MBOptionSettings, and finally to fresh defaults. As a result, mBOptionSettings
				// is never null here.
				metaData.mBOptionSettings = diagram.MBSettings ?? diagram.Tag as MBOptionSettings ?? new MBOptionSettings();
				metaData.mBExtendedOptionSettings = diagram.MBExSettings ?? new MBExtendedOptionSettings();

				List<MBElementFormat> labels = new List<MBElementFormat>();
				List<MBGroupFormat> groups = new List<MBGroupFormat>();
				List<MBElementFormat> elements = new List<MBElementFormat>();

				// Labels are plain ShapeNodes that are not MBNodes, have an Id and carry no Tag.
				// Tagged nodes are collected separately as elements by the third loop.
				foreach (ShapeNode label in diagram.Nodes.Where(n => n is ShapeNode && !(n is MBNode) && n.Id != null && n.Tag == null))
				{
					labels.Add(new MBElementFormat(label));
				}

				foreach (MBGroupNode group in diagram.Nodes.Where(n => n is MBGroupNode))
				{
					groups.Add(new MBGroupFormat(group));
				}

				foreach (ShapeNode element in diagram.Nodes.Where(n => n.Tag != null))
				{
					elements.Add(new MBElementFormat(element));
				}

				metaData.Labels = labels;
				metaData.Groups = groups;
				metaData.Elements = elements;

				Dictionary<string, MBLinkFormat> links = new Dictionary<string, MBLinkFormat>();
				foreach (DiagramLink link in diagram.Links)
				{
					MBLinkFormat linkFormat = new MBLinkFormat(link);
					// Links are keyed by origin tag + "#" + destination tag, so a link from "A" to
					// "B" gets the key "A#B". TryAdd keeps the first link of a duplicate pair and
					// drops the rest.
					links.TryAdd(linkFormat.TempID, linkFormat);
				}
				metaData.Links = links;

				return metaData;
			}

			public void ApplySettings(DiagramUIAutomation diagram)
			{
				// Clearing Tag after assigning MBSettings means a later GetMetaData takes its
				// settings from MBSettings, not from the Tag fallback.
				diagram.MBSettings = this.mBOptionSettings ?? new MBOptionSettings();
				diagram.MBExSettings = this.mBExtendedOptionSettings ?? new MBExtendedOptionSettings();
				diagram.Tag = null;
			}

			public void ApplyMetaData(DiagramUIAutomation diagram, ModelBuilderPaneViewModel mbvm)
			{
				if (this.InvalidDiagram)
				{
					return;
				}

				// All groups are created before any nesting is done. This way, a child listed
				// before its parent can still find that parent by id in the second pass.
				foreach (MBGroupFormat groupFormat in this.Groups)
				{
					MBGroupNode groupNode = new MBGroupNode(diagram);
					groupFormat.ApplyFormat(groupNode);
					diagram.Nodes.Add(groupNode);
				}

				foreach (MBGroupFormat groupFormat in this.Groups)
				{
					MBGroupNode groupNode = diagram.FindNodeById(groupFormat.Id) as MBGroupNode;
					if (groupFormat.ParentID != null)
					{
						(diagram.FindNodeById(groupFormat.ParentID) as MBGroupNode).Add(groupNode);
					}
				}

				foreach (MBElementFormat elementFormat in this.Elements)
				{
					// Elements are not created here. They are matched to nodes already in the
					// diagram by their Tag, and entries with no matching node are skipped.
					DiagramNode node = diagram.FindNode(elementFormat.Tag);
					if (node != null)
					{
						elementFormat.ApplyFormat(node as MBNode);
						// The `?.` means an element whose parent id resolves to nothing is
						// formatted but left outside any group.
						if (elementFormat.ParentID != null)
						{
							(diagram.FindNodeById(elementFormat.ParentID) as MBGroupNode)?.Add(node);
						}
					}
				}

				foreach (MBElementFormat labelFormat in this.Labels)
				{
					// Labels are created afresh with a transparent fill, placed inside their
					// parent node when a ParentID was recorded, and then given the saved
					// formatting.
					DiagramNode parent = labelFormat.ParentID != null ? diagram.FindNodeById(labelFormat.ParentID) : null;
					ShapeNode label = mbvm.CreateRawLabel(labelFormat.Text, labelFormat.Bounds.Location, labelFormat.Bounds.Size, parent);
					label.Brush = Brushes.Transparent;
					labelFormat.ApplyFormat(label);
				}

				foreach (DiagramLink link in diagram.Links)
				{
					// Each existing link looks up its saved format using the same
					// origin#destination key that GetMetaData built.
					this.Links[MBLinkFormat.GetTempID(link)].ApplyFormat(link);
				}
			}

			public class MBLinkFormat
			{
				/* The Tag property cannot be serialized to Xml so while 
				 * this property is public, it needs to be AssemblyScope. */
				[XmlElement]
				public string BrushStr { get; set; }

				/// <summary>
				/// The key comes from GetTempID, and ApplyMetaData uses it to pair each reloaded
				/// link with its saved format.
				/// </summary>
				[XmlElement]
				public string TempID { get; set; }

				public MBLinkFormat(DiagramLink l)
				{
					// Get local Brush properties so them being changed later by the highlight code don't clobber them.
					BrushStr = l.ReadLocalValue(DiagramItem.BrushProperty) == DependencyProperty.UnsetValue ? null : l.Brush.ToString();
					// BrushStr is null when the link's Brush is only inherited or defaulted. In
					// that case ApplyFormat leaves the link unchanged.
					TempID = GetTempID(l);
				}

				public static string GetTempID(DiagramLink l)
				{
					// Both link ends must be FrameworkElements whose Tag is a string. A non-string
					// Tag contributes an empty segment to the key.
					return ((l.Origin as FrameworkElement).Tag as string) + "#" + ((l.Destination as FrameworkElement).Tag as string);
				}

				public void ApplyFormat(DiagramLink l)
				{
					if (this.BrushStr == null)
					{
						return;
					}

					// The saved brush string is parsed back to a colour, for example "#FF0000FF"
					// gives opaque blue. The same new brush is then set as both the fill and the
					// stroke.
					SolidColorBrush sb = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.BrushStr));
					l.Brush = sb;
					l.Stroke = sb;
				}
			}

			public partial class MBElementFormat
			{
				/* The Tag property cannot be serialized to Xml so while 
				 * this property is public, it needs to be AssemblyScope. */
				[XmlElement]
				public string Id { get; set; }

				[XmlElement]
				public string ParentID { get; set; }

				[XmlElement]
				public string MasterID { get; set; }

				[XmlElement]
				public string Text { get; set; }

				[XmlElement]
				public string Tag { get; set; }

				[XmlElement]
				public Rect Bounds { get; set; }

				[XmlElement]
				public string Font { get; set; }

				[XmlElement]
				public double? FontSize { get; set; }

				[XmlElement]
				public string TextBrushStr { get; set; }

				[XmlElement]
				public int? FontWeightVal { get; set; }

				[XmlElement]
				public FontStyle FontStyleval { get; set; }

				[XmlElement]
				public bool Underlined { get; set; }

				[XmlElement]
				public TextAlignment? Alignment { get; set; }

				public MBElementFormat(DiagramNode n)
				{
					// Both constructors delegate to Init. The ShapeNode overload is chosen when
					// the static type is ShapeNode, as in GetMetaData.
					Init(n);
				}

				public MBElementFormat(ShapeNode n)
				{
					Init(n);
				}

				private void Init(DiagramNode n)
				{
					this.Id = n.Id as string;
					this.MasterID = n.MasterItem?.Id as string;
					this.ParentID = n.Container?.Id as string;
					this.Text = n.Text;
					this.Tag = n.Tag as string;
					this.Bounds = n.Bounds;

					this.FontStyleval = n.FontStyle;
					this.Underlined = n.TextDecorations == TextDecorations.Underline;

					// Get local TextBrush properties so they don't get clobbered by black if highlight is applied.
					this.TextBrushStr = n.ReadLocalValue(DiagramItem.TextBrushProperty) == DependencyProperty.UnsetValue? null : n.TextBrush.ToString();

					// Only locally set values are recorded; inherited or default values stay null,
					// so restoring leaves them inherited. The weight is stored as its OpenType
					// number, for example Bold as 700 and Normal as 400.
					this.FontWeightVal = n.ReadLocalValue(DiagramItem.FontWeightProperty) == DependencyProperty.UnsetValue ? null : (int?)n.FontWeight.ToOpenTypeWeight();
					this.Alignment = (n.ReadLocalValue(DiagramItem.TextAlignmentProperty) == DependencyProperty.UnsetValue) ? null : (TextAlignment?)n.TextAlignment;
					this.FontSize = (n.ReadLocalValue(DiagramItem.FontSizeProperty) == DependencyProperty.UnsetValue) ? null : (double?)n.FontSize;
					this.Font = (n.ReadLocalValue(DiagramItem.FontFamilyProperty) == DependencyProperty.UnsetValue) ? null : n.FontFamily.ToString();
				}

				public void ApplyFormat(MBNode mbNode)
				{
					if (mbNode == null)
					{
						return;
					}
					// Before formatting, the stored Bounds keep their location but take the fixed
					// MBConstants.MBNodeSize. This rewrites the format object itself, so the
					// original size is not kept.
					Bounds = new Rect(Bounds.Location, MBConstants.MBNodeSize);
					ApplyFormat((DiagramNode)mbNode);
				}

				public void ApplyFormat(ShapeNode shpNode)
				{
					if (shpNode == null)
					{
						return;
					}
					// The null guard lets callers pass the result of an `as` cast without checking
					// it first.
					ApplyFormat((DiagramNode)shpNode);
				}
			}
		}
	}
}
