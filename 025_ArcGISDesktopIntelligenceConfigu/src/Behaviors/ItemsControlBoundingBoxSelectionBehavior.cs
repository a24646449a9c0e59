/*
 * Turns a left-button drag on an element into rubber-band selection of its SelectableBorder
 * children that are bound to TemporalItem objects, once the attached IsBoundingBoxSelectionEnabled
 * property is set to true. Pressing the button records the start point, adds a highlight adorner
 * and captures the mouse. Each move redraws the highlight rectangle, clipped to the element's
 * layout slot. Releasing the button sets IsSelected on each item according to the keyboard
 * modifiers, groups the changed items by map member and raises a selection-changed routed event on
 * a TimelineBorder. The start point and adorner are static, so all elements using the behavior
 * share one drag, and a release clears both.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Behaviors
{
  internal static class ItemsControlBoundingBoxSelectionBehavior
  {
    /// <summary>
    /// Defaults to false, and each change of value runs OnIsBoundingBoxSelectionEnabled, which adds
    /// or removes the three mouse handlers.
    /// </summary>
    public static readonly DependencyProperty IsBoundingBoxSelectionEnabled =
      DependencyProperty.RegisterAttached(
      "IsBoundingBoxSelectionEnabled",
      typeof(bool),
      typeof(ItemsControlBoundingBoxSelectionBehavior),
      new UIPropertyMetadata(false, OnIsBoundingBoxSelectionEnabled));

    public static bool GetBoundingBoxSelectionEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsBoundingBoxSelectionEnabled);
    }

    public static void SetBoundingBoxSelectionEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(IsBoundingBoxSelectionEnabled, value);
    }

    public static void OnIsBoundingBoxSelectionEnabled(object sender, DependencyPropertyChangedEventArgs args)
    {
      var uiElement = sender as UIElement;
      if (uiElement == null)
        return;

      // Removing with a new delegate instance still works, because delegates compare equal when
      // they have the same target and method.
      if ((bool)args.NewValue)
      {
        uiElement.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Element_PreviewMouseLeftButtonDown);
        uiElement.MouseLeftButtonUp += new MouseButtonEventHandler(Element_MouseLeftButtonUp);
        uiElement.MouseMove += new MouseEventHandler(Element_MouseMove);
      }
      else
      {
        uiElement.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Element_PreviewMouseLeftButtonDown);
        uiElement.MouseLeftButtonUp -= new MouseButtonEventHandler(Element_MouseLeftButtonUp);
        uiElement.MouseMove -= new MouseEventHandler(Element_MouseMove);
      }
    }

    /// <summary>
    /// Stops at the first ancestor whose exact type is T (subclasses don't match) or at a
    /// TimelinePanel. In the TimelinePanel case the cast gives null unless T is TimelinePanel, so
    /// the search never looks beyond the timeline panel.
    /// </summary>
    private static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
    {
      var parent = VisualTreeHelper.GetParent(obj);

      while (parent != null && parent.GetType() != typeof(T) && parent.GetType() != typeof(TimelinePanel))
      {
        parent = VisualTreeHelper.GetParent(parent);
      }

      return parent as T;
    }

    /// <summary>
    /// The adorner for the drag in progress; it stays null when the element has no adorner layer.
    /// </summary>
    private static MyBoundingBoxAdorner myAdorner { get; set; }

    /// <summary>
    /// Null when no drag is in progress, so MouseMove ignores any moves while it is null.
    /// </summary>
    private static Point? myDragStartPoint { get; set; }

    private static void Element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (e.ChangedButton != MouseButton.Left)
        return;

      //Make sure that the mouse button wasn't pressed over the thumb of the scroll bar.
      if (null != FindVisualParent<ScrollBar>(e.OriginalSource as DependencyObject))
        return;

      // If there is no adorner layer, the drag and selection still run but no highlight is drawn.
      var layer = AdornerLayer.GetAdornerLayer(element as Visual);

      if (layer != null)
      {
        myAdorner = new MyBoundingBoxAdorner(element);

        layer.Add(myAdorner);
      }

      myDragStartPoint = e.GetPosition(element);

      // Capture makes sure the move and up events keep coming after the pointer leaves the
      // element.
      element.CaptureMouse();
    }

    private static void Element_MouseMove(object sender, MouseEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (myDragStartPoint.HasValue == false)
        return;

      // Rect(Point, Vector) normalizes a negative size: a start of (100,50) and a current point of
      // (40,80) give X=40, Y=50, W=60, H=30.
      var myRect = new Rect(myDragStartPoint.Value, e.GetPosition(element) - myDragStartPoint.Value);
      // If the two rectangles don't overlap, the result becomes Rect.Empty.
      myRect.Intersect(LayoutInformation.GetLayoutSlot((FrameworkElement)element));

      if (myAdorner != null)
        myAdorner.HighlightArea = myRect;
    }

    private static void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var element = sender as UIElement;
      if (element == null)
        return;

      if (e.ChangedButton != MouseButton.Left)
        return;

      if (myDragStartPoint != null)
      {
        var listToSelect = new Dictionary<MapMember, List<long>>();
        // On release the rectangle is rebuilt up to the release point without clipping, and this
        // unclipped rectangle is used for hit-testing.
        var myRect = new Rect(myDragStartPoint.Value, e.GetPosition(element) - myDragStartPoint.Value);
        if (myAdorner != null)
          myAdorner.HighlightArea = myRect;

        foreach (var selectableBorder in element.FindVisualChildren<SelectableBorder>().Where(p => p.DataContext is TemporalItem))
        {
          if (selectableBorder.DataContext is not TemporalItem temporalDataObject)
            continue;


          // Hidden borders and items on non-selectable layers are never reported; they are
          // deselected only with no modifiers or with Ctrl+Shift.
          if (selectableBorder.Visibility != Visibility.Visible || temporalDataObject.LayerInfo.IsSelectable == false)
          {
            if (Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
              temporalDataObject.IsSelected = false;
            continue;
          }

          var selectableBorderRectTransform = selectableBorder as FrameworkElement;
          // The border's layout slot is mapped into the element's coordinates, so it can be
          // compared with the drag rectangle.
          var borderRect = selectableBorderRectTransform.TransformToVisual(element).TransformBounds(LayoutInformation.GetLayoutSlot(selectableBorderRectTransform));

          var intersectingResult = myRect.IntersectsWith(borderRect);

          // None replaces the selection, reporting only the items inside. Shift adds items and
          // reports only the newly selected ones. Control deselects and reports only selected
          // items inside. Ctrl+Shift keeps and reports selected items inside and deselects all the
          // rest. Any other combination, such as Alt, changes nothing.
          switch (Keyboard.Modifiers)
          {
            case ModifierKeys.None:
              temporalDataObject.IsSelected = intersectingResult;
              if (!intersectingResult)
                break;

              AddTemporalItemToEventArgs(temporalDataObject, listToSelect);
              break;
            case ModifierKeys.Shift:
              if (temporalDataObject.IsSelected || !intersectingResult)
                break;
              temporalDataObject.IsSelected = true;
              AddTemporalItemToEventArgs(temporalDataObject, listToSelect);
              break;
            case ModifierKeys.Control:
              if (!temporalDataObject.IsSelected || !intersectingResult)
                break;
              temporalDataObject.IsSelected = false;
              AddTemporalItemToEventArgs(temporalDataObject, listToSelect);
              break;
            case ModifierKeys.Control | ModifierKeys.Shift:
              if (!temporalDataObject.IsSelected || !intersectingResult)
              {
                temporalDataObject.IsSelected = false;
                break;
              }
              temporalDataObject.IsSelected = true;
              AddTemporalItemToEventArgs(temporalDataObject, listToSelect);
              break;
          }
        }

        // The event is raised only when the element is a TimelineBorder. For example, a Shift drag
        // over empty space leaves the dictionary empty, so no event is raised.
        if (CanWeFireSelectionChangedEvent(listToSelect.Any(), Keyboard.Modifiers))
          (element as TimelineBorder)?.RaiseEvent(new TimelineSelectionChangedRoutedEventArgs(
          TimelineBorder.OnSelectionChangedEvent, Keyboard.Modifiers, listToSelect));
      }

      // Drag state is reset on every left release, even one with no recorded start.
      myDragStartPoint = null;

      if (myAdorner != null)
      {
        myAdorner.HighlightArea = new Rect();
        AdornerLayer.GetAdornerLayer(myAdorner.AdornedElement)?.Remove(myAdorner);
      }

      myAdorner = null;

      element.ReleaseMouseCapture();
    }

    private static bool CanWeFireSelectionChangedEvent(bool hasDictionaryItems, ModifierKeys keys)
    {
      //items were picked
      if (hasDictionaryItems)
        return true;

      //a shift or control pick on empty space changes nothing
      if (keys == ModifierKeys.Control || keys == ModifierKeys.Shift)
        return false;

      //a plain or ctrl+shift pick on empty space clears the selection
      return true;
    }

    private static void AddTemporalItemToEventArgs(TemporalItem temporalItem, Dictionary<MapMember, List<long>> dictionaryMapMember2OIDList)
    {
      // Appends the item's OID to its map member's list, creating the list the first time that
      // member is seen.
      var mapMember = temporalItem.LayerInfo.SelectedLayerItem;

      if (dictionaryMapMember2OIDList.ContainsKey(mapMember))
      {
        dictionaryMapMember2OIDList[mapMember].Add(temporalItem.OID);
      }
      else
      {
        dictionaryMapMember2OIDList.Add(mapMember, new List<long> { temporalItem.OID });
      }
    }
  }
}
