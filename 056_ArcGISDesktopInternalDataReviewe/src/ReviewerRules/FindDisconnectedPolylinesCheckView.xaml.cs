/*
 * Code-behind for the disconnected-polylines check view. Its constructor only loads the
 * XAML-defined layout through InitializeComponent, so all of its layout and behavior are declared
 * in the markup.
 */
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	#region View
	/// <summary>
	/// Interaction logic for FindDisconnectedPolylinesCheckView.xaml
	/// </summary>
	internal partial class FindDisconnectedPolylinesCheckView : UserControl
	{
		public FindDisconnectedPolylinesCheckView()
		{
			InitializeComponent();
		}
	}
	#endregion View
}
