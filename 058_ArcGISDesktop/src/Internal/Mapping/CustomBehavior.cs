/*
 * Attached properties that add behavior to WPF elements from markup. MouseOver, on its first
 * assignment, hooks MouseEnter and MouseLeave so the element's own property tracks whether the
 * pointer is over it. InEditMode, on its first assignment, gives the element a disabled
 * DispatcherTimer, kept in a second attached property, whose tick reads a ClickData from the
 * timer's Tag and may switch a list box into edit mode. The command properties and
 * SelectItemOnGotFocus only store values on the element for other code to read.
 */
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static class MouseRollOverBehavior
  {
    /// <summary>
    /// Typed bool? with no default in its metadata, so every element starts at null; the change
    /// callback relies on that null to tell the first assignment apart from later ones.
    /// </summary>
    public static readonly DependencyProperty MouseOverProperty =
        DependencyProperty.RegisterAttached("MouseOver", typeof(bool?), typeof(MouseRollOverBehavior), new FrameworkPropertyMetadata(MouseOverBindingPropertyChanged));

    public static void SetMouseOver(FrameworkElement element, bool value)
    {
      element.SetValue(MouseOverProperty, value);
    }
    public static bool? GetMouseOver(UIElement element)
    {
      return (bool?)element.GetValue(MouseOverProperty);
    }

    /// <summary>
    /// Handlers are wired only when the old value is null, that is on the first assignment; the
    /// handlers' own SetMouseOver calls then see a non-null old value, so each element gets one
    /// pair of handlers however often the value flips.
    /// </summary>
    private static void MouseOverBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FrameworkElement element = d as FrameworkElement;
      if ((element != null) && (e.OldValue == null))
      {
        element.MouseEnter += (sender, args) =>
        {
          // Entering while any arrow key is held down leaves the value unchanged; MouseLeave has
          // no such check, so leaving always sets it to false.
          if (Keyboard.IsKeyDown(Key.Down) || Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right))
            return;
          SetMouseOver((FrameworkElement)sender, true);
        };
        element.MouseLeave += (sender, args) =>
        {
          SetMouseOver((FrameworkElement)sender, false);
        };
      }
    }
  }

  internal static class EditElementBehavior
  {
    /// <summary>
    /// State that the click-wait timer's tick reads from the timer's Tag: whether edit mode was
    /// requested, whether an edit is already under way, and which list box to switch.
    /// </summary>
    class ClickData
    {
      public bool SetEditMode { get; set; }
      public bool InEditMode { get; set; }
      public ListBox TheListBox { get; set; }
    }

    /// <summary>
    /// Holds one DispatcherTimer per element, registered under the name Timer with no metadata;
    /// InEditModeBindingPropertyChanged creates it at most once per element and stores it here.
    /// </summary>
    public static readonly DependencyProperty ClickWaitTimer =
        DependencyProperty.RegisterAttached("Timer", typeof(DispatcherTimer), typeof(EditElementBehavior));

    private static DispatcherTimer GetClickWaitTimer(DependencyObject obj)
    {
      return (DispatcherTimer)obj.GetValue(ClickWaitTimer);
    }

    private static void SetClickWaitTimer(DependencyObject obj, DispatcherTimer timer)
    {
      obj.SetValue(ClickWaitTimer, timer);
    }

    public static readonly DependencyProperty InEditModeProperty =
        DependencyProperty.RegisterAttached("InEditMode", typeof(bool?), typeof(EditElementBehavior), new FrameworkPropertyMetadata(InEditModeBindingPropertyChanged));

    public static void SetInEditMode(FrameworkElement element, bool value)
    {
      // A null element is ignored, so a ClickData whose TheListBox is null makes the tick do
      // nothing.
      if (element == null) return;
      element.SetValue(InEditModeProperty, value);
    }

    public static bool? GetInEditMode(UIElement element)
    {
      return (bool?)element.GetValue(InEditModeProperty);
    }

    private static void InEditModeBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FrameworkElement element = d as FrameworkElement;
      // As with MouseOver, only the first assignment from the null default sets up the timer, and
      // a timer already stored on the element is reused instead of replaced.
      if ((element != null) && (e.OldValue == null))
      {
        DispatcherTimer doubleClickTimer = GetClickWaitTimer(d);
        if (doubleClickTimer == null)
        {
          doubleClickTimer = new DispatcherTimer()
          {
            IsEnabled = false          };
          // SystemInformation.DoubleClickTime is in milliseconds, so the timer ticks once one
          // system double-click interval has passed after it is started; with a setting of 500
          // that is half a second.
          doubleClickTimer.Interval = new System.TimeSpan(0, 0, 0, 0, System.Windows.Forms.SystemInformation.DoubleClickTime);
          doubleClickTimer.Tick += (sender, args) =>
          {
            // Stopping first means each start yields a single tick.
            doubleClickTimer.Stop();
            // When SetEditMode is true and no edit is in progress, the tick sets InEditMode on
            // TheListBox; on that list box's first assignment this runs the same change callback,
            // which gives the list box a timer of its own.
            var clickData = doubleClickTimer.Tag as ClickData;
            // Nothing further happens while an edit is already in progress.
            if (clickData.InEditMode) return;

            // give the edit box focus
            if (clickData.SetEditMode == true)
              SetInEditMode(clickData.TheListBox, true);

          };

          SetClickWaitTimer(d, doubleClickTimer);
        }
      }
    }
    #region Attached Properties ActivateCommandProperty
    public static readonly DependencyProperty ActivateCommandProperty =
       DependencyProperty.RegisterAttached("ActivateCommand", typeof(ICommand), typeof(EditElementBehavior),
      new FrameworkPropertyMetadata(OnApplyEditCommandChanged));

    /// <summary>
    /// Set ActivateCommand to element.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="value"></param>
    public static void SetActivateCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(ActivateCommandProperty, value);
    }

    /// <summary>
    ///  Get ActivateCommand from element.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static ICommand GetActivateCommand(UIElement element)
    {
      return (ICommand)element.GetValue(ActivateCommandProperty);
    }

    private static void OnActivateCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }   
    #endregion   

    #region Attached Properties ApplyEditCommandProperty
    public static readonly DependencyProperty ApplyEditCommandProperty =
       DependencyProperty.RegisterAttached("ApplyEditCommand", typeof(ICommand), typeof(EditElementBehavior),
      new FrameworkPropertyMetadata(OnApplyEditCommandChanged));

    /// <summary>
    /// Set ApplyEditCommand to element.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="value"></param>
    public static void SetApplyEditCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(ApplyEditCommandProperty, value);
    }

    /// <summary>
    ///  Get ApplyEditCommand from element.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static ICommand GetApplyEditCommand(UIElement element)
    {
      return (ICommand)element.GetValue(ApplyEditCommandProperty);
    }

    /// <summary>
    /// Attached when the ApplyEditCommandProperty changed.
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnApplyEditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion Attached Properties ApplyEditCommandProperty

    #region Attached Properties CancelEditCommandProperty
    public static readonly DependencyProperty CancelEditCommandProperty =
       DependencyProperty.RegisterAttached("CancelEditCommand", typeof(ICommand), typeof(EditElementBehavior),
      new FrameworkPropertyMetadata(OnCancelEditCommandChanged));

    /// <summary>
    /// Set CancelEditCommand to element.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="value"></param>
    public static void SetCancelEditCommand(FrameworkElement element, ICommand value)
    {
      element.SetValue(CancelEditCommandProperty, value);
    }

    /// <summary>
    ///  Get CancelEditCommand from element.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static ICommand GetCancelEditCommand(UIElement element)
    {
      return (ICommand)element.GetValue(CancelEditCommandProperty);
    }

    /// <summary>
    /// Attached when the CancelEditCommandProperty changed.
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnCancelEditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion Attached Properties CancelEditCommandProperty



    #region SelectItemOnGotFocusProperty 

    /// <summary>
    /// Unlike the other properties here it is a plain bool that defaults to true, so an element
    /// reads true until markup sets it otherwise.
    /// </summary>
    public static readonly DependencyProperty SelectItemOnGotFocusProperty =
        DependencyProperty.RegisterAttached("SelectItemOnGotFocus", typeof(bool), typeof(EditElementBehavior),
        new FrameworkPropertyMetadata(true));

    public static void SetSelectItemOnGotFocus(DependencyObject d, bool value)
    {
      d.SetValue(SelectItemOnGotFocusProperty, value);
    }

    public static bool GetSelectItemOnGotFocus(DependencyObject d)
    {
      return (bool)d.GetValue(SelectItemOnGotFocusProperty);
    }
    #endregion SelectItemOnGotFocusProperty

  }
}
