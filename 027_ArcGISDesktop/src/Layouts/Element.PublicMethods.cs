using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using HContracts = ArcGIS.Desktop.Internal.Framework.Contracts;
using Core = ArcGIS.Desktop.Internal.Core;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ServiceContracts;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// An Element is an object in the layout. It could be a group element, map frame, picture, etc.
	/// </summary>
	public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
	{
		#region Private Members

		internal ConcurrentDictionary<string, string[]> StyleCache = new ConcurrentDictionary<string, string[]>();

		#endregion

		#region Constructors

		internal Element(IElementContainer parent, IElementContainer host)
		{
			_parent = parent;
			_host = host;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Set the Element`s Custom Properties using a set of Key/Value pairs within <see cref="CIMStringMap"/>
		/// </summary>
		/// <param name="customProperties">custom properties <see cref="CIMStringMap"/></param>
		/// <exception cref="ArgumentNullException">Thrown if customProperties is null</exception>
		/// <remarks>IMPORTANT: Setting a custom property can cause some UI bahaviours to get confused if you aren't aware of how specific 
		/// properties are used within the UI - make sure to understand exactly what keys ArcGIS uses internally for Element properties</remarks>
		public void SetCustomProperties(IEnumerable<CIMStringMap> customProperties)
		{
			if (customProperties == null)
			{
				throw new ArgumentNullException(nameof(customProperties));
			}
			// Keys and values are paired by position, and each map contributes one entry to both
			// arrays.
			var keys = customProperties.Select(cp => cp.Key).ToArray();
			var values = customProperties.Select(cp => cp.Value).ToArray();
			SetCustomProperty(keys, values);
		}

		/// <summary>
		/// Gets the CIM definition of the Element
		/// </summary>       
		public virtual CIMElement GetDefinition()
		{
			// The service call must run on the CIM thread.
			LayoutUtil.EnsureCIMThread();
			try
			{
				ICIMPayload[] payload = LayoutsModule.ElementService.QueryElements(Core.Project.Current.GetID(), ((IElementContainerInternal)_host).URI,
																					new[] { Name }, ServiceContracts.SerializationFlags.complete);
				// An empty result and a failed query both give null. The failure is written to the
				// event log, not thrown.
				if (payload == null || !payload.Any())
					return null;

				return LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payload)?.FirstOrDefault();
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, "CIMElement.GetDefinition: " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Set definition of the Element
		/// </summary>     
		/// <param name="cimElement"><see cref="CIMElement"/> - this element can be cloned from another element using the GetDefinition of that element or it 
		/// can be created using the circularly CIMMapSurround or  Graphic CIMGraphicElement</param>
		public virtual void SetDefinition(CIMElement cimElement)
		{
			LayoutUtil.EnsureCIMThread();
			(_host as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(_host, new[] { Name }, new[] { cimElement }));
		}

		/// <summary>
		/// Determines whether two <see cref="Element"/> refer to the same underlying "element" within a layout.
		/// </summary>
		/// <param name="other">The <see cref="Element"/> to compare against</param>
		/// <returns><see langword="true"/> if the elements are considered equal; otherwise <see langword="false"/></returns>
		/// <remarks>It is important to use this method (rather than use <see langword="object"/> reference comparison) to compare 
		/// Layout elements. This is because the Element classes are designed to work within an MVVM architecture. Therefore, for
		/// any given state of the layout, there might be multiple element instances representing the same underlying "element".
		/// As an example, changing View Modes will reload all Element instances within a layout.</remarks> 
		public bool Equals(IElement other) => Equals(other as Element);

		/// <summary>
		/// Determines whether two <see cref="Element"/> refer to the same underlying "element" within a layout.
		/// </summary>
		/// <param name="other">The <see cref="Element"/> to compare against</param>
		/// <returns><see langword="true"/> if the elements are considered equal; otherwise <see langword="false"/></returns>
		/// <remarks>It is important to use this method (rather than use <see langword="object"/> reference comparison) to compare 
		/// Layout elements. This is because the Element classes are designed to work within an MVVM architecture. Therefore, for
		/// any given state of the layout, there might be multiple element instances representing the same underlying "element".
		/// As an example, changing View Modes will reload all Element instances within a layout.</remarks> 
		public bool Equals(Element other)
		{
			// Equality is by Name alone, so instances reloaded after a view change still compare
			// equal.
			return (Name == other?.Name);
		}

		/// <summary>
		/// Overrides <see cref="Object.ToString"/>
		/// </summary>
		/// <returns>The element's name</returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Move this element to the top or bottom of the TOC order within the specified container.
		/// </summary>
		/// <param name="targetContainer">Target collection/container for this element.</param>
		/// <param name="isTop">Whether to move to the top rather than the bottom.</param>
		public void SetTOCPositionAbsolute(IElementContainer targetContainer, bool isTop)
		{
			LayoutUtil.EnsureCIMThread();

			string destURI = "";

			// The URI stays empty unless the target is a group, in which case the group's name is
			// used.
			if (targetContainer is GroupElement groupParent && groupParent != null)
			{
				destURI = (targetContainer as GroupElement).Name;
			}

			// -1 places the element at the top and 0 at the bottom.
			int endPosition = isTop ? -1 : 0;

			var op = new SetElementZOrderOperation(_host, new[] { this.Name }, destURI, endPosition);
			(_host as IElementContainerInternal).OperationManager.Do(op);
		}

		/// <summary>
		/// Move this element in the TOC order, relative to the target element, for the specified container. 
		/// </summary>
		/// <param name="targetElement">Target element to move relative to.</param>
		/// <param name="isAbove">Whether to position above or below the target element.</param>
		public void SetTOCPositionRelative(IElement targetElement, bool isAbove)
		{
			SetTOCPositionRelative(targetElement as Element, isAbove);
		}

		/// <summary>
		/// Move this element in the TOC order, relative to the target element, for the specified container. 
		/// </summary>
		/// <param name="targetElement">Target element to move relative to.</param>
		/// <param name="isAbove">Whether to position above or below the target element.</param>
		public void SetTOCPositionRelative(Element targetElement, bool isAbove)
		{
			LayoutUtil.EnsureCIMThread();

			IElementContainer destContainer = (targetElement.Parent as IElementContainer);

			// The destination is null when the container is not a group, and it is the group's
			// name when it is.
			string destURI = (destContainer as GroupElement)?.Name;

			var elements = destContainer.GetElements();
			// Entries are matched by Name, not by instance, because several Element instances can
			// stand for the same layout element.
			int myIndex = Array.FindIndex(elements.ToArray(), e => e.Name == this.Name);
			int targetIndex = Array.FindIndex(elements.ToArray(), e => e.Name == targetElement.Name);
			int endPosition = -1;

			// Positions follow the convention of SetTOCPositionAbsolute, where -1 means the top
			// and 0 the bottom. If the target is the last entry in the list and isAbove is set,
			// the element goes to the top.
			if (elements.Count() - 1 <= targetIndex && isAbove)
			{
				endPosition = -1;
			}
			else if (myIndex < targetIndex && (targetElement.Parent as IElementContainer) == Parent)
			{
				endPosition = isAbove ? targetIndex : targetIndex - 1;
			}
			else
			{
				endPosition = isAbove ? targetIndex + 1 : targetIndex;
			}

			var op = new SetElementZOrderOperation(_host, new[] { this.Name }, destURI, endPosition);
			(_host as IElementContainerInternal).OperationManager.Do(op);
		}

		/// <summary>
		/// Gets/sets element`s expansion state in the TOC.
		/// </summary>
		/// <remarks>It is expected that this corresponds to the expansion state of the element in the layout graphic list.</remarks>
		public bool IsExpandedInTOC
		{
			get
			{
				// With no view model in the TOC, the element reads as collapsed.
				var vm = Internal.Layouts.TOC.TOCControlViewModel.FindTOCViewModel(this);
				if (vm == null)
					return false;
				return vm.IsExpanded;
			}
			set
			{
				// The setter is queued on the UI thread and not awaited, so a read right after a
				// set can still see the old state.
				ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					var vm = Internal.Layouts.TOC.TOCControlViewModel.FindTOCViewModel(this);
					if (vm != null)
						vm.IsExpanded = value;
				} , DispatcherPriority.Normal);
			}
		}

		/// <summary>
		/// Converts this element to graphics. The Element is removed from the layout and equivalent graphic elements are added in its place.
		/// </summary>
		/// <returns>An IList of elements that were added to the graphics list.</returns>      
		/// <seealso cref="CanConvertToGraphics"/>
		public IList<IElement> ConvertToGraphics()
		{
			LayoutUtil.EnsureCIMThread();
			// An element that cannot be converted yields an empty list and leaves the layout
			// unchanged.
			if (!CanConvertToGraphics)
				return new List<IElement>();

			var root = _host as Layout;
			LayoutsModule.Current.ConvertToGraphics(root, new[] { this });
			if (root == null)
				return new List<IElement>();
			// The result is the layout's selection after conversion, not a list built from the
			// converted items. This relies on the new graphics being selected.
			return root.SelectedElements;
		}

		/// <summary>
		/// Gets whether this object can be converted to graphics.
		/// </summary>
		/// <seealso cref="ConvertToGraphics"/>
		public bool CanConvertToGraphics
		{
			get
			{
				// Chart frames are checked first, so they are never convertible even though they
				// may also match a later type.
				if (CIMElement is CIMChartFrame)
					return false;

				if (CIMElement is CIMMapSurround)
					return true;

				if (CIMElement is CIMCruisingAltitudeDiagram)
					return true;

				if (CIMElement is CIMAviationVerticalScaleBar)
					return true;

				if (CIMElement is CIMGraphicElement element)
				{
					var graphic = element.Graphic;

					// Text counts only when it contains a "<dyn" tag, meaning dynamic text. Static
					// text graphics return false.
					if (graphic is CIMTextGraphicBase textGraphic && textGraphic.Text != null && textGraphic.Text.Contains("<dyn"))
						return true;
					if (graphic is CIMParagraphTextGraphic paraTextGraphic && paraTextGraphic.Text != null && paraTextGraphic.Text.Contains("<dyn"))
						return true;

					return false;
				}

				if (CIMElement is CIMMapFrame)
				{
					var grids = (CIMElement as CIMMapFrame).Grids;
					if (grids != null && grids.Any())
					{
						// Having a grid element in the selection allows ConvertToGraphics if grid parts are selected.
						var layoutView = LayoutsModule.ActiveLayoutView;
						// All() returns true on an empty sequence, so a map frame with grids and
						// no selected parts is also reported as convertible.
						var selectedParts = layoutView?.Layout?.SelectedElementParts?.All(p => p is CIMMapGrid) ?? false;
						if (selectedParts)
							return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets the parent element container.
		/// </summary>
		/// <param name="topMost">True to get the top-most parent, false to get the direct parent.</param>
		public IElementContainer GetParent(bool topMost = false)
		{
			if (topMost)
				return Container;
			return Parent;
		}

		/// <summary>
		/// Gets this element's z-order within its containing collection.
		/// </summary>
		public int ZOrder
		{
			get
			{
				var containerHost = Parent;
				// The result is -1 when there is no parent, or when the element is not found among
				// the parent's elements.
				if (containerHost == null)
					return -1;

				var elements = containerHost.GetElements();
				return Array.IndexOf(elements.ToArray(), this);
			}
		}

		/// <summary>
		/// Gets whether the element is of a size that fits the frame.
		/// If false, changing map scale will resize the element if needed.
		/// </summary>
		public bool DoesFitFrame
		{
			get
			{
				LayoutUtil.EnsureCIMThread();
				// The active map scale must be known before the fit query, which passes it along.
				ElementUtil.EnsureActiveMapScale(_host);

				try
				{
					return LayoutsModule.ElementService.FitsFrame(Core.Project.Current.GetID(),
																  (_host as IElementContainerInternal)?.URI,
																  this.Name, LayoutsModule.GetActiveMapScale());
				}
				catch (Exception)
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Gets the geometry of the element.
		/// </summary>
		public virtual Geometry GetGeometry()
		{
			LayoutUtil.EnsureCIMThread();
			// This reads a fresh definition from the service, not the cached CIMElement.
			return GetGeometry(GetDefinition());
		}

		/// <summary>
		/// Sets the geometry of the element.
		/// </summary>
		public virtual void SetGeometry(Geometry geometry)
		{
			LayoutUtil.EnsureCIMThread();
			// The change goes through the host's operation manager, which updates the stored
			// definition.
			ElementUtil.UpdateElement(_host, this.Name, Resources.OperationUpdateGraphicElements,
							(cimElement) => SetGeometry(cimElement, geometry));
		}

		/// <summary>
		/// Determines if a style item is compatible for this element.
		/// </summary>
		/// <param name="styleItem">The candidate style item.  Null style items are permitted
		/// only for some elements.</param>
		/// <returns>True if the style item is compatible, otherwise false.</returns>
		public virtual bool CanApplyStyle(StyleItem styleItem)
		{
			return false;
		}

		/// <summary>
		/// Apply a style item to this element.
		/// </summary>
		/// <param name="styleItem">The style item to apply.</param>
		public virtual void ApplyStyle(StyleItem styleItem)
		{
			LayoutUtil.EnsureCIMThread();
			// An element with no container, or one whose container is not a Layout, GraphicsLayer
			// or Map, returns without applying anything or throwing.
			if (Container == null)
				return;

			string containerUri = "";
			if (Container is Layout)
				containerUri = ((Layout)Container).URI;
			else if (Container is Mapping.GraphicsLayer)
				containerUri = ((Mapping.GraphicsLayer)Container).URI;
			else if (Container is Mapping.Map)
				containerUri = ((Mapping.Map)Container).URI;
			else
				return;

			// The base CanApplyStyle always returns false, so this throws unless a derived class
			// accepts the style. The container check runs first.
			if (!CanApplyStyle(styleItem))
				throw new ArgumentException("Incorrect style item for element");

			var newSymbolName = "";
			var cartoObject = styleItem.GetObject();
			var symbolXml = XmlUtil.SerializeCartoXObject(cartoObject);

			var op = new ApplyElementStyleOperation(Core.Project.Current.GetID(),
				containerUri, new[] { Name }, new[] { symbolXml }, newSymbolName, ServiceContracts.SubStyle.All);

			((IElementContainerInternal)Container).OperationManager.Do(op);
		}

		#endregion

		#region Internal Methods

		internal void SetParent(IElementContainer parent)
		{
			_parent = parent;
			// A child of a group takes the group's host, so every nested element shares the
			// top-level container rather than the group.
			_host = (parent as GroupElement)?._host ?? parent;

			// Containers re-parent their children recursively, so a moved group carries its whole
			// subtree to the new host.
			if (this is IElementContainer container)
			{
				var children = container.GetElements()?.OfType<Element>();
				if (children != null && children.Any())
				{
					foreach (var child in children)
					{
						child.SetParent(container);
					}
				}
			}

			// Lock availability can depend on the parent, so it is re-announced after every
			// reparent.
			NotifyPropertyChanged(nameof(LockEnabled));
		}

		/// <summary>
		/// Disposable pattern
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose();
		}

		internal virtual void Dispose()
		{
			// Clearing both links makes Parent and Container return null afterwards.
			_parent = null;
			_host = null;
		}

		internal virtual string ToolTip
		{
			get
			{
				if (this is TextElement)
					return (this as TextElement).TextProperties?.Text;

				if (this is GraphicElement graphicElement)
				{
					// This assumes a GraphicElement holds a CIMGraphicElement. Only picture
					// graphics produce a tooltip.
					var picture = (graphicElement.CIMElement as CIMGraphicElement).Graphic as CIMPictureGraphic;
					if (picture != null)
						return string.Format(Resources.PictureTip, picture.SourceURL);
				}
				return "";
			}
		}

		internal ServiceContracts.LayoutElementType ElementType { get; set; }

		/// <summary>
		/// Gets the Element's icon image path
		/// </summary>
		internal string ImagePath { get; set; }

		/// <summary>
		/// Determines whether an element is a "line" element
		/// </summary>
		internal bool IsLine
		{
			get
			{
				ServiceContracts.LayoutElementType type = ElementType;
				if (type == ServiceContracts.LayoutElementType.PolylineGraphic ||
					type == ServiceContracts.LayoutElementType.PolygonGraphic ||
					type == ServiceContracts.LayoutElementType.MultiPointGraphic ||
					type == ServiceContracts.LayoutElementType.TriangularWedge ||
					type == ServiceContracts.LayoutElementType.ExtendedJoinAttachLine ||
					type == ServiceContracts.LayoutElementType.CurvedCallout ||
					type == ServiceContracts.LayoutElementType.LineCallout ||
					type == ServiceContracts.LayoutElementType.SplinedText)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Determines whether an element is an "elliptical" element
		/// </summary>
		internal bool IsElliptical
		{
			get
			{
				ServiceContracts.LayoutElementType type = ElementType;
				if (type == ServiceContracts.LayoutElementType.EllipseGraphic ||
					type == ServiceContracts.LayoutElementType.CircleGraphic ||
					type == ServiceContracts.LayoutElementType.ArcGraphic ||
					type == ServiceContracts.LayoutElementType.ArcItem)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gets whether the element is visible, considering the current map scale for a surround.
		/// </summary>
		internal bool IsVisibleAtScale => ComputeIsVisibleAtScale();

		#endregion

		#region Internal Static Methods

		internal static Geometry GetGeometry(CIMElement cimElement)
		{
			if (cimElement == null)
				return null;

			// Frame elements return their frame polygon, and graphic elements return their
			// graphic's geometry. Any other element returns null.
			if (cimElement is CIMFrameElement frame)
				return frame.Frame;
			else if (cimElement is CIMGraphicElement gElement)
				return GraphicFactory.Instance.GetGeometry(gElement.Graphic);
			return null;
		}

		internal static void SetGeometry(CIMElement cimElement, Geometry geometry)
		{
			// A null element or geometry, or a geometry whose type does not match the element or
			// graphic kind, is ignored without error.
			if (cimElement == null || geometry == null)
				return;

			if (cimElement is CIMFrameElement && geometry is Polygon)
			{
				(cimElement as CIMFrameElement).Frame = geometry as Polygon;
				return;
			}
			if (cimElement is CIMGraphicElement)
			{
				var graphic = (cimElement as CIMGraphicElement).Graphic;

				if (graphic is CIMPointGraphic && geometry is MapPoint)
				{
					(graphic as CIMPointGraphic).Location = geometry as MapPoint;
					return;
				}
				if (graphic is CIMLineGraphic && geometry is Polyline)
				{
					// Ensure the ArcGIS 10.x applications read the element as a line/curve element
					if (graphic.Attributes?.ContainsKey("ElementType") ?? false)
						graphic.Attributes.Remove("ElementType");

					(graphic as CIMLineGraphic).Line = geometry as Polyline;
					return;
				}
				if (graphic is CIMPolygonGraphic && geometry is Polygon)
				{
					// Ensure the ArcGIS 10.x applications read the element as a polygon element
					if (graphic.Attributes?.ContainsKey("ElementType") ?? false)
						graphic.Attributes.Remove("ElementType");

					(graphic as CIMPolygonGraphic).Polygon = geometry as Polygon;
					return;
				}
				if (graphic is CIMTextGraphic && geometry is MapPoint)
				{
					(graphic as CIMTextGraphic).Shape = geometry as MapPoint;
					return;
				}

				if (graphic is CIMTextGraphic && geometry is Polyline)
				{
					(graphic as CIMTextGraphic).Shape = geometry as Polyline;
					return;
				}
				if (graphic is CIMParagraphTextGraphic && geometry is Polygon)
				{
					(graphic as CIMTextGraphicBase).Shape = geometry as Polygon;
					return;
				}
				if (graphic is CIMPictureGraphic)
				{
					// FitToPicture is set on every picture graphic, even when the geometry is
					// neither a Polygon nor an Envelope and nothing else changes.
					GraphicElement.SetAttribute(graphic, "FitToPicture", true);
					if (geometry is Polygon)
					{
						(graphic as CIMPictureGraphic).Shape = geometry;
						return;
					}
					else if (geometry is Envelope)
					{
						(graphic as CIMPictureGraphic).Box = geometry as Envelope;
						return;
					}
				}
			}
		}

		#endregion

		#region Protected/private

		/// <summary>
		/// Only map surrounds that name a map frame are checked against scale. Every other element
		/// counts as visible.
		/// </summary>
		private bool ComputeIsVisibleAtScale()
		{
			var minScale = 0.0;
			var maxScale = 0.0;
			string mapFrameName = "";

			if (CIMElement is CIMMapSurround surround)
			{
				mapFrameName = (surround as CIMMapSurround)?.MapFrame;
				if (surround != null)
				{
					minScale = surround.MinScale;
					maxScale = surround.MaxScale;
				}
			}

			if (!string.IsNullOrEmpty(mapFrameName))
			{
				var layoutView = LayoutsModule.ActiveLayoutView;
				var mapFrame = layoutView?.Layout?.FindElement(mapFrameName) as MapFrame;
				var mapView = layoutView?.GetMapView(mapFrame) as MapViewInternal;

				bool includeMaximumInScaleRanges = false;

				if (mapView != null)
				{
					var map = mapView.Map;
					if (map != null)
					{
						// This is false unless the map says otherwise, and it decides whether the
						// maximum scale itself counts as in range.
						includeMaximumInScaleRanges = (map as IInternalMap)?.IncludeMaximumInScaleRanges ?? false;

						// Scenes ignore surround scale ranges, so the element is always visible
						// there.
						if (map.IsScene)
							return true;
					}

					var currScale = mapView.MapScale.Value;
					return TOCUtils.IsInScaleRange(currScale, minScale, maxScale, includeMaximumInScaleRanges);
				}

				// Without a map view, the range check gets NaN as the current scale.
				return TOCUtils.IsInScaleRange(double.NaN, minScale, maxScale, includeMaximumInScaleRanges);
			}
			return true;
		}

		/// <summary>
		/// Collects the groups containing this element, from the direct parent outward.
		/// </summary>
		private GroupElement[] FindParentGroups()
		{
			List<GroupElement> groups = new List<GroupElement>();
			GroupElement group = Parent as GroupElement;
			while (group != null)
			{
				groups.Add(group);
				group = group.Parent as GroupElement;
			}
			return groups.ToArray();
		}

		/// <summary>
		/// Each ancestor group holds its own CIM instance of this element, found by Name. A group's
		/// copy is replaced only when it differs from the current one. An empty Name or the lack of
		/// a group parent makes this a no-op.
		/// </summary>
		private void SyncGroups()
		{
			if (string.IsNullOrEmpty(Name))
				return;
			GroupElement[] groups = FindParentGroups();
			if (groups == null || !groups.Any())
				return;
			foreach (GroupElement group in groups)
			{
				CIMElement element = GroupElement.FindCIMInstances(group.CIMGroupElement, Name);
				if (element != null && element != CIMElement)
					GroupElement.ReplaceCIMInstances(group.CIMGroupElement, Name, CIMElement);
			}
		}

		/// <summary>
		/// Run init operations that can only be done in derived classes
		/// </summary>
		internal virtual void InitType()
		{
		}

		internal virtual Task RefreshAsync()
		{
			return QueuedTask.Run(() =>
			{
				// Failures are logged, not thrown, and an empty result leaves the current state
				// untouched.
				try
				{
					ICIMPayload[] payload = LayoutsModule.ElementService.QueryElements(Core.Project.Current.GetID(), ((IElementContainerInternal)_host).URI,
																						new[] { Name }, ServiceContracts.SerializationFlags.complete);
					if (payload == null || !payload.Any())
						return;

					CIMElement cimElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payload)?.FirstOrDefault();
					if (cimElement != null)
						Init(cimElement);
				}
				catch (Exception ex)
				{
					EventLog.Write(EventLog.EventType.Error, "Element.RefreshAsync: " + ex.Message);
				}
			});
		}

		internal virtual void Init(CIMElement cimElement)
		{
			LayoutUtil.EnsureCIMThread();

			// Name must be set before CIMElement, because the CIMElement setter runs SyncGroups,
			// which returns early when Name is empty.
			Name = cimElement.Name;
			CIMElement = cimElement;
			IsVisible = cimElement.Visible;
			IsLocked = cimElement.Locked;
			NotifyPropertyChanged(nameof(IsVisibleAtScale));
			NotifyPropertyChanged(nameof(LockEnabled));
			NotifyPropertyChanged(nameof(ToolTip));

		}

		/// <summary>
		/// Returns the category for the Element object - some type of TOC Visual grouping
		/// </summary>
		internal virtual string Category => string.Empty;

		/// <summary>
		/// The element's layout owner.
		/// </summary>
		internal IElementContainer Container => _host;

		/// <summary>
		/// The element`s immediate parent. If not in a group, this is the owner Layout.
		/// For graphics surrounds, this is the GraphicsLayer instead of the Layout.
		/// </summary>
		internal IElementContainer Parent
		{
			// With no explicit parent, the host acts as the parent.
			get => _parent == null ? _host : _parent;
			set => _parent = value;
		}

		/// <summary>
		/// The CIM element.
		/// </summary>
		internal CIMElement CIMElement
		{
			get => _cimElement;
			set
			{
				// Every assignment pushes the new instance into the copies held by each enclosing
				// group, so the groups' CIM stays consistent with this element.
				_cimElement = value;
				SyncGroups();
			}
		}

		internal virtual bool IsAspectRatioDisabled
		{
			get => _isAspectRatioDisabled;
			set => _isAspectRatioDisabled = value;
		}

		internal virtual bool HasFixedFrame => false;

		internal virtual bool SupportsExpander => false;

		#endregion

		#region Internal Methods

		internal virtual string GetTypeString()
		{
			return GetType().ToString();
		}

		private bool GetFlag(ServiceContracts.ElementFlagTypes flagType)
		{
			switch (flagType)
			{
				case ServiceContracts.ElementFlagTypes.ExpandedFlag:
					return this.IsExpanded;
				case ServiceContracts.ElementFlagTypes.ExtentIndicatorsExpandedFlag:
					return (this as MapFrame)?.ExtentIndicatorsExpanded
						?? false;
				case ServiceContracts.ElementFlagTypes.MapGridsExpandedFlag:
					return (this as MapFrame)?.MapGridsExpanded
						?? false;
				case ServiceContracts.ElementFlagTypes.LockedFlag:
					return IsLocked;
				case ServiceContracts.ElementFlagTypes.VisibilityFlag:
					return IsVisible;
				// Flags not listed here read as false.
				default:
					return false;
			}
		}

		internal virtual async Task SetFlagAsync(ServiceContracts.ElementFlagTypes flagType, bool includeChildren, bool flag)
		{
			await QueuedTask.Run(() =>
			{
				// A write is skipped when the flag already matches. It still runs when
				// includeChildren is set, because children may hold a different value.
				if (flag != GetFlag(flagType) || includeChildren)
				{
					SetFlag(flagType, includeChildren, flag);
				}
			});
		}

		#endregion
	}
}
