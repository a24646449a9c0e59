/*
 * Code-behind for the data workspace selection window, a MetroWindow whose constructor only loads
 * its XAML-defined layout through InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectDataWorkspaceDialogView.xaml
    /// </summary>
    internal partial class SelectDataWorkspaceDialogView : MetroWindow
    {
        public SelectDataWorkspaceDialogView()
        {
            InitializeComponent();
        }
    }
}
