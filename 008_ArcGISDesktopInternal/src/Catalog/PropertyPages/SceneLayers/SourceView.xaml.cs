using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.SceneLayers
{
	/// <summary>
	/// Interaction logic for SourceView.xaml
	/// </summary>
	public partial class SourceView : UserControl
	{
		#region Constructors
		/// <summary>
		/// The four grids are declared in XAML; no code here fills them.
		/// </summary>
		public SourceView()
		{
			InitializeComponent();
		}
		#endregion
	}
}
