/*
 * WPF user control code-behind that does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
	/// <summary>
	/// Interaction logic for PresentationsGeneralPropPage.xaml
	/// </summary>
	internal partial class PresentationsGeneralPropPage : UserControl
	{
		public PresentationsGeneralPropPage()
		{
			// Builds the visual tree and named elements from the markup.
			InitializeComponent();
		}
	}
}
