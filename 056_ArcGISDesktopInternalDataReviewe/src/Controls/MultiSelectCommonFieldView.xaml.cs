using System.Windows;
using System.Windows.Controls;
namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
    /// <summary>
    /// A control for selecting multiple common fields.
    /// </summary>
    internal partial class MultiSelectCommonFieldView : UserControl
    {
        private MultiSelectCommonFieldVM _commonFieldsViewModel;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MultiSelectCommonFieldView()
        {
            // The view model is created before InitializeComponent so the grid can be bound to it
            // right after the XAML is loaded.
            _commonFieldsViewModel = new MultiSelectCommonFieldVM();
            InitializeComponent();
            // Only the grid gets this data context, so bindings on the UserControl itself still
            // resolve against whatever context the host supplies.
            CommonFieldGrid.DataContext = _commonFieldsViewModel;
        }

        /// <summary>
        /// Maintains a view model to handle the view's data members.
        /// </summary>
        internal MultiSelectCommonFieldVM ControlDataContext
        {
            // The registered default is a single instance built once in the metadata, so every
            // view that never sets this property shares that same object.
            get { return (MultiSelectCommonFieldVM)GetValue(ControlDataContextProperty); }
            set { SetValue(ControlDataContextProperty, value); }
        }

        /// <summary>
        /// Identifies the ControlDataContext dependency property
        /// </summary>
        public static readonly DependencyProperty ControlDataContextProperty =
            DependencyProperty.Register("ControlDataContext", typeof(MultiSelectCommonFieldVM), typeof(MultiSelectCommonFieldView), new PropertyMetadata(new MultiSelectCommonFieldVM()));
    }
}
