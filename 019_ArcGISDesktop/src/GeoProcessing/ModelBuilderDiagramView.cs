/*
 * Holds what goes onto the clipboard when Model Builder diagram items are copied: a serialized
 * model as bytes and, for each copied node, its text, ids, bounds, container links and text and
 * fill styling. Styling is captured from a live node at construction and later replayed onto a new
 * node through ApplyItemAttribs. Colors, font style and font weight are stored as plain
 * serializable values instead of WPF brush and font objects.
 */
using System;
using System.Collections.Generic;
using MindFusion.Diagramming.Wpf;
using System.Windows;
using InternalModelBuilder = ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Public fields and a parameterless constructor keep the element easy to serialize; the other
    /// constructors fill it from a live diagram node.
    /// </summary>
    [Serializable]
    internal class MBClipBoardVisualElement
    {
        public string Name;
        public string Tag;
        public string Id;
        public Rect Bounds;

        public string ParentId;
        public string AttachedToId;

        public InternalModelBuilder.MBElementType mbType;

        public System.Drawing.Color _NodeColor;
        public System.Drawing.Color _TextColor;
        public System.Windows.TextAlignment _TextAlignment;
        public System.Windows.Media.AlignmentY _TextVerticalAlignment;
        public String _FontFamilySource;
        public double _FontSize;
        public String _FontStyle;
        public int _FontWeight;
        public bool _Underline;
        public Size FoldedSize;
        public Size UnfoldedSize;
        public bool isFolded;

        /// <summary>
        /// Shared converter that turns a FontStyle into its string form for storage and back again.
        /// </summary>
        private static System.Windows.FontStyleConverter FontStyleConverter = new System.Windows.FontStyleConverter();

        public MBClipBoardVisualElement() { }

        /// <summary>
        /// Group nodes store their caption as Name, overwriting the text set by InitCommmon. They
        /// also keep their folded and unfolded sizes and their fold state.
        /// </summary>
        public MBClipBoardVisualElement(InternalModelBuilder.Grouping.MBGroupNode node)
        {
            InitCommmon(node);
            Name = node.Caption;
            mbType = InternalModelBuilder.MBElementType.mbETGroupNode;
            FoldedSize = node.FoldedSize;
            UnfoldedSize = node.UnfoldedSize;
            isFolded = node.Folded;
            
        }

        public MBClipBoardVisualElement(InternalModelBuilder.MBNode node)
        {
            InitCommmon(node);
            mbType = node.MBElementType;                        
        }

        /// <summary>
        /// Plain shape nodes are recorded as labels.
        /// </summary>
        public MBClipBoardVisualElement(ShapeNode node)
        {
            InitCommmon(node);
            mbType = InternalModelBuilder.MBElementType.mbETLabel;
        }

        private void InitCommmon(DiagramNode diagNode)
        {
            Name = diagNode.Text;
            Tag = diagNode.Tag as string;
            // Tag and Id are kept only when they are strings; any other value becomes null.
            Id = diagNode.Id as string;
            Bounds = diagNode.Bounds;

            var parent = ContainerNode.GetContainer(diagNode);
            ParentId = parent?.Id as string;
            var attachedTo = diagNode.MasterGroup?.MainItem;
            AttachedToId = attachedTo?.Id as string;

            // Example: a node in group G whose master group's main item is also G gets ParentId G
            // and AttachedToId null, so that relation is stored only once.
            if (ParentId == AttachedToId)
                AttachedToId = null; // It aready belongs to the parent.
            InitItemAttribs(diagNode);            
        }


        private void InitItemAttribs(DiagramNode node)
        {
            // Expects both the text brush and the fill brush to be SolidColorBrush. WPF colors are
            // copied channel by channel into System.Drawing colors.
            System.Windows.Media.Color col = (((DiagramItem)node).TextBrush as System.Windows.Media.SolidColorBrush).Color;
            _TextColor = System.Drawing.Color.FromArgb(col.A, col.R, col.G, col.B);
            col = (((DiagramItem)node).Brush as System.Windows.Media.SolidColorBrush).Color;
            _NodeColor = System.Drawing.Color.FromArgb(col.A, col.R, col.G, col.B);
            _TextAlignment = ((DiagramItem)node).TextAlignment;
            _TextVerticalAlignment = ((DiagramItem)node).TextVerticalAlignment;
            _FontFamilySource = ((DiagramItem)node).FontFamily.Source;
            _FontSize = ((DiagramItem)node).FontSize;
            _FontStyle = FontStyleConverter.ConvertToString(((DiagramItem)node).FontStyle);
            // Weight is stored as its OpenType number and turned back into a FontWeight with
            // FromOpenTypeWeight when applied.
            _FontWeight = ((DiagramItem)node).FontWeight.ToOpenTypeWeight();
            // True only when the item's decorations equal the Underline collection; any other
            // decoration is recorded as no underline.
            _Underline = System.Windows.TextDecorations.Underline == ((DiagramItem)node).TextDecorations;

        }

        public void ApplyItemAttribs(ref DiagramNode node)
        {
            if (node == null)
                return;
            
            // MBGroupNode and MBNode keep their own fill and outline. Any other ShapeNode gets no
            // outline and the stored fill color.
            switch(node)
            {
                case InternalModelBuilder.Grouping.MBGroupNode:
                case InternalModelBuilder.MBNode:
                    break;
                default:
                    ShapeNode shapeNode = node as ShapeNode;
                    if (shapeNode != null)
                    {
                        shapeNode.StrokeThickness = 0;
                        node.Brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(_NodeColor.A, _NodeColor.R, _NodeColor.G, _NodeColor.B));
                    }
                    break;
            }
            if (node != null)
            {
                // Text styling is applied to every non-null node, whatever its type.
                node.TextBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(_TextColor.A, _TextColor.R, _TextColor.G, _TextColor.B));
                node.TextAlignment = _TextAlignment;
                node.TextVerticalAlignment = _TextVerticalAlignment;                
                node.FontFamily = new System.Windows.Media.FontFamily(_FontFamilySource);
                node.FontSize = _FontSize;
                node.FontStyle = (FontStyle)(FontStyleConverter.ConvertFrom(_FontStyle));
                node.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(_FontWeight);
                // Without underline, an empty collection is assigned, which clears any decoration
                // the target node had.
                node.TextDecorations =_Underline ?  System.Windows.TextDecorations.Underline : new System.Windows.TextDecorationCollection();
            }

        }
    }

    /// <summary>
    /// Bundle placed on the clipboard for one copy operation, pairing the model bytes with the
    /// visual data of the copied nodes.
    /// </summary>
    [Serializable]
    internal class MBClipBoardData
    {
        public byte[] ModelData { get; set; }                           //holds the serialized MBModel
        public List<MBClipBoardVisualElement> VisualElementData { get; set; }  //holds some visual data regarding the MBModel
        public Rect CopyBounds { get; set; }                            //the bounding rectangle of the visuals that were copied

        public MBClipBoardData(byte[] modeldata, List<MBClipBoardVisualElement> visData, Rect copyBounds)
        {
            this.ModelData = modeldata;
            this.VisualElementData = visData;
            this.CopyBounds = copyBounds;
        }
    }
}
