/*
 * Popup that passes preview key-down events to its host viewer's key handler, and whose
 * left-button preview override does nothing instead of running the base handling.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{

	internal class PresentationAirspacePopup : AirspacePopup
	{
		private ViewerHost ViewerHost { get; set; }
		public PresentationAirspacePopup(bool mouseTransparent, ViewerHost host)
					 : base(mouseTransparent)
		{
			ViewerHost = host;
		}

		#region Overrides
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// With no host the key is dropped silently, and the base key handler is never called.
			ViewerHost?.KeyDownExtension(e);
		}

		protected override void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		#endregion
	}
}
