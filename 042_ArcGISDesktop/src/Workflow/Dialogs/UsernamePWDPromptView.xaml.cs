/*
 * Code-behind for the username and password prompt window, a MetroWindow whose constructor only
 * loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// Interaction logic for UsernamePWDPromptView.xaml
    /// </summary>
    internal partial class UsernamePWDPromptView : MetroWindow
    {
        public UsernamePWDPromptView()
        {
            InitializeComponent();
        }
    }
}
