/*
 * Gives a FrameworkElement keyboard-driven renaming through three attached properties. InEditMode
 * holds the edit state, and ApplyEditCommand and CancelEditCommand hold commands that are read
 * from that same element. The first time InEditMode gets a value on an element, a KeyDown handler
 * is attached to it. From then on, F2 enters edit mode, Enter applies the change and leaves edit
 * mode, and Escape cancels and leaves edit mode. Both commands are looked up when the key is
 * pressed, so they can be bound or replaced after the handler is attached.
 */
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal static class EditNameBehavior
  {
    #region Public members to expose
    public static readonly DependencyProperty InEditModeProperty =
        DependencyProperty.RegisterAttached("InEditMode", typeof(bool?), typeof(EditNameBehavior),
        new FrameworkPropertyMetadata(InEditModeBindingPropertyChanged));

    public static void SetInEditMode(FrameworkElement element, bool value)
    {
      if (element == null)
        return;

      element.SetValue(InEditModeProperty, value);
    }
    /// <summary>
    /// Returns null until InEditMode has been set on the element, because the nullable property is
    /// registered without a default value.
    /// </summary>
    public static bool? GetInEditMode(UIElement element)
    {
      return (bool?)element.GetValue(InEditModeProperty);
    }

    #endregion


    private static void InEditModeBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var element = d as FrameworkElement;
      // OldValue is null only on the first assignment, since every later write stores true or
      // false. This keeps one KeyDown handler per element however often edit mode toggles.
      if (element != null && e.OldValue == null)
      {
        element.KeyDown += ((sender, args) =>
        {
          var fe = (FrameworkElement)sender;
          switch (args.Key)
          {
            case Key.Enter:
              var applyCmd = fe.GetValue(ApplyEditCommandProperty) as ICommand;
              // Edit mode ends only when an apply command exists and can execute. For example,
              // Enter on a name the command rejects keeps the editor open, yet the key is still
              // marked handled.
              if (applyCmd != null && applyCmd.CanExecute(null))
              {
                applyCmd.Execute(null);
                SetInEditMode(fe, false);
              }
              args.Handled = true;
              break;
            //pressing Esc should only allow property value to retain its original value
            //and not lose focus
            //the former is handled by wpf binding and the line below sink the key handling
            //so Esc key will not cause loss of focus
            case Key.Escape:
              var cancelCmd = fe.GetValue(CancelEditCommandProperty) as ICommand;
              if (cancelCmd != null && cancelCmd.CanExecute(null))
              {
                cancelCmd.Execute(null);
              }

              // Unlike Enter, Escape always leaves edit mode, whether or not a cancel command is
              // present or able to run.
              SetInEditMode(fe, false);
              args.Handled = true;
              break;
            case Key.F2:
              // Renaming is blocked only when DataContext is a RasterFunctionCategoryViewModel for
              // a system category. Any other data context can always enter edit mode with F2.
              var categoryVM = fe.DataContext as RasterFunctionCategoryViewModel;
              //System category items cannot be renamed
              if (categoryVM != null && categoryVM.IsSystemCategory)
              {
                args.Handled = true;
                return;
              }

              SetInEditMode(fe, true);
              args.Handled = true;
              break;
            default:
              // Every other key is left unhandled, so ordinary typing still reaches the element.
              args.Handled = false;
              break;
          }
        });
      }
    }

    #region Focus command for apply
    public static readonly DependencyProperty ApplyEditCommandProperty =
        DependencyProperty.RegisterAttached("ApplyEditCommand", typeof(ICommand), typeof(EditNameBehavior),
            new FrameworkPropertyMetadata(OnApplyEditCommandChanged));

    public static void SetApplyEditCommand(FrameworkElement element, bool value)
    {
      element.SetValue(ApplyEditCommandProperty, value);
    }
    public static ICommand GetApplyEditCommand(UIElement element)
    {
      return (ICommand)element.GetValue(ApplyEditCommandProperty);
    }
    private static void OnApplyEditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {

    }
    #endregion

    #region Focus command for escape
    public static readonly DependencyProperty CancelEditCommandProperty =
    DependencyProperty.RegisterAttached("CancelEditCommand", typeof(ICommand), typeof(EditNameBehavior),
        new FrameworkPropertyMetadata(OnCancelEditCommandChanged));

    public static void SetCancelEditCommand(FrameworkElement element, bool value)
    {
      element.SetValue(CancelEditCommandProperty, value);
    }
    public static ICommand GetCancelEditCommand(UIElement element)
    {
      return (ICommand)element.GetValue(CancelEditCommandProperty);
    }
    private static void OnCancelEditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    #endregion
  }
}
