using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	/// <summary>
	/// Interaction logic for SelectFromList.xaml
	/// </summary>
	internal partial class SelectFromListView : MetroWindow
	{
		/// <summary>
		/// Window for SelectFromListViewModel, a checklist with an optional maximum number of
		/// picks.
		/// </summary>
		public SelectFromListView()
		{
			InitializeComponent();
		}
	}
}
