using System.Collections.Specialized;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	internal partial class PointCloudLayerSymbologyContentProvider
	{
		// The table of contents selection changed: the renderer kinds offered follow the newly selected point cloud layer.
		private async void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			await SetRendererItemsVisibility();
		}

		// The pane keeps nothing to release when it is hidden (as the mapping content providers).
		public void OnDockPaneHidden()
		{
		}
	}
}
