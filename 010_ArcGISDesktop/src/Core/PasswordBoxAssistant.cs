using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{

    /// <summary>
    /// Simple assistant to bind a password box to a string
    /// </summary>
    internal static class PasswordBoxAssistant
    {
        /// <summary>
        /// This is the string that a view model binds to. WPF does not let PasswordBox.Password
        /// take part in data binding, so this attached property carries the value instead.
        /// </summary>
        public static readonly DependencyProperty BoundPassword =
           DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant),
              new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        /// <summary>
        /// The box is only synchronised once this is set to true on a PasswordBox. Setting it to
        /// false removes the PasswordChanged handler again.
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword",
            typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// Set while a value typed by the user is being pushed into BoundPassword. It stops that
        /// push from being written back into the box, which would reset the caret.
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxAssistant),
                new PropertyMetadata(false));

        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as PasswordBox;

            // only handle this event when the property is attached to a PasswordBox 
            // and when the BindPassword attached property has been set to true 
            if (box == null || !GetBindPassword(d))
            {
                // A BoundPassword set on a box without BindPassword is stored but never shown in
                // the box.
                return;
            }

            // avoid recursive updating by ignoring the box's changed event 
            box.PasswordChanged -= HandlePasswordChanged;

            string newPassword = (string)e.NewValue;

            // When this change came from the box itself, the box already holds the value.
            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            // The handler is attached again even if BindPassword was false before. This is
            // harmless, because the removal above comes first and so it is never added twice.
            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // when the BindPassword attached property is set on a PasswordBox, 
            // start listening to its PasswordChanged event 

            PasswordBox box = dp as PasswordBox;

            if (box == null)
            {
                return;
            }

            bool wasBound = (bool)e.OldValue;
            bool needToBind = (bool)e.NewValue;

            // The old handler is removed before a new one is added, so toggling the property never
            // leaves two handlers on the event.
            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox box = sender as PasswordBox;

            // set a flag to indicate that we're updating the password 
            SetUpdatingPassword(box, true);
            // push the new password into the BoundPassword property 
            SetBoundPassword(box, box.Password);
            // The flag is cleared again so that later changes from the view model reach the box.
            SetUpdatingPassword(box, false);
        }

        public static void SetBindPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(UpdatingPassword, value);
        }
    }
}
