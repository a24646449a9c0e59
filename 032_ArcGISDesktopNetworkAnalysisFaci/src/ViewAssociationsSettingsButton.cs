/*
 * Add-in button that, when clicked, asks the module's internal instance to show an options sheet
 * identified by id strings.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal class ViewAssociationsSettingsButton : Button
	{
		public ViewAssociationsSettingsButton()
		{
		}

		~ViewAssociationsSettingsButton()
		{
		}

		/// <summary>
		/// Runs on each click and passes both ids unchanged to ShowOptionsSheet.
		/// </summary>
		protected override void OnClick()
		{
			// Invoke Utility Network property sheet page.
			NetworkAnalysisFacilityModule.InternalNetworkAnalysisFacilityModule.ShowOptionsSheet("esri_utilityNetwork_optionsPropertySheet", "esri_networkanalysis_optionsPropertyPage");

		}


	}//end of class
}
