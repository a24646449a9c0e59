using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Node in the error tree under an S58CheckNode. It owns up to two map overlays, one for the
    /// error geometry and one for the primitive geometry, and keeps its toggle flags in step with
    /// its children and parents.
    /// </summary>
    internal class ErrorNode : PropertyChangedBase, IDisposable
    {
        // keeps track of the geometry overlay that is drawn on the map
        IDisposable _errorGeometryOverlay;
        /// <summary>
        /// Each overlay is null while its shape is not drawn. The toggle-on methods only add an
        /// overlay when this is still null, so a repeated toggle does not draw the shape twice.
        /// </summary>
        IDisposable _primitiveGeometryOverlay;

        // capture the various states for toggling on/off
        bool _primitiveGeometryToggledOn;
        bool _errorGeometryToggledOn;
        /// <summary>
        /// These two flags are true when any descendant has the matching geometry toggled on.
        /// EvaluateChildren*ToggleState sets them and sends them up to the ancestors.
        /// </summary>
        bool _childrenPrimitiveGeometryToggledOn;
        bool _childrenErrorGeometryToggledOn;

        // used to locking the _childrenNodes collection for thread-safe modification and read access
        private object _collectionLock = new object();

        // help us in creating a readonly collection wrapper with the properly enable thread-safe access
        CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

        // used for enabling and filtering child nodes in the view
        ICollectionView _childrenNodesView;

        /// <summary>
        /// This is a three-state flag, so null is a valid value alongside true and false.
        /// </summary>
        bool? _isMarkedAsCompleted = false;

        /// <summary>
        /// The read-only wrapper is built on the same backing collection, so a child added through
        /// AddChildNode shows up in ChildrenNodes without any extra step.
        /// </summary>
        public ErrorNode(S58CheckNode parentCheckNode)
        {
            ParentCheckNode = parentCheckNode;
            _childrenNodes = new ObservableCollection<ErrorNode>();
            _childrenNodesRO = new ErrorNodeRO(_childrenNodes);
        }

        // the name of the node used for display and searching
        public string NAME { get; set; }

        // the parent check node
        public S58CheckNode ParentCheckNode { get; set; }

        // the parent error node
        public ErrorNode ParentErrorNode { get; set; }

        // the geometry used for markups for this errorNode
        public virtual Geometry PrimitiveGeometry { get; set; } = null;

        // the error geometry is the resultant geometry buffered to encapsulate the error
        public virtual Geometry ErrorGeometry { get; set; } = null;

        public virtual bool HasPrimitiveGeometry
        {
            get
            {
                return PrimitiveGeometry != null;
            }
        }

        public virtual bool HasErrorGeometry
        {
            get
            {
                return ErrorGeometry != null;
            }
        }

        // recursively look down the ChildrenNodes tree to see if any node in the tree has geometry markup
        public bool ChildrenHavePrimitiveGeometry
        {
            get
            {
                // This walks the whole subtree on every read, so the cost grows with the number of
                // descendants.
                return ChildrenNodes.Any(x => x.HasPrimitiveGeometry || x.ChildrenHavePrimitiveGeometry);
            }
        }

        // recursively look down the ChildrenNodes tree to see if any node in the tree has error geometry
        public bool ChildrenHaveErrorGeometry
        {
            get
            {
                return ChildrenNodes.Any(x => x.HasErrorGeometry || x.ChildrenHaveErrorGeometry);
            }
        }

        public IDisposable ErrorGeometryOverlay
        {
            get
            {
                return _errorGeometryOverlay;
            }
            set
            {
                SetProperty(ref _errorGeometryOverlay, value, "ErrorGeometryOverlay");
            }
        }

        public IDisposable PrimitiveGeometryOverlay
        {
            get
            {
                return _primitiveGeometryOverlay;
            }
            set
            {
                SetProperty(ref _primitiveGeometryOverlay, value, "PrimitiveGeometryOverlay");
            }
        }

        public bool PrimitiveGeometryToggledOn
        {
            get
            {
                return _primitiveGeometryToggledOn;
            }
            set
            {
                // The guard skips work when the value does not change. When it does change, the
                // toggle and the re-evaluation of the parents run once per real change.
                if (_primitiveGeometryToggledOn != value)
                {
                    // turn on/off the node's primitive geometry
                    TogglePrimitiveGeometry(value);
                    // An error node reports to its parent error node, and only a top-level node
                    // reports to the check node. The parent's Evaluate then keeps walking up the
                    // tree by itself.
                    if (ParentErrorNode != null)
                    {
                        // on the parent, evaluate if any node in the children nodes have their primitive geometry toggled on
                        ParentErrorNode.EvaluateChildrenPrimitiveGeometryToggleState();
                    }
                    else if (ParentCheckNode != null)
                    {
                        // on the parent check node, evaluate if any node in the children nodes have their primitive geometry toggled on
                        ParentCheckNode.EvaluateChildrenPrimitiveGeometryToggleState();
                    }
                }
            }
        }
        
        public bool ErrorGeometryToggledOn
        {
            get
            {
                return _errorGeometryToggledOn;
            }
            set
            {
                if (_errorGeometryToggledOn != value)
                {
                    // turn on/off the node's error geometry
                    ToggleErrorGeometry(value);
                    if (ParentErrorNode != null)
                    {
                        // on the parent, evaluate if any node in the children nodes have their error geometry toggled on
                        ParentErrorNode.EvaluateChildrenErrorGeometryToggleState();
                    }
                    else if (ParentCheckNode != null)
                    {
                        // on the parent check node, evaluate if any node in the children nodes have their error geometry toggled on
                        ParentCheckNode.EvaluateChildrenErrorGeometryToggleState();
                    }
                }
            }
        }

        // toggles the children primitive and error geometry on/off
        public bool ChildrenPrimitiveGeometryToggledOn
        {
            get
            {
                return _childrenPrimitiveGeometryToggledOn;
            }
            set
            {
                // A child with no geometry of this kind is not toggled itself. Its subtree is
                // still set, so deeper nodes that do have geometry get switched too.
                foreach(ErrorNode child in ChildrenNodes)
                {
                    if(child.HasPrimitiveGeometry)
                    {
                        // turn on/off the child's primitive geometry
                        child.TogglePrimitiveGeometry(value);
                    }
                    // turn on/off the grandchildren's geometry (which will turn on/off its children in recursion)
                    child.ChildrenPrimitiveGeometryToggledOn = value;
                }

                // on this node, evaluate if any node in the children nodes have their primitive geometry toggled on
                EvaluateChildrenPrimitiveGeometryToggleState();
                // EvaluateChildrenPrimitiveGeometryToggleState above already walks up to the
                // ancestors, so this call repeats that pass.
                if (ParentErrorNode != null)
                {
                    // on the parent, evaluate if any node in the children nodes have their primitive geometry toggled on
                    ParentErrorNode.EvaluateChildrenPrimitiveGeometryToggleState();
                }
                else if (ParentCheckNode != null)
                {
                    // on the parent check node, evaluate if any node in the children nodes have their primitive geometry toggled on
                    ParentCheckNode.EvaluateChildrenPrimitiveGeometryToggleState();
                }
            }
        }

        public bool ChildrenErrorGeometryToggledOn
        {
            get
            {
                return _childrenErrorGeometryToggledOn;
            }
            set
            {
                // Same recursion as ChildrenPrimitiveGeometryToggledOn, but for the error
                // overlays.
                foreach (ErrorNode child in ChildrenNodes)
                {
                    if (child.HasErrorGeometry)
                    {
                        // turn on/off the child's error geometry
                        child.ToggleErrorGeometry(value);
                    }
                    // turn on/off the grandchildren's geometry (which will turn on/off its children in recursion)
                    child.ChildrenErrorGeometryToggledOn = value;
                }

                // on this node, evaluate if any node in the children nodes have their error geometry toggled on
                EvaluateChildrenErrorGeometryToggleState();
                if (ParentErrorNode != null)
                {
                    // on the parent, evaluate if any node in the children nodes have their error geometry toggled on
                    ParentErrorNode.EvaluateChildrenErrorGeometryToggleState();
                }
                else if (ParentCheckNode != null)
                {
                    // on the parent check node, evaluate if any node in the children nodes have their error geometry toggled on
                    ParentCheckNode.EvaluateChildrenErrorGeometryToggleState();
                }
            }
        }

        public void EvaluateChildrenPrimitiveGeometryToggleState()
        {
            // A node counts as on if its own geometry is on or any of its descendants is on. With
            // no children, the result is false.
            if (ChildrenNodes.Any(x => x.PrimitiveGeometryToggledOn || x.ChildrenPrimitiveGeometryToggledOn))
            {
                // SetProperty raises a change only when the value differs, so the bound UI is not
                // notified on every re-evaluation.
                SetProperty(ref _childrenPrimitiveGeometryToggledOn, true, "ChildrenPrimitiveGeometryToggledOn");
            }
            else
            {
                SetProperty(ref _childrenPrimitiveGeometryToggledOn, false, "ChildrenPrimitiveGeometryToggledOn");
            }
            // Each call re-evaluates every ancestor up to the check node, so one toggle costs time
            // in proportion to the depth of the tree.
            if (ParentErrorNode != null)
            {
                ParentErrorNode.EvaluateChildrenPrimitiveGeometryToggleState();
            }
            else if (ParentCheckNode != null)
            {
                ParentCheckNode.EvaluateChildrenPrimitiveGeometryToggleState();
            }
        }

        public void EvaluateChildrenErrorGeometryToggleState()
        {
            if (ChildrenNodes.Any(x => x.ErrorGeometryToggledOn || x.ChildrenErrorGeometryToggledOn))
            {
                SetProperty(ref _childrenErrorGeometryToggledOn, true, "ChildrenErrorGeometryToggledOn");
            }
            else
            {
                SetProperty(ref _childrenErrorGeometryToggledOn, false, "ChildrenErrorGeometryToggledOn");
            }
            if (ParentErrorNode != null)
            {
                ParentErrorNode.EvaluateChildrenErrorGeometryToggleState();
            }
            else if (ParentCheckNode != null)
            {
                ParentCheckNode.EvaluateChildrenErrorGeometryToggleState();
            }
        }

        /// <summary>
        /// The add and the parent link happen under the same lock the view uses, so a filter pass
        /// never sees a child whose ParentErrorNode is not set yet.
        /// </summary>
        public void AddChildNode(ErrorNode childNode)
        {
            // we lock here the add in case this node is being evaluated for filtered view by the UI
            lock (_collectionLock)
            {
                _childrenNodes.Add(childNode);
                childNode.ParentErrorNode = this;
            }

            // CountChildrenNodes has no setter, so the count shown in the UI is refreshed only by
            // this explicit notification.
            NotifyPropertyChanged("CountChildrenNodes");
        }

        public int CountChildrenNodes
        {
            get
            {
                return _childrenNodesRO.Count;
            }
        }

        // this is the actual backing collection for children nodes
        ObservableCollection<ErrorNode> _childrenNodes { get; set; }

        // RO collection wrapper of _childrenNodes
        private ErrorNodeRO _childrenNodesRO { get; set; }
        
        // get the RO collection locked on the specific _collectionLock lock object.
        // When the collection change or is enumerated, the operation will be thread-safe
        public ErrorNodeRO ChildrenNodes
        {
            get
            {
                // Collection synchronization is registered with the shared lock before the
                // collection is handed out. WPF then takes _collectionLock when it reads the
                // collection or reacts to its changes.
                this._collectionBindingHelper.EnableCollectionSynchronization(this._childrenNodesRO, this._collectionLock);
                return this._childrenNodesRO;
            }
        }

        // provides filtering on the children nodes for display (searching)
        public ICollectionView ChildrenNodesView
        {
            get
            {
                if (_childrenNodesView == null)
                {
                    // The default view is made on first use and cached. A filter set on it stays
                    // until ResetSearchFilter clears it.
                    _childrenNodesView = CollectionViewSource.GetDefaultView(ChildrenNodes);
                }
                return this._childrenNodesView;
            }
        }

        public void SetSearchFilter(string searchText)
        {
            // this method is used to set the filter on the collection
            // evaluating the node for a filter match, if it doesnt match, we then check its children
            // if there is a match in its children, return true to indicate it should not be filtered out
            Predicate<object> filterRoutine = delegate (object obj)
            {
                // find in this node
                ErrorNode en = (ErrorNode)obj;

                bool returnStatus = false;

                // A feature node matches on LNAM, NAME, S57Object or GdbFeatureClass. Every other
                // node matches on NAME only.
                if (en is FENode fn)
                {
                    returnStatus = S58ErrMgrUtil.ContainsIgnoreCase(fn.LNAM, searchText) ||
                        S58ErrMgrUtil.ContainsIgnoreCase(fn.NAME, searchText) ||
                        S58ErrMgrUtil.ContainsIgnoreCase(fn.S57Object, searchText) ||
                        S58ErrMgrUtil.ContainsIgnoreCase(fn.GdbFeatureClass, searchText);
                }
                else
                {
                    returnStatus = S58ErrMgrUtil.ContainsIgnoreCase(en.NAME, searchText);
                }

                if (returnStatus)
                {
                    // A matching node shows all of its descendants, so any filter left on its
                    // subtree from an earlier search is cleared.
                    en.ResetSearchFilter();
                    return returnStatus;
                }

                // search not found in the node
                // find in the sub-level nodes, in the view, not the main collection
                if (en.ChildrenNodes.Count > 0 && en.ChildrenNodesView != null)
                {
                    en.SetSearchFilter(searchText);
                    return !en.ChildrenNodesView.IsEmpty;
                }

                return false;
            };

            // we lock here in case this node was added to while its being evaluated for filtered view by the UI
            lock (_collectionLock)
            {
                // The filter is set and refreshed under the lock, so AddChildNode cannot change
                // the collection during the refresh.
                this.ChildrenNodesView.Filter = filterRoutine;
                this.ChildrenNodesView.Refresh();
            }
        }

        public void ResetSearchFilter()
        {
            lock (_collectionLock)
            {
                // The filters are cleared depth-first. This node's lock is held while each child
                // takes its own lock.
                foreach (var child in ChildrenNodes)
                    child.ResetSearchFilter();

                this.ChildrenNodesView.Filter = null;
                this.ChildrenNodesView.Refresh();
            }
        }

        public bool? IsMarkedAsCompleted
        {
            get
            {
                return _isMarkedAsCompleted;
            }
            set
            {
                SetProperty(ref _isMarkedAsCompleted, value, "IsMarkedAsCompleted");
            }
        }

        public bool IsRelatedObjectNode {get; set;}

        public void ToggleErrorGeometry(bool toggle)
        {
            SetProperty(ref _errorGeometryToggledOn, toggle, "ErrorGeometryToggledOn");
            if (toggle == true)
            {
                // Adding and removing an overlay both run on the ArcGIS worker thread, in the order
                // they were asked for, but the flag is set first on the calling thread. The flag is
                // therefore true before the overlay exists.
                QueuedTask.Run(() =>
                {
                    ToggleOnErrorGeometry();
                }, TaskCreationOptions.None);
            }
            else
            {
                QueuedTask.Run(() =>
                {
                    ToggleOffErrorGeometry();
                }, TaskCreationOptions.None);
            }
        }

        public void TogglePrimitiveGeometry(bool toggle)
        {
            SetProperty(ref _primitiveGeometryToggledOn, toggle, "PrimitiveGeometryToggledOn");
            if (toggle == true)
            {
                QueuedTask.Run(() =>
                {
                    ToggleOnPrimitiveGeometry();
                }, TaskCreationOptions.None);
            }
            else
            {
                QueuedTask.Run(() =>
                {
                    ToggleOffPrimitiveGeometry();
                }, TaskCreationOptions.None);
            }
        }

        private void ToggleOnErrorGeometry()
        {
            // This check is also why a second toggle-on while an overlay is already drawn does
            // nothing.
            if (HasErrorGeometry && this.ErrorGeometryOverlay == null)
            {
                // add to map, in the same projection as the map
                CIMColor graphicsColor = ColorFactory.Instance.CreateColor(System.Drawing.Color.FromArgb(100, 255, 0, 0));
                if (this.ErrorGeometry != null)
                {
                    CIMSymbolReference graphicsSymbolRef = null;

                    if (ErrorGeometry is Polygon)
                    {
                        // draw as polygon, not the perimeter
                        var graphicsSymbolPolygon = SymbolFactory.Instance.ConstructPolygonSymbol(graphicsColor, SimpleFillStyle.Solid, SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.RedRGB, 1, SimpleLineStyle.Solid));
                        graphicsSymbolRef = graphicsSymbolPolygon.MakeSymbolReference();
                    }
                    else if (ErrorGeometry is Polyline)
                    {
                        CIMLineSymbol graphicsSymbolLine = SymbolFactory.Instance.ConstructLineSymbol(graphicsColor, 5);
                        graphicsSymbolRef = graphicsSymbolLine.MakeSymbolReference();
                    }
                    else if (ErrorGeometry is MapPoint || ErrorGeometry is Multipoint)
                    {
                        // This builds a full ellipse: the start and end are the same point and the
                        // second axis is zero-length. It is used as the marker's shape.
                        MapPoint centerPoint2 = MapPointBuilder.CreateMapPoint(0,
                      5, null);

                        var ellipseArc = EllipticArcBuilder.CreateEllipticArcSegment(centerPoint2,
                                                                               centerPoint2, new Coordinate2D(0, 0),
                                                                               esriArcOrientation.esriArcClockwise, null);

                        var polySym = PolygonBuilder.CreatePolygon(new List<Segment>() { ellipseArc }, null);

                        // The marker is 7 points in size and uses the translucent fill.
                        var graphicsSymbol = SymbolFactory.Instance.ConstructMarker(graphicsColor, 7, polySym);


                        var graphicsSymbolPoint = SymbolFactory.Instance.ConstructPointSymbol(graphicsSymbol);
                        graphicsSymbolRef = graphicsSymbolPoint.MakeSymbolReference();
                    }

                    // A geometry type other than polygon, polyline, point or multipoint gets no
                    // symbol, so nothing is drawn and the overlay stays null.
                    if (graphicsSymbolRef != null)
                    {
                        // The geometry is projected into the active map's spatial reference, so it
                        // lines up with the map. This needs an active map view.
                        MapView mapView = MapView.Active;
                        if (mapView == null)
                        {
                            ErrorGeometryToggledOn = false;
                            return;
                        }
                        Geometry graphicsGeom = S58ErrMgrUtil.ProjectGeometry(this.ErrorGeometry, mapView.Extent.SpatialReference);
                        this.ErrorGeometryOverlay = mapView.AddOverlay(graphicsGeom, graphicsSymbolRef);
                    }
                }
            }
        }

        private void ToggleOffErrorGeometry()
        {
            ErrorGeometryOverlay?.Dispose();
            // Setting the overlay to null lets the next toggle-on draw the shape again.
            ErrorGeometryOverlay = null;
        }

        private void ToggleOnPrimitiveGeometry()
        {
            if (HasPrimitiveGeometry && this.PrimitiveGeometryOverlay == null)
            {
                if (MapView.Active == null)
                {
                    PrimitiveGeometryToggledOn = false;
                    return;
                }

                // add to map, in the same projection as the map
                CIMColor graphicsColor = ColorFactory.Instance.CreateColor(System.Drawing.Color.FromArgb(100, 255, 0, 0));

                // The overlay is picked by the node's runtime type. Each branch returns, so only
                // the first matching type draws.
                VENode vNode = this as VENode;
                if (vNode != null)
                {
                    // linestring params
                    CIMLineSymbol graphicsSymbolLine = SymbolFactory.Instance.ConstructLineSymbol(graphicsColor, 5);
                    Geometry graphicsGeomLine = S58ErrMgrUtil.ProjectGeometry(vNode.Polyline, MapView.Active.Extent.SpatialReference);
                    vNode.PrimitiveGeometryOverlay = MapView.Active.AddOverlay(graphicsGeomLine, graphicsSymbolLine.MakeSymbolReference());

                    return;
                }

                VCNode vCBUnderkeel = this as VCNode;
                if (vCBUnderkeel != null)
                {
                    MapPoint centerPoint = MapPointBuilder.CreateMapPoint(0,
                      5, null);

                    var ellipseArc = EllipticArcBuilder.CreateEllipticArcSegment(centerPoint,
                                                                           centerPoint, new Coordinate2D(0, 0),
                                                                           esriArcOrientation.esriArcClockwise, null);

                    var polySym = PolygonBuilder.CreatePolygon(new List<Segment>() { ellipseArc }, null);

                    var graphicsSymbol = SymbolFactory.Instance.ConstructMarker(graphicsColor, 7, polySym);

                    var graphicsSymbolPoint = SymbolFactory.Instance.ConstructPointSymbol(graphicsSymbol);
                    Geometry graphicsGeomPoint = S58ErrMgrUtil.ProjectGeometry(vCBUnderkeel.MapPoint, MapView.Active.Extent.SpatialReference);
                    vCBUnderkeel.PrimitiveGeometryOverlay = MapView.Active.AddOverlay(graphicsGeomPoint, graphicsSymbolPoint.MakeSymbolReference());

                    return;
                }

                VINode vINode = this as VINode;
                if (vINode != null)
                {
                    MapPoint centerPoint3 = MapPointBuilder.CreateMapPoint(0,
                  5, null);

                    var ellipseArc = EllipticArcBuilder.CreateEllipticArcSegment(centerPoint3,
                                                                           centerPoint3, new Coordinate2D(0, 0),
                                                                           esriArcOrientation.esriArcClockwise, null);

                    var polySym = PolygonBuilder.CreatePolygon(new List<Segment>() { ellipseArc }, null);

                    // The marker is built from a stroke with a null line style. Unlike the error
                    // point marker, it does not use the translucent fill color.
                    var strokeStyle = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.RedRGB, 1, SimpleLineStyle.Null);

                    var graphicsSymbol = SymbolFactory.Instance.ConstructMarker(strokeStyle, 7, polySym);

                    var graphicsSymbolPoint = SymbolFactory.Instance.ConstructPointSymbol(graphicsSymbol);
                    Geometry graphicsGeomPoint = S58ErrMgrUtil.ProjectGeometry(vINode.MapPoint, MapView.Active.Extent.SpatialReference);
                    vINode.PrimitiveGeometryOverlay = MapView.Active.AddOverlay(graphicsGeomPoint, graphicsSymbolPoint.MakeSymbolReference());

                    return;
                }

                SoundingNode smNode = this as SoundingNode;
                if (smNode != null)
                {
                    MapPoint centerPoint3 = MapPointBuilder.CreateMapPoint(0,
                 5, null);

                    var ellipseArc = EllipticArcBuilder.CreateEllipticArcSegment(centerPoint3,
                                                                           centerPoint3, new Coordinate2D(0, 0),
                                                                           esriArcOrientation.esriArcClockwise, null);

                    var polySym = PolygonBuilder.CreatePolygon(new List<Segment>() { ellipseArc }, null);

                    var strokeStyle = SymbolFactory.Instance.ConstructStroke(ColorFactory.Instance.RedRGB, 1, SimpleLineStyle.Null);

                    var graphicsSymbol = SymbolFactory.Instance.ConstructMarker(strokeStyle, 7, polySym);

                    var graphicsSymbolPoint = SymbolFactory.Instance.ConstructPointSymbol(graphicsSymbol);
                    Geometry graphicsGeomPoint = S58ErrMgrUtil.ProjectGeometry(smNode.MapPoint, MapView.Active.Extent.SpatialReference);
                    smNode.PrimitiveGeometryOverlay = MapView.Active.AddOverlay(graphicsGeomPoint, graphicsSymbolPoint.MakeSymbolReference());
                }
            }
        }

        private void ToggleOffPrimitiveGeometry()
        {
            PrimitiveGeometryOverlay?.Dispose();
            PrimitiveGeometryOverlay = null;
        }

        /// <summary>
        /// Both the error overlay and the primitive overlay are removed here.
        /// </summary>
        public void Dispose()
        {
            ToggleOffErrorGeometry();
            ToggleOffPrimitiveGeometry();
        }
    }

    /// <summary>
    /// A named read-only wrapper type over the child collection. It is used as the type exposed to
    /// bindings.
    /// </summary>
    internal class ErrorNodeRO : ReadOnlyObservableCollection<ErrorNode>
    {
        public ErrorNodeRO(ObservableCollection<ErrorNode> list) : base(list)
        {
        }
    }

    // baseline node for VI data
    class VINode : ErrorNode
    {
        // FM Primitive Data
        public MapPoint MapPoint;

        public override bool HasPrimitiveGeometry
        {
            get
            {
                return MapPoint != null;
            }
        }

        // return the primitive geometry from the point
        public override Geometry PrimitiveGeometry
        {
            get
            {
                return MapPoint;
            }
            set
            {
                // Assigning a geometry that is not a MapPoint throws InvalidCastException.
                MapPoint = (MapPoint)value;
            }
        }

        public VINode(S58CheckNode parent) : base(parent)
        {
        }

        // this node represents a sounding
        public bool IsSoundingVINode { get; set; }
    }

    class SoundingNode : ErrorNode
    {
        // FM Primitive Data
        public MapPoint MapPoint;

        public SoundingNode(S58CheckNode parent, string soundingPosition) : base(parent)
        {
            SoundingPosition = soundingPosition;
        }

        public string SoundingPosition { get; }

        public override bool HasPrimitiveGeometry
        {
            get
            {
                return MapPoint != null;
            }
        }

        // return the primitive geometry from the point
        public override Geometry PrimitiveGeometry
        {
            get
            {
                return MapPoint;
            }
            set
            {
                MapPoint = (MapPoint)value;
            }
        }

        /// <summary>
        /// The feature counts as linked only when at least one object ID is recorded.
        /// </summary>
        public bool HasGdbFeatureLinked
        {
            get
            {
                return GdbOids.Count > 0;
            }
        }

        public List<long> GdbOids { get; set; } = new List<long>();

        public string OIDs
        {
            get
            {
                // This gives a comma-separated list, for example 12,40,7. An empty list gives an
                // empty string.
                return String.Join(",", GdbOids);
            }
        }

        public string GdbFeatureClass { get; set; } = "SoundingsP";

        public bool IsErrorSounding { get; set; }
    }

    // baseline node for VC checks (udkl and bridge)
    class VCNode : ErrorNode
    {
        // FM Primitive Data
        public MapPoint MapPoint;

        public override bool HasPrimitiveGeometry
        {
            get
            {
                return MapPoint != null;
            }
        }

        // return the primitive geometry from the point that was set in vertical clearance
        public override Geometry PrimitiveGeometry
        {
            get
            {
                return MapPoint;
            }
            set
            {
                MapPoint = (MapPoint)value;
            }
        }

        public VCNode(S58CheckNode parent) : base(parent)
        {
        }
    }

    class VENode : ErrorNode
    {
        // FM Primitive Data
        public Polyline Polyline { get; set; }

        public override bool HasPrimitiveGeometry
        {
            get
            {
                return Polyline != null;
            }
        }

        // return the primitive geometry from the polyline
        public override Geometry PrimitiveGeometry
        {
            get
            {
                return Polyline;
            }
            set
            {
                // Assigning a geometry that is not a Polyline throws InvalidCastException.
                Polyline = (Polyline)value;
            }
        }

        public VENode(S58CheckNode parent) : base(parent)
        {
        }
    }

    class FENode : ErrorNode
    {
        public string LNAM { get; set; } = "";
        public string S57Object { get; set; } = "";
        public string GdbFeatureClass { get; set; } = "";
        public long GdbOid { get; set; } = -1;

        public FENode(S58CheckNode parent) : base(parent)
        {
        }

        public bool HasGdbFeatureLinked
        {
            get
            {
                // The link depends only on a non-empty class name. GdbOid is not checked, so it
                // can still be -1.
                return GdbFeatureClass.Length > 0;
            }
        }

        // this node represents an impact on soundings
        public bool IsSoundingFeature
        {
            get
            {
                // This is true when any direct child is a VINode flagged as a sounding. Deeper
                // descendants are not checked.
                return this.ChildrenNodes.Any(x => x is VINode && (x as VINode).IsSoundingVINode);
            }
        }
    }
}
