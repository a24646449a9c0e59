/*
 * Stands in for a picture element on a presentation: it derives from PictureElement yet routes
 * every position, size, anchor, bounds, definition, geometry and placement member to one
 * PresentationElementSurrogate that wraps this instance. The surrogate is made on first use and
 * kept afterwards. SetHost retargets the element to a new container, and takes the parent with it
 * only when the parent and the host were one object.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentation surrogate for <see cref="PictureElement"/>
  /// </summary>
  internal class PresentationPictureElement : PictureElement, IPresentationElement
  {
    /// <summary>
    /// This field is null until Surrogate is first read; after that it holds the one surrogate that
    /// all overrides use.
    /// </summary>
    private PresentationElementSurrogate _surrogate;

    internal PresentationPictureElement(IElementContainer parent, IElementContainer container) : base(parent, container) { }

    /// <summary>
    /// Built by ??= on first access and then reused, handing this element to the surrogate.
    /// </summary>
    private PresentationElementSurrogate Surrogate => _surrogate ??= new PresentationElementSurrogate(this);

    #region IElement Implementation

    /// <inheritdoc />
    public override double GetX()
    {
      return Surrogate.GetX();
    }

    /// <inheritdoc />
    public override void SetX(double x)
    {
      Surrogate.SetX(x);
    }

    /// <inheritdoc />
    public override double GetY()
    {
      return Surrogate.GetY();
    }

    /// <inheritdoc />
    public override void SetY(double y)
    {
      Surrogate.SetY(y);
    }

    /// <inheritdoc />
    public override double GetWidth()
    {
      return Surrogate.GetWidth();
    }

    /// <inheritdoc />
    public override void SetWidth(double width)
    {
      Surrogate.SetWidth(width);
    }

    /// <inheritdoc />
    public override double GetHeight()
    {
      return Surrogate.GetHeight();
    }

    /// <inheritdoc />
    public override void SetHeight(double height)
    {
      Surrogate.SetHeight(height);
    }

    /// <inheritdoc />
    public override Coordinate2D GetAnchorPoint()
    {
      return Surrogate.GetAnchorPoint();
    }

    /// <inheritdoc />
    public override void SetAnchorPoint(Coordinate2D anchorPoint)
    {
      Surrogate.SetAnchorPoint(anchorPoint);
    }

    /// <inheritdoc />
    public override Envelope GetBounds(bool rotated = false)
    {
      return Surrogate.GetBounds(rotated);
    }

    /// <inheritdoc />
    public override CIMElement GetDefinition()
    {
      return Surrogate.GetDefinition();
    }

    /// <inheritdoc />
    public override void SetDefinition(CIMElement cimElement)
    {
      Surrogate.SetDefinition(cimElement);
    }

    /// <inheritdoc />
    public override Geometry GetGeometry()
    {
      return Surrogate.GetGeometry();
    }

    /// <inheritdoc />
    public override void SetGeometry(Geometry geometry)
    {
      Surrogate.SetGeometry(geometry);
    }

    /// <summary>
    /// The defaults mirror the base signature: simple placement, with reprojection on.
    /// </summary>
    internal override ServiceContracts.Placement QueryPlacement(ServiceContracts.ElementPlacementOptions options = ServiceContracts.ElementPlacementOptions.Simple, bool reproject = true)
    {
      return Surrogate.QueryPlacement(options, reproject);
    }

    /// <summary>
    /// These flags are answered by the surrogate, not by the PictureElement base.
    /// </summary>
    internal override bool IsMapGraphic => Surrogate.IsMapGraphic;

    internal override bool CanLock => Surrogate.CanLock;

    internal override bool SupportsSpellCheck => Surrogate.SupportsSpellCheck;

    #endregion IElement Implementation

    #region IPresentationElement

    void IPresentationElement.SetHost(IElementContainer host)
    {
      // For example, if parent and host are both container A, SetHost(B) leaves both at B. A
      // parent G that is distinct from host A stays G while the host becomes B.
      if (ReferenceEquals(_parent, _host))
        _parent = host;
      _host = host;
    }

    /// <summary>
    /// This is an explicit member, callable only through IPresentationElement and separate from the
    /// public GetDefinition override.
    /// </summary>
    CIMElement IPresentationElement.GetDefinitionInternal()
    {
      return Surrogate.GetDefinitionInternal();
    }

    #endregion IPresentationElement
  }
}
