/*
 * Ribbon check box that flips and saves the `LastToolActive` setting on click, logging any save
 * failure, and shows the setting's current value on each update.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	class LastToolActiveCheckBox : CheckBox
	{
		public LastToolActiveCheckBox()
		{
		}

		protected override void OnClick()
		{
			try
			{
				Settings.Default.LastToolActive = !Settings.Default.LastToolActive;
				Settings.Default.Save();
			}
			catch (Exception exc)
			{
				EventLog.Write(EventLog.EventType.Error, String.Format(@"Save ApplicationSetttings.LastToolActive: {0}", exc.Message));
			}
		}

		protected override void OnUpdate()
		{
			IsChecked = Settings.Default.LastToolActive;
		}
	}
}
