/*
 * Code-behind that only loads the compilation scale control's XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Maritime.Controls
{
	public partial class S57CompilationScaleControl : UserControl	
	{
		public S57CompilationScaleControl()
		{
			InitializeComponent();
		}
	}
}
