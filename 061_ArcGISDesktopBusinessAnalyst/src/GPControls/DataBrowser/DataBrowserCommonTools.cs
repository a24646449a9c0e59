/*
 * Awaitable helpers over DataBrowserApi that open the multi-select, single-select or
 * survey-profile data browser, or save a variable list. Each browser helper returns the chosen
 * items from the dialog result, or null when the dialog returns no result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
	internal static class DataBrowserCommonTools
	{
		public static async Task<IEnumerable<IResultItem>> RunMultiValueDataBrowser(IDataSourceSettings dataSourceSettings,
			IEnumerable<IResultItem> selectedItems)
		{
			// Every multi-item call in this class builds the same VariablesLimitSettings, with
			// uint.MaxValue, an empty string and null, so these calls share one configuration.
			var result = await DataBrowserApi.MultipleSelectionModeShow(dataSourceSettings,
				new VariablesLimitSettings(uint.MaxValue, string.Empty, null),
				selectedItems);
			return result?.Items;
		}

		public static async Task<IResultItem> RunSingleValueDataBrowser(IDataSourceSettings dataSourceSettings, IResultItem selectedItem = null, bool? blockMoEReL = null)
		{
			var result = await DataBrowserApi.SingleSelectionModeShow(dataSourceSettings,
				selectedItem,
				blockMoEReL);
			// Only the first chosen item is returned; a null result yields null.
			return result?.Items[0];
		}

		public static async Task<IEnumerable<IResultItem>> RunSurveyProfilesDataBrowser(IDataSourceSettings dataSourceSettings,
			IEnumerable<IResultItem> selectedItems)
		{
			var result = await DataBrowserApi.SurveyProfilesSelectionModeShow(dataSourceSettings,
				new VariablesLimitSettings(uint.MaxValue, string.Empty, null),
				selectedItems);
			return result?.Items;
		}

		public static async Task SaveVariableList(IDataSourceSettings dataSourceSettings,
			IEnumerable<IResultItem> items)
		{
			await DataBrowserApi.SaveVariableList(dataSourceSettings,
				new VariablesLimitSettings(uint.MaxValue, string.Empty, null), items);
		}
	}
}
