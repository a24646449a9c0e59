using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Container for event data associated with <see cref="LayoutView"/> <see cref="IElement"/> events.
  /// </summary>
  public class ElementEventArgs : System.EventArgs
  {
    // variables
    private IElementContainer _container;
    private IElement[] _elements;
    private ElementEventHint _hint;

    /// <summary>
    /// Constructs an empty ElementEventArgs instance. 
    /// </summary>
    protected ElementEventArgs() { }

    /// <summary>
    /// The hint is always set; the container falls back to the active view when omitted.
    /// </summary>
    internal ElementEventArgs(ElementEventHint hint, IElementContainer container = null)
    {
      // Initialize remaining properties
      _hint = hint;
      // With no container given, the active view's container is used; if no view is active,
      // Container stays null.
      _container = container ?? LayoutsModule.ActiveElementView?.ElementContainer;
      // Events built from this constructor carry no elements, so Elements returns null rather than
      // an empty array.
      _elements = null;
    }

    internal ElementEventArgs(ElementEventHint hint, IElementContainer container, IElement[] elements)
    {
      // Initialize remaining properties
      _hint = hint;
      _container = container ?? LayoutsModule.ActiveElementView?.ElementContainer;
      // The caller's array is kept as given, not copied, so later changes to it show through
      // Elements.
      _elements = elements;
    }

    internal ElementEventArgs(ElementEventHint hint, IElementContainer container, string[] elementNames)
    {
      // Initialize remaining properties
      _hint = hint;
      _container = container ?? LayoutsModule.ActiveElementView?.ElementContainer;
      _elements = ElementUtil.FindElements(_container, elementNames, true);
    }

    /// <summary>
    /// A value that indicates the context for the event.
    /// </summary>
    /// <seealso cref="ElementEventHint"/>
    public ElementEventHint Hint => _hint;

    /// <summary>
    /// Gets an <see cref="IElementContainer"/> associated with an <see cref="IElement"/>.
    /// </summary>
    public IElementContainer Container => _container;

    /// <summary>
    /// Gets the <see cref="IElement"/>s associated with the event.
    /// </summary>
    public IElement[] Elements => _elements;
  }
}
