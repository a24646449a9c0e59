/*
 * Code-behind for a ruler properties window, whose constructor only loads the markup-defined
 * content of this MetroWindow through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	/// <summary>
	/// Interaction logic for RulerPropertiesView.xaml
	/// </summary>
	internal partial class RulerPropertiesView : MetroWindow
	{
        public RulerPropertiesView()
		{
			InitializeComponent();
		}
	}
}
