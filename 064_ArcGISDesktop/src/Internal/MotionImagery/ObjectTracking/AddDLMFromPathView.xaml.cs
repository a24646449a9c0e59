/*
 * Code-behind for a MetroWindow that only loads its XAML through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
    internal partial class AddDLMFromPathView : MetroWindow
    {

        public AddDLMFromPathView()
        {
            InitializeComponent();
        }

    }
}
