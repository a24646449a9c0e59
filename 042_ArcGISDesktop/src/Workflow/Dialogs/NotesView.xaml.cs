/*
 * Code-behind for a window derived from FloatingWindow, whose constructor only loads the layout
 * defined in its XAML.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    /// <summary>
    /// Interaction logic for NotesView.xaml
    /// </summary>
    internal partial class NotesView : FloatingWindow
    {
        public NotesView()
        {
            InitializeComponent();
        }
    }
}
