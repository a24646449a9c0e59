/*
 * Code-behind for an icon picker control: its two button handlers forward to the
 * CategoryIconPickerViewModel in DataContext and do nothing when the DataContext is null or of
 * another type.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Interaction logic for CategoryIconPicker.xaml
    /// </summary>
    public partial class CategoryIconPicker : UserControl
    {
        public CategoryIconPicker()
        {
            InitializeComponent();
        }

        private void btnLoadFromFile_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CategoryIconPickerViewModel;
            vm?.LoadFromFile();
        }
        private void btnApplySymbol_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as CategoryIconPickerViewModel;
            vm?.ApplySymbolAsync();
        }
    }
}
