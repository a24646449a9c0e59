/*
 * WPF user control code-behind whose constructor just loads the visual content declared in its
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
	/// <summary>
	/// Interaction logic for PresentationsPageSetupPage.xaml
	/// </summary>
	internal partial class PresentationsPageSetupPage : UserControl
	{
		public PresentationsPageSetupPage()
		{
			// Must run before any element named in the markup is used.
			InitializeComponent();
		}
	}
}
