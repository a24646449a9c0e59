/*
 * Code-behind for a MetroWindow; its only work is loading the XAML layout through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
    internal partial class ObjectToFeaturesDialogView : MetroWindow
    {
        public ObjectToFeaturesDialogView()
        {
            InitializeComponent();
        }

    }
}
