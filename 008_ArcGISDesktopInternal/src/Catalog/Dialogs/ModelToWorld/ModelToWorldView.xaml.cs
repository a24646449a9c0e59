using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Catalog.Dialogs.ModelToWorld
{
    /// <summary>
    /// Interaction logic for ModelToWorldView.xaml
    /// </summary>
    internal partial class ModelToWorldView : MetroWindow
    {
        public ModelToWorldView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Action to take when the ESC key is pressed on the control
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return;

            ModelToWorldViewModel vm = base.DataContext as ModelToWorldViewModel;
            // Without a ModelToWorldViewModel as DataContext, Escape is ignored and the window
            // stays open.
            if (vm == null)
                return;

            // The result is set before closing, so the dialog reports cancellation.
            vm.DialogResult = false;
            e.Handled = true;
            this.Close();
        }
    }
}
