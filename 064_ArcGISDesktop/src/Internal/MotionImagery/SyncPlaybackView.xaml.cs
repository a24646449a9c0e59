/*
 * Code-behind for a MetroWindow view whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	public partial class SyncPlaybackView : MetroWindow
	{
		public SyncPlaybackView()
		{
			InitializeComponent();
		}
	}
}
