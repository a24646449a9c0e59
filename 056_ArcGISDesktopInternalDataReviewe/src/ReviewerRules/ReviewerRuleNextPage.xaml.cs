/*
 * Code-behind for a page with a bindable header text and a Back button that publishes a request
 * for page index 0.
 */
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for ReviewerRuleNextPage.xaml
	/// </summary>
	internal partial class ReviewerRuleNextPage : UserControl
	{
		/// <summary>
		/// Registered with an empty-string default, so the getter yields an empty string rather
		/// than null until a value is set.
		/// </summary>
		public static readonly DependencyProperty NextPageHeaderProperty = DependencyProperty.Register("NextPageHeader", typeof(string), typeof(ReviewerRuleNextPage), new PropertyMetadata(string.Empty));

		public string NextPageHeader
		{
			get
			{
				return (string)GetValue(NextPageHeaderProperty);
			}
			set
			{
				SetValue(NextPageHeaderProperty, value);
			}
		}

		public ReviewerRuleNextPage()
		{
			InitializeComponent();
			// Makes bindings on that text box resolve against this control instead of an inherited
			// data context.
			NextPageHeaderTextBox.DataContext = this;
		}

		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			RulesPanePageIndexChangedEvent.Publish(new RulesPanePageIndexChangedEventArgs(0));
		}
	}
}
