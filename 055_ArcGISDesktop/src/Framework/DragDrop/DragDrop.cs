/*
 * Attached properties turn WPF elements into drag sources and drop targets for one shared
 * drag-and-drop pipeline whose state lives in static fields. Setting IsDragSource hooks preview
 * mouse events. Mouse down records a DragInfo. A move past the system drag distance asks the
 * element's IDragSource (or a default handler) to fill in data and effects, then runs WPF
 * DoDragDrop with a custom data format. Setting IsDropTarget hooks preview drag events. Each
 * drag-over builds a DropInfo, runs the attached IDropTarget and the handlers in
 * FrameworkApplication.Drophandlers, updates both adorners and auto-scrolls. A drop splits the
 * data into DropDataItems and offers them to those handlers in turn, then to a catch-all handler,
 * reusing values the last drag-over left behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.DragDrop;

namespace ArcGIS.Desktop.Framework.DragDrop
{
    /// <summary>
    /// Static class, so every field below is shared by all elements using it and only one drag is
    /// tracked at a time.
    /// </summary>
    public static class DragDrop
    {
        #region Private members
        /// <summary>
        /// Item whose selection change was held back at mouse down; mouse up compares it with the
        /// drag's source item to apply that change, then clears it.
        /// </summary>
        private static object _clickSupressItem = null;
        /// <summary>
        /// Created lazily by DefaultDragHandler; used when the source element has no DragHandler
        /// attached.
        /// </summary>
        private static IDragSource m_DefaultDragHandler = null;
        /// <summary>
        /// Created lazily by DefaultDropHandler; used when the target element has no DropHandler
        /// attached.
        /// </summary>
        private static IDropTarget m_DefaultDropHandler = null;
        /// <summary>
        /// Current drag adorner; written only through the DragAdorner property so the previous one
        /// is detached first.
        /// </summary>
        private static DragAdorner m_DragAdorner = null;
        /// <summary>
        /// Set at mouse down and cleared at mouse up, on double click, on an invalid click target,
        /// or after DoDragDrop returns. Every DropInfo receives it, so it is null for drags that
        /// start in another application.
        /// </summary>
        private static DragInfo m_DragInfo = null;
        private static DropTargetAdorner m_DropTargetAdorner = null;
        /// <summary>
        /// TargetModel of the most recent drag-over, copied into the DropInfo built at drop time.
        /// </summary>
        private static object _dropContext = null;
        /// <summary>
        /// Attached drop handler seen by the last OnDragOver; OnDrop hands it to the catch-all
        /// handler and clears it in its finally block.
        /// </summary>
        private static IDropTarget _dropHandler = null;
        /// <summary>
        /// TargetItem of the previous drag-over; comparing against it tells OnDragOver whether the
        /// pointer moved to a different item.
        /// </summary>
        private static object _targetItem = null;
        #endregion

        #region Public
        /// <summary>
        /// Template used to draw dragged data; CreateDragAdorner reads it from the drop target's
        /// VisualTarget, and without it no drag adorner is shown.
        /// </summary>
        public static readonly DependencyProperty DragAdornerTemplateProperty = DependencyProperty.RegisterAttached("DragAdornerTemplate", typeof(DataTemplate), typeof(DragDrop));

        public static DataTemplate GetDragAdornerTemplate(UIElement target)
        {
            return (DataTemplate)target.GetValue(DragAdornerTemplateProperty);
        }
        public static void SetDragAdornerTemplate(UIElement target, DataTemplate value)
        {
            target.SetValue(DragAdornerTemplateProperty, value);
        }

        /// <summary>
        /// Changing this value runs IsDragSourceChanged, which adds or removes the three preview
        /// mouse handlers.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
                                                                                                               "IsDragSource", 
                                                                                                               typeof(bool), 
                                                                                                               typeof(DragDrop),
                                                                                                               new UIPropertyMetadata(false, IsDragSourceChanged));
        public static bool GetIsDragSource(UIElement target)
        {
            return (bool)target.GetValue(IsDragSourceProperty);
        }
        public static void SetIsDragSource(UIElement target, bool value)
        {
            target.SetValue(IsDragSourceProperty, value);
        }


        /// <summary>
        /// Changing this value runs IsDropTargetChanged, which toggles AllowDrop and the four
        /// preview drag handlers.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
                                                                                                              "IsDropTarget", 
                                                                                                              typeof(bool), 
                                                                                                              typeof(DragDrop),
                                                                                                              new UIPropertyMetadata(false, IsDropTargetChanged));
        
        public static bool GetIsDropTarget(UIElement target)
        {
            return (bool)target.GetValue(IsDropTargetProperty);
        }
        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }


        /// <summary>
        /// Looked up on the drag's VisualSource once the drag threshold is passed; when unset,
        /// DefaultDragHandler starts the drag instead.
        /// </summary>
        public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached(
                                                                                                              "DragHandler", 
                                                                                                              typeof(IDragSource), 
                                                                                                              typeof(DragDrop));
        public static IDragSource GetDragHandler(UIElement target)
        {
            // A null element gives null, so the caller falls back to DefaultDragHandler.
            if (target == null)
                return null;

            return target.GetValue(DragHandlerProperty) as IDragSource;
        }
        public static void SetDragHandler(UIElement target, IDragSource value)
        {
            target.SetValue(DragHandlerProperty, value);
        }

        
        /// <summary>
        /// When set, drag-over and drop go through OnDragOver and OnDrop, which also consult
        /// FrameworkApplication.Drophandlers. When unset, DefaultDropHandler alone decides.
        /// </summary>
        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
                                                                                                              "DropHandler", 
                                                                                                              typeof(IDropTarget), 
                                                                                                              typeof(DragDrop));
        internal static IDropTarget GetDropHandler(UIElement target)
        {
            return (IDropTarget)target.GetValue(DropHandlerProperty);
        }
        public static void SetDropHandler(UIElement target, IDropTarget value)
        {
            target.SetValue(DropHandlerProperty, value);
        }

        /// <summary>
        /// Raised just before DoDragDrop. The drag data is passed as the sender argument and the
        /// event args are always empty.
        /// </summary>
        public static event EventHandler DragInfoChanged;

        #endregion

        #region Internal
        internal static IDragSource DefaultDragHandler
        {
            get
            {
                // Lazy creation: assigning null through the setter makes the next read build a new
                // DefaultDragHandler.
                if (m_DefaultDragHandler == null)
                {
                    m_DefaultDragHandler = new DefaultDragHandler();
                }
                return m_DefaultDragHandler;
            }
            set
            {
                m_DefaultDragHandler = value;
            }
        }

        internal static IDropTarget DefaultDropHandler
        {
            get
            {
                // Same lazy pattern as DefaultDragHandler; a null assignment is replaced on the
                // next read.
                if (m_DefaultDropHandler == null)
                {
                    m_DefaultDropHandler = new DefaultDropHandler();
                }
                return m_DefaultDropHandler;
            }
            set
            {
                m_DefaultDropHandler = value;
            }
        }

        /// <summary>
        /// When true on a drag source, mouse up leaves a deferred selection change unapplied.
        /// </summary>
        public static readonly DependencyProperty SkipSelectionProperty = DependencyProperty.RegisterAttached(
                                                                                                              "SkipSelection",
                                                                                                              typeof(bool),
                                                                                                              typeof(DragDrop),
                                                                                                              new PropertyMetadata(false));
        public static bool GetSkipSelection(DependencyObject obj)
        {
            return (bool)obj.GetValue(SkipSelectionProperty);
        }

        public static void SetSkipSelection(DependencyObject obj, bool value)
        {
            obj.SetValue(SkipSelectionProperty, value);
        }
        #endregion

        #region Private methods
        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = d as UIElement;
            // WPF only calls this when the value actually changes, so the handlers are not
            // subscribed twice through the property.
            if ((bool)e.NewValue)
            {
                uiElement.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                uiElement.PreviewMouseLeftButtonUp += DragSource_PreviewMouseLeftButtonUp;
                uiElement.PreviewMouseMove += DragSource_PreviewMouseMove;
            }
            else
            {
                uiElement.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                uiElement.PreviewMouseLeftButtonUp -= DragSource_PreviewMouseLeftButtonUp;
                uiElement.PreviewMouseMove -= DragSource_PreviewMouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = d as UIElement;
            if ((bool)e.NewValue)
            {
                // AllowDrop must be true for WPF to raise drag events on the element at all.
                uiElement.AllowDrop = true;
                uiElement.PreviewDragEnter += DropTarget_PreviewDragEnter;
                uiElement.PreviewDragLeave += DropTarget_PreviewDragLeave;
                uiElement.PreviewDragOver += DropTarget_PreviewDragOver;
                uiElement.PreviewDrop += DropTarget_PreviewDrop;
            }
            else
            {
                uiElement.AllowDrop = false;
                uiElement.PreviewDragEnter -= DropTarget_PreviewDragEnter;
                uiElement.PreviewDragLeave -= DropTarget_PreviewDragLeave;
                uiElement.PreviewDragOver -= DropTarget_PreviewDragOver;
                uiElement.PreviewDrop -= DropTarget_PreviewDrop;
            }
        }

        private static void CreateDragAdorner(DropInfo dropInfo)
        {
            // Builds a drag adorner only when the target's VisualTarget carries a
            // DragAdornerTemplate. Runs on every drag-over that has an effect, so the adorner is
            // rebuilt each time and the old one is detached by the property setter.
            DataTemplate dataTemplate = GetDragAdornerTemplate(dropInfo.VisualTarget);
            if (dataTemplate != null)
            {
                UIElement adornedElement;
                // Inside an ItemsControl the adorner sits on its ItemsPresenter; otherwise it sits
                // on the main window's content, which assumes the main window is a ContentControl
                // holding a UIElement.
                if (dropInfo.VisualTarget is ItemsControl)
                {
                    adornedElement = ((ItemsControl)dropInfo.VisualTarget).GetVisualDescendent<ItemsPresenter>();
                }
                else
                {
                    adornedElement = (UIElement)((ContentControl)Application.Current.MainWindow).Content;
                }

                UIElement dragAdornerContent = null;
                // Strings are excluded because a string is an IEnumerable of characters and would
                // otherwise be drawn one character per row.
                if (dropInfo.Data is IEnumerable && !(dropInfo.Data is string))
                {
                    // Count() walks the whole sequence. An empty collection leaves
                    // dragAdornerContent null, so no assignment happens and any existing adorner
                    // stays.
                    if (((IEnumerable)dropInfo.Data).Cast<object>().Count() > 0)
                    {
                        // Each element of a collection is drawn with the template inside a plain
                        // ItemsControl wrapped in a Border.
                        ItemsControl content = new ItemsControl();
                        content.ItemsSource = (IEnumerable)dropInfo.Data;
                        content.ItemTemplate = dataTemplate;
                        dragAdornerContent = new Border() { Child = content };
                    }
                }
                else
                {
                    // A single object is shown through a ContentPresenter using the same template.
                    dragAdornerContent = new ContentPresenter
                    {
                        Content = dropInfo.Data,
                        ContentTemplate = dataTemplate
                    };
                }

                if (dragAdornerContent != null)
                {
                    DragAdorner = new DragAdorner(adornedElement, dragAdornerContent);
                }
            }
        }

        private static bool IsInvalidTarget(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the click point inside the sender, so sender must be both a Visual and
            // an IInputElement. No hit means the click is treated as a valid drag start.
            HitTestResult hit = VisualTreeHelper.HitTest((Visual)sender, e.GetPosition((IInputElement)sender));
            if (hit == null)
            {
                return false;
            }

            // scroll bars take precedence over textboxes to preserve scrolling of textbox with caret on screen
            if (hit.VisualHit.GetVisualAncestor<ScrollBar>() != null)
            {
                return true;
            }

            // if we have passed the scroll bars, treat textboxes like the scorllbars
            if (hit.VisualHit.GetVisualAncestor<TextBox>() is TextBox textbox && textbox.Visibility == Visibility.Visible)
            {
                return true;
            }

            // for ComboBoxes, we check the textbox of the AutoCompleteBox and ignore all other cases for ComboBoxes
            if (e.OriginalSource?.GetProperty("Host") is TextBox actualTextbox && actualTextbox.Visibility == Visibility.Visible)
            {
                return true;
            }

            return false;
        }

        private static void Scroll(DependencyObject o, DragEventArgs e)
        {
            // Only the first ScrollViewer found among the descendants is scrolled; with none, the
            // drag-over is not scrolled.
            ScrollViewer targetScrollViewer = o.GetVisualDescendent<ScrollViewer>();
            if (targetScrollViewer == null)
            {
                return;
            }

            Point point = e.GetPosition(targetScrollViewer);

            // Edge band width: the smaller of twice the font size and half the height. With
            // FontSize 12 and height 300 the band is 24; with height 30 it shrinks to 15 so the
            // top and bottom bands do not overlap.
            double offset = Math.Min(targetScrollViewer.FontSize * 2, targetScrollViewer.ActualHeight / 2);

            // The offset test checks there is still room to scroll right, since HorizontalOffset
            // reaches ExtentWidth minus ViewportWidth at the right end.
            if (point.X >= targetScrollViewer.ActualWidth - offset &&
                targetScrollViewer.HorizontalOffset < targetScrollViewer.ExtentWidth - targetScrollViewer.ViewportWidth)
            {
                // Moves one line per drag-over event; repeated events while the pointer rests in
                // the band keep scrolling.
                targetScrollViewer.LineRight();
            }
            else if (point.X < offset &&
                     targetScrollViewer.HorizontalOffset > 0)
            {
                targetScrollViewer.LineLeft();
            }
            else if (point.Y >= targetScrollViewer.ActualHeight - offset &&
                     targetScrollViewer.VerticalOffset <
                     targetScrollViewer.ExtentHeight - targetScrollViewer.ViewportHeight)
            {
                targetScrollViewer.LineDown();
            }
            else if (point.Y < offset &&
                     targetScrollViewer.VerticalOffset > 0)
            {
                targetScrollViewer.LineUp();
            }
        }

        #endregion

        #region Drag Source event handlers

        public static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on scroll bars or text boxes clear any pending drag so that those controls
            // keep their normal mouse behaviour.
            if (IsInvalidTarget(sender, e))
            {
                m_DragInfo = null;
                return;
            }

            // DragInfo captures the start position and source item used later by the move and up
            // handlers.
            m_DragInfo = new DragInfo(sender, e);

            // if the item has been clicked and there are multiple items selected, defer item selection to mouse up
            ItemsControl itemsControl = sender as ItemsControl;
            // Single click on an item in a multi-select control. If the item is already selected,
            // Shift is up, and either Ctrl is down or the selection is not exactly one item, the
            // event is handled so the control keeps its selection for a possible drag. Example:
            // with three items selected, a plain click on one of them keeps all three selected;
            // mouse up without a drag then selects only that item.
            if (e.ClickCount == 1 && 
                m_DragInfo.VisualSourceItem != null &&
                itemsControl != null &&
                itemsControl.CanSelectMultipleItems())
            {
                var selectedItems = itemsControl.GetSelectedItems().Cast<object>();
                if (selectedItems.Contains(m_DragInfo.SourceItem) && 
                    (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift &&
                    ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || selectedItems.Count() != 1)))
                {
                    _clickSupressItem = m_DragInfo.SourceItem;
                    e.Handled = true;
                }
            }
            else if (e.ClickCount == 2 && 
                     m_DragInfo.VisualSourceItem != null)
            {
                // Double click, cancel drag initiation
                m_DragInfo = null;
            }
        }

        /// <summary>
        /// Applies a deferred selection only while a DragInfo still exists. After a completed
        /// DoDragDrop it is already null, so a drag never alters the selection here. Both fields
        /// are cleared on every mouse up.
        /// </summary>
        public static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_DragInfo != null)
            {
                ItemsControl itemsControl = sender as ItemsControl;
                if (itemsControl != null &&
                    _clickSupressItem != null &&
                    _clickSupressItem == m_DragInfo.SourceItem &&
                    !(GetSkipSelection((UIElement)sender)))
                {
                    // Ctrl, or a ListBox in Multiple mode, toggles the already selected item off;
                    // otherwise, without Shift, the clicked item becomes the only selection.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                        (itemsControl as ListBox) is ListBox listBox && listBox.SelectionMode == SelectionMode.Multiple)
                    {
                        SetItemSelected(sender as ItemsControl, m_DragInfo.SourceItem, false);
                    }
                    else
                    {
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
                        {
                            SetSelectedItem(sender as ItemsControl, m_DragInfo.SourceItem);
                        }
                    }
                }
            }

            m_DragInfo = null;
            _clickSupressItem = null;
        }

        private static void SetItemSelected(ItemsControl itemsControl, object item, bool itemSelected)
        {
            // Multi-select controls add or remove just this item; single-select ones clear the
            // selection first and then set it only when selecting.
            if (itemsControl is MultiSelector selector)
            {
                if (selector.CanSelectMultipleItems())
                {
                    if (itemSelected)
                    {
                        selector.SelectedItems.Add(item);
                    }
                    else
                    {
                        selector.SelectedItems.Remove(item);
                    }
                }
                else
                {
                    selector.SelectedItem = null;
                    if (itemSelected)
                    {
                        selector.SelectedItem = item;
                    }
                }
            }
            else if (itemsControl is ListBox listBox)
            {
                // Extended and Multiple modes both edit SelectedItems; only Single mode replaces
                // SelectedItem.
                if (listBox.SelectionMode != SelectionMode.Single)
                {
                    if (itemSelected)
                    {
                        listBox.SelectedItems.Add(item);
                    }
                    else
                    {
                        listBox.SelectedItems.Remove(item);
                    }
                }
                else
                {
                    listBox.SelectedItem = null;
                    if (itemSelected)
                    {
                        listBox.SelectedItem = item;
                    }
                }
            }
            else
            {
                // Other ItemsControls fall back to SetSelectedItem, passing null when deselecting.
                SetSelectedItem(itemsControl, itemSelected ? item : null);
            }
        }

        /// <summary>
        /// Set the selected item with native MVVM support
        /// </summary>
        private static void SetSelectedItem(ItemsControl itemsControl, object item2Select)
        {
            // Each branch replaces the whole selection with item2Select, using SetCurrentValue so
            // existing bindings on the selection properties stay in place.
            if (itemsControl is MultiSelector msel)
            {
                // unselect all items
                foreach (object si in msel.SelectedItems.Cast<object>().Where(si => si != item2Select).ToArray())
                {
                    msel.SelectedItems.Remove(si);
                }
                msel.SetCurrentValue(Selector.SelectedItemProperty, item2Select);
            }
            else if (itemsControl is ListBox lb)
            {
                // The mode is saved so the finally block can restore it even if setting the
                // selection throws.
                var selmode = lb.SelectionMode;
                if (selmode != SelectionMode.Single)
                {
                    lb.UnselectAll();
                }

                try // forces unselect followed by select on the desired item
                {
                    // In Single mode, setting SelectedItem replaces whatever was selected, which
                    // gives an exclusive selection before the original mode returns.
                    lb.SetCurrentValue(ListBox.SelectionModeProperty, SelectionMode.Single);
                    lb.SetCurrentValue(Selector.SelectedItemProperty, item2Select);

                }
                finally
                {
                    // restore mode
                    lb.SetCurrentValue(ListBox.SelectionModeProperty, selmode);
                }
            }
            else if (itemsControl is TreeViewItem)
            {
                // For a TreeViewItem, the currently selected item is read from its parent items
                // control and that item's container is deselected.
                ItemsControl parentItemsControl = ItemsControl.ItemsControlFromItemContainer(itemsControl);
                if (parentItemsControl != null)
                {
                    // unselect existing container
                    var currentSelectedItem = parentItemsControl.GetValue(TreeView.SelectedItemProperty);

                    if (currentSelectedItem != null)
                    {
                        var currentContainer = parentItemsControl.ItemContainerGenerator.ContainerFromItem(currentSelectedItem) as TreeViewItem;
                        // ContainerFromItem only finds generated containers; for an item whose
                        // container does not exist, nothing is deselected.
                        currentContainer?.SetCurrentValue(TreeViewItem.IsSelectedProperty, false);
                    }
                }
                // select new container
                var newContainer = ((TreeViewItem)itemsControl).ItemContainerGenerator.ContainerFromItem(item2Select) as TreeViewItem;
                newContainer?.SetCurrentValue(TreeViewItem.IsSelectedProperty, true);
            }
            else if (itemsControl is TreeView)
            {
                // unselect existing container
                var currentSelectedItem = itemsControl.GetValue(TreeView.SelectedItemProperty);

                if (currentSelectedItem != null)
                {
                    var currentContainer = itemsControl.ItemContainerGenerator.ContainerFromItem(currentSelectedItem) as TreeViewItem;
                    currentContainer?.SetCurrentValue(TreeViewItem.IsSelectedProperty, false);
                }

                // find new container
                var newContainer = itemsControl.ItemContainerGenerator.ContainerFromItem(item2Select) as TreeViewItem;
                newContainer?.SetCurrentValue(TreeViewItem.IsSelectedProperty, true);
            }
            else if (itemsControl is Selector selector)
            {
                selector.SetCurrentValue(Selector.SelectedItemProperty, item2Select);
            }
        }

        /// <summary>
        /// DataFormat to use when setting DataObject
        /// </summary>
        private static DataFormat m_Format = DataFormats.GetDataFormat("ArcGIS.Desktop.Framework.DragDrop");

        public static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Starting a drag needs a recorded mouse down and a held left button. Example:
                // with a start at (10,10) and a minimum horizontal distance of 4, moving to
                // (15,10) gives a difference of 5 and starts the drag.
                if (m_DragInfo != null && e.LeftButton == MouseButtonState.Pressed)
                {
                    Point position = m_DragInfo.DragStartPosition;
                    Point mousePosition = e.GetPosition(sender as IInputElement);

                    if ((Math.Abs(mousePosition.X - position.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                        (Math.Abs(mousePosition.Y - position.Y) > SystemParameters.MinimumVerticalDragDistance))
                    {
                        // The handler is read from the DragInfo's VisualSource, not from sender.
                        IDragSource dragSource = GetDragHandler(m_DragInfo.VisualSource);
                        if (dragSource != null)
                        {
                            dragSource.StartDrag(m_DragInfo);
                        }
                        else
                        {
                            DefaultDragHandler.StartDrag(m_DragInfo);
                        }

                        // A drag begins only when the handler set a non-None effect and some data.
                        // Otherwise m_DragInfo is kept and the next move asks the handler again.
                        if (m_DragInfo.Effects != DragDropEffects.None)
                        {
                            if (m_DragInfo.Data != null)
                            {
                                // Set the data format so other applications can paste
                                DataObject obj = new DataObject(m_Format?.Name, m_DragInfo.Data);

                                // Raised before the blocking DoDragDrop call, so listeners see the
                                // data before any drop handler runs.
                                if (DragInfoChanged!=null)
                                {
                                    DragInfoChanged(m_DragInfo.Data, EventArgs.Empty);
                                }

                                try
                                {
                                    // DoDragDrop blocks until the drop or cancel. The drop-target
                                    // handlers in this class run during it and read m_DragInfo.
                                    System.Windows.DragDrop.DoDragDrop(m_DragInfo.VisualSource, obj, m_DragInfo.Effects);
                                }
                                catch (Exception exc)
                                {
                                    Trace.WriteLine(@"Error in DoDragDrop: " + exc.Message);
                                }

                                // Cleared once the drag ends, so the following mouse up does not
                                // apply a deferred selection.
                                m_DragInfo = null;
                            }
                        }
                    }
                }
            }
            catch (Exception outerException)
            {
                // Exceptions from drag handlers are written to the trace and not passed back to
                // WPF.
                Trace.WriteLine(@"Error in DoDragDrop Outer: " + outerException.Message);
            }
        }
        #endregion

        #region Drop Target event handlers
        private static void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Because we are not getting PreviewDragOver events when
            // the mouse stops on a drop target, we will initiate this
            // event to call OnDragOver to make sure we are calling
            // the target OnDragOver on drag enter
            DropTarget_PreviewDragOver(sender, e);
        }

        public static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // Both adorners are removed through their setters, which detach them. A following
            // drag-over on another target element builds them again.
            DragAdorner = null;
            DropTargetAdorner = null;
        }

        public static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            // A fresh DropInfo is built on every event from the event args, the in-process
            // DragInfo (null for outside drags) and the custom format name.
            DropInfo dropInfo = new DropInfo(sender, e, m_DragInfo, m_Format.Name);

            // With an attached handler, OnDragOver also consults
            // FrameworkApplication.Drophandlers; without one, only DefaultDropHandler decides the
            // effect.
            IDropTarget dropHandler = GetDropHandler(sender as UIElement); // For custom drop handler (attached property)
            if (dropHandler != null)
                OnDragOver(dropInfo, dropHandler);
            // if the app didn't override the OnDragOver, use the default one
            else
                DefaultDropHandler.OnDragOver(dropInfo);

            // A non-None effect rebuilds the drag adorner and moves it to the pointer; None
            // removes it.
            if (dropInfo.Effects != DragDropEffects.None)
            {
                CreateDragAdorner(dropInfo);
                if (DragAdorner != null)
                {
                    DragAdorner.MousePosition = e.GetPosition(DragAdorner.AdornedElement);
                    DragAdorner.InvalidateVisual();
                }
            }
            else
            {
                DragAdorner = null;
            }
            // Drop-target adorners are only managed for ItemsControl targets and are placed on
            // their ItemsPresenter.
            if (sender is ItemsControl)
            {                                                                        
                UIElement itemsPresenter = ((ItemsControl)sender).GetVisualDescendent<ItemsPresenter>();
                if (dropInfo.DropTargetAdorner == null)
                {
                    // Overrides set no DropTargetAdorner - show nothing
                    DropTargetAdorner = null;  // Remove the adorner (via the setter)
                }
                else if (!dropInfo.DropTargetAdorner.IsInstanceOfType(DropTargetAdorner))
                {
                    DropTargetAdorner = DropTargetAdorner.Create(dropInfo.DropTargetAdorner, itemsPresenter);
                }

                // May be null or a different type
                if (DropTargetAdorner != null)
                {
                    DropTargetAdorner.DropInfo = dropInfo;
                    DropTargetAdorner.InvalidateVisual();
                }
            }

            // The computed effect is what WPF shows as the cursor. Marking the preview event
            // handled stops the bubbling DragOver from reaching handlers that skip handled events.
            e.Effects = dropInfo.Effects;
            e.Handled = true;
            // Kept so the drop, which builds its own DropInfo, can reuse the target model found
            // here.
            _dropContext = dropInfo.TargetModel;

            // Auto-scrolling runs after the effect is set, on every drag-over, whether or not a
            // drop is allowed.
            Scroll(sender as DependencyObject, e);
        }

        public static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            // Built the same way as in drag-over, but adorners are removed first and TargetModel
            // is copied from the last drag-over.
            DropInfo dropInfo = new DropInfo(sender, e, m_DragInfo, m_Format.Name);

            IDropTarget dropHandler = GetDropHandler(sender as UIElement); // For custom drop handler (attached property)

            DragAdorner = null;
            DropTargetAdorner = null;

            dropInfo.TargetModel = _dropContext;

            // With an attached handler, OnDrop runs the registered handlers and then the catch-all
            // handler wrapping the handler stored by the last OnDragOver; otherwise
            // DefaultDropHandler.OnDrop runs.
            if (dropHandler != null)
            {
                OnDrop(dropInfo);
                
            }
            else // if the app didn't override the OnDrop, use the default one
            {
                DefaultDropHandler.OnDrop(dropInfo);
            }

            e.Handled = true;
        }
        #endregion

        #region Private Properties

        private static DragAdorner DragAdorner
        {
            get { return m_DragAdorner; }
            // The previous adorner is detached before replacement, so assigning null removes it
            // without adding a new one.
            set
            {
                if (m_DragAdorner != null)
                    m_DragAdorner.Detatch();

                m_DragAdorner = value;
            }
        }

        private static DropTargetAdorner DropTargetAdorner
        {
            get { return m_DropTargetAdorner; }
            // Same detach-then-replace rule as DragAdorner.
            set
            {
                if (m_DropTargetAdorner != null)
                    m_DropTargetAdorner.Detatch();

                m_DropTargetAdorner = value;
            }
        }

        #endregion

        #region Drop and Drag Handlers

        // add a new properties to DropInfo TargetModel and TargetModelIndex so we can
        // attempt to preserve the ADORNER vs. the allowGrop between OnDragOver events, or within OnDragOver and OnDrop


        private static DragDropEffects _dragEffect = DragDropEffects.None;
        /// <summary>
        /// Whether the attached handler's last drag-over produced an effect; OnDrop uses it to
        /// decide whether the catch-all handler may take the drop.
        /// </summary>
        private static bool _allowDrop = false;

        #region OnDragOver
        /// <summary>
        /// Missing data returns at once, leaving the effect the DropInfo started with and leaving
        /// _targetItem unchanged.
        /// </summary>
        private static void OnDragOver(DropInfo dropInfo, IDropTarget dropHandler)
        {
            // Make sure we have data to work with.
            if (dropInfo.Data == null)
                return;

            _dropHandler = dropHandler;
            // Then pass the drop to the drop handler.
            if (dropHandler != null)
            {
                // The attached handler runs first, and its effect sets _allowDrop before any
                // registered handler can change dropInfo.Effects.
                _dropHandler.OnDragOver(dropInfo);
            }

            _allowDrop = (dropInfo.Effects != DragDropEffects.None);

            // attempt to store the dropEffects for later retrieval if needed....
            // we don't want the adorner to disappear just because we are off our target for 1 event....
            if (_targetItem != dropInfo.TargetItem)
            {
                _dragEffect = dropInfo.Effects;
            }
            else if (_dragEffect == DragDropEffects.None && dropInfo.Effects != DragDropEffects.None)
            {
                _dragEffect = dropInfo.Effects;
            }

            // Registered handlers run only when the attached handler did not mark the DropInfo
            // handled. The first handler whose DragOverInternal returns true ends the loop.
            if (!dropInfo.Handled)
            {
                foreach (var d in FrameworkApplication.Drophandlers)
                {
                    bool isEffect = DragOverInternal(dropInfo, d.Value);

                    if (_targetItem != dropInfo.TargetItem)
                    {
                        _dragEffect = dropInfo.Effects;
                    }
                    else if (_dragEffect == DragDropEffects.None && dropInfo.Effects != DragDropEffects.None)
                    {
                        _dragEffect = dropInfo.Effects;
                    }

                    if (isEffect)
                    {
                        break;
                    }
                }

                // With more than one registered handler, the reported effect becomes the
                // remembered _dragEffect, so one handler's None does not hide another's effect.
                if (FrameworkApplication.Drophandlers.Count > 1)
                {
                    // restore the previous dropeffect and exit...
                    dropInfo.Effects = _dragEffect;
                }
            }
            // Stored last so the next drag-over compares against this event's target item.
            _targetItem = dropInfo.TargetItem;
        }
        #endregion


        #region OnDrop

        private static void OnDrop(DropInfo dropInfo)
        {
            try
            {
                // Make sure we have data to work with.
                if (dropInfo.Data == null)
                    return;

                // Create list of data to work with.
                List<DropDataItem> dataList = CreateDataList(dropInfo);

                // attempt to call the custom drop handlers...
                foreach (var d in FrameworkApplication.Drophandlers)
                {
                    // Handlers whose AllowDrop was cleared during drag-over are skipped inside
                    // DropInternal; the first handler that reports the drop handled ends the loop.
                    bool handled = DropInternal(dropInfo, d.Value, dataList);

                    if (handled == true)
                    {
                        // if OnDrop was handled, then exit
                        return;
                    }
                }

                // A fresh catch-all is built for each drop and wraps the attached handler stored
                // by the last OnDragOver.
                var chandler = new DropHandler("", "", "*");
                chandler.AllowDrop = _allowDrop; // only allow the default handler to handle the drop IF the custom handler indicated it should
                chandler.Handler = _dropHandler; // pass along the custom handler...

                // call the default handler...
                DropInternal(dropInfo, chandler, dataList);
            }
            catch (Exception ex)
            {
                // Any exception from a handler is shown in a message box with its stack trace
                // instead of propagating out of the drop event.
                Framework.Dialogs.MessageBox.Show("Failed in Drop. \r" + ex.Message + "\r" + ex.StackTrace);
            }
            finally
            {
                // Cleared on every path so a later drop cannot reuse the handler from an earlier
                // drag.
                _dropHandler = null;
            }
        }

        /// <returns>returns isEffect = true to stop iterating other drophandlers</returns>
        private static bool DragOverInternal(DropInfo dropInfo, DropHandler handler)
        {
            // A handler with no data types is skipped. AllowDrop is reset on every call, so
            // permission from an earlier drag-over never reaches OnDrop unless this event grants
            // it again.
            string datatypes = handler.DropDataTypes;

            if (string.IsNullOrEmpty(datatypes))
            {
                // no drop data types....
                return false;
            }

            handler.AllowDrop = false;

            if (!IsDataMatch(dropInfo, datatypes))
            {
                return false;
            }

            // skip, if we know the handler class can not be created
            if (handler.FailToCreate)
            {
                return false;
            }

            // Only handlers with a ClassName get AllowDrop set to true; for any other handler
            // AllowDrop stays false and it is not called below.
            if (!string.IsNullOrEmpty(handler.ClassName))
            {
                if (handler.Handler == null)
                {
                    // The instance is created once, from the customization record stored under the
                    // handler's ID, and then kept on the handler.
                    handler.Handler = FrameworkApplication.CreateInstance((ICustomizationRecord)FrameworkApplication.DropHandlerRecords[handler.ID]) as IDropTarget;

                    if (handler.Handler == null)
                    {
                        handler.FailToCreate = true;
                        return false;
                    }
                }

                handler.AllowDrop = true;
            }

            if (handler.Handler != null && handler.AllowDrop)
            {
                // After the call, None clears AllowDrop so OnDrop skips this handler. Any effect
                // is merged into _dragEffect and written back, so later handlers and the cursor
                // see the remembered effect.
                handler.Handler.OnDragOver(dropInfo);
                // if NONE is returned for dropEffect if we handled or not....then disable handler.AllowDrop

                if (dropInfo.Effects == DragDropEffects.None)
                {
                    // mark to false to attempt not to call OnDrop
                    handler.AllowDrop = false;
                }

                // attempt to store the dropEffects for later retrieval if needed....
                if (_dragEffect == DragDropEffects.None && dropInfo.Effects != DragDropEffects.None)
                {
                    _dragEffect = dropInfo.Effects;
                }

                // restore the previous dropeffect and pass control to other handlers...
                dropInfo.Effects = _dragEffect;

                // A handler that sets Handled stops the other registered handlers from running for
                // this event.
                if (dropInfo.Handled)
                {
                    // this dropTarget drag handler handled the drag
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false when no item matches. In OnDrop the loop then goes on, so later handlers
        /// and the catch-all handler can still take the drop.
        /// </summary>
        private static bool DropInternal(DropInfo dropInfo, DropHandler handler, List<DropDataItem> dataList)
        {
            // A handler needs AllowDrop from the last drag-over and at least one unhandled
            // matching item before it is called.
            if (!handler.AllowDrop)
            {
                return false;
            }

            List<DropDataItem> matchingDataList = CreateMatchingDataList(dropInfo, handler, dataList);
            if (matchingDataList.Count == 0)
            {
                return false;
            }

            // Pane handlers are activated on their first drop; other handlers get keyboard focus
            // moved to the visual target.
            if (handler.Handler is Pane)
            {
                var pane = handler.Handler as Pane;
                if (!pane.HasBeenActivated)
                {
                    pane.Activate();
                }
            }
            else if (dropInfo.VisualTarget != null)
            {
                dropInfo.VisualTarget.Focus();
            }

            // The handler sees only its matching items, and its Handled flag becomes the result
            // that stops the OnDrop loop.
            dropInfo.Items = matchingDataList;
            handler.Handler.OnDrop(dropInfo);

            return dropInfo.Handled;
        }

        private static bool IsDataMatch(DropInfo dropInfo, string supportedDataTypes)
        {
            bool dataMatch = false;

            // "*" matches any data. Otherwise the string is split on '|', and a match on any one
            // type is enough.
            if (supportedDataTypes == @"*")
            {
                dataMatch = true;
            }
            else
            {
                // Check for a matching data type and extension.
                string[] dragDropDataTypes = supportedDataTypes.Split('|');
                foreach (string supportedDataType in dragDropDataTypes)
                {
                    // Files dropped from the shell are matched by extension. Example: types
                    // ".csv|.txt" with a dropped "roads.csv" match on ".csv". The comparison is
                    // ordinal, so ".CSV" would not match ".csv".
                    if (dropInfo.DragEventArgs.Data.GetDataPresent(DataFormats.FileDrop))
                    {
                        string[] droppedFiles = (string[])dropInfo.DragEventArgs.Data.GetData(DataFormats.FileDrop);

                        foreach (string filename in droppedFiles)
                        {
                            if (Path.GetExtension(filename) == supportedDataType)
                            {
                                dataMatch = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With no DragInfo the data came from another application, and its whole
                        // text is compared to the type ignoring case.
                        if (dropInfo.DragInfo == null)
                        {
                            // Possible outside source of non supported type, but sends 
                            // one string, check it out.
                            if (string.Compare(dropInfo.Data.ToString(), supportedDataType, true) == 0)
                            {
                                dataMatch = true;
                            }
                        }
                        else
                        {
                            if (dropInfo.Data != null)
                            {
                                // For in-process drags whose data is a collection, the first
                                // IFrameworkClipBoardItem whose CatalogPath extension equals the
                                // type gives a match.
                                var dataItems = dropInfo.Data as IEnumerable;
                                if (dataItems != null)
                                {
                                    foreach (var data in dataItems)
                                    {
                                        var frameworkClipBoardItem = data as IFrameworkClipBoardItem;
                                        if (frameworkClipBoardItem != null && Path.GetExtension(frameworkClipBoardItem.CatalogPath) == supportedDataType)
                                        {
                                            dataMatch = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without data, the source items are compared by their ToString
                                // text, ignoring case.
                                IEnumerable sourceItems = dropInfo.DragInfo.SourceItems;
                                if (sourceItems != null)
                                {
                                    int cnt = 0;
                                    IEnumerator e = sourceItems.GetEnumerator();
                                    while (e.MoveNext())
                                    {
                                        cnt++;
                                        if (string.Compare(e.Current.ToString(), supportedDataType, true) == 0)
                                        {
                                            dataMatch = true;
                                            break;
                                        }
                                    }

                                    if (cnt == 0)
                                    {
                                        // Possible outside source of non supported type, but sends 
                                        // one string, check it out.
                                        if (string.Compare(dropInfo.Data.ToString(), supportedDataType, true) == 0)
                                        {
                                            dataMatch = true;
                                        }
                                    }
                                }
                            }
                        }
                    }


                }
            }

            return dataMatch;
        }


        private static List<DropDataItem> CreateDataList(DropInfo dropInfo)
        {
            List<DropDataItem> itemList = new List<DropDataItem>();

            // GetData gives null when no file list is present, which selects the non-file branches
            // below.
            string[] droppedFiles = (string[])dropInfo.DragEventArgs.Data.GetData(DataFormats.FileDrop);
            if (droppedFiles != null)
            {
                // A file drop gives one item per path, whatever else the data object carries.
                foreach (string filename in droppedFiles)
                {
                    // Add each file name
                    itemList.Add(new DropDataItem(filename, false));
                }
            }
            else
            {
                // An outside non-file drag always gives exactly one item holding the whole data
                // object.
                if (dropInfo.DragInfo == null)
                {
                    // Add the data item.
                    itemList.Add(new DropDataItem(dropInfo.Data, false));
                }
                else
                {
                    // Add the data item list.
                    IEnumerable sourceItems = dropInfo.Data as IEnumerable;
                    if (sourceItems == null)
                    {
                        sourceItems = dropInfo.DragInfo.SourceItems;
                    }
                    if (sourceItems != null)
                    {
                        IEnumerator e = sourceItems.GetEnumerator();

                        while (e.MoveNext())
                        {
                            // Add each data item.
                            itemList.Add(new DropDataItem(e.Current, false));
                        }

                        // An empty collection still gives one item, holding the data itself, so
                        // handlers can match it.
                        if (itemList.Count == 0)
                        {
                            // Add the data item (a copy of the source items where the name is indicated as destination).
                            itemList.Add(new DropDataItem(dropInfo.Data, false));
                        }
                    }
                }
            }

            return itemList;
        }

        private static List<DropDataItem> CreateMatchingDataList(DropInfo dropInfo, DropHandler handler, List<DropDataItem> dataList)
        {
            // Returns the items this handler may receive. Items an earlier handler marked Handled
            // are left out, so each later handler gets only what is left.
            List<DropDataItem> matchingDataItems = new List<DropDataItem>();

            foreach (DropDataItem dataItem in dataList)
            {
                if (!dataItem.Handled)
                {
                    bool dataMatch = false;

                    // "*" takes every unhandled item; otherwise each '|'-separated type is tried
                    // until one matches.
                    if (handler.DropDataTypes == @"*")
                    {
                        dataMatch = true;
                    }
                    else
                    {
                        // Check for a matching data type and extension.
                        string[] dragDropDataTypes = handler.DropDataTypes.Split('|');
                        foreach (string supportedDataType in dragDropDataTypes)
                        {
                            // String items are matched only by extension. Example: a type "Layer"
                            // against the string "Layer" fails, because Path.GetExtension("Layer")
                            // is empty; a type ".csv" against "a.csv" matches.
                            if (dataItem.Data is string)
                            {
                                // Check extensions
                                if (supportedDataType != Path.GetExtension(dataItem.Data as string))
                                    continue;
                                dataMatch = true;
                                break;
                            }
                            else 
                            {
                                // Other items match either by their ToString text, ignoring case,
                                // or by the extension of an IFrameworkClipBoardItem's CatalogPath.
                                if (string.Compare(dataItem.Data.ToString(), supportedDataType, true) == 0)
                                {
                                    dataMatch = true;
                                    break;
                                }

                                var frameworkClipBoardItem = dataItem.Data as IFrameworkClipBoardItem;
                                if (frameworkClipBoardItem != null && Path.GetExtension(frameworkClipBoardItem.CatalogPath) == supportedDataType)
                                {
                                    dataMatch = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (dataMatch)
                    {
                        matchingDataItems.Add(dataItem);
                    }
                }
            }

            return matchingDataItems;
        }
        #endregion
        #endregion
    }
}
