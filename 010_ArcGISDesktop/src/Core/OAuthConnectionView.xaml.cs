/*
 * Code-behind for a WPF view whose only logic is loading its XAML-declared content when
 * constructed.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using RadioButton = System.Windows.Controls.RadioButton;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for OAuthConnectionView.xaml
    /// </summary>
    internal partial class OAuthConnectionView
    {

        public OAuthConnectionView()
        {
            // Builds the markup's controls; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
