using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// A model element on the model builder's diagram: a process (tool) or a variable or parameter.
	/// Its Tag is the element's name in the engine's model; it knows the element's kind, node type and
	/// data type name, and its run state (valid, current, failed...), from which its shape and fill
	/// follow. The diagram saves and loads it under its registered class name (DiagramUIAutomation).
	/// </summary>
	internal class MBNode : ShapeNode
	{
		/// <summary>The dashed pen of the selection handles (the model diagram's handle styles).</summary>
		public static readonly Pen penb = CreateDashedPen();

		// The fills of the elements as the model pane's default colors list them.
		private static readonly Brush ValueBrush = Frozen("#FFE3E3E3");
		private static readonly Brush OutputBrush = Frozen("#FFFFD4B3");
		private static readonly Brush ConstantBrush = Frozen("#FFABDAB3");
		private static readonly Brush ToolBrush = Frozen("#FF75BAF5");
		private static readonly Brush RunningBrush = Frozen("#FF3E9AF0");
		private static readonly Brush StoppedBrush = Frozen("#FF676D5E");
		private static readonly Brush FailedBrush = Frozen("#FFDD9796");
		private static readonly Brush FinishedBrush = Frozen("#FF9CE3B4");

		private MdElementTypeEnum _elementType;
		private MdNodeTypeEnum _nodeType = MdNodeTypeEnum.mdNodeTypeUnknown;
		private ElementStatusEnum _status = ElementStatusEnum.NotValidated;
		private bool _isValid = true;

		/// <summary>For the diagram's loading from XML.</summary>
		public MBNode()
		{
		}

		public MBNode(Diagram diagram) : base(diagram)
		{
		}

		/// <summary>
		/// A new element at the position, with its text, tag (its name in the model) and id; added to
		/// the diagram when addToDiagram is true.
		/// </summary>
		public MBNode(string text, string tag, string id, MdElementTypeEnum elementType, MdNodeTypeEnum nodeType, string toolTip,
			Point position, Diagram diagram, bool addToDiagram) : base(diagram)
		{
			Text = text;
			Tag = tag;
			Id = id;
			ToolTip = toolTip;
			TypeName = toolTip;
			_elementType = elementType;
			NodeType = nodeType;
			Bounds = new Rect(position, Bounds.Size);
			if (addToDiagram)
				diagram.Nodes.Add(this);
		}

		private MBNode(ShapeNode template) : base(template)
		{
		}

		public MdElementTypeEnum ElementType
		{
			get { return _elementType; }
			set
			{
				_elementType = value;
				UpdateLook();
			}
		}

		/// <summary>The element's kind as the diagram's clipboard and items name it.</summary>
		public MBElementType MBElementType
		{
			get
			{
				switch (_elementType)
				{
					case MdElementTypeEnum.mdETProcess:
					case MdElementTypeEnum.mdETReadOnlyProcess:
						return MBElementType.mbETProcess;
					case MdElementTypeEnum.mdETParameter:
						return MBElementType.mbETParameter;
					default:
						return MBElementType.mbETVariable;
				}
			}
		}

		public MdNodeTypeEnum NodeType
		{
			get { return _nodeType; }
			set
			{
				_nodeType = value;
				Shape = ShapeOf(value);
				UpdateLook();
			}
		}

		/// <summary>The element's data type (or tool) name, as the engine gives it.</summary>
		public string TypeName { get; set; }

		public ElementStatusEnum Status
		{
			get { return _status; }
			set
			{
				_status = value;
				UpdateLook();
			}
		}

		public bool IsValid
		{
			get { return _isValid; }
			set
			{
				_isValid = value;
				UpdateLook();
			}
		}

		public bool IsCurrent { get; set; }

		public bool HasError { get; set; }

		/// <summary>A new element made from a template node (the look and place it had), with the element's kinds.</summary>
		public static MBNode FromTemplateNode(ShapeNode template, MdElementTypeEnum elementType, MdNodeTypeEnum nodeType, string typeName,
			Point position, Size size, Diagram diagram, bool addToDiagram)
		{
			var node = new MBNode(template)
			{
				_elementType = elementType,
				TypeName = typeName,
				Bounds = new Rect(position, size)
			};
			node.NodeType = nodeType;
			if (addToDiagram)
				diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>A copy of a model element for another diagram (a group exported as a model).</summary>
		public static MBNode FromTemplateNode(MBNode template, Diagram diagram, bool addToDiagram)
		{
			var node = FromTemplateNode(template, template.ElementType, template.NodeType, template.TypeName,
				template.Bounds.Location, template.Bounds.Size, diagram, addToDiagram);
			node.Status = template.Status;
			node.IsValid = template.IsValid;
			node.IsCurrent = template.IsCurrent;
			node.HasError = template.HasError;
			return node;
		}

		/// <summary>
		/// Puts a model element in place of a plain shape node of an older diagram: the element takes
		/// the node's look, place, z-order, group and links, and the node leaves the diagram.
		/// </summary>
		public static MBNode UpgradeNode(Diagram diagram, ShapeNode node, MdElementTypeEnum elementType, MdNodeTypeEnum nodeType, string typeName, bool addToDiagram)
		{
			if (node == null)
				return null;
			var container = node.Container;
			var mbNode = FromTemplateNode(node, elementType, nodeType, typeName, node.Bounds.Location, node.Bounds.Size, diagram, addToDiagram);
			foreach (var link in node.OutgoingLinks.ToList())
				link.Origin = mbNode;
			foreach (var link in node.IncomingLinks.ToList())
				link.Destination = mbNode;
			if (container != null)
			{
				container.Remove(node);
				container.Add(mbNode);
			}
			diagram.Nodes.Remove(node);
			return mbNode;
		}

		/// <summary>
		/// The icon of a parameter's or environment's data type in the model's menus: the node type's
		/// number (as the pane reads it from its lists); data and derived data show as data, the rest
		/// as values.
		/// </summary>
		public static ImageSource IconFromDataType(string nodeType)
		{
			if (!int.TryParse(nodeType, out int value))
				return null;
			var name = (MdNodeTypeEnum)value switch
			{
				MdNodeTypeEnum.mdNodeTypeDataset => "GeoprocessingDataVariable16",
				MdNodeTypeEnum.mdNodeTypeDerivedDataset => "GeoprocessingDataVariable16",
				_ => "GeoprocessingValueVariable16"
			};
			try
			{
				return new BitmapImage(new Uri($"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/{name}.png", UriKind.Absolute));
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>The selection's outline around an element or group (in the item's own coordinates).</summary>
		public static void DrawSelectionHilit(DrawingContext graphics, Rect r)
		{
			graphics.DrawRoundedRectangle(null, penb, r, 4, 4);
		}

		public override void DrawHandles(DrawingContext graphics, HandlesVisualStyle handleStyle)
		{
			Rect r = new Rect(Bounds.Size);
			r.Inflate(7, 7);
			DrawSelectionHilit(graphics, r);
		}

		public void OnBeginExecute()
		{
			Status = ElementStatusEnum.Running;
		}

		public void OnEndExecute(bool error)
		{
			Status = error ? ElementStatusEnum.Failed : ElementStatusEnum.succeeded;
			HasError = error;
		}

		/// <summary>Draws the element anew; with measure, its size is measured again too.</summary>
		public void Repaint(bool measure)
		{
			if (measure)
				InvalidateMeasure();
			InvalidateVisual();
		}

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(_elementType, "ElementType", xmlElement);
			context.WriteEnum(_nodeType, "NodeType", xmlElement);
			context.WriteString(TypeName, "TypeName", xmlElement);
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			_elementType = (MdElementTypeEnum)context.ReadEnum("ElementType", xmlElement);
			_nodeType = (MdNodeTypeEnum)context.ReadEnum("NodeType", xmlElement);
			TypeName = context.ReadString("TypeName", xmlElement);
			UpdateLook();
		}

		/// <summary>
		/// Tools are rounded rectangles, logical tools diamonds, iterators their own diamond, stops
		/// octagons, labels rectangles; data and values are ellipses.
		/// </summary>
		private static Shape ShapeOf(MdNodeTypeEnum nodeType)
		{
			switch (nodeType)
			{
				case MdNodeTypeEnum.mdNodeTypeFuncTool:
				case MdNodeTypeEnum.mdNodeTypeScriptTool:
				case MdNodeTypeEnum.mdNodeTypeModelTool:
				case MdNodeTypeEnum.mdNodeTypeMergeTool:
				case MdNodeTypeEnum.mdNodeTypeUtility:
				case MdNodeTypeEnum.mdNodeTypeList:
					return Shapes.RoundRect;
				case MdNodeTypeEnum.mdNodeTypeLogical:
					return Shapes.Decision;
				case MdNodeTypeEnum.mdNodeTypeItertor:
					return Shapes.Decision2;
				case MdNodeTypeEnum.mdNodeTypeStop:
					return Shapes.Octagon;
				case MdNodeTypeEnum.mdNodeTypeLabel:
					return Shapes.Rectangle;
				default:
					return Shapes.Ellipse;
			}
		}

		/// <summary>
		/// The fill follows the run state: a process is blue while ready, darker while it runs, green
		/// once done, red when failed and grey when it can't run; data is grey, derived data orange
		/// and values green.
		/// </summary>
		private void UpdateLook()
		{
			Brush brush;
			bool isProcess = _elementType == MdElementTypeEnum.mdETProcess || _elementType == MdElementTypeEnum.mdETReadOnlyProcess;
			if (isProcess)
			{
				if (!_isValid)
					brush = StoppedBrush;
				else
					brush = _status switch
					{
						ElementStatusEnum.Running => RunningBrush,
						ElementStatusEnum.succeeded => FinishedBrush,
						ElementStatusEnum.Failed => FailedBrush,
						_ => ToolBrush
					};
			}
			else
			{
				brush = _nodeType switch
				{
					MdNodeTypeEnum.mdNodeTypeDerivedDataset => OutputBrush,
					MdNodeTypeEnum.mdNodeTypeDerivedConstant => OutputBrush,
					MdNodeTypeEnum.mdNodeTypeConstant => ConstantBrush,
					_ => ValueBrush
				};
			}
			Brush = brush;
		}

		private static Brush Frozen(string color)
		{
			var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
			brush.Freeze();
			return brush;
		}

		private static Pen CreateDashedPen()
		{
			var pen = new Pen(Frozen("#FF007AC2"), 1) { DashStyle = DashStyles.Dash };
			pen.Freeze();
			return pen;
		}
	}
}
