/*
 * Code-behind for a MetroWindow whose content comes from its XAML markup.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace Geoprocessing.Controls
{
	internal partial class saClassifyMethodView : MetroWindow
	{
		public saClassifyMethodView()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent();
		}
	}
}
