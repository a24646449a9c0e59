/*
 * Code-behind for the orthomosaic export window that loads its XAML layout only once.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
	public class ExportOrthomosaicView : MetroWindow
	{
		private bool _contentLoaded;

		public ExportOrthomosaicView()
		{
			InitializeComponent();
		}

		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Application.LoadComponent(this, new global::System.Uri("/ArcGIS.Desktop.Drone2Map;component/product/view/exportorthomosaicview.xaml", global::System.UriKind.Relative));
		}
	}
}
