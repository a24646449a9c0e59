/*
 * Keeps an info label in step with the chosen cache option: clicking the server button shows the
 * "added" message, clicking the client button shows the "removed" message, and on load the text is
 * set from the server button's state without changing visibility.
 */
using ArcGIS.Desktop.Sharing.Views;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for CacheFieldsConfiguration.xaml
    /// </summary>
    internal partial class CacheFieldsConfiguration : UserControl
    {
        public CacheFieldsConfiguration()
        {
            InitializeComponent();
        }

        private void cacheOnServerRB_Clicked(object sender, RoutedEventArgs e)
        {
            // Content is typed object, so this compares references and returns early only when the
            // label already holds this same resource string.
            if (sceneBuddyFSInfoLabel.Content == SharingPaneViewRes.AssociatedFSAdded)
                return;
            sceneBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSAdded;
            sceneBuddyFSInfoLabel.Visibility = Visibility.Visible;
        }

        private void cacheOnClientRB_Click(object sender, RoutedEventArgs e)
        {
            if (sceneBuddyFSInfoLabel.Content == SharingPaneViewRes.AssociatedFSRemoved)
                return;
            sceneBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSRemoved;
            sceneBuddyFSInfoLabel.Visibility = Visibility.Visible;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so a null or false state falls through to the removed message.
            if (cacheOnServerRB.IsChecked.Equals(true))
            {
                sceneBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSAdded;
                return;
            }
            sceneBuddyFSInfoLabel.Content = SharingPaneViewRes.AssociatedFSRemoved;                      
        }

       
    }
}
