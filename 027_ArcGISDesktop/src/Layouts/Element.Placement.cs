using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The element's placement (where the engine places it on its page or map, as the engine tells
  /// it) and its definition as a payload, which is how the engine hands it over and back.
  /// </summary>
  public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
  {
    /// <summary>
    /// The element's placement as the engine tells it now (the simple placement by default; its
    /// graphic's bounds, rotated or not, when asked). With reproject, the placement is given in
    /// the host's units after a change of its spatial reference.
    /// </summary>
    internal virtual Placement QueryPlacement(ElementPlacementOptions options = ElementPlacementOptions.Simple, bool reproject = true)
    {
      return LayoutsModule.ElementService.QueryElementPlacement(InternalProjectExtensions.GetID(Project.Current), (_host as IElementContainerInternal)?.URI,
        Name, options, LayoutsModule.GetActiveMapScale(), reproject);
    }

    /// <summary>The simple placements of the elements, in their order, asked on the worker thread.</summary>
    internal static Task<Placement[]> QueryPlacementsAsync(Element[] elements)
    {
      if (elements == null || elements.Length == 0)
        return Task.FromResult(new Placement[0]);
      return QueuedTask.Run(() => elements.Select(e => e.QueryPlacement(ElementPlacementOptions.Simple, true)).ToArray());
    }

    /// <summary>A placement with no place, size or flags, anchored at the bottom middle.</summary>
    internal static Placement GetEmptyPlacement() => new Placement
    {
      x = double.NaN,
      y = double.NaN,
      width = double.NaN,
      height = double.NaN,
      left = double.NaN,
      bottom = double.NaN,
      rotation = double.NaN,
      anchor = Anchor.BottomMidPoint
    };

    /// <summary>
    /// The box that a placement covers: its lower left corner found from the anchor point and the
    /// anchor; when rotated is true and the placement is rotated, the box around the rotated one.
    /// </summary>
    internal static Envelope PlacementToBounds(Placement placement, bool rotated)
    {
      double xMin = placement.x, yMin = placement.y;
      switch (placement.anchor)
      {
        case Anchor.BottomMidPoint: xMin -= placement.width / 2; break;
        case Anchor.BottomRightCorner: xMin -= placement.width; break;
        case Anchor.LeftMidPoint: yMin -= placement.height / 2; break;
        case Anchor.CenterPoint: xMin -= placement.width / 2; yMin -= placement.height / 2; break;
        case Anchor.RightMidPoint: xMin -= placement.width; yMin -= placement.height / 2; break;
        case Anchor.TopLeftCorner: yMin -= placement.height; break;
        case Anchor.TopMidPoint: xMin -= placement.width / 2; yMin -= placement.height; break;
        case Anchor.TopRightCorner: xMin -= placement.width; yMin -= placement.height; break;
      }
      var envelope = EnvelopeBuilderEx.CreateEnvelope(xMin, yMin, xMin + placement.width, yMin + placement.height);
      if (!rotated || placement.rotation == 0 || double.IsNaN(placement.rotation))
        return envelope;
      var pivot = MapPointBuilderEx.CreateMapPoint(placement.x, placement.y);
      return GeometryEngine.Instance.Rotate(PolygonBuilderEx.CreatePolygon(envelope), pivot, placement.rotation * System.Math.PI / 180).Extent;
    }

    /// <summary>The element's definition as a payload.</summary>
    internal ICIMPayload GetPayload() =>
      CIMElement == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(CIMElement, CIMPayloadFormat.XML);

    /// <summary>The element takes the definition that the engine handed over.</summary>
    internal void SetPayload(ICIMPayload payload)
    {
      var cimElement = payload == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payload);
      if (cimElement != null)
        Init(cimElement);
    }

    /// <summary>
    /// The engine placed the element anew: the element takes its definition again, forgets the
    /// placement it read before and tells the change.
    /// </summary>
    internal virtual void OnPlacementChanged(ICIMPayload payload, bool sizeChanged)
    {
      SetPayload(payload);
      PlacementChanged();
    }

    /// <summary>The placement read before is forgotten, and the change is told to the element's listeners.</summary>
    internal void PlacementChanged()
    {
      _placement = null;
      ElementEvent.Publish(new ElementEventArgs(ElementEventHint.PlacementChanged, _host, new IElement[] { this }));
    }

    /// <summary>The element's styles read before are forgotten, and the change is told.</summary>
    internal void StyleChanged()
    {
      StyleCache.Clear();
      ElementEvent.Publish(new ElementEventArgs(ElementEventHint.StyleChanged, _host, new IElement[] { this }));
    }
  }
}
