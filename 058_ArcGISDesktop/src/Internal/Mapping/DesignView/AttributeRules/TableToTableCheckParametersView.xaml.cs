/*
 * WPF user control code-behind whose constructor just loads the XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class TableToTableCheckParametersView : UserControl
	{
        public TableToTableCheckParametersView()
		{
		    InitializeComponent();
		}
	}
}
