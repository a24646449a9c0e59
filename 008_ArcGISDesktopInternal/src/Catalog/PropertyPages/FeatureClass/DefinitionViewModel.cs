/*
 * Loads an item's SQL definition text from its item info and exposes it for editing on a property
 * page. InitializeAsync disables the page, awaits base setup, fetches the definition property set,
 * and copies its SQL_DEFINITION value into Definition. The page is re-enabled only when retrieval
 * succeeds and returns a non-null set.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

using DesktopService = ArcGIS.Desktop.Internal.DesktopService;
using System.Diagnostics;

using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Core.Internal.CIM;
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
	internal class DefinitionViewModel : ProjectItemPropertyPage
	{
		private string _definition;
		public string Definition
		{
			get { return _definition; }
			// IsModified is set only when SetProperty reports that the value actually changed.
			set { if (SetProperty(ref _definition, value, () => Definition)) IsModified = true; }
		}

		private string SQL_DEFINITION_KEY = "SQL_DEFINITION";

		public DefinitionViewModel()
		{
		}


		protected override async Task InitializeAsync()
		{
			// Disabled first so every early return below leaves the page disabled.
			IsEnabled = false;
			await base.InitializeAsync();
			DesktopService.INativePropertySet propSet;
			try
			{
				propSet = await ItemInfoHelper.GetDefinitionPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);

			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--------> DefinitionViewModel : Initialize failed, exception while retrieving relationships properties: \n");
				System.Diagnostics.Trace.WriteLine("--- DefinitionViewModel : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- DefinitionViewModel : end ---");
				// Failures are only traced, not shown to the user.
				return;
			}

			if (propSet == null) return;
			// When the key is absent, Definition stays as it was, but the page is still enabled.
			if (propSet.ContainsKey(SQL_DEFINITION_KEY))
				Definition = Convert.ToString(propSet.GetValue(SQL_DEFINITION_KEY));
			IsEnabled = true;
		}
	}
}
