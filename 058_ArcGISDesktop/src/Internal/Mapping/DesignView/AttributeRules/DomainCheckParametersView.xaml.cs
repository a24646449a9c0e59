/*
 * Code-behind for a WPF user control whose content is built from its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class DomainCheckParametersView : UserControl
	{
		public DomainCheckParametersView()
		{
		    InitializeComponent();
		}
	}
}
