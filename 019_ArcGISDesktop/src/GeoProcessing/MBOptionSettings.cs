using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using Orientation = MindFusion.Diagramming.Wpf.Layout.Orientation;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A model's layout options, as the model builder options (MBOptions) edit them by reference and the
    /// layered layout takes them; the distances are the layout's own defaults.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct LayoutOptionsStruct
    {
        public double LayerDistance;
        public double NodeDistance;
        public double LinkPadding;
        public double LinksCompactFactor;
        public long TimeLimit;
        public int SwapPairIterations;
        public System.Windows.Size Margins;
        public Orientation Orientation;
        public Direction Direction;
        public bool IgnoreNodeSize;
        public bool SplitLayers;
        public bool StableSort;
        public bool StraightenLongLinks;
        public bool EnforceLinkFlow;
        public bool GrowToFit;
        public bool KeepGroupLayout;
        public bool KeepRootPosition;
        public LayeredLayoutLinkType LinkType;
        public MultipleGraphsPlacement MultipleGraphsPlacement;
        public MultipleGraphsPlacement GroupMultipleGraphsPlacement;
    }

    /// <summary>A model's link routing options.</summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct RoutingOptionsStruct
    {
        public bool UseGridRouter;
        public byte LengthCost;
        public byte TurnCost;
        public byte CrossingCost;
        public byte NodeVicinityCost;
        public byte NodeVicinitySize;
        public double GridSize;
    }

    /// <summary>A model diagram's own options.</summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct DiagramOptionsStruct
    {
        public System.Windows.FlowDirection FlowDirection;
        public bool AllowSplitLinks;
        public LinkShape LinkShape;
        public bool DynamicLinks;
    }

    /// <summary>
    /// The model builder's persisted options (profile setting "MBOptions", and a model's "MBProperties" element):
    /// its parts are fields so that MBOptions can set them by reference.
    /// </summary>
    [Serializable]
    [XmlRoot("MBProperties", Namespace = "")]
    [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
    [System.Configuration.SettingsManageability(System.Configuration.SettingsManageability.Roaming)]
    public class MBOptionSettings
    {
        public LayoutOptionsStruct LayoutOptions = new LayoutOptionsStruct
        {
            LayerDistance = 20,
            NodeDistance = 20,
            Orientation = Orientation.Vertical,
            Direction = Direction.TopToBottom,
        };
        public RoutingOptionsStruct RoutingOptions;
        public DiagramOptionsStruct DiagramOptions = new DiagramOptionsStruct { LinkShape = LinkShape.Bezier };
        public string LastModifiedWithSoftware;
        public string VersionCreated;
        public string VersionLastModified;

        public MBOptionSettings()
        {
        }

        public MBOptionSettings(MBOptionSettings src)
        {
            // The option groups are structs: assigning them copies them.
            this.LayoutOptions = src.LayoutOptions;
            this.RoutingOptions = src.RoutingOptions;
            this.DiagramOptions = src.DiagramOptions;
            this.LastModifiedWithSoftware = src.LastModifiedWithSoftware;
            this.VersionCreated = src.VersionCreated;
            this.VersionLastModified = src.VersionLastModified;
        }
    }
}
