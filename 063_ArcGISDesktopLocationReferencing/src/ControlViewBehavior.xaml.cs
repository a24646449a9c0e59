using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// ControlView key up down click behavior
    /// </summary>
    internal static class ControlViewBehavior
    {
        /// <summary>
        /// The registered name "LeftClick" is the XAML attribute name. It must match the
        /// SetLeftClick and GetLeftClick accessors for XAML to resolve it.
        /// </summary>
        public static DependencyProperty LeftClickCommandProperty =
            DependencyProperty.RegisterAttached("LeftClick", typeof(ICommand), typeof(ControlViewBehavior),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(LeftClickChanged)));

        /// <summary>
        /// Executes the command with the first DataContext up the tree that it accepts.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="dep">The dep.</param>
        private static void ExecuteCommand(ICommand command, DependencyObject dep)
        {
            // A null command, for example one cleared between subscription and the event, does
            // nothing.
            if (command == null)
                return;

            //now trasverse the visual tree, to get the dependency object having a DataContext
            for (var current = dep; current != null; current = GetParent(current))
            {
                var element = current as FrameworkElement;
                if (element == null)
                    continue;
                // CanExecute may be called once per ancestor, so it should stay cheap and free of
                // side effects.
                if (command.CanExecute(element.DataContext))
                {
                    command.Execute(element.DataContext);

                    // Only the first accepting context is executed. Ancestors that inherit the
                    // same DataContext are not offered it again.
                    break;
                }
            }
        }

        private static DependencyObject GetParent(DependencyObject dep)
        {
            if (dep is Visual)
                return VisualTreeHelper.GetParent(dep);
            return LogicalTreeHelper.GetParent(dep);
        }

        /// <summary>
        /// Sets the item's left-click command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetLeftClick(DependencyObject target, ICommand value)
        {
            target.SetValue(LeftClickCommandProperty, value);
        }

        /// <summary>
        /// Gets the item's left-click command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public static ICommand GetLeftClick(DependencyObject target)
        {
            return target.GetValue(LeftClickCommandProperty) as ICommand;
        }

        /// <summary>
        /// Handle the left-click event of the control.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void LeftClickChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not UIElements get no handler, so the property is stored but never
            // acts.
            var uiElement = target as UIElement;
            if (uiElement != null)
            {
                // Subscribe only on a null to non-null change, and unsubscribe only on the
                // reverse. Swapping one command for another keeps the single existing
                // subscription. The handler reads the current value when the event fires, so it
                // uses the new command.
                if ((e.NewValue != null) && (e.OldValue == null))
                    uiElement.MouseLeftButtonUp += element_MouseLeftButtonUp;
                else if ((e.NewValue == null) && (e.OldValue != null))
                    uiElement.MouseLeftButtonUp -= element_MouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Handles the left-click event of the element control.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private static void element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender is the element the handler was attached to, which holds the command.
            var ui = sender as UIElement;
            if (ui == null)
                return;

            //extract the ICommand stored in the attached property
            var command = GetLeftClick(ui);

            // OriginalSource is the innermost element hit, not the element carrying the property.
            // The search therefore starts there, and the nearest accepting DataContext wins over
            // the outer control's own context.
            var dep = e.OriginalSource as DependencyObject;
            //execute command by passing the DataContext of the control
            ExecuteCommand(command, dep);
        }

        //KeyUp
        public static DependencyProperty KeyUpDownCommandProperty =
            DependencyProperty.RegisterAttached("KeyUpDown", typeof(ICommand), typeof(ControlViewBehavior),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(KeyChanged)));

        /// <summary>
        /// Sets the item's KeyUp command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetKeyUpDown(DependencyObject target, ICommand value)
        {
            target.SetValue(KeyUpDownCommandProperty, value);
        }

        /// <summary>
        /// Gets the item's KeyUp command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>KeyUp ICommand</returns>
        public static ICommand GetKeyUpDown(DependencyObject target)
        {
            return target.GetValue(KeyUpDownCommandProperty) as ICommand;
        }

        /// <summary>
        /// Handle the register KeyUp event of the control.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void KeyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not UIElements get no KeyUp handler, so the property has no effect
            // on them.
            var uiElement = target as UIElement;
            if (uiElement != null)
            {
                if ((e.NewValue != null) && (e.OldValue == null))
                    uiElement.KeyUp += element_KeyUpDown; 
                else if ((e.NewValue == null) && (e.OldValue != null))
                    uiElement.KeyUp -= element_KeyUpDown;
            }
        }

        /// <summary>
        /// Handles the KeyUp event of the element control.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private static void element_KeyUpDown(object sender, KeyEventArgs e)
        {
            // Only the up and down arrow keys trigger the command. Every other key release is
            // ignored.
            if (e.Key != Key.Up && e.Key != Key.Down) return; 

            var ui = sender as UIElement;
            if (ui == null)
                return;
               
            //extract the ICommand stored in the attached property
            var command = GetKeyUpDown(ui);

            var dep = e.OriginalSource as DependencyObject;
            //execute command by passing the DataContext of the control
            ExecuteCommand(command, dep);
        }

        //Left DoubleClick
        public static DependencyProperty LeftDoubleClickCommandProperty =
    DependencyProperty.RegisterAttached("LeftDoubleClick", typeof(ICommand), typeof(ControlViewBehavior),
    new FrameworkPropertyMetadata(null, new PropertyChangedCallback(LeftDoubleClickChanged)));
        /// <summary>
        /// Sets the item's left double-click command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetLeftDoubleClick(DependencyObject target, ICommand value)
        {
            target.SetValue(LeftDoubleClickCommandProperty, value);
        }

        /// <summary>
        /// Gets the item's left-DoubleClick command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public static ICommand GetLeftDoubleClick(DependencyObject target)
        {
            return target.GetValue(LeftDoubleClickCommandProperty) as ICommand;
        }

        /// <summary>
        /// Handle the left double-click event of the control.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void LeftDoubleClickChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // PreviewMouseDoubleClick is defined on Control, so setting this property on any other
            // element has no effect.
            var control = target as Control;
            if (control != null)
            {
                // The preview event tunnels from the root down, so this handler runs before
                // handlers on inner elements. Those inner handlers can no longer stop it.
                if ((e.NewValue != null) && (e.OldValue == null))
                    control.PreviewMouseDoubleClick += control_MouseDoubleClick;
                else if ((e.NewValue == null) && (e.OldValue != null))
                    control.PreviewMouseDoubleClick -= control_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Handles the left-DoubleClick event of the element control.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private static void control_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var ui = sender as UIElement;
            if (ui == null)
                return;

            if (e.ChangedButton != MouseButton.Left)
                return;

            //extract the ICommand stored in the attached property
            var command = GetLeftDoubleClick(ui);

            // The search begins at the element under the pointer, so an inner DataContext that the
            // command accepts is passed instead of the control's own.
            var dep = e.OriginalSource as DependencyObject;
            //execute command by passing the DataContext of the control
            ExecuteCommand(command, dep);
        }
    }
}
