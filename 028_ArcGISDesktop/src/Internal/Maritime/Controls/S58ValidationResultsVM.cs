/*
 * Builds a browsable tree of chart-validation results from an XML log and keeps the counts, labels
 * and filter state that a WPF view binds to. Callers first fill the lookup dictionaries through
 * the Link methods, each of which takes comma-separated strings, and then call ParseS58FileAsync.
 * The tree builder reads those dictionaries while it creates nodes, so links added afterwards
 * reach no node that is already built. Each result becomes an error node under a check node
 * grouped by description, with related records, sounding positions and geometry attached from the
 * lookups. Geometry is built on the QueuedTask thread, and additions to the check collection and
 * filter changes share one lock with the bound view.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Threading.Tasks;
using System.Windows.Data;


using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// View model whose count, label and overlay properties raise change notifications through
    /// SetProperty, so bound labels refresh whenever parsing, filtering or overlay evaluation
    /// changes them.
    /// </summary>
    internal class S58ValidationResultsVM : PropertyChangedBase
    {
        public long COMF { get; set; } = 1;

        /// <summary>
        /// Only creates the empty check collection with its read-only wrapper and stores the
        /// inputs; the spatial reference is later given to every geometry built from log or link
        /// coordinates.
        /// </summary>
        public S58ValidationResultsVM(string connectionString, SpatialReference spref)
        {
            _s58CheckNodeCollection = new ObservableCollection<S58CheckNode>();
            _s58CheckNodeCollectionRO = new S58CheckNodeCollectionRO(_s58CheckNodeCollection);

            _workspaceConnectionString = connectionString;

            _spref = spref;
        }

        /// <summary>
        /// One lock is shared by collection synchronization, by the additions in PopulateErrorTree
        /// and by filter updates, so the view never enumerates the collection while it changes.
        /// </summary>
        private object _collectionLock = new object();
        private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        #region Properties
        public S58CheckNodeCollectionRO S58CheckNodeCollectionRO
        {
            get
            {
                // The wrapper and lock go to the binding helper on every read, before the wrapper
                // is returned, so any binding that obtains the collection gets it with the lock
                // already supplied.
                _collectionBindingHelper.EnableCollectionSynchronization(_s58CheckNodeCollectionRO, _collectionLock);

                return _s58CheckNodeCollectionRO;
            }
        }

        public string WorkspaceConnectionString
        {
            get { return _workspaceConnectionString; }
        }


        private ObservableCollection<S58CheckNode> _s58CheckNodeCollection;
        private S58CheckNodeCollectionRO _s58CheckNodeCollectionRO;

        private string _workspaceConnectionString = "";

        private SpatialReference _spref;

        /// <summary>
        /// Maps a feature name to its feature class and object id; filled by LinkNameToGdbFeature
        /// and copied onto FE nodes.
        /// </summary>
        private Dictionary<string, Tuple<string, long>> _s57NameToGdbFeature = new Dictionary<string, Tuple<string, long>>();
        /// <summary>
        /// Maps a feature name to its object string for FE nodes; only the first value given for a
        /// name is kept.
        /// </summary>
        private Dictionary<string, string> _s57NameToS57Object = new Dictionary<string, string>();
        /// <summary>
        /// Maps a VE, VC or VI name to the names that refer to it; this drives the recursive child
        /// nodes in CreateErrorNode.
        /// </summary>
        private Dictionary<string, List<string>> _primitiveNameToReferringName = new Dictionary<string, List<string>>();
        /// <summary>
        /// Fallback LNAM per feature name, used when neither the log nor the caller supplies one.
        /// </summary>
        private Dictionary<string, string> _featureNameToLnam = new Dictionary<string, string>();
        /// <summary>
        /// Maps a sounding feature name to position keys, each with its object ids; a feature
        /// listed here turns any VI node that refers to it into a sounding VI.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<long>>> _soundingFeNameToPointsMap = new Dictionary<string, Dictionary<string, List<long>>>();
        /// <summary>
        /// Maps a sounding feature name to its VI name, so the FE node can receive that VI as a
        /// child.
        /// </summary>
        private Dictionary<string, string> _soundingFeNameToViName = new Dictionary<string, string>();

        /// <summary>
        /// Point per VI name, scaled by comf when linked.
        /// </summary>
        private Dictionary<string, MapPoint> _viNameToMapPoint = new Dictionary<string, MapPoint>();
        private Dictionary<string, List<string>> _viNameToSoundingPositions = new Dictionary<string, List<string>>();
        /// <summary>
        /// Point per sounding position key, where the key is the raw "x,y" text from the sounding
        /// link strings.
        /// </summary>
        private Dictionary<string, MapPoint> _soundingPositionToMapPoint = new Dictionary<string, MapPoint>();
        /// <summary>
        /// Point per VC name, scaled by comf when linked.
        /// </summary>
        private Dictionary<string, MapPoint> _vcNameToMapPoint = new Dictionary<string, MapPoint>();
        /// <summary>
        /// Polyline per VE name, scaled by comf when linked.
        /// </summary>
        private Dictionary<string, Polyline> _veNameToPolyline = new Dictionary<string, Polyline>();

        /// <summary>
        /// Lazily takes the default view of the read-only wrapper; because WPF returns one default
        /// view per source, the filter set here applies to every binding that uses that default
        /// view.
        /// </summary>
        public ICollectionView S58CheckNodeCollectionView
        {
            get
            {
                if (_s58CheckNodeCollectionView == null)
                {
                    _s58CheckNodeCollectionView = CollectionViewSource.GetDefaultView(S58CheckNodeCollectionRO);
                }
                return _s58CheckNodeCollectionView;
            }
        }

        private ICollectionView _s58CheckNodeCollectionView;

        /// <summary>
        /// Keeps a check whose number, description, resolution or conformity text contains
        /// searchText, ignoring case, together with all its errors; any other check stays only when
        /// its own error filter leaves at least one error.
        /// </summary>
        public void SetSearchFilter(string searchText)
        {
            var filterPredicate = new System.Predicate<object>((obj) =>
            {

                S58CheckNode chkNode = (S58CheckNode)obj;
                bool checkInfoMatch =
                         S58ErrMgrUtil.ContainsIgnoreCase(chkNode.S58Check.CheckNumber, searchText)
                      || S58ErrMgrUtil.ContainsIgnoreCase(chkNode.S58Check.Description, searchText)
                      || S58ErrMgrUtil.ContainsIgnoreCase(chkNode.S58Check.Resolution, searchText)
                      || S58ErrMgrUtil.ContainsIgnoreCase(chkNode.S58Check.S58Conformity, searchText);
                // A match on the check itself clears any earlier child filter, so all of its
                // errors show again instead of the subset left by a previous search.
                if (checkInfoMatch)
                {
                    chkNode.ResetSearchFilter();
                    return checkInfoMatch;
                }
                // Otherwise the same text filters the child errors and the check is kept only if
                // some error survives; a check without an error view is hidden.
                if (chkNode.ErrorNodesView != null)
                {
                    chkNode.SetSearchFilter(searchText);
                    return !chkNode.ErrorNodesView.IsEmpty;
                }
                return false;
            });
            // Assigning the filter and refreshing both enumerate the collection, so they run under
            // the same lock that guards additions.
            lock (_collectionLock)
            {
                S58CheckNodeCollectionView.Filter = filterPredicate;
                S58CheckNodeCollectionView.Refresh();
            }
        }

        #endregion // Properties

        #region Methods
        /// <summary>
        /// Reads the four category elements under the root for their count attributes, publishes
        /// those totals, builds the tree, and then sets the labels to the plain totals by passing
        /// an empty search text. Load passes any I/O or XML parse error up to the caller.
        /// </summary>
        internal async Task ParseS58FileAsync(string s58LogFilePath)
        {
                XmlDocument doc = new XmlDocument();
                doc.Load(s58LogFilePath);

                XmlNode ProcessInfoNode = doc.DocumentElement.SelectSingleNode("ProcessInfo");
                XmlNode CriticalNode = doc.DocumentElement.SelectSingleNode("Critical");
                XmlNode ErrorNode = doc.DocumentElement.SelectSingleNode("Error");
                XmlNode WarningNode = doc.DocumentElement.SelectSingleNode("Warning");

                // A count attribute that does not parse as an integer yields 0, because TryParse
                // sets its out value to 0 on failure.
                int processInfoCount;
                int.TryParse(ProcessInfoNode.Attributes["count"].Value, out processInfoCount);

                int criticalCount;
                int.TryParse(CriticalNode.Attributes["count"].Value, out criticalCount);

                int ErrorCount;
                int.TryParse(ErrorNode.Attributes["count"].Value, out ErrorCount);

                int warningCount;
                int.TryParse(WarningNode.Attributes["count"].Value, out warningCount);

                this.ProcessInfoCount = processInfoCount;
                this.CriticalCount = criticalCount;
                this.ErrorCount = ErrorCount;
                this.WarningCount = warningCount;

                await PopulateErrorTree(doc);

                UpdateViewCount("");
        }

        /// <summary>
        /// Builds each ring as its own polygon and then merges them into one polygon with the view
        /// model's spatial reference, all on the QueuedTask thread.
        /// </summary>
        private Task<Polygon> CreatePolygon(List<List<Coordinate2D>> rings)
        {
            return QueuedTask.Run(() => {

                List<Polygon> eachRing = new List<Polygon>();
                foreach (var ring in rings)
                {
                    eachRing.Add(PolygonBuilder.CreatePolygon(ring));
                }
                return PolygonBuilder.CreatePolygon(eachRing, _spref);
            });
        }
        private Task<Polyline> CreatePolyline(List<Coordinate2D> coordinates)
        {
            return QueuedTask.Run(() => {
                return PolylineBuilder.CreatePolyline(coordinates, _spref);
            });
        }
        /// <summary>
        /// Each coordinate list becomes its own polyline, and the list is merged into one multipart
        /// polyline; two lists of three points give one polyline with two parts.
        /// </summary>
        private Task<Polyline> CreatePolyline(List<List<Coordinate2D>> segments)
        {
            return QueuedTask.Run(() => {
                List<Polyline> polylines = new List<Polyline>();

                foreach (var coordinates in segments)
                {
                    var polyline = PolylineBuilder.CreatePolyline(coordinates, _spref);
                    polylines.Add(polyline);
                }
                return PolylineBuilder.CreatePolyline(polylines, _spref);
            });
        }
        /// <summary>
        /// Each parsed coordinate becomes one point of the multipoint, added in log order.
        /// </summary>
        private Task<Multipoint> CreateMultipoint(List<Coordinate2D> points)
        {
            return QueuedTask.Run(() => {
                using (var bldr = new MultipointBuilder(_spref))
                {
                    foreach (var coordinate in points)
                    {
                        bldr.Add(coordinate);
                    }
                    return bldr.ToGeometry();
                }
            });
        }
        /// <summary>
        /// Builds a single point with the shared spatial reference; the log parser and all point
        /// link methods use it.
        /// </summary>
        private Task<MapPoint> CreateMapPoint(Coordinate2D point)
        {
            return QueuedTask.Run(() => {
                using (var bldr = new MapPointBuilder(_spref))
                {
                    bldr.SetValues(point.X, point.Y);
                    return bldr.ToGeometry();
                }
            });
        }

        /// <summary>
        /// Reads the optional ErrorGeometry child and returns the first shape present in the order
        /// Polygon, Polyline, Multipoint, Point; with no such child, no shape, or an unparseable
        /// point it returns null and the error node keeps no geometry.
        /// </summary>
        private async Task<Geometry> ParseErrorGeometryAsync(XmlNode node)
        {
            Geometry errGeometry = null;
            XmlNode errGeom = node.SelectSingleNode("ErrorGeometry");
            if (errGeom != null)
            {
                XmlNode polygon = errGeom.SelectSingleNode("Polygon");
                XmlNode polyline = errGeom.SelectSingleNode("Polyline");
                XmlNode multipoint = errGeom.SelectSingleNode("Multipoint");
                XmlNode point = errGeom.SelectSingleNode("Point");

                if (polygon != null)
                {
                    List<List<Coordinate2D>> rings = new List<List<Coordinate2D>>();
                    var ringNodes = polygon.SelectNodes("Ring");
                    foreach (XmlNode ringNode in ringNodes)
                    {
                        List<Coordinate2D> coorOfRing = new List<Coordinate2D>();
                        var coordinateNodes = ringNode.SelectNodes("Point");
                        foreach (XmlNode coordinateNode in coordinateNodes)
                        {
                            double x, y;
                            // Coordinates are parsed in the invariant culture, so "1,234.5" reads
                            // as 1234.5; a point whose XCOO or YCOO fails to parse is dropped
                            // while the rest of the ring is kept.
                            if (double.TryParse(coordinateNode.Attributes["XCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x) &&
                                double.TryParse(coordinateNode.Attributes["YCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                            {
                                coorOfRing.Add(new Coordinate2D(x, y));
                            }
                        }
                        rings.Add(coorOfRing);
                    }
                    errGeometry = await CreatePolygon(rings);
                }
                else if (polyline != null)
                {
                    // Each Path element becomes one part of the resulting polyline.
                    var paths = polyline.SelectNodes("Path");
                    List<List<Coordinate2D>> segments = new List<List<Coordinate2D>>();
                    foreach (XmlNode path in paths)
                    {
                        List<Coordinate2D> coorOfSegment = new List<Coordinate2D>();
                        var coordinateNodes = path.SelectNodes("Point");
                        foreach (XmlNode coordinateNode in coordinateNodes)
                        {
                            double x, y;
                            if (double.TryParse(coordinateNode.Attributes["XCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x) &&
                                double.TryParse(coordinateNode.Attributes["YCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                            {
                                coorOfSegment.Add(new Coordinate2D(x, y));
                            }
                        }
                        segments.Add(coorOfSegment);
                    }
                    errGeometry = await CreatePolyline(segments);

                }
                else if (multipoint != null)
                {
                    var coordinateNodes = multipoint.SelectNodes("Point");
                    List<Coordinate2D> coordinates = new List<Coordinate2D>();
                    foreach (XmlNode coordinateNode in coordinateNodes)
                    {
                        double x, y;
                        if (double.TryParse(coordinateNode.Attributes["XCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x) &&
                            double.TryParse(coordinateNode.Attributes["YCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                        {
                            coordinates.Add(new Coordinate2D(x, y));
                        }
                    }
                    errGeometry = await CreateMultipoint(coordinates);

                }
                else
                {
                    double x, y;
                    // Point is the last choice; when it is absent or its coordinates fail to
                    // parse, errGeometry stays null.
                    if (point != null &&
                        double.TryParse(point.Attributes["XCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x) &&
                        double.TryParse(point.Attributes["YCOO"].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                    {
                        errGeometry = await CreateMapPoint(new Coordinate2D(x, y));
                    }
                }
            }
            return errGeometry;
        }

        /// <summary>
        /// Adds one sounding child to viNode for each distinct position of the named sounding
        /// feature, each carrying every object id found at that position; a position without a
        /// parsed point gets no MapPoint, and a feature with no sounding entries adds nothing.
        /// </summary>
        private void AddSoundingNodes(string name, VINode viNode, S58CheckNode s58CheckNode)
        {
            Dictionary<string, List<long>> mapPositionOids;
            if (_soundingFeNameToPointsMap.TryGetValue(name, out mapPositionOids))
            {
                foreach (var item in mapPositionOids)
                {
                    string soundingPos = item.Key;
                    List<long> oids = item.Value;

                    SoundingNode soundingNode = new SoundingNode(s58CheckNode, soundingPos) { IsRelatedObjectNode = true };
                    soundingNode.GdbOids = oids;

                    MapPoint mapPoint;
                    if (_soundingPositionToMapPoint.TryGetValue(soundingPos, out mapPoint))
                    {
                        soundingNode.MapPoint = mapPoint;
                    }
                    viNode.AddChildNode(soundingNode);
                }
            }
        }

        /// <summary>
        /// Chooses the node type from the first two characters of the name: "FE", "VE", "VC" and
        /// "VI" each get a typed node filled from the lookups, and anything else, including null or
        /// one-character names, becomes a plain ErrorNode. For example, "VC42" gives a VCNode with
        /// its linked point and one child per referring name. Children come from recursive calls,
        /// always as related-object nodes under the same check node.
        /// </summary>
        private ErrorNode CreateErrorNode(string name, S58CheckNode ancestor, bool isRelatedObjectNode, string lnam = "")
        {
            if (name?.Length >= 2)
            {
                string PrimitiveType = name.Substring(0, 2);
                if (PrimitiveType == "FE")
                {
                    // Only a null or empty LNAM from the caller falls back to the lookup; when the
                    // name is not found there, TryGetValue leaves lnam null.
                    if (lnam == null || lnam.Length == 0)
                    {
                        _featureNameToLnam.TryGetValue(name, out lnam);
                    }

                    FENode feNode = new FENode(ancestor) { NAME = name, LNAM = lnam, IsRelatedObjectNode = isRelatedObjectNode };

                    // Feature class and object id stay unset for names that LinkNameToGdbFeature
                    // never listed.
                    Tuple<string, long> gdbFeature;
                    if (_s57NameToGdbFeature.TryGetValue(name, out gdbFeature))
                    {
                        feNode.GdbFeatureClass = gdbFeature.Item1;
                        feNode.GdbOid = gdbFeature.Item2;
                    }

                    string s57Object;
                    if (_s57NameToS57Object.TryGetValue(name, out s57Object))
                    {
                        feNode.S57Object = s57Object;
                    }


                    string viNameOfSoundingFe;
                    if (_soundingFeNameToViName.TryGetValue(name, out viNameOfSoundingFe))
                    {
                        // The new node has no children yet, so this always adds the VI; a VI that
                        // holds soundings then makes the node a sounding feature, and the
                        // RelatedObject loop skips that VI for it.
                        if (!feNode.IsSoundingFeature)
                        {
                            var forCompactViMarkerSoundingNode = CreateErrorNode(viNameOfSoundingFe, ancestor, true);
                            feNode.AddChildNode(forCompactViMarkerSoundingNode);
                        }
                    }

                    return feNode;
                }
                else if (PrimitiveType == "VE")
                {
                    VENode veNode = new VENode(ancestor) { NAME = name, IsRelatedObjectNode = isRelatedObjectNode };


                    Polyline polyline;
                    if (_veNameToPolyline.TryGetValue(name, out polyline))
                    {
                        veNode.Polyline = polyline;
                    }

                    // Every record that refers to this edge becomes a child built the same way, so
                    // a feature that refers to the edge appears beneath it along with that
                    // feature's own children.
                    List<string> referringNames;
                    if (_primitiveNameToReferringName.TryGetValue(name, out referringNames))
                    {
                        foreach (var referringName in referringNames)
                        {
                            ErrorNode referringNode = CreateErrorNode(referringName, ancestor, true);
                            veNode.AddChildNode(referringNode);
                        }
                    }
                    return veNode;
                }
                else if (PrimitiveType == "VC")
                {
                    VCNode vcNode = new VCNode(ancestor) { NAME = name, IsRelatedObjectNode = isRelatedObjectNode };

                    MapPoint vcMapPoint;
                    if (_vcNameToMapPoint.TryGetValue(name, out vcMapPoint))
                    {
                        vcNode.MapPoint = vcMapPoint;
                    }

                    List<string> referringNames;
                    if (_primitiveNameToReferringName.TryGetValue(name, out referringNames))
                    {
                        foreach (var referringName in referringNames)
                        {
                            ErrorNode referringNode = CreateErrorNode(referringName, ancestor, true);
                            vcNode.AddChildNode(referringNode);
                        }
                    }
                    return vcNode;
                }
                else if (PrimitiveType == "VI")
                {
                    // The VI's own point comes from LinkVINameToGeometry, and its children come
                    // from the names that refer to it.
                    VINode viNode = new VINode(ancestor) { NAME = name, IsRelatedObjectNode = isRelatedObjectNode };


                    MapPoint viMapPoint;
                    if (_viNameToMapPoint.TryGetValue(name, out viMapPoint))
                    {
                        viNode.MapPoint = viMapPoint;
                    }

                    List<string> referringNames;
                    if (_primitiveNameToReferringName.TryGetValue(name, out referringNames))
                    {
                        foreach (var referringName in referringNames)
                        {
                            // A referring feature that has sounding positions is expanded into
                            // position nodes on this VI instead of a feature node. It also marks
                            // the VI as a sounding VI, which PopulateErrorTree later looks for
                            // when it flags an error point.
                            if (_soundingFeNameToPointsMap.ContainsKey(referringName))
                            {
                                viNode.IsSoundingVINode = true;

                                AddSoundingNodes(referringName, viNode, ancestor);
                            }
                            else
                            {
                                ErrorNode referringErrorNode = CreateErrorNode(referringName, ancestor, true);
                                viNode.AddChildNode(referringErrorNode);
                            }
                        }
                    }
                    return viNode;
                }
            }
            // Fallback for null names, names shorter than two characters and unknown prefixes.
            return new ErrorNode(ancestor) { NAME = name, IsRelatedObjectNode = isRelatedObjectNode };
        }

        /// <summary>
        /// Walks every S58Result under the Critical, Error and Warning elements in document order
        /// and skips results that lack a CheckNumber or a Description. For each result it finds or
        /// creates the check node, builds the error node with its related objects and geometry,
        /// flags erroneous soundings, and adds the error to the check.
        /// </summary>
        private async Task PopulateErrorTree(XmlDocument xmlDoc)
        {
            var S58ResultNodes = xmlDoc.DocumentElement.SelectNodes("Critical/S58Result|Error/S58Result|Warning/S58Result");
            foreach (XmlNode node in S58ResultNodes)
            {
                string CheckNumber = node.SelectSingleNode("CheckNumber")?.InnerText;
                string Description = node.SelectSingleNode("Description")?.InnerText;

                if (CheckNumber != null && Description != null)
                {
                    // Checks are grouped by Description alone, so two results with equal
                    // descriptions share a node even if their check numbers differ; the first
                    // result's number, resolution and conformity are kept.
                    S58CheckNode s58CheckNode = _s58CheckNodeCollection.FirstOrDefault(x => (x.S58Check.Description == Description));
                    if (s58CheckNode == null)
                    {
                        S58Category s58Category = S58Category.Warning;
                        object o;
                        // The category comes from the parent element name; Enum.TryParse without
                        // ignoreCase matches only an exact member name, and any other name leaves
                        // the category as Warning.
                        if (Enum.TryParse(typeof(S58Category), node.ParentNode.Name, out o))
                        {
                            s58Category = (S58Category)o;
                        }

                        S58Check chk = new S58Check()
                        {
                            Category = s58Category,
                            CheckNumber = CheckNumber,
                            Description = Description,
                            Resolution = node.SelectSingleNode("Resolution")?.InnerText,
                            S58Conformity = node.SelectSingleNode("S58Conformity")?.InnerText,
                        };
                        s58CheckNode = new S58CheckNode(this) { S58Check = chk };
                        // The addition happens under the collection lock because the view may be
                        // reading the bound collection while this async method runs.
                        lock (_collectionLock)
                        {
                            _s58CheckNodeCollection.Add(s58CheckNode);
                        }
                    }
                    // featLNAM may be null when the element is missing, which CreateErrorNode
                    // treats like an empty LNAM.
                    string RecordName = node.SelectSingleNode("RecordName")?.InnerText;
                    string featLNAM = node.SelectSingleNode("FeatureLNAM")?.InnerText;
                    // RecordName may be null; CreateErrorNode then returns a plain ErrorNode, and
                    // the sounding lookup at the related-object loop is skipped.
                    var errNode = CreateErrorNode(RecordName, s58CheckNode, false, featLNAM);

                    // Each RelatedObject becomes a related child node; a missing FeatureLNAM
                    // becomes "", so CreateErrorNode tries the LNAM lookup for it.
                    var relatedObjectNodes = node.SelectNodes("RelatedObject");
                    foreach (XmlNode selectSingleNode in relatedObjectNodes)
                    {
                        var recordName = selectSingleNode.SelectSingleNode("RecordName")?.InnerText;
                        var feLnam = selectSingleNode.SelectSingleNode("FeatureLNAM")?.InnerText ?? "";
                        string viNameofSoundingFe;
                        if (RecordName != null && _soundingFeNameToViName.TryGetValue(RecordName, out viNameofSoundingFe) && recordName == viNameofSoundingFe)
                        {
                            var feNode = errNode as FENode;
                            if (feNode != null && feNode.IsSoundingFeature)
                            {
                                continue;
                            }
                        }
                        ErrorNode relatedNode = CreateErrorNode(recordName, s58CheckNode, true, feLnam);
                        errNode.AddChildNode(relatedNode);
                    }

                    // Geometry is parsed only after the related nodes exist, because the sounding
                    // match below searches children that must already be built.
                    Geometry errGeometry = await ParseErrorGeometryAsync(node);
                    if (errGeometry != null)
                    {
                        errNode.ErrorGeometry = errGeometry;
                    }

                    // Only a point error geometry can pinpoint a sounding. It is formatted with
                    // seven decimals in the invariant culture and compared as text with the
                    // position keys, so it matches only when the linked sounding strings used that
                    // same form; for example, X 12.5 and Y -3.25 give "12.5000000,-3.2500000".
                    var errorMapPoint = errGeometry as MapPoint;
                    if (errorMapPoint != null)
                    {
                        VINode viNodeOfSoundings = null;
                        var feNode = errNode as FENode;
                        if (feNode != null && feNode.IsSoundingFeature)
                        {
                            // For a sounding feature, the positions sit under its first VI child
                            // flagged as sounding; an error recorded on such a VI uses that VI
                            // directly.
                            viNodeOfSoundings = (VINode)feNode.ChildrenNodes.FirstOrDefault(child => ((child as VINode) != null && ((VINode)child).IsSoundingVINode));
                        }
                        else
                        {
                            var viNode = errNode as VINode;
                            if (viNode != null && viNode.IsSoundingVINode)
                            {
                                viNodeOfSoundings = (VINode)errNode;
                            }
                        }

                        if (viNodeOfSoundings != null)
                        {
                            string soundingPos = errorMapPoint.X.ToString("0.0000000", CultureInfo.InvariantCulture) + "," + errorMapPoint.Y.ToString("0.0000000", CultureInfo.InvariantCulture);
                            var errSoundings = viNodeOfSoundings.ChildrenNodes.Where(x =>
                            {
                                var sn = ((x as SoundingNode));
                                return sn != null && sn.SoundingPosition == soundingPos;
                            }
                            ).ToList();
                            // Every sounding child whose position text equals the error point is
                            // flagged.
                            foreach (var errSounding in errSoundings)
                            {
                                ((SoundingNode)errSounding).IsErrorSounding = true;
                            }
                        }
                    }

                    // The error is attached last, after its children, geometry and sounding flags
                    // are all in place.
                    s58CheckNode.AddError(errNode);
                }
            }
        }

        /// <summary>
        /// Each entry is "name,featureClass,oid" split on commas. Dictionary.Add throws an
        /// ArgumentException for a name that is already linked, so names must be unique across all
        /// calls.
        /// </summary>
        internal void LinkNameToGdbFeature(string[] nameToFeatureClassOid)
        {
            if (nameToFeatureClassOid == null)
            {
                return;
            }
            for (int i = 0; i < nameToFeatureClassOid.Length; i++)
            {
                string[] arr = nameToFeatureClassOid[i].Split(',');
                string name = arr[0];
                string fc = arr[1];
                long oid = -1;
                long.TryParse(arr[2], out oid);
                _s57NameToGdbFeature.Add(name, new Tuple<string, long>(fc, oid));
            }
        }

        /// <summary>
        /// Each entry is "name,x,y", and both numbers are divided by comf before the point is
        /// built; "VI7,1234567,-7654321" with comf 10000 gives (123.4567, -765.4321). Entries whose
        /// numbers fail to parse are skipped, and a repeated name keeps its last point.
        /// </summary>
        internal async Task LinkVINameToGeometry(string[] viNameToGeometry, int comf)
        {
            if (viNameToGeometry == null)
            {
                return;
            }
            foreach (var vINameToGeometry in viNameToGeometry)
            {
                var arrVINameToGeometry = vINameToGeometry.Split(',');
                string name = arrVINameToGeometry[0];
                double x;
                double y;
                if (double.TryParse(arrVINameToGeometry[1], out x) && double.TryParse(arrVINameToGeometry[2], out y))
                {
                    x /= comf;
                    y /= comf;
                    var mapPoint = await CreateMapPoint(new Coordinate2D(x, y));
                    _viNameToMapPoint[name] = mapPoint;
                }
            }
        }

        /// <summary>
        /// Uses the same entry format and scaling as the VI links and stores the point per VC name;
        /// a repeated name keeps its last point.
        /// </summary>
        internal async Task LinkVCNameToGeometry(string[] vcNameToGeometry, int comf)
        {
            if (vcNameToGeometry == null)
            {
                return;
            }
            foreach (var vCNameToGeometry in vcNameToGeometry)
            {
                var arrVCNameToGeometry = vCNameToGeometry.Split(',');
                string name = arrVCNameToGeometry[0];
                double x;
                double y;
                if (double.TryParse(arrVCNameToGeometry[1], out x) && double.TryParse(arrVCNameToGeometry[2], out y))
                {
                    x /= comf;
                    y /= comf;
                    var mapPoint = await CreateMapPoint(new Coordinate2D(x, y));
                    _vcNameToMapPoint[name] = mapPoint;
                }
            }
        }
        /// <summary>
        /// Each entry is a name followed by x,y pairs, scaled by comf; "VE5,100,200,300,400" with
        /// comf 100 gives a polyline from (1,2) to (3,4). A pair that fails to parse is dropped,
        /// and a repeated name keeps its last polyline.
        /// </summary>
        internal async Task LinkVENameToGeometry(string[] veNameToGeometry, int comf)
        {
            if (veNameToGeometry == null)
            {
                return;
            }
            foreach (var vENameToGeometry in veNameToGeometry)
            {
                var arrVENameToGeometry = vENameToGeometry.Split(',');
                string name = arrVENameToGeometry[0];

                List<Coordinate2D> coordinates = new List<Coordinate2D>();
                // Starts after the name and steps by two, reading each x together with the y that
                // follows it.
                for (int i = 1; i < arrVENameToGeometry.Length; i += 2)
                {
                    double x;
                    double y;
                    if (double.TryParse(arrVENameToGeometry[i], out x) && double.TryParse(arrVENameToGeometry[i + 1], out y))
                    {
                        x /= comf;
                        y /= comf;
                        Coordinate2D coorindate = new Coordinate2D(x, y);
                        coordinates.Add(coorindate);
                    }
                }
                var polyline = await CreatePolyline(coordinates);
                _veNameToPolyline[name] = polyline;
            }
        }
        /// <summary>
        /// Each entry is "name,object"; the first mapping for a name wins and later ones are
        /// ignored.
        /// </summary>
        internal void LinkNameToS57Feature(string[] featRcnmToFeatAcro)
        {
            if (featRcnmToFeatAcro == null)
            {
                return;
            }
            for (int i = 0; i < featRcnmToFeatAcro.Length; i++)
            {
                string[] arr = featRcnmToFeatAcro[i].Split(',');
                bool doesNotContainsKeyAlready = !_s57NameToS57Object.ContainsKey(arr[0]);
                if (doesNotContainsKeyAlready)
                {
                    _s57NameToS57Object.Add(arr[0], arr[1]);
                }
            }
        }

        /// <summary>
        /// Each entry lists a primitive name followed by every name that refers to it, so
        /// "VE3,FE1,FE2" stores the list FE1, FE2. Only the first entry for a primitive is kept;
        /// later entries for it are not merged.
        /// </summary>
        internal void LinkPrimitiveNameToReferringName(string[] primitiveNAMEToRelatedNAME)
        {
            if (primitiveNAMEToRelatedNAME == null)
            {
                return;
            }
            for (int i = 0; i < primitiveNAMEToRelatedNAME.Length; i++)
            {
                var arr = primitiveNAMEToRelatedNAME[i].Split(',').ToList();
                var primitiveName = arr[0];
                bool doesNotContainsKeyAlready = !_primitiveNameToReferringName.ContainsKey(primitiveName);
                if (doesNotContainsKeyAlready)
                {
                    // Removing the first token leaves only the referring names as the stored list.
                    arr.RemoveAt(0);
                    _primitiveNameToReferringName.Add(primitiveName, arr);
                }
            }
        }

        /// <summary>
        /// Each entry is "featureName,viName"; a repeated feature name keeps its last VI.
        /// </summary>
        internal void LinkSoundingFENameToVIName(string[] soundingFENameToVINames)
        {
            if (soundingFENameToVINames == null)
            {
                return;
            }
            for (int i = 0; i < soundingFENameToVINames.Length; i++)
            {
                var arr = soundingFENameToVINames[i].Split(',').ToList();
                var name = arr[0];
                var viName = arr[1];
                _soundingFeNameToViName[name] = viName;
            }
        }

        /// <summary>
        /// Each entry is "featureName,lnam"; a repeated name keeps its last LNAM.
        /// </summary>
        internal void LinkFeatureNameToLnam(string[] featureNameToLnam)
        {
            if (featureNameToLnam == null)
            {
                return;
            }
            for (int i = 0; i < featureNameToLnam.Length; i++)
            {
                var arr = featureNameToLnam[i].Split(',').ToList();
                var name = arr[0];
                _featureNameToLnam[name] = arr[1];
            }
        }

        /// <summary>
        /// Each entry is "featureName,x,y,oid". Object ids are grouped per feature and per position
        /// key, where the key is the raw, unscaled x and y text joined by a comma. For example,
        /// "FE9,1.5,2.5,10" and "FE9,1.5,2.5,11" give FE9 with "1.5,2.5" holding 10 and 11.
        /// </summary>
        internal async Task LinkSoundingPositionsToGdbFeatures(string[] soundingPointsToFeatureMap)
        {
            if (soundingPointsToFeatureMap == null)
            {
                return;
            }
            for (int i = 0; i < soundingPointsToFeatureMap.Length; i++)
            {
                var tokens = soundingPointsToFeatureMap[i].Split(',').ToList();

                string soundingFeName = tokens[0];

                string x = tokens[1];
                string y = tokens[2];

                // The key keeps the text exactly as given rather than the parsed numbers, which is
                // why the seven-decimal key built in PopulateErrorTree must match it character for
                // character.
                string soundingPos = x + "," + y;

                double X, Y;
                if (double.TryParse(x, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out X) && double.TryParse(y, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Y))
                {
                    var mp = await CreateMapPoint(new Coordinate2D(X, Y));
                    _soundingPositionToMapPoint[soundingPos] = mp;
                }

                long oid = -1;
                long.TryParse(tokens[3], out oid);

                // The per-feature and per-position containers are created the first time they are
                // seen, so ids accumulate across entries.
                if (!_soundingFeNameToPointsMap.ContainsKey(soundingFeName))
                {
                    _soundingFeNameToPointsMap[soundingFeName] = new Dictionary<string, List<long>>();
                }

                if (!_soundingFeNameToPointsMap[soundingFeName].ContainsKey(soundingPos))
                {
                    _soundingFeNameToPointsMap[soundingFeName][soundingPos] = new List<long>();
                }

                if (oid > -1)
                {
                    _soundingFeNameToPointsMap[soundingFeName][soundingPos].Add(oid);
                }
            }
        }
        #endregion

        #region Other

        /// <summary>
        /// Totals read from the log's count attributes and set only by ParseS58FileAsync;
        /// UpdateViewCount derives the view counts and labels below from them.
        /// </summary>
        public int ProcessInfoCount { get { return _processInfoCount; } private set { SetProperty(ref _processInfoCount, value, "ProcessInfoCount"); } }
        public int CriticalCount { get { return _criticalCount; } private set { SetProperty(ref _criticalCount, value, "CriticalCount"); } }
        public int ErrorCount { get { return _errorCount; } private set { SetProperty(ref _errorCount, value, "ErrorCount"); } }
        public int WarningCount { get { return _warningCount; } private set { SetProperty(ref _warningCount, value, "WarningCount"); } }
        public int CriticalViewCount { get { return _criticalViewCount; } set { SetProperty(ref _criticalViewCount, value, "CriticalViewCount"); } }
        public int ErrorViewCount { get { return _errorViewCount; } set { SetProperty(ref _errorViewCount, value, "ErrorViewCount"); } }
        public int WarningViewCount { get { return _warningViewCount; } set { SetProperty(ref _warningViewCount, value, "WarningViewCount"); } }
        public string CriticalCountLabel { get { return _criticalCountLabel; } set { SetProperty(ref _criticalCountLabel, value, "CriticalCountLabel"); } }
        public string ErrorCountLabel { get { return _errorCountLabel; } set { SetProperty(ref _errorCountLabel, value, "ErrorCountLabel"); } }
        public string WarningCountLabel { get { return _warningCountLabel; } set { SetProperty(ref _warningCountLabel, value, "WarningCountLabel"); } }

        private int _processInfoCount;
        private int _criticalCount;
        private int _errorCount;
        private int _warningCount;
        private int _criticalViewCount;
        private int _errorViewCount;
        private int _warningViewCount;
        private string _criticalCountLabel;
        private string _errorCountLabel;
        private string _warningCountLabel;

        /// <summary>
        /// With empty search text the labels show the totals read from the log. Otherwise each
        /// label reads "visible of total", where visible sums CountErrors over the check nodes in
        /// that category that the filtered view still shows. For example, two visible critical
        /// checks with 2 and 1 errors, out of a logged 10, give "3 of 10".
        /// </summary>
        internal void UpdateViewCount(string searchText)
        {
            if (S58CheckNodeCollectionView == null)
            {
                return;
            }
            if (searchText == "")
            {
                CriticalCountLabel = CriticalCount.ToString();
                ErrorCountLabel = ErrorCount.ToString();
                WarningCountLabel = WarningCount.ToString();
            }
            else
            {
                CriticalViewCount = S58CheckNodeCollectionView.Cast<S58CheckNode>().Where(x => x.S58Check.Category == S58Category.Critical).Sum(y => y.CountErrors);
                ErrorViewCount = S58CheckNodeCollectionView.Cast<S58CheckNode>().Where(x => x.S58Check.Category == S58Category.Error).Sum(y => y.CountErrors);
                WarningViewCount = S58CheckNodeCollectionView.Cast<S58CheckNode>().Where(x => x.S58Check.Category == S58Category.Warning).Sum(y => y.CountErrors);

                CriticalCountLabel = $"{CriticalViewCount} of {CriticalCount}";
                ErrorCountLabel = $"{ErrorViewCount} of {ErrorCount}";
                WarningCountLabel = $"{WarningViewCount} of {WarningCount}";
            }
        }
        #endregion

        #region RemoveAllErrorOverlays
        /// <summary>
        /// Turns off both overlay toggles on every check node; this method itself leaves
        /// HasErrorOverlays unchanged, and EvaluateHasOverlays recomputes it.
        /// </summary>
        public void RemoveAllErrorOverlays()
        {
            foreach (var s58CheckNode in _s58CheckNodeCollection)
            {
                s58CheckNode.ChildrenPrimitiveGeometryToggledOn = false;
                s58CheckNode.ChildrenErrorGeometryToggledOn = false;
            }
        }
        #endregion

        #region EvaluateHasOverlays
        /// <summary>
        /// Sets HasErrorOverlays to true when any check node has either its primitive or its error
        /// geometry toggle on, and to false otherwise, including when the collection is empty.
        /// </summary>
        public void EvaluateHasOverlays()
        {
            if (_s58CheckNodeCollection.Any(node => node.ChildrenPrimitiveGeometryToggledOn) ||
                _s58CheckNodeCollection.Any(node => node.ChildrenErrorGeometryToggledOn))
            {
                HasErrorOverlays = true;
            }
            else
            {
                HasErrorOverlays = false;
            }
        }
        #endregion

        #region HasErrorOverlays
        /// <summary>
        /// Bound flag, set in this class only by EvaluateHasOverlays; SetProperty raises the change
        /// notification.
        /// </summary>
        public bool HasErrorOverlays
        {
            get { return _hasErrorOverlays; }
            set { SetProperty(ref _hasErrorOverlays, value, "HasErrorOverlays"); }
        }
        private bool _hasErrorOverlays;
        #endregion
    }
}
