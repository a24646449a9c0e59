using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
    /// <summary>
    /// A Network Elements Model that used for Junction and Edge elements...etc, including associations....etc.
    /// </summary>
    public class NetworkElement : IDisposable
    {
        /// <summary>
        /// Every relation collection is keyed by the property-set key it was read from, so each key
        /// appears at most once per relation.
        /// </summary>
        private Dictionary<string, object> _attributes;
        private Dictionary<string, NetworkElement> _adjacentJunctions;
        private Dictionary<string, NetworkElement> _adjacentEdges;
        private Dictionary<string, NetworkElement> _containerJunctions;
        private Dictionary<string, NetworkElement> _containerEdges;
        private Dictionary<string, NetworkElement> _contentJunctions;
        private Dictionary<string, NetworkElement> _contentEdges;
        private Dictionary<string, NetworkElement> _structureJunctions;
        private Dictionary<string, NetworkElement> _structureLines;
        private Dictionary<string, NetworkElement> _attachedJunctions;
        private Dictionary<string, NetworkElement> _attachedEdges;
        private List<NetworkElement> _childrenOfRoot;

        /// <summary>
        /// Guards Dispose so a second call is a no-op.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// if this element is root element
        /// </summary>
        public bool IsRoot { get; set; }
        /// <summary>
        /// Get and Set the type, type is speciifed in enumeration ElementType
        /// </summary>
        public ElementType Type { get; set; }
        /// <summary>
        /// Get and Set the EID, EID is unique for each feature inside on Network Dataset, type is long
        /// </summary>
        public long EID { get; set; }
        /// <summary>
        /// Get and set the Map ID, MapID is to reference the map that contains the Utility Network layer
        /// </summary>
        public int MapID { get; set; }
        /// <summary>
        /// Get and set the Source ID, source is Source name + Subtype"
        /// </summary>
        public int SourceID { get; set; }
        /// <summary>
        /// Get and set the Class ID, the ID of the table or subLayer record belongs to
        /// </summary>
        public int ClassID { get; set; }
        /// <summary>
        /// Get and set the Source Subtype code, the subtype of the table or subLayer record belongs to
        /// </summary>
        public int SubtypeCode { get; set; }
        /// <summary>
        /// Get and set the SourceOID, the ObjectId of the table or subLayer record
        /// </summary>
        public long Oid { get; set; }
        /// <summary>
        /// Get and set the terminal ID of the junction, -1 indicates the element is not junction or network structure is not fitting
        /// along the edges, e.g. overhead and underground with underground to handled pole junction
        /// </summary>
        public int TerminalID { get; set; }
        /// <summary>
        /// Get and set the terminal name of the junction, this will be empty for other types of element or
        /// network structure is not fitting along the edges, e.g. overhead and underground with underground to handled
        /// pole junction
        /// </summary>
        public string TerminalName { get; set; }
        /// <summary>
        /// System Managed Attribute, the GUID of the element.
        /// </summary>
        public Guid GUID { get; set; }
        /// <summary>
        /// Get and Set the source of Element in a format of [String] which describes MapIndex and Source Name
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// Get and Set the layerpath in map of the Element
        /// </summary>
        public string UtilityNetworkLayerPath { get; set; }
        /// <summary>
        /// Get and Set if the element is Spatial or NonSpatial element
        /// </summary>
        public bool IsSpatial { get; set; }
        /// <summary>
        /// Common network attributes associated with the Network Element.
        /// </summary>
        public Dictionary<string, object> Attributes
        {
            get
            {
                return _attributes;
            }
        }
        /// <summary>
        /// Network elements adjacent the feature. For example: an edge might have two adjacent junctions.
        /// </summary>
        public Dictionary<string, NetworkElement> AdjacentJunctions
        {
            get
            {
                return _adjacentJunctions;
            }
            set
            {
                _adjacentJunctions = value;
            }
        }
        /// <summary>
        /// Network elements adjacent the feature. For example: an edge might have two adjacent junctions.
        /// </summary>
        public Dictionary<string, NetworkElement> AdjacentEdges
        {
            get
            {
                return _adjacentEdges;
            }
            set
            {
                _adjacentEdges = value;
            }
        }
        /// <summary>
        /// These are upward and downward to other feature's junctions
        /// </summary>
        public Dictionary<string, NetworkElement> ContainerJunctions
        {
            get
            {
                return _containerJunctions;
            }
            set
            {
                _containerJunctions = value;
            }
        }
        /// <summary>
        /// These are upward and downward to other feature's Edges
        /// </summary>
        public Dictionary<string, NetworkElement> ContainerEdges
        {
            get
            {
                return _containerEdges;
            }
            set
            {
                _containerEdges = value;
            }
        }
        /// <summary>
        /// These are compliments of containment
        /// </summary>
        public Dictionary<string, NetworkElement> ContentJunctions
        {
            get
            {
                return _contentJunctions;
            }
            set
            {
                _contentJunctions = value;
            }
        }
        /// <summary>
        /// These are compliments of containment
        /// </summary>
        public Dictionary<string, NetworkElement> ContentEdges
        {
            get
            {
                return _contentEdges;
            }
            set
            {
                _contentEdges = value;
            }
        }
        /// <summary>
        /// These are the junctions participating in the structure
        /// </summary>
        public Dictionary<string, NetworkElement> StructureJunctions
        {
            get
            {
                return _structureJunctions;
            }
            set
            {
                _structureJunctions = value;
            }
        }
        /// <summary>
        /// These are the edges participating in the structure
        /// </summary>
        public Dictionary<string, NetworkElement> StructureLines
        {
            get
            {
                return _structureLines;
            }
            set
            {
                _structureLines = value;
            }
        }
        /// <summary>
        /// These are the features to which the junction is attached
        /// </summary>
        public Dictionary<string, NetworkElement> AttachedJunctions
        {
            get
            {
                return _attachedJunctions;
            }
            set
            {
                _attachedJunctions = value;
            }
        }
        /// <summary>
        /// These are the features to which the edge is attached
        /// </summary>
        public Dictionary<string, NetworkElement> AttachedEdges
        {
            get
            {
                return _attachedEdges;
            }
            set
            {
                _attachedEdges = value;
            }
        }
        /// <summary>
        /// These are the edge elements if this network element is root element.
        /// </summary>
        public List<NetworkElement> ChildrenOfRoot
        {
            get
            {
                return _childrenOfRoot;
            }
            set
            {
                _childrenOfRoot = value;
            }
        }
        /// <summary>
        /// Network element of the FromJunction
        /// </summary>
        public NetworkElement FromJunction { get; set; }
        /// <summary>
        /// Network element of the ToJunction
        /// </summary>
        public NetworkElement ToJunction { get; set; }
        /// <summary>
        /// Default constructor for Network Element
        /// </summary>
        public NetworkElement()
        {
            // Every collection is created here and never left null by the constructors, so callers
            // can enumerate them without null checks unless a setter has replaced one with null.
            _disposed = false;

            _attributes = new Dictionary<string, object>();
            _adjacentJunctions = new Dictionary<string, NetworkElement>();
            _adjacentEdges = new Dictionary<string, NetworkElement>();
            _containerJunctions = new Dictionary<string, NetworkElement>();
            _containerEdges = new Dictionary<string, NetworkElement>();
            _contentJunctions = new Dictionary<string, NetworkElement>();
            _contentEdges = new Dictionary<string, NetworkElement>();
            _structureJunctions = new Dictionary<string, NetworkElement>();
            _structureLines = new Dictionary<string, NetworkElement>();
            _attachedJunctions = new Dictionary<string, NetworkElement>();
            _attachedEdges = new Dictionary<string, NetworkElement>();
            _childrenOfRoot = new List<NetworkElement>();

            FromJunction = null;
            ToJunction = null;

            IsRoot = false;
            Type = ElementType.esriETNone;
            // Numeric identifiers default to -1 so an element whose property set omits a key reads
            // as "not set" rather than as a real id of zero.
            EID = -1;
            Oid = -1;
            TerminalID = -1;
            ClassID = -1;
            SourceID = -1;
            SubtypeCode = -1;
            MapID = -1;
            // Guid.Empty marks a missing or unparsable element GUID.
            GUID = Guid.Empty;
            // Elements are treated as spatial unless the property set says otherwise.
            IsSpatial = true;
        }
        /// <summary>
        /// a network element constructor that builds the element from its propertyset representation.
        /// </summary>
        /// <param name="elemPS">propertyset representation of the network element fetched from ArcGIS Pro Engine</param>
        public NetworkElement(PropertySet elemPS, int mapID, string utilityNetworkLayerPath)
            : this()
        {
            // Attributes are held back and built after the loop, so the "NetworkAttributes" key
            // may appear anywhere in the property array.
            PropertySet attributesPS = null;

            // Keys are matched exactly and case-sensitively by ordinal-style comparison; unknown
            // keys are ignored, and a repeated key overwrites scalar fields but only adds new keys
            // to the relation dictionaries.
            foreach (PropertySetProperty property in NAFacilityUtil.Safe(elemPS.PropertyArray))
            {

                string key = property.Key;
                if (key.CompareTo("ElementType") == 0)
                {
                    object objValue = property.Value;
                    if (objValue != null)
                    {
                        // A null value leaves Type at esriETNone; any integer is cast without
                        // range checking, so unknown values become undefined enum members.
                        int typeValue = Convert.ToInt32(objValue);
                        Type = (ElementType)typeValue;
                    }
                }
                else if (key.CompareTo("Source") == 0)
                {
                    Source = property.Value as string;
                }
                else if (key.CompareTo("SourceID") == 0)
                {
                    // A direct unbox, so the value must be a boxed int; a null or differently
                    // typed value throws InvalidCastException or NullReferenceException and aborts
                    // construction.
                    SourceID = (int)property.Value;
                }
                else if (key.CompareTo("ElementGuid") == 0)
                {
                    string guidString = property.Value as string;
                    Guid guid = Guid.Empty;
                    // A failed parse leaves guid as Guid.Empty rather than throwing.
                    Guid.TryParse(guidString, out guid);
                    GUID = guid;
                }
                else if (key.CompareTo("EID") == 0)
                {
                    // EID arrives as a string; Convert.ToInt64 maps null to 0 and throws
                    // FormatException on non-numeric text.
                    string eidString = property.Value as string;
                    EID = Convert.ToInt64(eidString);
                }
                else if (key.CompareTo("SourceClassID") == 0)
                {
                    ClassID = (int)property.Value;
                }
                else if (key.CompareTo("SourceOID") == 0)
                {
                    // Must be a boxed long; a boxed int here throws InvalidCastException.
                    Oid = (long)property.Value;
                }
                else if (key.CompareTo("SubtypeCode") == 0)
                {
                    SubtypeCode = (int)property.Value;
                }
                else if (key.CompareTo("TerminalID") == 0)
                {
                    TerminalID = (int)property.Value;
                }
                else if (key.CompareTo("TerminalName") == 0)
                {
                    TerminalName = property.Value as string;
                }
                else if (key.CompareTo("IsSpatial") == 0)
                {
                    // Convert.ToBoolean maps null to false, so a present-but-null IsSpatial
                    // overrides the true default.
                    IsSpatial = Convert.ToBoolean(property.Value);
                }
                else if (key.CompareTo("NetworkAttributes") == 0)
                {
                    attributesPS = property.Value as PropertySet;
                }
                else if (key.CompareTo("AdjacentJunctions") == 0)
                {
                    PropertySet adjacentJunctionsPS = property.Value as PropertySet;
                    BuildAdjacentJunctionsCollection(adjacentJunctionsPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("AdjacentEdges") == 0)
                {
                    PropertySet adjacentEdgesPS = property.Value as PropertySet;
                    BuildAdjacentEdgesCollection(adjacentEdgesPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("ContainerJunctions") == 0)
                {
                    PropertySet containersPS = property.Value as PropertySet;
                    BuildContainerJunctionsCollection(containersPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("ContainerEdges") == 0)
                {
                    PropertySet containersPS = property.Value as PropertySet;
                    BuildContainerEdgesCollection(containersPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("ContentJunctions") == 0)
                {
                    PropertySet contentsPS = property.Value as PropertySet;
                    BuildContentJunctionsCollection(contentsPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("ContentEdges") == 0)
                {
                    PropertySet contentsPS = property.Value as PropertySet;
                    BuildContentEdgesCollection(contentsPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("StructureJunctions") == 0)
                {
                    PropertySet structuresPS = property.Value as PropertySet;
                    BuildStructureJunctionsCollection(structuresPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("StructureLines") == 0)
                {
                    PropertySet structuresPS = property.Value as PropertySet;
                    BuildStructureLinesCollection(structuresPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("AttachedJunctions") == 0)
                {
                    PropertySet attachedFeaturesPS = property.Value as PropertySet;
                    BuildAttachedJunctionsCollection(attachedFeaturesPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("AttachedEdges") == 0)
                {
                    PropertySet attachedFeaturesPS = property.Value as PropertySet;
                    BuildAttachedEdgesCollection(attachedFeaturesPS, mapID, utilityNetworkLayerPath);
                }
                else if (key.CompareTo("FromJunction") == 0)
                {
                    var fromJuncPs = property.Value as PropertySet;
                    if (fromJuncPs != null)
                    {
                        // Builds a full nested element recursively, so a cyclic property set would
                        // recurse without bound.
                        FromJunction = new NetworkElement(fromJuncPs, mapID, utilityNetworkLayerPath);
                    }
                }
                else if (key.CompareTo("ToJunction") == 0)
                {
                    var toJuncPs = property.Value as PropertySet;
                    if (toJuncPs != null)
                    {
                        ToJunction = new NetworkElement(toJuncPs, mapID, utilityNetworkLayerPath);
                    }
                }
            }

            // Set after the loop so the passed map and layer path win over anything read, and the
            // same values are handed down to every nested element.
            MapID = mapID;
            UtilityNetworkLayerPath = utilityNetworkLayerPath;

            //build the attributes collection
            BuildAttributesCollection(attributesPS);
        }

        /// <summary>
        /// dispose the current network element object
        /// </summary>
        public void Dispose()
        {
            // The collections are cleared, not nulled, so a disposed element stays readable as an
            // empty element.
            if (_disposed)
                return;

            _attributes.Clear();
            _adjacentEdges.Clear();
            _adjacentJunctions.Clear();
            _containerJunctions.Clear();
            _containerEdges.Clear();
            _contentJunctions.Clear();
            _contentEdges.Clear();
            _structureJunctions.Clear();
            _structureLines.Clear();
            _attachedJunctions.Clear();
            _attachedEdges.Clear();
            // Clearing only drops references; nested elements are not disposed by this call.
            _childrenOfRoot.Clear();
            FromJunction = null;
            ToJunction = null;

            _disposed = true;
        }

        private void BuildAttributesCollection(PropertySet attributesPS)
        {
            if (attributesPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(attributesPS.PropertyArray))
            {
                // The first value for a duplicate attribute key is kept and later ones are
                // dropped.
                if (!_attributes.ContainsKey(property.Key))
                {
                    _attributes.Add(property.Key, property.Value);
                }
            }
        }

        private void BuildAdjacentJunctionsCollection(PropertySet adjacentJunctionsPS, int mapID, string utilityNetworkLayerPath)
        {
            if (adjacentJunctionsPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(adjacentJunctionsPS.PropertyArray))
            {
                PropertySet junctionPS = property.Value as PropertySet;
                // Entries whose value is not a property set are skipped, and a duplicate key keeps
                // the first element built; this pattern repeats in every relation builder below.
                if (junctionPS != null && !_adjacentJunctions.ContainsKey(property.Key))
                {
                    NetworkElement junctionElement = new NetworkElement(junctionPS, mapID, utilityNetworkLayerPath);
                    _adjacentJunctions.Add(property.Key, junctionElement);
                }
            }
        }

        private void BuildAdjacentEdgesCollection(PropertySet adjacentEdgesPS, int mapID, string utilityNetworkLayerPath)
        {
            if (adjacentEdgesPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(adjacentEdgesPS.PropertyArray))
            {
                PropertySet edgePS = property.Value as PropertySet;
                if (edgePS != null && !_adjacentEdges.ContainsKey(property.Key))
                {
                    NetworkElement edgeElement = new NetworkElement(edgePS, mapID, utilityNetworkLayerPath);
                    _adjacentEdges.Add(property.Key, edgeElement);
                }
            }
        }

        private void BuildContainerJunctionsCollection(PropertySet containersPS, int mapID, string utilityNetworkLayerPath)
        {
            if (containersPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(containersPS.PropertyArray))
            {
                PropertySet junctionPS = property.Value as PropertySet;
                if (junctionPS != null && !_containerJunctions.ContainsKey(property.Key))
                {
                    NetworkElement junctionElement = new NetworkElement(junctionPS, mapID, utilityNetworkLayerPath);
                    _containerJunctions.Add(property.Key, junctionElement);
                }
            }
        }

        private void BuildContainerEdgesCollection(PropertySet containersPS, int mapID, string utilityNetworkLayerPath)
        {
            if (containersPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(containersPS.PropertyArray))
            {
                PropertySet edgePS = property.Value as PropertySet;
                if (edgePS != null && !_containerEdges.ContainsKey(property.Key))
                {
                    NetworkElement edgeElement = new NetworkElement(edgePS, mapID, utilityNetworkLayerPath);
                    _containerEdges.Add(property.Key, edgeElement);
                }
            }
        }

        private void BuildContentJunctionsCollection(PropertySet contentsPS, int mapID, string utilityNetworkLayerPath)
        {
            if (contentsPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(contentsPS.PropertyArray))
            {
                PropertySet junctionPS = property.Value as PropertySet;
                if (junctionPS != null && !_contentJunctions.ContainsKey(property.Key))
                {
                    NetworkElement junctionElement = new NetworkElement(junctionPS, mapID, utilityNetworkLayerPath);
                    _contentJunctions.Add(property.Key, junctionElement);
                }
            }
        }

        private void BuildContentEdgesCollection(PropertySet contentsPS, int mapID, string utilityNetworkLayerPath)
        {
            if (contentsPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(contentsPS.PropertyArray))
            {
                PropertySet edgePS = property.Value as PropertySet;
                if (edgePS != null && !_contentEdges.ContainsKey(property.Key))
                {
                    NetworkElement edgeElement = new NetworkElement(edgePS, mapID, utilityNetworkLayerPath);
                    _contentEdges.Add(property.Key, edgeElement);
                }
            }
        }

        private void BuildStructureJunctionsCollection(PropertySet structuresPS, int mapID, string utilityNetworkLayerPath)
        {
            if (structuresPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(structuresPS.PropertyArray))
            {
                PropertySet junctionPS = property.Value as PropertySet;
                if (junctionPS != null && !_structureJunctions.ContainsKey(property.Key))
                {
                    NetworkElement junctionElement = new NetworkElement(junctionPS, mapID, utilityNetworkLayerPath);
                    _structureJunctions.Add(property.Key, junctionElement);
                }
            }
        }

        private void BuildStructureLinesCollection(PropertySet structuresPS, int mapID, string utilityNetworkLayerPath)
        {
            if (structuresPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(structuresPS.PropertyArray))
            {
                PropertySet edgePS = property.Value as PropertySet;
                if (edgePS != null && !_structureLines.ContainsKey(property.Key))
                {
                    NetworkElement edgeElement = new NetworkElement(edgePS, mapID, utilityNetworkLayerPath);
                    _structureLines.Add(property.Key, edgeElement);
                }
            }
        }

        private void BuildAttachedJunctionsCollection(PropertySet attachedFeaturesPS, int mapID, string utilityNetworkLayerPath)
        {
            if (attachedFeaturesPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(attachedFeaturesPS.PropertyArray))
            {
                PropertySet junctionPS = property.Value as PropertySet;
                if (junctionPS != null && !_attachedJunctions.ContainsKey(property.Key))
                {
                    NetworkElement junctionElement = new NetworkElement(junctionPS, mapID, utilityNetworkLayerPath);
                    _attachedJunctions.Add(property.Key, junctionElement);
                }
            }
        }

        private void BuildAttachedEdgesCollection(PropertySet attachedFeaturesPS, int mapID, string utilityNetworkLayerPath)
        {
            if (attachedFeaturesPS == null)
                return;

            foreach (PropertySetProperty property in NAFacilityUtil.Safe(attachedFeaturesPS.PropertyArray))
            {
                PropertySet edgePS = property.Value as PropertySet;
                if (edgePS != null && !_attachedEdges.ContainsKey(property.Key))
                {
                    NetworkElement edgeElement = new NetworkElement(edgePS, mapID, utilityNetworkLayerPath);
                    _attachedEdges.Add(property.Key, edgeElement);
                }
            }
        }
    }
}
