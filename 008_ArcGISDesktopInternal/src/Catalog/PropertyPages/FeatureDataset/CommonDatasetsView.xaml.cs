/*
 * Code-behind for a WPF user control that loads its XAML content and exposes a bindable
 * FeatureClassList dependency property of DatasetItemViewModel entries, which stays null until a
 * parent sets or binds it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureDataset
{
    public partial class CommonDatasetsView : UserControl
    {
        public CommonDatasetsView()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty FeatureClassListProperty = DependencyProperty.Register(
              "FeatureClassList", typeof(ObservableCollection<DatasetItemViewModel>), typeof(CommonDatasetsView),
                  new PropertyMetadata(null));

        /// <summary>
        /// The CLR wrapper reads and writes through the dependency property, so bindings, styles
        /// and direct assignment all share one stored value.
        /// </summary>
        public ObservableCollection<DatasetItemViewModel> FeatureClassList
        {
            get { return (ObservableCollection<DatasetItemViewModel>)GetValue(FeatureClassListProperty); }
            set { SetValue(FeatureClassListProperty, value); }
        }
    }
}
