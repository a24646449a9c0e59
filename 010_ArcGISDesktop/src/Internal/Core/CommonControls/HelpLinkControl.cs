using ArcGIS.Desktop.Framework;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Interaction logic for HelpLinkControl.xaml
	/// </summary>
	public partial class HelpLinkControl : TextBlock
	{
		/// <summary>
		/// Register the HelpLinkLabel dependency property.
		/// </summary>
		public static readonly DependencyProperty HelpLinkLabelProperty =
			DependencyProperty.Register("Label", typeof(string), typeof(HelpLinkControl), null);

		/// <summary>
		/// Register the HelpLinkID dependency property.
		/// </summary>
		public static readonly DependencyProperty HelpLinkIDProperty =
			DependencyProperty.Register("ID", typeof(string), typeof(HelpLinkControl), null);							

		/// <summary>
		/// Creates an instance of a Help Link Control
		/// </summary>
		public HelpLinkControl()
		{
			// The XAML binds the hyperlink text to Label through the element name, so Label
			// changes show without code here.
			InitializeComponent();
		}

		/// <summary>
		/// Label
		/// </summary>
		public string Label
		{
			get
			{
				return (string)GetValue(HelpLinkLabelProperty);
			}
			set
			{
				SetValue(HelpLinkLabelProperty, value);
			}
		}

		/// <summary>
		/// HelpLinkID
		/// </summary>
		public string ID
		{
			get
			{
				return (string)GetValue(HelpLinkIDProperty);
			}
			set
			{
				SetValue(HelpLinkIDProperty, value);
			}
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// With no ID set, clicking the link does nothing instead of asking the framework for
			// an empty topic.
			if (string.IsNullOrEmpty(ID))
			{
				return;
			}
			FrameworkApplication.ShowHelpTopic(ID);
		}

	}
}
