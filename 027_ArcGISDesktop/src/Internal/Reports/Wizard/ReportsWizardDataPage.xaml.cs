/*
 * Code-behind for the wizard data page, whose only logic sends mouse-wheel input from the sender's
 * parent to the nearest enclosing ScrollViewer.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
	/// <summary>
	/// Interaction logic for ReportsWizardDataPage.xaml
	/// </summary>
	internal partial class ReportsWizardDataPage : UserControl
	{
		public ReportsWizardDataPage()
		{
			InitializeComponent();
		}

		private void _mainScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			var itemControl = VisualTreeHelper.GetParent(sender as UIElement) as UIElement;
			if (itemControl != null)
			{
				var scrollViewer = Utilities.FindVisualParent<ScrollViewer>(itemControl);
				if (scrollViewer != null)
				{
					// Delta is an int, so the division truncates: a wheel notch of 120 scrolls 40
					// units. A positive delta (wheel up) lowers the offset.
					scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta / 3);
				}
			}
		}
	}
}
