/*
 * An internal sealed user control whose constructor only calls InitializeComponent to build the
 * content declared in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
    /// <summary>
    /// Interaction logic for TravelModeControl.xaml
    /// </summary>
    internal sealed partial class TravelModeControl : UserControl
    {
        public TravelModeControl()
        {
            this.InitializeComponent();
        }
    }
}
