using System.Windows;

namespace ArcGIS.Desktop.Defense.Common.Views
{
    /// <summary>Dialog picking a style item from the project's styles; its data context is a SymbolPickerControlViewModel.</summary>
    internal partial class SymbolPickerControl : ArcGIS.Desktop.Framework.Controls.ProWindow
    {
        public SymbolPickerControl()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
