/*
 * Ribbon check box that toggles the module-wide PresenterModeOn flag and mirrors it in IsChecked,
 * which OnUpdate resyncs when the flag changes elsewhere.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class PresenterModeCheckBox : CheckBox
	{
		public PresenterModeCheckBox() : base()
		{
		}

		protected override void OnUpdate()
		{
			IsChecked = PresentationsModule.PresenterModeOn;
		}

		protected override void OnClick()
		{
			PresentationsModule.PresenterModeOn = !PresentationsModule.PresenterModeOn;
			IsChecked = PresentationsModule.PresenterModeOn;

			base.OnClick();
		}
	}
}
