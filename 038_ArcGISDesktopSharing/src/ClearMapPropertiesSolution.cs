/*
 * Handles analyzer results about IPS positioning on a map whose dataset is not online by removing
 * the IPS positioning data service properties from the map in the active view. RunSolution first
 * opens the result map and loads the map definition through MapPropertiesManager. It then clears
 * the portal item and the data service properties, writes the definition back on the queued task
 * thread and marks the project dirty.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Clears the map's IPS positioning data service properties when the dataset is not online
	/// </summary>
	class ClearMapPropertiesSolution : SolutionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resultItem">The analyzer result item associated with the solution</param>
		public ClearMapPropertiesSolution(AnalyzeResultItems resultItem) : base(resultItem)
		{
			// For any other error code, SolutionName is left unset.
			if (resultItem.CodeID == (int)eErrorCodes.mapIPSAwareIsSetButDatasetNotOnline ||
				resultItem.CodeID == (int)eErrorCodes.mapIPSPositioningPropertyIsSetButDatasetNotOnline)
				SolutionName = Resources.ClearMapPropertiesSolution;
		}

		/// <summary>
		/// Asynchronously runs the solution.
		/// </summary>
		public override async Task<bool> RunSolution()
		{
			// Open the result map
			bool openResultMapSuccessfully = await OpenResultMap();
			if (!openResultMapSuccessfully)
			{
				return false;
			}

			try
			{
				// Retrieve the MapDefinition and the associated WorldScene
				List<Map> collAllMaps = new List<Map>();
				collAllMaps.Add(SharingModule.MappingInternal.ActiveMapView.Map);

				// Remove IPS properties
				var mapPropertiesMgr = new MapPropertiesManager(collAllMaps);
				await mapPropertiesMgr.InitializeAsync(false);

				Map redefineMapDef = mapPropertiesMgr.Maps[0];
				// If the map or its definition is missing, the error box is shown and false is
				// returned.
				if (redefineMapDef == null) return AnalyzerSolutionErrorDialog.ShowErrorDialog();

				CIMMap toModifyMapDef = mapPropertiesMgr.GetMapDefinitionToModify(redefineMapDef);
				if (toModifyMapDef == null) return AnalyzerSolutionErrorDialog.ShowErrorDialog();

				var aware = toModifyMapDef.IPSAwareMapProperties;
				// If the IPS properties, the data service properties or the portal item is null,
				// nothing changes and the method still returns true.
				if (aware != null)
				{
					var ipsprop = aware?.IPSPositioningDataServiceProperties;
					if (ipsprop != null)
					{
						var portalItem = ipsprop?.PortalItem;
						if (portalItem != null)
						{
							portalItem.PortalURL = null;
							portalItem.ItemID = null;

							toModifyMapDef.IPSAwareMapProperties.IPSPositioningDataServiceProperties = null;

							await QueuedTask.Run(() =>
							{
								// SetDefinition is called through QueuedTask.Run, the worker
								// thread ArcGIS Pro uses for changes to map definitions.
								redefineMapDef.SetDefinition(toModifyMapDef);
							});

							if (Project.Current != null)
								Project.Current.SetDirty();							
						}
					}
				}

				return true;
			}
			catch (Exception)
			{
				// Any exception shows the error box and returns false.
				return AnalyzerSolutionErrorDialog.ShowErrorDialog();
			}
		}
	}
}
