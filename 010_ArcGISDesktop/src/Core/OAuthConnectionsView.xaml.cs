using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for OAuthConnectionsView.xaml
    /// </summary>
    internal partial class OAuthConnectionsView : UserControl
    {
        

        public OAuthConnectionsView()
        {
            // Wires up the SizeChanged handlers declared in the XAML.
            InitializeComponent();
        }

        // Keep the column headers at a minimum width
        private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The header tagged "optionsHeader" always keeps a width of 60.
            if ( ((GridViewColumnHeader)sender).Tag?.ToString() == "optionsHeader")
            {
                e.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 60;
                // Returning here pins the tagged header even when it is widened, so it never
                // reaches the minimum check below.
                return;
            }

            // All other columns are kept at a minimum width of 60.
            var newWidth = e.NewSize.Width;
            // A drag to 45 snaps back to 60, and 60 itself is also reset, while 61 and wider stay
            // as dragged.
            if (newWidth <= 60)
            {
                e.Handled = true;
                ((GridViewColumnHeader)sender).Column.Width = 60;
            }
        }
    }
}
