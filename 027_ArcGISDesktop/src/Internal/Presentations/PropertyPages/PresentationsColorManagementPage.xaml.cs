/*
 * WPF user control code-behind whose only work is building the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
	/// <summary>
	/// Interaction logic for PresentationsColorManagementPage.xaml
	/// </summary>
	internal partial class PresentationsColorManagementPage : UserControl
	{
		public PresentationsColorManagementPage()
		{
			// Without this call the control shows none of its markup.
			InitializeComponent();
		}
	}
}
