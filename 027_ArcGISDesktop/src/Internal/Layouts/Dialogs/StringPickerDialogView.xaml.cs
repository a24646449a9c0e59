/*
 * Code-behind for a string picker window, a MetroWindow whose constructor just loads its
 * markup-defined content with InitializeComponent; no other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
    /// <summary>
    /// Interaction logic for StringPickerDialogView.xaml
    /// </summary>
    internal partial class StringPickerDialogView : MetroWindow
    {
        public StringPickerDialogView()
        {
            InitializeComponent();
        }
    }
}
