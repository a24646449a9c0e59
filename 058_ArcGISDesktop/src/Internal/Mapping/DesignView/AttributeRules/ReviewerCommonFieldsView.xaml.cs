/*
 * Shows the CommonFields collection of field items in a list box; the host supplies the collection
 * through the dependency property.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class ReviewerCommonFieldsView : System.Windows.Controls.UserControl
	{
		public static readonly DependencyProperty CommonFieldsProperty = DependencyProperty.Register(
			nameof(CommonFields), typeof(ObservableCollection<ReviewerFieldItemViewModel>), typeof(ReviewerCommonFieldsView), new PropertyMetadata(null));

		public ObservableCollection<ReviewerFieldItemViewModel> CommonFields
		{
			get { return (ObservableCollection<ReviewerFieldItemViewModel>)GetValue(CommonFieldsProperty); }
			set { SetValue(CommonFieldsProperty, value); }
		}

		public ReviewerCommonFieldsView()
		{
			InitializeComponent();
			// Binding the list box to the control, rather than the whole control, leaves the
			// control's inherited data context intact.
			this.commonFieldsListBox.DataContext = this;
		}
	}
}
