/*
 * Defines the ModelBuilder diagram links, an abstract MBLink with one subclass per connection kind
 * (parameter, environment, precondition, feedback), each setting its own dash style and tooltip.
 * The CreateLink overloads go from an XML element, to node tags looked up in the diagram, to node
 * objects, and the last one picks the subclass, adds the link to the diagram and returns it. Each
 * link records the Tag string and element type of both end nodes plus a parameter name, and writes
 * and reads them alongside the base diagram data in SaveToXml and LoadFromXml. UpgradeLink swaps a
 * plain DiagramLink, whose Tag carries the connection properties, for the matching typed link and
 * removes the old one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

using MindFusion.Diagramming.Wpf;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
    #region MBLink

    internal abstract partial class MBLink : DiagramLink
    {
        /// <summary>
        /// Registered as a dependency property, so the connection kind can be bound or styled; the
        /// subclass constructors set it to their own kind.
        /// </summary>
        public static readonly DependencyProperty LinkTypeProperty = DependencyProperty.Register("LinkType", typeof(LinkTypeEnum), typeof(MBLink));

        /// <summary>
        /// Separate from the framework's IsMouseOver; it starts false, and nothing in this class
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty IsMouseOver2Property = DependencyProperty.Register("IsMouseOver2", typeof(bool), typeof(MBLink), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Element types of the end nodes, copied from MBNode.ElementType when the link is built or
        /// read back from XML.
        /// </summary>
        protected MdElementTypeEnum _OriginType;
        protected MdElementTypeEnum _DestinationType;
        /// <summary>
        /// Changed through ParamName so that the tooltip is rebuilt each time.
        /// </summary>
        private string _ParamName;
        /// <summary>
        /// The end nodes' Tag strings, which CreateLink also uses to find those nodes with
        /// FindNode.
        /// </summary>
        private string _OriginName;
        private string _DestinationName;

        /// <summary>
        /// Gives the text shown as ToolTip; the parameter and environment versions include
        /// ParamName, so ParamName's setter calls this again.
        /// </summary>
        protected abstract string TooltipString();

        public MBLink(Diagram parent) : base(parent)
        {
            HandlesStyle = HandlesStyle.Custom;
            AutoRoute = true;
            Shape = parent.LinkShape;
            ZIndex = -1;
            // ParamName is still unassigned here, so parameter and environment tooltips end with
            // an empty name until ParamName is set, as LoadFromXml does.
            ToolTip = TooltipString();
        }

        /// <summary>
        /// Both node Tags are cast to string, so each end node must carry a string Tag or the cast
        /// throws.
        /// </summary>
        public MBLink(Diagram parent, MBNode origin, MBNode destination, LinkTypeEnum ConnectionType, string paramName) : base(parent, origin, destination)
        {
            HandlesStyle = HandlesStyle.Custom;
            Shape = parent.LinkShape;
            // Assigned through the property so the tooltip is built with the real name.
            ParamName = paramName;
            _OriginName = (string)origin.Tag;
            _DestinationName = (string)destination.Tag;
            _OriginType = origin.ElementType;
            _DestinationType = destination.ElementType;
            LinkType = ConnectionType;
            // A ZIndex of -1 draws the link behind diagram items with a higher ZIndex.
            ZIndex = -1;
            AutoRoute = true;
        }

        public LinkTypeEnum LinkType
        {
            get { return ((LinkTypeEnum)GetValue(LinkTypeProperty)); }
            set { SetValue(LinkTypeProperty, value); }
        }

        public bool IsMouseOver2
        {
            get { return ((bool)GetValue(IsMouseOver2Property)); }
            set { SetValue(IsMouseOver2Property, value); }
        }

        public MdElementTypeEnum OriginType
        {
            get { return _OriginType; }
            set { _OriginType = value; }
        }

        public MdElementTypeEnum DestinationType
        {
            get { return _DestinationType; }
            set { _DestinationType = value; }
        }

        public string ParamName
        {
            get { return _ParamName; }
            set { _ParamName = value; ToolTip = TooltipString(); }
        }

        public string OriginName
        {
            get { return _OriginName; }
            set { _OriginName = value; }
        }

        public string DestinationName
        {
            get { return _DestinationName; }
            set { _DestinationName = value; }
        }

        /// <summary>
        /// Reads the required attributes, whose Value access throws when one is absent;
        /// connectionType is parsed as an integer and cast straight to LinkTypeEnum.
        /// </summary>
        internal static MBLink CreateLink(Diagram diagram, XElement element)
        {
            string fromElement = element.Attribute("fromElement").Value;
            string toElement = element.Attribute("toElement").Value;
            string parameterName = element.Attribute("parameterName").Value;
            int connectionType = Convert.ToInt32(element.Attribute("connectionType").Value);

            Convert.ToInt16(element.Attribute("originType").Value);
            Convert.ToInt16(element.Attribute("destinationType").Value);

            // The element types are not passed on; the link constructor takes them from the nodes
            // it finds.
            return CreateLink(diagram, fromElement, toElement, parameterName, (LinkTypeEnum)connectionType);
        }

        internal static MBLink CreateLink(Diagram Diagram, string fromElementTag, string toElementTag, string ParameterName, LinkTypeEnum connectionType)
        {
            // The "as" casts give null when no node has the tag or the match is not an MBNode.
            MBNode origin = Diagram.FindNode(fromElementTag) as MBNode;
            MBNode destination = Diagram.FindNode(toElementTag) as MBNode;

            return CreateLink(Diagram, origin, destination, ParameterName, connectionType);
        }

        /// <summary>
        /// Chooses the subclass from connectionType, for example Feedback gives an MBFeedbackLink,
        /// then adds the new link to Diagram.Links before returning it, so callers must not add it
        /// again.
        /// </summary>
        internal static MBLink CreateLink(Diagram Diagram, MBNode Origin, MBNode Destination, string ParameterName, LinkTypeEnum connectionType)
        {
            MBLink newLink = null;
            switch (connectionType)
            {
                case LinkTypeEnum.Parameter:
                    newLink = new MBParameterLink(Diagram, Origin, Destination, ParameterName);
                    break;
                case LinkTypeEnum.Environment:
                    newLink = new MBEnvironmentLink(Diagram, Origin, Destination, ParameterName);
                    break;
                case LinkTypeEnum.PreCondition:
                    newLink = new MBPreConditionLink(Diagram, Origin, Destination, ParameterName);
                    break;
                case LinkTypeEnum.Feedback:
                    newLink = new MBFeedbackLink(Diagram, Origin, Destination, ParameterName);
                    break;
            }
            Diagram.Links.Add(newLink);
            // Set again after the link joins the diagram, keeping links below other items.
            newLink.ZIndex = -1;
            return newLink;
        }

        protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
        {
            // Tag is cleared before the base class writes its data, so whatever the link held
            // there is gone after a save.
            Tag = null;

            base.SaveToXml(xmlElement, context);

            // Each value is written under its own name, and LoadFromXml reads the same names back.
            context.WriteEnum(LinkType, "LinkType", xmlElement);
            context.WriteEnum(_OriginType, "OriginType", xmlElement);
            context.WriteEnum(_DestinationType, "DestinationType", xmlElement);
            context.WriteString(_OriginName, "OriginName", xmlElement);
            context.WriteString(_DestinationName, "DestinationName", xmlElement);
            context.WriteString(_ParamName, "ParamName", xmlElement);
        }

        protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);

            // Reads the values SaveToXml wrote; ParamName goes through its property so the tooltip
            // is rebuilt after loading.
            LinkType = (LinkTypeEnum)context.ReadEnum("LinkType", xmlElement);
            _OriginType = (MdElementTypeEnum)context.ReadEnum("OriginType", xmlElement);
            _DestinationType = (MdElementTypeEnum)context.ReadEnum("DestinationType", xmlElement);
            _OriginName = context.ReadString("OriginName", xmlElement);
            _DestinationName = context.ReadString("DestinationName", xmlElement);
            ParamName = context.ReadString("ParamName", xmlElement);
        }

        /// <summary>
        /// The old link's Tag must be a ConnectionProperties object, and map must hold control
        /// points under the old link's Id, or the Dictionary lookup below throws.
        /// </summary>
        internal static void UpgradeLink(ArcGIS.Desktop.GeoProcessing.DiagramUIAutomation diagram, DiagramLink link, ref Dictionary<int, MindFusion.Diagramming.Wpf.PointCollection> map)
        {
            ArcGIS.Desktop.GeoProcessing.ModelBuilderPaneViewModel.ConnectionProperties connectionProperties = (ArcGIS.Desktop.GeoProcessing.ModelBuilderPaneViewModel.ConnectionProperties)link.Tag;
            MBNode origin = link.Origin as MBNode;
            MBNode destination = link.Destination as MBNode;
            // CreateLink already adds the new link to the diagram, so for a moment both links are
            // present until the old one is removed at the end.
            MBLink mbLink = CreateLink(diagram, origin, destination, connectionProperties.ParameterName, (LinkTypeEnum)connectionProperties.ConnectionType);
            mbLink.Visibility = link.Visibility;
            mbLink.Visible = link.Visible;
            mbLink.Shape = link.Shape;

            // ReadLocalValue tells an explicitly set Stroke apart from one inherited from a style
            // or default.
            var localStroke = link.ReadLocalValue(DiagramItem.StrokeProperty);
            if (localStroke == DependencyProperty.UnsetValue)
            {
                // When the old link had no local stroke, Brush on the new link is cleared, so it
                // falls back to its non-local value as well.
                mbLink.SetCurrentValue(DiagramItem.BrushProperty, DependencyProperty.UnsetValue);
            }
            else
            {
                // When a stroke was set locally, the stroke, brush and head stroke are all copied
                // so the link keeps its colours.
                mbLink.Stroke = link.Stroke;
                mbLink.Brush = link.Brush;
                mbLink.HeadStroke = link.HeadStroke;
            }

            // The new link's own routed points are dropped so it follows the same path as the old
            // one.
            mbLink.ControlPoints.Clear();
            mbLink.ControlPoints.AddRange(map[(int)link.Id]);
            // Rebuilds the link's geometry from the copied control points.
            mbLink.UpdateFromPoints(true);
            diagram.Links.Remove(link);
        }
    }
    #endregion MBLink

    #region MBParameterLink

    /// <summary>
    /// Links of this kind are drawn with the default stroke dash style, since this class sets none.
    /// </summary>
    internal class MBParameterLink : MBLink
    {
        public MBParameterLink(Diagram parent) : base(parent)
        {
            LinkType = LinkTypeEnum.Parameter;
        }

        public MBParameterLink(Diagram parent, MBNode origin, MBNode destination, string ParamName) : base(parent, origin, destination, LinkTypeEnum.Parameter, ParamName)
        {
            LinkType = LinkTypeEnum.Parameter;
        }

        protected override string TooltipString()
        {
            // Shows the parameter label followed by the parameter name.
            return GpResources.ModelBuilder_ParameterToolTip + ": " + ParamName;
        }
    }

    #endregion MBParameterLink

    #region MBEnvironmentLink

    /// <summary>
    /// Links drawn with the environment dash style; the full constructor gets LinkType from the
    /// base constructor's ConnectionType argument.
    /// </summary>
    internal class MBEnvironmentLink : MBLink
    {
        public MBEnvironmentLink(Diagram parent) : base(parent)
        {
            LinkType = LinkTypeEnum.Environment;
            StrokeDashStyle = MBDashStyles.Environment;
        }

        public MBEnvironmentLink(Diagram parent, MBNode origin, MBNode destination, string ParamName) : base(parent, origin, destination, LinkTypeEnum.Environment, ParamName)
        {
            StrokeDashStyle = MBDashStyles.Environment;
        }

        protected override string TooltipString()
        {
            // Shows the environment label followed by the parameter name.
            return GpResources.ModelBuilder_EnvironmentToolTip + ": " + ParamName;
        }
    }

    #endregion MBEnvironmentLink

    #region MBPreConditionLink

    /// <summary>
    /// Precondition links are drawn dotted.
    /// </summary>
    internal class MBPreConditionLink : MBLink
    {
        public MBPreConditionLink(Diagram parent) : base(parent)
        {
            LinkType = LinkTypeEnum.PreCondition;
            StrokeDashStyle = DashStyles.Dot;
        }

        public MBPreConditionLink(Diagram parent, MBNode origin, MBNode destination, string ParamName) : base(parent, origin, destination, LinkTypeEnum.PreCondition, ParamName)
        {
            LinkType = LinkTypeEnum.PreCondition;
            StrokeDashStyle = DashStyles.Dot;
        }

        protected override string TooltipString()
        {
            // Fixed text; the parameter name is not shown.
            return GpResources.ModelBuilder_PreconditionToolTip;
        }
    }

    #endregion MBPreConditionLink

    #region MBFeedbackLink

    /// <summary>
    /// Links drawn with the feedback dash style; like the environment link, the full constructor
    /// gets LinkType from the base constructor.
    /// </summary>
    internal class MBFeedbackLink : MBLink
    {
        public MBFeedbackLink(Diagram parent) : base(parent)
        {
            LinkType = LinkTypeEnum.Feedback;
            StrokeDashStyle = MBDashStyles.Feedback;
        }

        public MBFeedbackLink(Diagram parent, MBNode origin, MBNode destination, string ParamName) : base(parent, origin, destination, LinkTypeEnum.Feedback, ParamName)
        {
            StrokeDashStyle = MBDashStyles.Feedback;
        }

        protected override string TooltipString()
        {
            // Fixed text, like the precondition tooltip.
            return GpResources.ModelBuilder_FeedbackToolTip;
        }
    }

    #endregion MBFeedbackLink
}
