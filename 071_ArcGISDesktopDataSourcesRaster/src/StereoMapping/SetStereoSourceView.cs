using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
	/// <summary>
	/// Interaction logic for SetStereoSourceView.xaml
	/// </summary>
	internal partial class SetStereoSourceView : MetroWindow
	{
		public SetStereoSourceView()
		{
			// Builds the window from its XAML; named elements are null before this call.
			InitializeComponent();
		}
	}
}
