/*
 * WPF user control that builds its content from its paired XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	public partial class LoadingAnimationControl : UserControl
	{
		public LoadingAnimationControl()
		{
			InitializeComponent();
		}
	}
}
