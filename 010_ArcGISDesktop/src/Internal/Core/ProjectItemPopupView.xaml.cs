using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Interaction logic for ProjectItemPopupView.xaml
	/// </summary>
	internal partial class ProjectItemPopupView : UserControl
	{
		public ProjectItemPopupView()
		{
			// Builds this view's element tree from its accompanying markup file.
			InitializeComponent();
		}
	}
}
