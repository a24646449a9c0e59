/*
 * Code-behind for a Metro-styled window whose layout and controls come entirely from its paired
 * XAML markup.
 */
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	/// <summary>
	/// Interaction logic for CustomAspectRatioWindow.xaml
	/// </summary>
	public partial class CustomAspectRatioView : MetroWindow
	{
		public CustomAspectRatioView()
		{
			// Builds the XAML-declared elements; named controls stay null until this runs.
			InitializeComponent();
		}
	}
}
