/*
 * Ribbon toggle for showing the active presentation's speaker notes, enabled only when there is an
 * active page; OnUpdate mirrors ShowSpeakerNotes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class ShowSpeakerNotesToggleButton : Button
	{
		public ShowSpeakerNotesToggleButton() : base()
		{

		}

		protected override void OnUpdate()
		{
			Enabled = PresentationsModule.ActiveVM?.HasActivePage ?? false;

			IsChecked = PresentationsModule.ActiveVM?.ShowSpeakerNotes ?? false;
		}

		protected override void OnClick()
		{
			// Without an active page, the click only forces the button unchecked.
			if (PresentationsModule.ActiveVM?.HasActivePage ?? false)
			{
				PresentationsModule.ActiveVM.ShowSpeakerNotes = !PresentationsModule.ActiveVM.ShowSpeakerNotes;
				IsChecked = PresentationsModule.ActiveVM.ShowSpeakerNotes;
			}
			else
				IsChecked = false;

			base.OnClick();
		}
	}
}
