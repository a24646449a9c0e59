using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>What the engine tells of a model element by its name (GetNodeInfoAsync).</summary>
		internal class NodeInfo
		{
			public bool found;
			public MdElementTypeEnum elemType;
			public MdNodeTypeEnum nodeType;
			public string typeName;
		}

		public partial struct DiagramMetaData
		{
			/// <summary>
			/// The look of a group kept with the diagram's metadata: its Id, the group holding it,
			/// its caption, bounds, fill and folded state. ApplyMetaData makes the group anew and
			/// applies this to it, then puts it in its parent group.
			/// </summary>
			public class MBGroupFormat
			{
				[XmlElement]
				public string Id { get; set; }

				[XmlElement]
				public string ParentID { get; set; }

				[XmlElement]
				public string Caption { get; set; }

				[XmlElement]
				public Rect Bounds { get; set; }

				[XmlElement]
				public string BrushStr { get; set; }

				[XmlElement]
				public bool Folded { get; set; }

				public MBGroupFormat()
				{
				}

				public MBGroupFormat(MBGroupNode group)
				{
					this.Id = group.Id as string;
					this.ParentID = group.Container?.Id as string;
					this.Caption = group.Caption;
					this.Bounds = group.Bounds;
					this.BrushStr = (group.Brush as SolidColorBrush)?.ToString();
					this.Folded = group.Folded;
				}

				public void ApplyFormat(MBGroupNode group)
				{
					group.Id = this.Id;
					group.Caption = this.Caption;
					group.Bounds = this.Bounds;
					if (this.BrushStr != null)
						group.Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.BrushStr));
					group.Folded = this.Folded;
				}
			}

			public partial class MBElementFormat
			{
				/// <summary>
				/// Puts the kept look back on the node: its bounds, and the text properties that were
				/// set on it (a null value was not set and is left as the node has it).
				/// </summary>
				public void ApplyFormat(DiagramNode n)
				{
					n.Bounds = this.Bounds;
					n.FontStyle = this.FontStyleval;
					if (this.Underlined)
						n.TextDecorations = TextDecorations.Underline;
					if (this.TextBrushStr != null)
						n.TextBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(this.TextBrushStr));
					if (this.FontWeightVal.HasValue)
						n.FontWeight = FontWeight.FromOpenTypeWeight(this.FontWeightVal.Value);
					if (this.Alignment.HasValue)
						n.TextAlignment = this.Alignment.Value;
					if (this.FontSize.HasValue)
						n.FontSize = this.FontSize.Value;
					if (this.Font != null)
						n.FontFamily = new FontFamily(this.Font);
				}
			}
		}
	}
}
