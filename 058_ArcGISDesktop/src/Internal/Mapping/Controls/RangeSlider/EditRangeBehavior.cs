/*
 * Attached properties that turn a FrameworkElement into a keyboard- and mouse-driven editor for
 * one range entry. The first time IsEditingName is set, the element gets KeyDown and
 * PreviewMouseLeftButtonDown handlers. These read the element's Tag as a RangeViewModel and do
 * nothing if there is none, if it has no field-info model, or if that model is already editing.
 * Otherwise keys and clicks toggle IsEditingName and run the Delete, ApplyEdit, CancelEdit and
 * EditValues commands. Each command is read from the sender itself and is given its DataContext,
 * so it must be attached to the same element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
    internal static class EditRangeBehavior
    {
        /// <summary>
        /// Nullable with a null default, so "never set" stays distinct from false; the change
        /// callback uses that null to know when to attach its handlers.
        /// </summary>
        public static readonly DependencyProperty IsEditingNameProperty =
           DependencyProperty.RegisterAttached("IsEditingName", typeof(bool?), typeof(EditRangeBehavior), new FrameworkPropertyMetadata(null, StatusBindingPropertyChanged));

        /// <summary>
        /// A null element is ignored, and this setter can only store true or false, never null.
        /// </summary>
        public static void SetIsEditingName(FrameworkElement element, bool value)
        {
            if (element != null)
            {
                element.SetValue(IsEditingNameProperty, value);
            }
        }

        /// <summary>
        /// Returns null until the property has been set on the element.
        /// </summary>
        public static bool? GetIsEditingName(UIElement element)
        {
            return (bool?)element.GetValue(IsEditingNameProperty);
        }

        /// <summary>
        /// Handlers are attached only when the old value is null, so later true/false toggles add
        /// no further handlers.
        /// </summary>
        private static void StatusBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                if (target != null && e.OldValue == null)
                {
                    target.KeyDown += new KeyEventHandler(delegate (object sender, KeyEventArgs args)
                    {
                        FrameworkElement fe = (FrameworkElement)sender;

                        var rvm = fe.Tag as RangeViewModel;
                        // Keyboard input is ignored while the field-info model is in its own edit
                        // mode or the Tag is not a RangeViewModel.
                        if (rvm == null || rvm.Base.FieldInfoViewModel == null || rvm.Base.FieldInfoViewModel.IsEditing)
                            return;

                        switch (args.Key)
                        {
                            // The key is marked handled even when no delete command is attached or
                            // it cannot execute, so Delete does not reach other handlers.
                            case Key.Delete:
                                ICommand deleteCommand = fe.GetValue(DeleteCommandProperty) as ICommand;
                                if (deleteCommand != null && deleteCommand.CanExecute(fe.DataContext))
                                {
                                    deleteCommand.Execute(fe.DataContext);
                                }
                                args.Handled = true;
                                break;
                            case Key.F2:
                                SetIsEditingName(fe, true);
                                args.Handled = true;
                                break;
                            // Return acts only in name-edit mode and, unlike Escape, does not
                            // clear IsEditingName here.
                            case Key.Return:
                                if (GetIsEditingName(fe) == true)
                                {
                                    ICommand applyCommand = fe.GetValue(ApplyEditCommandProperty) as ICommand;
                                    if (applyCommand != null && applyCommand.CanExecute(fe.DataContext))
                                    {
                                        applyCommand.Execute(fe.DataContext);
                                    }
                                    args.Handled = true;
                                }
                                break;
                            // The cancel command runs without a CanExecute check, and edit mode is
                            // left whether or not a command is attached.
                            case Key.Escape:
                                if (GetIsEditingName(fe) == true)
                                {
                                    ICommand cancelCommand = fe.GetValue(CancelEditCommandProperty) as ICommand;
                                    if (cancelCommand != null)
                                    {
                                        cancelCommand.Execute(fe.DataContext);
                                    }
                                    SetIsEditingName(fe, false);
                                    args.Handled = true;
                                }
                                break;
                            default:
                                args.Handled = false;
                                break;
                        }
                    });

                    // The preview (tunnelling) event sees the click before child elements such as
                    // a text box handle it.
                    target.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(delegate (object sender, MouseButtonEventArgs args)
                    {
                        // Clicks on or inside a Button are left alone so the button's own click
                        // still works.
                        if (IsButton(args.OriginalSource as FrameworkElement))
                        {
                            return;
                        }
                        FrameworkElement fe = (FrameworkElement)sender;

                        var rvm = fe.Tag as RangeViewModel;
                        if (rvm == null || rvm.Base.FieldInfoViewModel == null || rvm.Base.FieldInfoViewModel.IsEditing)
                            return;

                        // status is the edit state the click asks for: a single click asks for
                        // true and a double-click for false.
                        bool  status = true;
                        if (args.ClickCount == 2)
                        {
                            status = false;
                        }
                        // State changes only from the opposite value: editing plus a double-click
                        // gives false, and not editing plus a single click gives true. A single
                        // click while already editing changes nothing and is not marked handled,
                        // so it passes on to the child.
                        if (GetIsEditingName(fe) == true && status == false || GetIsEditingName(fe) == false && status == true)
                        {
                            SetIsEditingName(fe, status);
                            args.Handled = true;
                        }

                        // A double-click runs the values command even when the state above did not
                        // change.
                        if (args.ClickCount == 2)
                        {
                            ICommand cmd = fe.GetValue(EditValuesCommandProperty) as ICommand;
                            if (cmd != null && cmd.CanExecute(fe.DataContext))
                            {
                                cmd.Execute(fe.DataContext);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Climbs the logical Parent, falling back to TemplatedParent, until it finds a Button or
        /// the chain ends; each step also checks the element's own parent and templated parent.
        /// </summary>
        private static bool IsButton(FrameworkElement fe)
        {
            if (fe == null)
                return false;

            if (fe is Button || fe.Parent is Button || fe.TemplatedParent is Button)
                return true;

            var parent = fe.Parent ?? fe.TemplatedParent;
            return IsButton(parent as FrameworkElement);
        }

        /// <summary>
        /// Command run on a double-click, with the element's DataContext as its parameter.
        /// </summary>
        public static readonly DependencyProperty EditValuesCommandProperty =
           DependencyProperty.RegisterAttached("EditValuesCommand", typeof(ICommand), typeof(EditRangeBehavior));

        public static void SetEditValuesCommand(FrameworkElement element, ICommand value)
        {
            element.SetValue(EditValuesCommandProperty, value);
        }

        public static ICommand GetEditValuesCommand(UIElement element)
        {
            return (ICommand)element.GetValue(EditValuesCommandProperty);
        }

        /// <summary>
        /// Command run when Return is pressed in name-edit mode, if it can execute.
        /// </summary>
        public static readonly DependencyProperty ApplyEditCommandProperty =
           DependencyProperty.RegisterAttached("ApplyEditCommand", typeof(ICommand), typeof(EditRangeBehavior));

        public static void SetApplyEditCommand(FrameworkElement element, ICommand value)
        {
            element.SetValue(ApplyEditCommandProperty, value);
        }

        public static ICommand GetApplyEditCommand(UIElement element)
        {
            return (ICommand)element.GetValue(ApplyEditCommandProperty);
        }

        /// <summary>
        /// Command run when Escape is pressed in name-edit mode, before edit mode is cleared.
        /// </summary>
        public static readonly DependencyProperty CancelEditCommandProperty =
           DependencyProperty.RegisterAttached("CancelEditCommand", typeof(ICommand), typeof(EditRangeBehavior));

        public static void SetCancelEditCommand(FrameworkElement element, ICommand value)
        {
            element.SetValue(CancelEditCommandProperty, value);
        }

        public static ICommand GetCancelEditCommand(UIElement element)
        {
            return (ICommand)element.GetValue(CancelEditCommandProperty);
        }

        /// <summary>
        /// Command run when Delete is pressed, if it can execute.
        /// </summary>
        public static readonly DependencyProperty DeleteCommandProperty =
          DependencyProperty.RegisterAttached("DeleteCommand", typeof(ICommand), typeof(EditRangeBehavior));

        public static void SetDeleteCommand(FrameworkElement element, ICommand value)
        {
            element.SetValue(DeleteCommandProperty, value);
        }

        public static ICommand GetDeleteCommand(UIElement element)
        {
            return (ICommand)element.GetValue(DeleteCommandProperty);
        }
    }
}
