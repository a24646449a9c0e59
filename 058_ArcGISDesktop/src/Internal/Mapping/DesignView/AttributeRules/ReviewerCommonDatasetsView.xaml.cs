/*
 * Shows the OverlayEvents collection of dataset items in a list box; whoever hosts the control
 * supplies the collection through the dependency property.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class ReviewerCommonDatasetsView : System.Windows.Controls.UserControl
	{
		public static readonly DependencyProperty OverlayEventsProperty = DependencyProperty.Register(
			nameof(OverlayEvents), typeof(ObservableCollection<ReviewerDatasetItemViewModel>), typeof(ReviewerCommonDatasetsView), new PropertyMetadata(null));

		public ObservableCollection<ReviewerDatasetItemViewModel> OverlayEvents
		{
			get { return (ObservableCollection<ReviewerDatasetItemViewModel>)GetValue(OverlayEventsProperty); }
			set { SetValue(OverlayEventsProperty, value); }
		}

		public ReviewerCommonDatasetsView()
		{
			InitializeComponent();
			// Only the list box is rebound to this control, so it can reach OverlayEvents while
			// the control keeps its inherited data context.
			this.overlayEventsListBox.DataContext = this;
		}

		private void CheckBox_Changed(object sender, RoutedEventArgs e)
		{
		}
	}
}
