/*
 * Partial WPF window whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Dialogs
{
    internal partial class ConfirmationView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ConfirmationView()
        {
            // Must run first, because named XAML elements stay null until it does.
            InitializeComponent();
        }
    }
}
