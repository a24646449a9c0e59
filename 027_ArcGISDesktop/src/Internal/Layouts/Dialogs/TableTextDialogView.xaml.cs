/*
 * Code-behind for a table text window, a MetroWindow whose constructor loads its markup-defined
 * layout through InitializeComponent before the window can be shown.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
    /// <summary>
    /// Interaction logic for TableTextDialogView.xaml
    /// </summary>
    internal partial class TableTextDialogView : MetroWindow
    {

        public TableTextDialogView()
        {
            InitializeComponent();
        }

        ~TableTextDialogView()
        {
        }
    }
}
