using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  /// <summary>
  /// Represents a panel that is used to present the items of a <see cref="BarMenu"/>.
  /// </summary>
  [ToolboxItem(false)]
  public class BarMenuPanel : Panel {

    /// <summary>
    /// Separator positions are filled in by arrange and drawn in OnRender, so they are only current
    /// after an arrange.
    /// </summary>
    private List<Double> _separatorYs = new List<Double>();
    /// <summary>
    /// Each separator takes 1 + 1 + 1 = 3 units: the line plus a margin above and below.
    /// </summary>
    private const Double SeparatorMargin = 1d;
    private const Double SeparatorHeight = 1d;

    /// <summary>
    /// Gets the visible child elements and the first gallery.
    /// </summary>
    /// <param name="visibleChildElements">An <see cref="IList{UIElement}"/> that is populated with the visible child elements.</param>
    /// <param name="firstGallery">A value populated with any new <see cref="BarMenuGallery"/> instance found if not found in the incoming <paramref name="visibleChildElements"/> collection; otherwise, <c>null</c>.</param>
    /// <param name="autoHiddenChildElements">An <see cref="IList{UIElement}"/> that is populated with any automatically hidden child elements.</param>
    private void GetVisibleChildElements(out IList<UIElement> visibleChildElements, out BarMenuGallery firstGallery, out IList<UIElement> autoHiddenChildElements) {
      // Separators are not drawn as children; they are removed here and replaced by lines painted
      // from _separatorYs.
      visibleChildElements = this.Children.OfType<UIElement>().Where(e => e.Visibility != Visibility.Collapsed).ToList();
      firstGallery = null;
      autoHiddenChildElements = null;

      // Find all the bottom surrounding separators that should be hidden
      var isNextElementSeparatorAllowed = true;
      // Walk from the bottom up so each element knows whether a separator after it may stay. The
      // flag starts true so a trailing separator is removed.
      for (int index = visibleChildElements.Count - 1; index >= 0; index--) {
        var childElement = visibleChildElements[index];
        var gallery = childElement as BarMenuGallery;
        var separator = childElement as BarMenuSeparator;
        if (gallery is not null) {
          var galleryAllowsSurroundingSeparators = gallery.AreSurroundingSeparatorsAllowed;

          // When the next element can have surrounding separators, this element has surrounding separators, and the next element is a separator, hide
          if ((isNextElementSeparatorAllowed) && (galleryAllowsSurroundingSeparators))
            if (((index + 1) < visibleChildElements.Count) && (visibleChildElements[index + 1] is BarMenuSeparator nextElementSeparator)) {
              visibleChildElements.RemoveAt(index + 1);
              if (autoHiddenChildElements is null)
                autoHiddenChildElements = new List<UIElement>();
              autoHiddenChildElements.Add(nextElementSeparator);
            }

          // Because the walk goes backward, the last gallery assigned is the topmost one.
          firstGallery = gallery;
          isNextElementSeparatorAllowed = galleryAllowsSurroundingSeparators;
        }
        else if (separator != null) {
          // We don't want a separator as the first or last element, or a separator directly next to a gallery without surrounding separators
          if (isNextElementSeparatorAllowed) {
            // A separator is dropped when it is last, comes before another separator, or comes
            // before a gallery that allows surrounding separators.
            visibleChildElements.RemoveAt(index);
            if (autoHiddenChildElements is null)
              autoHiddenChildElements = new List<UIElement>();
            autoHiddenChildElements.Add(separator);
          }
          isNextElementSeparatorAllowed = true;
        }
        else
          isNextElementSeparatorAllowed = false;
      }

      // Hide the separator if it's the top element
      if (visibleChildElements.FirstOrDefault() is BarMenuSeparator firstElementSeparator) {
        visibleChildElements.RemoveAt(0);
        if (autoHiddenChildElements is null)
          autoHiddenChildElements = new List<UIElement>();
        autoHiddenChildElements.Add(firstElementSeparator);
      }
    }

    /// <summary>
    /// Gets the panel's parent <see cref="ResizablePopupContentHost"/>.
    /// </summary>
    /// <value>The panel's parent <see cref="ResizablePopupContentHost"/>.</value>
    private ResizablePopupContentHost PopupContentHost {
      get {
        return VisualTreeHelperExtended.GetAncestor<ResizablePopupContentHost>(this);
      }
    }

    /// <summary>
    /// Provides the behavior for the Arrange pass.  Classes can override this method to define their own Arrange pass behavior.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>
    /// The actual size that is used after the element is arranged in layout.
    /// </returns>
    protected override Size ArrangeOverride(Size finalSize) {
      GetVisibleChildElements(out var visibleChildElements, out var firstGallery, out var autoHiddenChildElements);

      // Arrange all auto-hidden child elements as having never been drawn
      if (autoHiddenChildElements != null) {
        foreach (var childElement in autoHiddenChildElements)
          childElement.Arrange(new Rect(-100, -100, 0, 0));
      }

      double desiredHeight = 0;
      bool isPreviousElementSeparatorAllowed = false;
      foreach (var childElement in visibleChildElements) {
        var gallery = childElement as BarMenuGallery;
        var galleryAllowsSurroundingSeparators = (gallery != null) && (gallery.AreSurroundingSeparatorsAllowed);

        // When the previous element can have surrounding separators and this element has surrounding separators and there's a previous element, add 3 pixels
        if ((isPreviousElementSeparatorAllowed) || ((galleryAllowsSurroundingSeparators) && (desiredHeight > 0)))
          // The extra 2 pixels are for 1 pixel above and below each separator
          desiredHeight += (SeparatorMargin * 2) + SeparatorHeight;
        isPreviousElementSeparatorAllowed = galleryAllowsSurroundingSeparators;

        // The first gallery is skipped because it receives all the height left over after the
        // other elements.
        if (!ReferenceEquals(childElement, firstGallery))
          desiredHeight += childElement.DesiredSize.Height;
      }

      // If the other elements already overflow, the gallery gets zero height, never a negative
      // value.
      var galleryHeight = Math.Max(0, finalSize.Height - desiredHeight);

      var y = 0d;
      this._separatorYs.Clear();
      isPreviousElementSeparatorAllowed = false;
      foreach (var childElement in visibleChildElements) {
        var gallery = childElement as BarMenuGallery;
        var galleryAllowsSurroundingSeparators = (gallery != null) && (gallery.AreSurroundingSeparatorsAllowed);

        // When the previous element can have surrounding separators and this element has surrounding separators and there's a previous element, add 3 pixels
        if ((isPreviousElementSeparatorAllowed) || ((galleryAllowsSurroundingSeparators) && (y > 0))) {
          // Keep track of all separator y-coordinates
          this._separatorYs.Add(y + SeparatorMargin);
          y += (SeparatorMargin * 2) + SeparatorHeight;
        }
        isPreviousElementSeparatorAllowed = galleryAllowsSurroundingSeparators;

        var elementRect = ReferenceEquals(childElement, firstGallery)
            ? new Rect(0, y, Math.Max(0, finalSize.Width), galleryHeight)
            : new Rect(0, y, Math.Max(0, finalSize.Width), childElement.DesiredSize.Height);
        childElement.Arrange(elementRect);
        y += elementRect.Height;
      }

      return finalSize;
    }

    /// <summary>
    /// Gets a value indicating whether the panel has a logical orientation.
    /// </summary>
    /// <value><c>true</c> if the panel has a logical orientation; otherwise, <c>false</c>.</value>
    protected override Boolean HasLogicalOrientation {
      get {
        return true;
      }
    }

    /// <summary>
    /// Gets a value indicating the orientation of children for panels that have a logical orientation.
    /// </summary>
    /// <value>The orientation of children for panels that have a logical orientation.</value>
    protected override Orientation LogicalOrientation {
      get {
        return Orientation.Vertical;
      }
    }

    /// <summary>
    /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/>-derived class.
    /// </summary>
    /// <param name="constraint">The available size that parent elements can give to the child elements.</param>
    /// <returns>
    /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
    /// </returns>
    protected override Size MeasureOverride(Size constraint) {
      GetVisibleChildElements(out var visibleChildElements, out var firstGallery, out _);
      var desiredWidth = 0d;
      var desiredHeight = 0d;

      // First pass: everything but the first gallery
      var galleryHeight = 0d;
      bool isPreviousElementSeparatorAllowed = false;
      foreach (var childElement in visibleChildElements) {
        var gallery = childElement as BarMenuGallery;
        var galleryAllowsSurroundingSeparators = (gallery != null) && (gallery.AreSurroundingSeparatorsAllowed);

        // When the previous element can have surrounding separators and this element has surrounding separators and there's a previous element, add 3 pixels
        if ((isPreviousElementSeparatorAllowed) || ((galleryAllowsSurroundingSeparators) && (galleryHeight > 0)))
          galleryHeight += (SeparatorMargin * 2) + SeparatorHeight;
        isPreviousElementSeparatorAllowed = galleryAllowsSurroundingSeparators;

        if (!ReferenceEquals(childElement, firstGallery)) {
          childElement.Measure(constraint);

          if (gallery is null)
            desiredWidth = Math.Max(desiredWidth, childElement.DesiredSize.Width);
          galleryHeight += childElement.DesiredSize.Height;
        }
      }

      // The first gallery gets whatever height remains, and no more than zero when the others
      // already fill it.
      var galleryConstraintHeight = Double.IsPositiveInfinity(constraint.Height) ? Double.PositiveInfinity : Math.Max(0, constraint.Height - galleryHeight);

      // Measure the first gallery with the surrounding menu item max width (including these items)
      if (firstGallery != null) {
        foreach (var childElement in visibleChildElements) {
          if (childElement is BarMenuGallery gallery) {
            var galleryConstraint = new Size(constraint.Width, ReferenceEquals(childElement, firstGallery) ? galleryConstraintHeight : constraint.Height);
            // Galleries learn the widest menu item before measuring so they can match its width;
            // the first gallery also gets the reduced height.
            gallery.SurroundingMenuItemMaxWidth = desiredWidth;
            gallery.Measure(galleryConstraint);

            desiredWidth = Math.Max(desiredWidth, childElement.DesiredSize.Width);
          }
        }
      }

      // Second pass: everything
      isPreviousElementSeparatorAllowed = false;
      foreach (var childElement in visibleChildElements) {
        var gallery = childElement as BarMenuGallery;
        var galleryAllowsSurroundingSeparators = (gallery != null) && (gallery.AreSurroundingSeparatorsAllowed);

        // When the previous element can have surrounding separators and this element has surrounding separators and there's a previous element, add 3 pixels
        if ((isPreviousElementSeparatorAllowed) || ((galleryAllowsSurroundingSeparators) && (desiredHeight > 0)))
          desiredHeight += (SeparatorMargin * 2) + SeparatorHeight;
        isPreviousElementSeparatorAllowed = galleryAllowsSurroundingSeparators;

        // Height is summed after all galleries are measured, so every DesiredSize used here is
        // current.
        desiredHeight += childElement.DesiredSize.Height;
      }

      // Round the desired size
      desiredWidth = Math.Round(desiredWidth, MidpointRounding.AwayFromZero);
      desiredHeight = Math.Round(desiredHeight, MidpointRounding.AwayFromZero);

      // Restrict by the constraint
      if (!Double.IsPositiveInfinity(constraint.Width))
        desiredWidth = Math.Min(constraint.Width, desiredWidth);
      if (!Double.IsPositiveInfinity(constraint.Height))
        desiredHeight = Math.Min(constraint.Height, desiredHeight);

      // Indicate the drag-resizable child element
      var popupContentHost = this.PopupContentHost;
      // The first gallery becomes the element the popup resizes, and the host ancestors are
      // invalidated on the dispatcher because that cannot happen during this measure pass.
      if ((popupContentHost != null) && (popupContentHost.DragResizableControl != firstGallery)) {
        popupContentHost.DragResizableControl = (IDragResizableControl)firstGallery;
        base.Dispatcher.BeginInvoke(DispatcherPriority.Send,
          new Action(
            () => {
              VisualTreeHelperExtended.InvalidateMeasureForVisualAncestorPath<ResizablePopupContentHost>(this);
            })
        );
      }

      return new Size(desiredWidth, desiredHeight);
    }

    /// <summary>
    /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
    /// </summary>
    /// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
    protected override void OnRender(DrawingContext drawingContext) {
      base.OnRender(drawingContext);

      // Draw separator lines
      if (this._separatorYs.Any()) {
        // Separator lines are skipped when no brush resource is found.
        var brush = this.TryFindResource(AssetResourceKeys.MenuSeparatorBackgroundNormalBrushKey) as Brush;
        if (brush != null) {
          foreach (var y in this._separatorYs)
            drawingContext.DrawRectangle(brush, null, new Rect(0, y, this.ActualWidth, SeparatorHeight));
        }
      }
    }
  }
}
