/*
 * Window code-behind whose constructor only loads the layout and controls defined in XAML.
 */
namespace ArcGIS.Desktop.Internal.Workflow.Dialogs {

    internal partial class OpenMapDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {

        public OpenMapDialogView() {
            InitializeComponent();
        }
    }
}
