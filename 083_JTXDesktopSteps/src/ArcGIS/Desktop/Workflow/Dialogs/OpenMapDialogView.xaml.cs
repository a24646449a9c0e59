/*
 * Code-behind for a MetroWindow dialog whose constructor only loads its XAML layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// Interaction logic for OpenMapDialogView.xaml
    /// </summary>
    internal partial class OpenMapDialogView : MetroWindow
    {
        public OpenMapDialogView()
        {
            // Named XAML controls stay unset until InitializeComponent runs, so keep it first.
            InitializeComponent();
        }
    }
}
