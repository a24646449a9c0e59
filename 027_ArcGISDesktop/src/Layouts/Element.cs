/*
 * Element exposes one layout element's definition (CIMElement) through properties and get/set
 * methods for its name, visibility, lock, expanded state, page placement and custom string
 * properties. Placement reads go through UpdatePlacement, which queries the element's placement
 * once and caches it in _placement, so later GetX, GetWidth, GetRotation and similar calls return
 * that snapshot. Placement writes query a fresh placement, adjust its fields and hand it to
 * ApplyPlacementChange, which records an undoable operation on the host container's operation
 * manager. Every Set method first calls LayoutUtil.EnsureCIMThread, while the plain property
 * setters write to CIMElement directly and raise a change notification without recording an
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using LayoutResources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
    public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
    {
        /// <summary>
        /// Backing field for Name; the internal setter raises a change notification only when the
        /// value actually differs.
        /// </summary>
        private string _name;
        private bool _isAspectRatioDisabled;
        /// <summary>
        /// When true, SetWidth and SetHeight copy the new value into both dimensions, so the
        /// element stays square.
        /// </summary>
        internal bool IsUnitAspectRatio;
        internal bool ShowOriginalSize;
        internal bool IsZeroWidthOrHeight;
        internal bool IsRotationDisabled;
        /// <summary>
        /// Container that owns the element; it is the target of ElementUtil.UpdateElement and, cast
        /// to IElementContainerInternal, supplies the operation manager for undoable changes.
        /// </summary>
        internal IElementContainer _host;
        internal IElementContainer _parent;
        private CIMElement _cimElement;
        /// <summary>
        /// These sub-element collections are static, so each one is shared by every Element
        /// instance rather than held per element.
        /// </summary>
        private static ObservableCollection<SubElement> _pointSubElements;
        private static ObservableCollection<SubElement> _lineSubElements;
        private static ObservableCollection<SubElement> _lineArrowSubElements;
        private static ObservableCollection<SubElement> _polygonSubElements;
        private static ObservableCollection<SubElement> _textSubElements;
        private static ObservableCollection<SubElement> _paragraphSubElements;
        private static ObservableCollection<SubElement> _pictureSubElements;
        private static ObservableCollection<SubElement> _attachmentSubElements;
        private static ObservableCollection<SubElement> _chartFrameSubElements;
        private static ObservableCollection<SubElement> _tableFrameSubElements;
        private static ObservableCollection<SubElement> _tableFrameFieldSubElements;
        private static ObservableCollection<SubElement> _northArrowSubElements;
        private static ObservableCollection<SubElement> _scaleBarSubElements;
        private static ObservableCollection<SubElement> _dualScaleBarSubElements;
        private static ObservableCollection<SubElement> _dualScaleBarPartSubElements;
        private static ObservableCollection<SubElement> _legendSubElements;
        private static ObservableCollection<SubElement> _legendItemSubElements;
        private static ObservableCollection<SubElement> _extentIndicatorSubElements;
        private static ObservableCollection<SubElement> _mapGridSubElements;
        private static ObservableCollection<SubElement> _mapSurroundSubElements;
        private static ObservableCollection<SubElement> _frameSubElements;
        private static ObservableCollection<SubElement> _groupSubElements;
        private static ObservableCollection<SubElement> _elementSubElements;
        private static ObservableCollection<SubElement> _meterReferenceSubElements;
        private static ObservableCollection<SubElement> _elevationGuideBarSubElements;
        private static ObservableCollection<SubElement> _slopeGuideSubElements;
        private static ObservableCollection<SubElement> _productFeatureGuideSubElements;
        private static ObservableCollection<SubElement> _productGridStreetIndexSubElements;
        private static ObservableCollection<SubElement> _glossaryTableSubElements;
        private static ObservableCollection<SubElement> _glossaryTableFieldSubElements;
        private static ObservableCollection<SubElement> _terrainObstacleProfileSubElements;
        private static ObservableCollection<SubElement> _terrainObstacleProfileOISSubElements;
        private static ObservableCollection<SubElement> _terrainObstacleProfileObstacleSubElements;
        private static ObservableCollection<SubElement> _aviationNorthArrowSubElements;
        private static ObservableCollection<SubElement> _cruisingAltitudeDiagramSubElements;
        private static ObservableCollection<SubElement> _aviationVerticalScaleBarSubElements;
        /// <summary>
        /// Cached placement; it stays null until UpdatePlacement fills it and is read by the
        /// placement getters only, since the setters query their own fresh copy and never assign
        /// it.
        /// </summary>
        internal ServiceContracts.Placement? _placement;

        /// <summary>
        /// The internal setter only changes the local copy and notifies listeners; SetName is the
        /// path that changes the stored definition.
        /// </summary>
        public string Name
        {
            get { return _name; }
            internal set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        /// <summary>
        /// Passes the element's current Name, not the new one, together with the host; the lambda
        /// then writes the new name into the CIM definition.
        /// </summary>
        public void SetName(string name)
        {
            LayoutUtil.EnsureCIMThread();
            ElementUtil.UpdateElement(_host, Name, LayoutResources.OperationRenameElement, cimElement => cimElement.Name = name);
        }

        /// <summary>
        /// Reads false when there is no CIMElement; the setter writes straight into CIMElement,
        /// records no undo step, and does nothing at all when CIMElement is null.
        /// </summary>
        public bool IsVisible
        {
            get { return CIMElement?.Visible ?? false; }
            set
            {
                if (CIMElement != null)
                {
                    CIMElement.Visible = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("IsVisible"));
                }
            }
        }

        public void SetVisible(bool isVisible)
        {
            LayoutUtil.EnsureCIMThread();
            ElementUtil.UpdateElement(_host, Name, LayoutResources.OperationUpdateElementVisibility, cimElement => cimElement.Visible = isVisible);
        }

        /// <summary>
        /// Both accessors require CIMElement to be non-null; unlike IsVisible and IsExpanded there
        /// is no fallback for a missing definition.
        /// </summary>
        public virtual bool IsLocked
        {
            get { return CIMElement.Locked; }
            internal set
            {
                CIMElement.Locked = value;
                NotifyPropertyChanged(new PropertyChangedEventArgs("Locked"));
            }
        }

        public void SetLocked(bool isLocked)
        {
            LayoutUtil.EnsureCIMThread();
            ElementUtil.UpdateElement(_host, Name, LayoutResources.OperationUpdateElementLocked, cimElement => cimElement.Locked = isLocked);
        }

        /// <summary>
        /// Returns false when there is no CIMElement; the setter, like IsVisible, is skipped when
        /// the definition is missing.
        /// </summary>
        internal virtual bool IsExpanded
        {
            get
            {
                if (CIMElement == null)
                    return false;
                return CIMElement.Expanded;
            }
            set
            {
                if (CIMElement != null)
                {
                    CIMElement.Expanded = value;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("Expanded"));
                }
            }
        }

        /// <summary>
        /// Changes the expanded state through SetFlag with the expanded flag type rather than
        /// through ElementUtil.UpdateElement as the other Set methods do.
        /// </summary>
        internal void SetExpanded(bool isExpanded)
        {
            LayoutUtil.EnsureCIMThread();
            SetFlag(ServiceContracts.ElementFlagTypes.ExpandedFlag, false, isExpanded);
        }

        /// <summary>
        /// Queries only when nothing is cached yet; once a value exists it is kept, so the getters
        /// keep returning that first snapshot.
        /// </summary>
        internal void UpdatePlacement()
        {
            if (!_placement.HasValue)
                _placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
        }

        /// <summary>
        /// Records a changed placement of this element as an undoable operation.
        /// </summary>
        private void ApplyPlacementChange(ServiceContracts.Placement placement)
        {
            // The as cast yields null when the host does not implement IElementContainerInternal,
            // in which case the next line throws a NullReferenceException.
            var container = _host as IElementContainerInternal;
            // Builds the operation from the current project's ID, the container URI and
            // one-element name and placement arrays, plus -1 and the active map scale passed
            // through as they are.
            container.OperationManager.Do(new ApplyPlacementOperation(
                InternalProjectExtensions.GetID(Project.Current),
                container.URI,
                new string[] { Name },
                new ServiceContracts.Placement[] { placement },
                -1,
                LayoutsModule.GetActiveMapScale()));
        }

        /// <summary>
        /// Returns NaN when no placement could be obtained.
        /// </summary>
        public virtual double GetX()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.x : double.NaN;
        }

        /// <summary>
        /// Shifts the anchor x and the box's left edge by the same delta, so the element moves
        /// without resizing; with x=2, left=1, SetX(5) gives delta 3, x=5, left=4.
        /// </summary>
        public virtual void SetX(double x)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = x - placement.x;
            placement.x += delta;
            placement.left += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Moves the element so its left edge lands on x; with left=1, x=2, SetLeft(4) gives delta
        /// 3, left=4, x=5.
        /// </summary>
        internal virtual void SetLeft(double x)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = x - placement.left;
            placement.x += delta;
            placement.left += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// The right edge is left+width, and width is left unchanged; with left=1, width=2,
        /// SetRight(6) gives delta 3, left=4, right 6.
        /// </summary>
        internal virtual void SetRight(double x)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = x - (placement.left + placement.width);
            placement.x += delta;
            placement.left += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// The centre is left+width/2; with left=1, width=4 the centre is 3, so SetCenterX(5) moves
        /// left to 3 and x by 2.
        /// </summary>
        internal virtual void SetCenterX(double x)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = x - (placement.left + placement.width / 2d);
            placement.x += delta;
            placement.left += delta;
            ApplyPlacementChange(placement);
        }

        public virtual double GetY()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.y : double.NaN;
        }

        /// <summary>
        /// Vertical counterpart of SetX: y and bottom move by the same delta and height stays as it
        /// is.
        /// </summary>
        public virtual void SetY(double y)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = y - placement.y;
            placement.y += delta;
            placement.bottom += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// With bottom=1, y=2, SetBottom(0) gives delta -1, bottom=0, y=1.
        /// </summary>
        internal virtual void SetBottom(double y)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = y - placement.bottom;
            placement.y += delta;
            placement.bottom += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// The top edge is bottom+height; with bottom=2, height=3 the top is 5, so SetTop(8) moves
        /// bottom to 5 and y by 3.
        /// </summary>
        internal virtual void SetTop(double y)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = y - (placement.bottom + placement.height);
            placement.y += delta;
            placement.bottom += delta;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Unlike the cached getters, this always queries a fresh simple placement and builds the
        /// envelope from left, bottom, width and height with no spatial reference.
        /// </summary>
        internal virtual Envelope GetExtent()
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            return ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(
                placement.left, placement.bottom,
                placement.left + placement.width, placement.bottom + placement.height,
                (SpatialReference)null);
        }

        /// <summary>The element's box on the page, in page units.</summary>
        internal Envelope GetGraphicExtent() => GetExtent();

        /// <summary>
        /// Moves and sizes the element so that its box on the page is the envelope (in page units).
        /// </summary>
        internal void SetGraphicExtent(Envelope extent)
        {
            LayoutUtil.EnsureCIMThread();
            // A null or empty envelope leaves the element as it is and records no operation.
            if (extent == null || extent.IsEmpty)
                return;
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            // The anchor is shifted by the same amount as the lower-left corner before the size is
            // overwritten; with left=1, x=2, an extent whose XMin is 4 gives deltaX 3 and x=5.
            double deltaX = extent.XMin - placement.left;
            double deltaY = extent.YMin - placement.bottom;
            placement.x += deltaX;
            placement.y += deltaY;
            placement.left = extent.XMin;
            placement.bottom = extent.YMin;
            placement.width = extent.Width;
            placement.height = extent.Height;
            // sizeChanged is set whenever width or height is written, here and in SetExtent,
            // SetWidth and SetHeight; the pure moves leave it unset.
            placement.sizeChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// With left=1, bottom=1, SetExtent(3, 4, 7, 5) gives deltaX 2, deltaY 3, width 4 and
        /// height 1; the arguments are used as given and not checked here.
        /// </summary>
        internal virtual void SetExtent(double left, double bottom, double right, double top)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            // Left and bottom move the box; right and top set its width and height.
            double deltaX = left - placement.left;
            double deltaY = bottom - placement.bottom;
            placement.x += deltaX;
            placement.y += deltaY;
            placement.bottom += deltaY;
            placement.left += deltaX;
            placement.width = right - left;
            placement.height = top - bottom;
            placement.sizeChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Relative move: both distances are added to the anchor and the box edges, so SetX(x) is
        /// the same as Move(x - GetX(), 0) on a fresh placement.
        /// </summary>
        internal virtual void Move(double xDistance, double yDistance)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.x += xDistance;
            placement.left += xDistance;
            placement.y += yDistance;
            placement.bottom += yDistance;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// The centre is bottom+height/2; with bottom=0, height=4 the centre is 2, so SetCenterY(3)
        /// moves bottom and y up by 1.
        /// </summary>
        internal virtual void SetCenterY(double y)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double delta = y - (placement.bottom + placement.height / 2d);
            placement.y += delta;
            placement.bottom += delta;
            ApplyPlacementChange(placement);
        }

        public virtual double GetWidth()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.width : double.NaN;
        }

        /// <summary>
        /// Changes only the width; left and x stay put, and height follows only when
        /// IsUnitAspectRatio is set.
        /// </summary>
        public virtual void SetWidth(double width)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.width = width;
            if (IsUnitAspectRatio)
                placement.height = width;
            placement.sizeChanged = true;
            ApplyPlacementChange(placement);
        }

        public virtual double GetHeight()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.height : double.NaN;
        }

        /// <summary>
        /// Changes only the height; bottom and y stay put, and width follows only when
        /// IsUnitAspectRatio is set.
        /// </summary>
        public virtual void SetHeight(double height)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.height = height;
            if (IsUnitAspectRatio)
                placement.width = height;
            placement.sizeChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Falls back to BottomMidPoint when no placement could be obtained.
        /// </summary>
        public Anchor GetAnchor()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.anchor : Anchor.BottomMidPoint;
        }

        /// <summary>
        /// Only the anchor kind and its changed flag are written; x and y are passed back
        /// unchanged.
        /// </summary>
        public void SetAnchor(Anchor anchor)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.anchor = anchor;
            placement.anchorChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Returns false when no placement could be obtained.
        /// </summary>
        public bool GetLockedAspectRatio()
        {
            UpdatePlacement();
            return _placement.HasValue && _placement.Value.lockedAspect;
        }

        /// <summary>
        /// Sets the lock together with lockedAspectChanged; width and height are passed back
        /// unchanged.
        /// </summary>
        public void SetLockedAspectRatio(bool lockedAspectRatio)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.lockedAspect = lockedAspectRatio;
            placement.lockedAspectChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Returns 0 when no placement could be obtained.
        /// </summary>
        public double GetRotation()
        {
            UpdatePlacement();
            return _placement.HasValue ? _placement.Value.rotation : 0d;
        }

        /// <summary>
        /// Writes the angle as given together with rotationChanged; no range is enforced here.
        /// </summary>
        public void SetRotation(double rotation)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            placement.rotation = rotation;
            placement.rotationChanged = true;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Both coordinates are NaN when no placement could be obtained.
        /// </summary>
        public virtual Coordinate2D GetAnchorPoint()
        {
            UpdatePlacement();
            double x = _placement.HasValue ? _placement.Value.x : double.NaN;
            double y = _placement.HasValue ? _placement.Value.y : double.NaN;
            return new Coordinate2D(x, y);
        }

        /// <summary>
        /// Does the work of SetX and SetY together, so the move is recorded as a single undoable
        /// operation rather than two.
        /// </summary>
        public virtual void SetAnchorPoint(Coordinate2D anchorPoint)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, true);
            double deltaX = anchorPoint.X - placement.x;
            placement.x += deltaX;
            placement.left += deltaX;
            double deltaY = anchorPoint.Y - placement.y;
            placement.y += deltaY;
            placement.bottom += deltaY;
            ApplyPlacementChange(placement);
        }

        /// <summary>
        /// Queries the graphic placement, or the rotated-graphic one when rotated is true, and
        /// builds the envelope from its left, bottom, width and height.
        /// </summary>
        public virtual Envelope GetBounds(bool rotated = false)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = QueryPlacement(
                rotated ? ServiceContracts.ElementPlacementOptions.RotatedGraphic : ServiceContracts.ElementPlacementOptions.Graphic,
                true);
            var lowerLeft = new Coordinate2D(placement.left, placement.bottom);
            var upperRight = new Coordinate2D(placement.left + placement.width, placement.bottom + placement.height);
            return new EnvelopeBuilderEx(lowerLeft, upperRight, (SpatialReference)null).ToGeometry();
        }

        /// <summary>
        /// Returns the value of the first entry whose key matches exactly (string == is
        /// case-sensitive), or null when there is no CIMElement, no properties or no match.
        /// </summary>
        public string GetCustomProperty(string key)
        {
            return CIMElement?.CustomProperties?.FirstOrDefault(i => i.Key == key)?.Value;
        }

        public IList<CIMStringMap> CustomProperties
        {
            get
            {
                // Returns a new list, so adding or removing entries does not change the element's
                // array, but the entries in it are the same CIMStringMap objects.
                return CIMElement?.CustomProperties?.ToList() ?? new List<CIMStringMap>();
            }
        }

        public void SetCustomProperty(string key, string value)
        {
            LayoutUtil.EnsureCIMThread();
            try
            {
                // Any exception from the update or the operation is passed on to the caller.
                SetCustomProperty(CIMElement, key, value);
                (_host as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(
                    _host, new string[] { Name }, new CIMElement[] { CIMElement },
                    LayoutResources.UpdateCustomProperty, false, false));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Empty, null or unequal-length arrays, or a missing CIMElement, return silently without
        /// recording any operation.
        /// </summary>
        public void SetCustomProperty(string[] keys, string[] values)
        {
            LayoutUtil.EnsureCIMThread();
            try
            {
                if (keys == null || !keys.Any() || values == null || !values.Any()
                    || keys.Length != values.Length || CIMElement == null)
                    return;

                // The list holds the existing entries themselves, so setting Value below changes
                // them in place before the array is replaced.
                var properties = new List<CIMStringMap>();
                if (CIMElement.CustomProperties != null)
                    properties.AddRange(CIMElement.CustomProperties);

                // Duplicate keys resolve to the last value: for keys a, a with values 1, 2 the
                // first pass adds a=1 and the second finds it and sets 2. Only the first stored
                // entry with a key is updated.
                for (int index = 0; index < keys.Length; index++)
                {
                    bool found = false;
                    foreach (var property in properties)
                    {
                        if (property.Key == keys[index])
                        {
                            property.Value = values[index];
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        properties.Add(new CIMStringMap() { Key = keys[index], Value = values[index] });
                }
                // The rebuilt array replaces the old one, and the whole element is then submitted
                // as a single undoable update under its current name.
                CIMElement.CustomProperties = properties.ToArray();
                (_host as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(
                    _host, new string[] { Name }, new CIMElement[] { CIMElement },
                    LayoutResources.UpdateCustomProperty, false, false));
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
