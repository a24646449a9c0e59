/*
 * Shows a prompt window where the user picks one product specification from a list, and closes
 * with a true dialog result when the button handler runs. The window binds to itself and raises
 * change notifications for both the list and the selection. Assigning a non-empty list selects its
 * first entry, so a caller that sets the list before showing the window gets a default selection.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Interaction logic for ProductSpecificationPromptWindow.xaml
    /// </summary>
    public partial class ProductSpecificationPromptWindow : ProWindow, INotifyPropertyChanged
    {
        private ObservableCollection<string> _productSpecifications;
        private string _selectedProductSpecification;

        public ProductSpecificationPromptWindow()
        {
            InitializeComponent();
            // Making the window its own data context lets the XAML bind directly to
            // ProductSpecifications and SelectedProductSpecification.
            this.DataContext = this;
        }

        public ObservableCollection<string> ProductSpecifications
        {
            get { return _productSpecifications; }
            set
            {
                if (_productSpecifications != value)
                {
                    _productSpecifications = value;
                    OnPropertyChanged("ProductSpecifications");
                    // A null or empty list leaves the earlier selection as it was; assigning ["A",
                    // "B"] selects "A".
                    if (value != null && value.Count > 0)
                    {
                        SelectedProductSpecification = value[0];
                    }
                }
            }
        }

        public string SelectedProductSpecification
        {
            get { return _selectedProductSpecification; }
            set
            {
                // The equality check means assigning the current value raises no notification.
                if (_selectedProductSpecification != value)
                {
                    _selectedProductSpecification = value;
                    OnPropertyChanged("SelectedProductSpecification");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name only when no argument is given, and both
        /// setters here pass their names explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, setting DialogResult closes it and ShowDialog
            // returns true to the caller.
            this.DialogResult = true;
        }
    }
}
