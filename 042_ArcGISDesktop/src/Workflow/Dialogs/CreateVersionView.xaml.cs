/*
 * Code-behind for a window derived from MetroWindow, whose constructor only loads the layout
 * defined in its XAML.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateVersionView.xaml
    /// </summary>
    internal partial class CreateVersionView : MetroWindow
    {
        public CreateVersionView()
        {
            InitializeComponent();
        }

    }
}
