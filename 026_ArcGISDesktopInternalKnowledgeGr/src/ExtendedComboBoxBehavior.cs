using System.Linq;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Implements an extended behavior for opening and closing the <see cref="ComboBox"/> control drop-down.
    /// </summary>
    /// <remarks>
    /// This class provides behaviors that are useful if the ComboBox control is used as a list box
    /// that always should be visible and updated based on the selection in another view. An example
    /// is a layer selector control which lists the layers from the active map as a ComboBox and updates
    /// the selected layer layer based on the selection in the contents pane.
    /// </remarks>
    internal class ExtendedComboBoxBehavior : Behavior<ComboBox>
    {
        /// <summary>
        /// Adding this behavior to a ComboBox will cause the drop-down to be opened upon the first change of
        /// the <see cref="UIElement.IsVisibleProperty"/> from false to true and remain open.
        /// If mouse- and keyboard-interactions will be initiated by the user, it still can close the ComboBox
        /// in a raw way. But if getting hidden and shown again, the control will remain open.
        /// </summary>
        public bool DropDownOpenInitially
        {
            get { return (bool)GetValue(DropDownOpenInitiallyProperty); }
            set { SetValue(DropDownOpenInitiallyProperty, value); }
        }

        /// <summary>
        /// The default false keeps the ComboBox behaving normally unless the flag is set; this flag
        /// is also written back by the behavior itself after the first mouse-up.
        /// </summary>
        public static readonly DependencyProperty DropDownOpenInitiallyProperty =
            DependencyProperty.Register("DropDownOpenInitially", typeof(bool),
                typeof(ExtendedComboBoxBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Adding this behavior to a ComboBox will cause the drop-down to be opened after the ComboBox gained keyboard focus,
        /// which only affects keyboard but not mouse interaction.
        /// This behavior can support the end-user to easily have a list-box-like control for selection.
        /// </summary>
        public bool OpensOnFocus
        {
            get { return (bool)GetValue(OpensOnFocusProperty); }
            set { SetValue(OpensOnFocusProperty, value); }
        }

        /// <summary>
        /// Default false; when true, only keyboard focus entering the ComboBox or its children
        /// opens the drop-down.
        /// </summary>
        public static readonly DependencyProperty OpensOnFocusProperty =
            DependencyProperty.Register("OpensOnFocus", typeof(bool),
                typeof(ExtendedComboBoxBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Adding this behavior to a ComboBox will cause the drop-down to be closed the moment one presses the 
        /// Tab key to move the keyboard focus away from the ComboBox.
        /// For intuitive usage in combination with <see cref="OpensOnFocus"/>, this can support keyboard navigation,
        /// so that users can move the keyboard focus between multiple ComboBox elements without having several
        /// drop-downs opened at the same time.
        /// </summary>
        public bool ClosesOnTab
        {
            get { return (bool)GetValue(ClosesOnTabProperty); }
            set { SetValue(ClosesOnTabProperty, value); }
        }

        /// <summary>
        /// Default false; when true, Tab pressed inside the ComboBox closes the drop-down whether
        /// Shift is held or not.
        /// </summary>
        public static readonly DependencyProperty ClosesOnTabProperty =
            DependencyProperty.Register("ClosesOnTab", typeof(bool),
                typeof(ExtendedComboBoxBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Attaches the event handlers needed for the functionality of this behavior.
        /// </summary>
        protected override void OnAttached()
        {
            // event handling for DropDownOpenInitially
            AssociatedObject.IsVisibleChanged += AssociatedObject_IsVisibleChanged;
            // MouseUp is subscribed together with IsVisibleChanged because it is the only place
            // DropDownOpenInitially is turned off.
            AssociatedObject.MouseUp += AssociatedObject_MouseUp;

            // event handling for OpensOnFocus
            AssociatedObject.IsKeyboardFocusWithinChanged += AssociatedObject_IsKeyboardFocusWithinChanged;

            // event handling for ClosesOnTab
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;

            base.OnAttached();
        }

        /// <summary>
        /// Detaches the event handlers to clean up.
        /// </summary>
        protected override void OnDetaching()
        {
            // Each handler attached in OnAttached is removed here so the ComboBox does not keep
            // the behavior alive after detaching.
            AssociatedObject.IsVisibleChanged -= AssociatedObject_IsVisibleChanged;
            AssociatedObject.MouseUp -= AssociatedObject_MouseUp;
            AssociatedObject.IsKeyboardFocusWithinChanged -= AssociatedObject_IsKeyboardFocusWithinChanged;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;

            base.OnDetaching();
        }

        /// <summary>
        /// Based on the value of <see cref="DropDownOpenInitially"/>, closes the drop-down
        /// if the parent element visibility changed from visible to hidden
        /// or opens it if the visibility changed from hidden to visible.
        /// </summary>
        private void AssociatedObject_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding always closes the drop-down regardless of any flag. Reopening on show depends
            // on DropDownOpenInitially still being true, so once a mouse-up has cleared it, hide
            // and show leaves the list closed.
            if (AssociatedObject.IsDropDownOpen && !AssociatedObject.IsVisible)
            {
                // collapse the drop-down if was expanded
                AssociatedObject.IsDropDownOpen = false;
            }
            else if (!AssociatedObject.IsDropDownOpen && AssociatedObject.IsVisible && DropDownOpenInitially)
            {
                // reopen the drop-down only while it is still meant to be open initially
                AssociatedObject.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// If <see cref="DropDownOpenInitially"/> is used, this sets the initialization flag to false,
        /// so that later mouse interaction will close the drop-down.
        /// </summary>
        private void AssociatedObject_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up with the drop-down already closed changes nothing, including the
            // DropDownOpenInitially flag.
            if (AssociatedObject.IsDropDownOpen)
            {
                // The first mouse-up while DropDownOpenInitially is true only clears the flag and
                // leaves the list open, so the initial open survives one click; from the second
                // click on, the drop-down is closed. Clearing the flag also stops later
                // IsVisibleChanged events from reopening it.
                if (DropDownOpenInitially)
                    DropDownOpenInitially = false;
                else
                    AssociatedObject.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Based on <see cref="OpensOnFocus"/>, opens the drop-down on gaining keyboard focus.
        /// </summary>
        private void AssociatedObject_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (OpensOnFocus)
            {
                var newValue = e.NewValue;
                // NewValue is boxed; only the transition into focus-within (true) opens the
                // drop-down, and losing focus never closes it here.
                if (newValue is bool @bool && @bool)
                {
                    // use dispatched operation to ensure this only happens after the possible other events like VisibilityChanged
                    AssociatedObject.Dispatcher.Invoke(() =>
                    {
                        // Visibility is re-checked inside the dispatched callback because it may
                        // have changed between the focus event and the callback running; opening a
                        // drop-down on a hidden ComboBox would leave a popup detached from any
                        // visible owner.
                        if (AssociatedObject.IsVisible)
                        {
                            // only open if the element is currently visible
                            AssociatedObject.IsDropDownOpen = true;
                        }
                    }, System.Windows.Threading.DispatcherPriority.Loaded);
                }
            }
        }

        /// <summary>
        /// Based on <see cref="ClosesOnTab"/>, closes the drop-down if the Tab key is pressed.
        /// </summary>
        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This runs on the preview (tunneling) pass, so the drop-down is closed before the Tab
            // key moves focus; combined with OpensOnFocus the next ComboBox can then open its own
            // list without two being open at once.
            if (e.Key == Key.Tab && ClosesOnTab)
            {
                // Close drop-down if tab away by keyboard from the combobox.
                // It is the assumption that this leaves other combo boxes in similar behavior
                // focused and opening the drop-down afterwards.
                AssociatedObject.IsDropDownOpen = false;
            }
        }
    }
}
