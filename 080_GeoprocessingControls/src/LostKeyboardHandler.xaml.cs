/*
 * Copies a PasswordBox's text into its gpPassword data context when the box loses keyboard focus,
 * because WPF cannot data-bind PasswordBox.Password.
 */
using System.Windows;
using System.Windows.Controls;

namespace Geoprocessing.Controls
{
    internal partial class LostKeybordFocusHandler : ResourceDictionary
    {
        private void HandleLostKeybordFocus(object sender, RoutedEventArgs e)
        {
            // Update text box values when the user has to leave the field
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                // Other elements or data contexts are ignored.
                gpPassword gpPassword = (sender as FrameworkElement).DataContext as gpPassword;
                if (gpPassword != null)
                {
                    gpPassword.Value = passwordBox.Password;
                }
            }
        }
    }
}
