/*
 * Code-behind for a WPF user control whose visual tree comes from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	/// <summary>
	/// Interaction logic for EventOnEventCheckParametersView.xaml
	/// </summary>
	internal partial class EventOnEventCheckParametersView : UserControl
	{
		public EventOnEventCheckParametersView()
		{
			// Without this call the control stays empty.
			InitializeComponent();
		}
	}
}
