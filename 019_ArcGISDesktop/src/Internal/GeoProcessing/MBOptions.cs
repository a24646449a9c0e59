/*
 * Keeps diagram layout, link routing and display options in one settings object (_v) and text
 * style plus a layout code in a second object (_vex), and exposes their fields as change-notifying
 * properties for WPF binding. Most setters write straight into fields of _v by reference through
 * SetProperty, so the held settings object is changed in place. LoadFromProfile reads both objects
 * from application settings, creates and saves defaults when either is missing, and then applies
 * the stored layout code to Orientation and Direction. SaveToProfile writes both objects back. Two
 * static helpers turn any XML-serializable object into a detached XmlElement and back.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using MindFusion.Diagramming.Wpf.Layout;
using MindFusion.Diagramming.Wpf;
using System.IO;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	
    public sealed class MBOptions:ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
    {
        /// <summary>
        /// Starts as a default settings object, so the layout, routing and diagram properties work
        /// on a new instance; copyFrom, copy, the Settings setter and LoadFromProfile replace the
        /// whole object.
        /// </summary>
        private ArcGIS.Desktop.GeoProcessing.MBOptionSettings _v = new ArcGIS.Desktop.GeoProcessing.MBOptionSettings();
        /// <summary>
        /// Null until LoadFromProfile, copyFrom or copy(MBExtendedOptionSettings) assigns it, so
        /// ExSettings can return null and a fresh instance cannot be the source of copyFrom.
        /// </summary>
        private MBExtendedOptionSettings _vex;

        /// <summary>
        /// Plain field with no change notification: LoadFromProfile, LastModifiedWithSoftware and
        /// AddDisplayWithinModelBuilderGroupLayer set it true, and ShowHideMBToolBar sets it false.
        /// </summary>
        public bool IsSynchronizeWithEngine;

        /// <summary>
        /// Leaves _vex null; call LoadFromProfile or a copy method before reading ExSettings.
        /// </summary>
        public MBOptions()
        {
        }

        public MBOptions(MBOptions src)
        {
            this.copyFrom(src);
        }

        /// <summary>
        /// Builds new settings objects through copy constructors instead of sharing the source's
        /// instances, so from._vex must be non-null because its copy constructor reads its fields.
        /// The empty property name is the WPF convention for every property having changed, which
        /// refreshes all bindings at once.
        /// </summary>
        internal void copyFrom(MBOptions from)
        {
            _v = new ArcGIS.Desktop.GeoProcessing.MBOptionSettings(from._v);
            this._vex = new MBExtendedOptionSettings(from._vex);
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Replaces _v with a new object built from v instead of keeping v itself.
        /// </summary>
        internal void copy(ArcGIS.Desktop.GeoProcessing.MBOptionSettings v)
        {
            _v = new ArcGIS.Desktop.GeoProcessing.MBOptionSettings(v);
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Unlike the other overload, this keeps the caller's instance itself, so later changes
        /// made through either reference are seen by both.
        /// </summary>
        internal void copy(MBExtendedOptionSettings v)
        {
            this._vex = v;
            NotifyPropertyChanged("");
        }

        #region Functions for reading options from resources or from XML

        /// <summary>
        /// Assigns both current objects to the application settings and persists them with a single
        /// Save call.
        /// </summary>
        public void SaveToProfile()
        {
            ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBOptions = _v;
            ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions = _vex;
            ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
        }

        #region Properties Set/Get

        /// <summary>
        /// Each plain property below reads a field of _v and writes it by reference through
        /// SetProperty, passing the property name that bindings listen for.
        /// </summary>
        public double LayerDistance
        {
            get { return _v.LayoutOptions.LayerDistance; }
            set { SetProperty(ref _v.LayoutOptions.LayerDistance, value, "LayerDistance"); }
        }

        public double NodeDistance
        {
            get { return _v.LayoutOptions.NodeDistance; }
            set { SetProperty(ref _v.LayoutOptions.NodeDistance, value, "NodeDistance"); }
        }

        public double LinkPadding
        {
            get { return _v.LayoutOptions.LinkPadding; }
            set { SetProperty(ref _v.LayoutOptions.LinkPadding, value, "LinkPadding"); }
        }

        public double LinksCompactFactor
        {
            get { return _v.LayoutOptions.LinksCompactFactor; }
            set 
            {
                // Values of 1 or more are read as percentages, so 50 stores 0.5 and 250 stores
                // 2.5; anything still below 0.1 is raised to 0.1, so 0.05, 5 (0.05) and 1 (0.01)
                // all store 0.1, while values from 0.1 up to 1 are kept.
                double nv = value;
                if (value >= 1)
                    nv = value / 100;
                if (nv < 0.1)
                    nv = 0.1;
               SetProperty(ref _v.LayoutOptions.LinksCompactFactor, nv, "LinksCompactFactor"); 
            }
        }

        public long TimeLimit
        {
            get { return _v.LayoutOptions.TimeLimit; }
            set { SetProperty(ref _v.LayoutOptions.TimeLimit, value, "TimeLimit"); }
        }

        public int SwapPairIterations
        {
            get { return _v.LayoutOptions.SwapPairIterations; }
            set { SetProperty(ref _v.LayoutOptions.SwapPairIterations,value, "SwapPairIterations"); }
        }

        /// <summary>
        /// Exposes the margins as one number: the getter reads Height, and the setter writes the
        /// value to both Height and Width.
        /// </summary>
        public double Margins
        {
            get { return _v.LayoutOptions.Margins.Height; }
            set 
            {
                // Only Height is compared, so setting the value that Height already holds raises
                // nothing and leaves Width as it is.
                if (_v.LayoutOptions.Margins.Height != value)
                {
                    _v.LayoutOptions.Margins.Height = _v.LayoutOptions.Margins.Width = value;
                    NotifyPropertyChanged("Margins");
                }
            }
        }

        public MindFusion.Diagramming.Wpf.Layout.Orientation Orientation
        {
            get { return _v.LayoutOptions.Orientation; }
            set { SetProperty(ref _v.LayoutOptions.Orientation, value, "Orientation"); }
        }

        public MindFusion.Diagramming.Wpf.Layout.Direction Direction
        {
            get { return _v.LayoutOptions.Direction; }
            set { SetProperty(ref _v.LayoutOptions.Direction, value, "Direction"); }
        }

        public bool IgnoreNodeSize
        {
            get { return _v.LayoutOptions.IgnoreNodeSize; }
            set { SetProperty(ref _v.LayoutOptions.IgnoreNodeSize, value, "IgnoreNodeSize"); }
        }

        public bool SplitLayers
        {
            get { return _v.LayoutOptions.SplitLayers; }
            set { SetProperty(ref _v.LayoutOptions.SplitLayers, value, "SplitLayers"); }
        }

        public bool StableSort
        {
            get { return _v.LayoutOptions.StableSort; }
            set { SetProperty(ref _v.LayoutOptions.StableSort, value, "StableSort"); }
        }

        public bool StraightenLongLinks
        {
            get { return _v.LayoutOptions.StraightenLongLinks; }
            set { SetProperty(ref _v.LayoutOptions.StraightenLongLinks, value, "StraightenLongLinks"); }
        }

        public bool EnforceLinkFlow
        {
            get { return _v.LayoutOptions.EnforceLinkFlow; }
            set { SetProperty(ref _v.LayoutOptions.EnforceLinkFlow, value, "EnforceLinkFlow"); }
        }

        public bool GrowToFit
        {
            get { return _v.LayoutOptions.GrowToFit; }
            set { SetProperty(ref _v.LayoutOptions.GrowToFit, value, "GrowToFit"); }
        }

        public bool KeepGroupLayout
        {
            get { return _v.LayoutOptions.KeepGroupLayout; }
            set { SetProperty(ref _v.LayoutOptions.KeepGroupLayout, value, "KeepGroupLayout"); }
        }

        public bool KeepRootPosition
        {
            get { return _v.LayoutOptions.KeepRootPosition; }
            set { SetProperty(ref _v.LayoutOptions.KeepRootPosition, value, "KeepRootPosition"); }
        }
        
        /// <summary>
        /// True means SharesEndPoints and false means ConnectedDirectly; the setter notifies even
        /// when the value does not change.
        /// </summary>
        public bool LinkType
        {
            get { return _v.LayoutOptions.LinkType == MindFusion.Diagramming.Wpf.Layout.LayeredLayoutLinkType.SharesEndPoints; }
            set
            {
                _v.LayoutOptions.LinkType = value ?MindFusion.Diagramming.Wpf.Layout.LayeredLayoutLinkType.SharesEndPoints : MindFusion.Diagramming.Wpf.Layout.LayeredLayoutLinkType.ConnectedDirectly;
                NotifyPropertyChanged("LinkType");
            }
        }



        public int LayoutType
        {
            get
            {
                int LayoutType;
                MindFusion.Diagramming.Wpf.Layout.Orientation Orientation = _v.LayoutOptions.Orientation;
                MindFusion.Diagramming.Wpf.Layout.Direction Direction = _v.LayoutOptions.Direction;
                // Encodes the Orientation and Direction pair as one code: Vertical gives 0 and
                // Horizontal gives 2, plus 1 for BottomToTop, so Horizontal with BottomToTop reads
                // 3. Any other orientation or direction value reads as 0.
                switch (Orientation)
                {
                    case MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical:
                        switch (Direction)
                        {
                            case MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom: LayoutType = 0; break;
                            case MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop: LayoutType = 1; break;
                            default: LayoutType = 0; break;
                        }

                        break;
                    case MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal:
                        switch (Direction)
                        {
                            case MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom: LayoutType = 2; break;
                            case MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop: LayoutType = 3; break;
                            default: LayoutType = 0; break;
                        }

                        break;
                    default:
                        LayoutType = 0;
                        break;
                }
                return LayoutType;
            }
            set
            {
                // The ref locals alias the fields inside _v.LayoutOptions, so the assignments
                // below write the settings directly. Codes outside 0..3 fall back to Vertical
                // TopToBottom, the same as code 0.
                ref MindFusion.Diagramming.Wpf.Layout.Orientation Orientation = ref _v.LayoutOptions.Orientation;
                ref MindFusion.Diagramming.Wpf.Layout.Direction Direction = ref _v.LayoutOptions.Direction;
                (MindFusion.Diagramming.Wpf.Layout.Orientation, MindFusion.Diagramming.Wpf.Layout.Direction) val = value switch
                {
                    0 => (MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical, MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom),
                    1 => (MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical, MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop),
                    2 => (MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal, MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom),
                    3 => (MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal, MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop),
                    _ => (MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical, MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom)
                };
                Orientation = val.Item1;
                Direction = val.Item2;
                // Only LayoutType is announced, so bindings to Orientation, Direction,
                // ReverseDirection or FlipOrientation are not told of the change.
                NotifyPropertyChanged("LayoutType");
            }
        }
      
      
        /// <summary>
        /// With FlipOrientation this forms the two halves of LayoutType when Direction is
        /// TopToBottom or BottomToTop: code = (FlipOrientation ? 2 : 0) + (ReverseDirection ? 1 :
        /// 0), so true and true give 3. Each of the two setters notifies only its own name.
        /// </summary>
        public bool ReverseDirection
        {
            get { return _v.LayoutOptions.Direction == MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop; }
            set
            {
                _v.LayoutOptions.Direction = value ? MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop : MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom;
                NotifyPropertyChanged("ReverseDirection");
            }
        }
        public bool FlipOrientation
        {
            get { return _v.LayoutOptions.Orientation == MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal; }
            set
            {
                _v.LayoutOptions.Orientation = value ? MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal : MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical;
                NotifyPropertyChanged("FlipOrientation");
            }
        }

        public MindFusion.Diagramming.Wpf.Layout.MultipleGraphsPlacement MultiGraphsPlacementOrder
        {
            get { return _v.LayoutOptions.MultipleGraphsPlacement; }
            set { SetProperty(ref _v.LayoutOptions.MultipleGraphsPlacement, value, "MultiGraphsPlacementOrder"); }
        }

        public MindFusion.Diagramming.Wpf.Layout.MultipleGraphsPlacement GroupMultiGraphsPlacementOrder
        {
            get { return _v.LayoutOptions.GroupMultipleGraphsPlacement; }
            set { SetProperty(ref _v.LayoutOptions.GroupMultipleGraphsPlacement, value, "GroupMultiGraphsPlacementOrder"); }
        }

        /// <summary>
        /// Besides storing the flag, the setter activates or deactivates the named state on the
        /// active pane. It does this even when the value is unchanged, and it needs an active pane
        /// because p is used without a null check.
        /// </summary>
        public bool UseGridRouter
        {
            get { return _v.RoutingOptions.UseGridRouter; }
            set
            {
                SetProperty(ref _v.RoutingOptions.UseGridRouter, value, "UseGridRouter");
                var p=ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane;
                if (value)
                    p.State.Activate("esri_geoprocessing_mb_use_gridrouter");
                else    
                    p.State.Deactivate("esri_geoprocessing_mb_use_gridrouter");
            }
        }

        /// <summary>
        /// The routing costs and the vicinity size are bytes, so the type itself limits them to
        /// 0-255.
        /// </summary>
        public byte LengthCost
        {
            get { return _v.RoutingOptions.LengthCost; }
            set { SetProperty(ref _v.RoutingOptions.LengthCost, value, "LengthCost"); }
        }

        public byte TurnCost
        {
            get { return _v.RoutingOptions.TurnCost; }
            set { SetProperty(ref _v.RoutingOptions.TurnCost, value, "TurnCost"); }
        }

        public byte CrossingCost
        {
            get { return _v.RoutingOptions.CrossingCost; }
            set { SetProperty(ref _v.RoutingOptions.CrossingCost, value, "CrossingCost"); }
        }

        public byte NodeVicinityCost
        {
            get { return _v.RoutingOptions.NodeVicinityCost; }
            set { SetProperty(ref _v.RoutingOptions.NodeVicinityCost, value, "NodeVicinityCost"); }
        }

        public byte NodeVicinitySize
        {
            get { return _v.RoutingOptions.NodeVicinitySize; }
            set { SetProperty(ref _v.RoutingOptions.NodeVicinitySize, value, "NodeVicinitySize"); }
        }

        public double GridSize
        {
            get { return _v.RoutingOptions.GridSize; }
            set { SetProperty(ref _v.RoutingOptions.GridSize, value, "GridSize"); }
        }

        public bool RTLFlowDirection
        {
            get { return _v.DiagramOptions.FlowDirection == System.Windows.FlowDirection.RightToLeft; }
            set
            {
                // True maps to RightToLeft and false to LeftToRight; the setter notifies even when
                // the value is unchanged.
                _v.DiagramOptions.FlowDirection = value ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
                NotifyPropertyChanged("RTLFlowDirection");
            }
        }

        public bool AllowSplitLinks
        {
            get { return _v.DiagramOptions.AllowSplitLinks; }
            set { SetProperty(ref _v.DiagramOptions.AllowSplitLinks, value, "AllowSplitLinks"); }
        }

        public MindFusion.Diagramming.Wpf.LinkShape LinkShape
        {
            get { return _v.DiagramOptions.LinkShape; }
            set { SetProperty(ref _v.DiagramOptions.LinkShape, value, "LinkShape"); }
        }

        public bool DynamicLinks
        {
            get { return _v.DiagramOptions.DynamicLinks; }
            set { SetProperty(ref _v.DiagramOptions.DynamicLinks, value, "DynamicLinks"); }
        }

        #endregion

        #region Original Properties from [OptionsForm]
        /// <summary>
        /// These return _v's option groups as they stand. The Settings setter swaps _v without
        /// raising PropertyChanged, so bound properties keep showing old values until a later
        /// notification.
        /// </summary>
        public ArcGIS.Desktop.GeoProcessing.LayoutOptionsStruct     LayoutSettings     { get { return _v.LayoutOptions;  } }
        public ArcGIS.Desktop.GeoProcessing.RoutingOptionsStruct    RoutingSettings    { get { return _v.RoutingOptions; } }
        public ArcGIS.Desktop.GeoProcessing.DiagramOptionsStruct    DiagramSettings    { get { return _v.DiagramOptions; } }
        public ArcGIS.Desktop.GeoProcessing.MBOptionSettings        Settings           { get { return _v;                } set { _v=value; } }
        public MBExtendedOptionSettings                             ExSettings         { get { return _vex;              } }

        //additional params
        public string LastModifiedWithSoftware
        {
            get { return _v.LastModifiedWithSoftware; }
            // Raises no PropertyChanged; it only sets IsSynchronizeWithEngine to true.
            set
            {
                _v.LastModifiedWithSoftware = value;
                IsSynchronizeWithEngine = true;
            }
        }
        /// <summary>
        /// Stored in the static application settings instead of _v, so every instance shares it and
        /// each set saves at once. It is not part of SaveToProfile or copyFrom.
        /// </summary>
        public bool AddDisplayWithinModelBuilderGroupLayer
        {
            get { return ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.AddDisplayWithinModelBuilderGroupLayer; }
            set
            {
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.AddDisplayWithinModelBuilderGroupLayer = value;
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
                IsSynchronizeWithEngine = true;
                NotifyPropertyChanged("AddDisplayWithinModelBuilderGroupLayer");
            }
        }
      
        public bool ShowHideMBToolBar
        {
            get { return ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.ShowHideMBToolBar; }
            set
            {
                // Also saved at once, but unlike the flag above it sets IsSynchronizeWithEngine to
                // false.
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.ShowHideMBToolBar = value;
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
                IsSynchronizeWithEngine = false;
                NotifyPropertyChanged("ShowHideMBToolBar");
            }
        }
        public string VersionCreated
        {
            // The getter returns null instead of throwing when _v is null; the setter needs _v to
            // be set.
            get { return _v?.VersionCreated; }
            set { SetProperty(ref _v.VersionCreated, value, "VersionCreated"); }
        }
        public string VersionLastModified
        {
            get { return _v?.VersionLastModified; }
            set { SetProperty(ref _v.VersionLastModified, value, "VersionLastModified"); }
        }
        #endregion
        
        #region Loading from profile
        public void LoadFromProfile()
        {
            // Any exception here is swallowed. A null _vex fails on its LayoutType, and a null _v
            // fails inside the Direction setter; the null checks below then fill in defaults.
            try
            {

                _v = ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBOptions;
                _vex = ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions;

                // The stored code overrides the orientation and direction read into _v: an even
                // code gives TopToBottom and an odd one BottomToTop, and a code below 2 gives
                // Vertical, otherwise Horizontal. So 3 gives Horizontal BottomToTop, and 5 gives
                // the same because codes are not reset to 0 as in the LayoutType setter.
                Direction = _vex.LayoutType % 2 == 0 ? MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom : MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop;
                Orientation = _vex.LayoutType < 2 ? MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical : MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal;
            }
            catch (Exception)
            {
            }


            // A missing _v is replaced with defaults and saved at once. The code is applied again
            // here because the try block may have stopped before reaching it.
            if (_v == null)
            {
                _v = new ArcGIS.Desktop.GeoProcessing.MBOptionSettings();
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBOptions = _v;
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();

                if (_vex != null)
                {
                    Direction = _vex.LayoutType % 2 == 0 ? MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom : MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop;
                    Orientation = _vex.LayoutType < 2 ? MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical : MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal;
                }
            }

            // A missing _vex is created with LayoutType 0 and saved, which sets Vertical
            // TopToBottom on _v.
            if (_vex == null)
            {
                _vex = new MBExtendedOptionSettings();
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions = _vex;
                ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();

                Direction = _vex.LayoutType % 2 == 0 ? MindFusion.Diagramming.Wpf.Layout.Direction.TopToBottom : MindFusion.Diagramming.Wpf.Layout.Direction.BottomToTop;
                Orientation = _vex.LayoutType < 2 ? MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical : MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal;
            }

            this.IsSynchronizeWithEngine = true;
        }
        #endregion

        #region XML Converting

        public static XmlElement XMLSerialize<T>(T v)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // default xsi and xsd declarations to the root element.
            xmlNamespace.Add("", "");

            // Failures while serializing or loading return null. The XmlSerializer constructor
            // sits outside the try, so it throws to the caller for a type it cannot handle.
            try
            {
                XmlDocument doc = new XmlDocument();
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    xmlSerializer.Serialize(memoryStream, v, xmlNamespace);
                    // Rewinding is needed because Load reads from the current position, which is
                    // at the end after Serialize.
                    memoryStream.Position = 0;
                    doc.Load(memoryStream);
                     // The element belongs to the new XmlDocument, so adding it to another
                     // document needs ImportNode first.
                     return doc.DocumentElement;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public static T XMLDeserialize<T>(XmlElement element)
        {
            // The reverse of XMLSerialize: a null element or any failure while deserializing
            // yields default(T), which is null for class types, so callers cannot tell missing
            // input from bad input.
            if (element == null) return default(T);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            try
            {
                // XmlNodeReader reads the element and its subtree in place, without turning it
                // into text first.
                using (XmlNodeReader reader = new XmlNodeReader(element))
                {
                    return (T)xmlSerializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {

            }
            return default(T);
        }

        #endregion XML Converting
        #endregion Functions for reading options from resources or from XML
    }

    
    #region Extended properties

    /// <summary>
    /// XmlSerializer persists the public fields under a root element named MBExProperties with no
    /// namespace, and the application settings store the object as XML and mark it as roaming.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    [XmlRoot("MBExProperties", Namespace = "")]
    [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
    [System.Configuration.SettingsManageability(System.Configuration.SettingsManageability.Roaming)]
    public class MBExtendedOptionSettings
    {
        /// <summary>
        /// Text defaults are Arial at size 12 with no bold, italic or underline; alignment keeps
        /// its enum default.
        /// </summary>
        public string fontname = "Arial";
        public double fontsize = 12;
        public bool isBold = false;
        public bool isItalic = false;
        public bool isUnderline = false;
        public System.Windows.TextAlignment alignment;

        /// <summary>
        /// Not serialized itself; each read builds it from the color string of the current theme,
        /// using TextBrushstr for the Default theme and TextBrushstrDark for any other. The cast
        /// expects the string to parse to a solid color. A write stores only the active theme's
        /// string.
        /// </summary>
        [XmlIgnore]
        public SolidColorBrush brush
        {
            get
            {
                return (SolidColorBrush)bc.ConvertFromInvariantString((ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme == ArcGIS.Desktop.Framework.ApplicationTheme.Default ? TextBrushstr : TextBrushstrDark));
            }
            set
            {
                if (ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme == ArcGIS.Desktop.Framework.ApplicationTheme.Default)
                    TextBrushstr = bc.ConvertToInvariantString(value);
                else
                    TextBrushstrDark = bc.ConvertToInvariantString(value);
            }
        } 

        /// <summary>
        /// The persisted color strings use BrushConverter's invariant syntax, one string for each
        /// theme.
        /// </summary>
        public string TextBrushstr = "Black";
        public string TextBrushstrDark = "White";

        [XmlIgnore]
        public CIMColor cimColor
        {

            get //max 255
            {
                // The color channels pass through as 0-255, while alpha is rescaled to 0-100: A
                // 255 gives 100 and A 128 gives about 50.2. Each read parses the theme string
                // again.
                return CIMColor.CreateRGBColor(brush.Color.R, brush.Color.G, brush.Color.B, brush.Color.A*100.0f/255.0f);
 
            }

            set //max 255
            {
                CIMColor c = value;
                // Components 0-2 are taken as red, green and blue, and component 3 as alpha on a
                // 0-100 scale. Alpha is scaled back by 255/100 and truncated by the byte cast, so
                // 50 becomes 127.
                this.brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(c.GetColorComponent(3)*255/100), (byte)c.GetColorComponent(0), (byte)c.GetColorComponent(1), (byte)c.GetColorComponent(2)));
            }
        }
        
        /// <summary>
        /// Each instance has its own converter; the copy constructor does not copy it, and the
        /// field initializer gives the copy a new one.
        /// </summary>
        [XmlIgnore]
        private BrushConverter bc = new BrushConverter();

        /// <summary>
        /// The layout code that LoadFromProfile applies: an even code gives TopToBottom and an odd
        /// one BottomToTop, and a code below 2 gives Vertical, otherwise Horizontal.
        /// </summary>
        public int LayoutType = 0;
        //0.0 Vertical TopToBottom?
        //1.0 Vertical BottomToTop??
        //2.0 Horizontal TopToBottom?
        //3.0 Horizontal BottomToTop??

        public LinkShape LinkShapeOption = LinkShape.Bezier;


        public MBExtendedOptionSettings() 
        {
        }

        /// <summary>
        /// Copies every persisted field, including both theme colors; src must be non-null.
        /// </summary>
        public MBExtendedOptionSettings(MBExtendedOptionSettings src)
        {
            this.fontname = src.fontname;
            this.fontsize = src.fontsize;
            this.isBold = src.isBold;
            this.isItalic = src.isItalic;
            this.isUnderline = src.isUnderline;
            this.alignment = src.alignment;

            this.TextBrushstr = src.TextBrushstr;
            this.TextBrushstrDark = src.TextBrushstrDark;
  
            this.LayoutType = src.LayoutType;
            this.LinkShapeOption = src.LinkShapeOption;
        }
    }
    #endregion Extended properties
}
