/*
 * Gives a feature class property page its data access and geodatabase management actions through
 * the IManageDependencyContainer interface, plus an event-args type that carries a name/value pair
 * from an editor tracking combo box. The property-set, relationship-class and data-connection
 * queries pass the item info straight to ItemInfoHelper. The register, compress and uncompress
 * actions each build an argument array from the item path and run a geoprocessing tool. The
 * container holds no state, so its calls can be made in any order.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
	/// <summary>
	/// Name and Value are set only in the constructor and have no setters, so a handler always sees
	/// the pair as it was raised.
	/// </summary>
	class EditorTrackingComboBoxEventArgs : System.EventArgs
	{
		public string Name { get; }
		public string Value { get; }

		public EditorTrackingComboBoxEventArgs(string name, string value)
		{
			Name = name;
			Value = value;
		}
	}


	class ManageDependencyContainer : ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass.IManageDependencyContainer
	{
		public System.Threading.Tasks.Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetManageDatasetProperties(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			return ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetManageDatasetPropertiesFromItemInfoAsync(iiv);
		}

		public System.Threading.Tasks.Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetManageFeatureDatasetProperties(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			return ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetManageFeatureDatasetPropertiesAsync(iiv);
		}

		public System.Threading.Tasks.Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetManageFileGDBProperties(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			return ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetManageFileGDBPropertiesAsync(iiv);
		}

		public async System.Threading.Tasks.Task<ArcGIS.Desktop.Core.Geoprocessing.IGPResult> RegisterWithGdb(IDatabaseItem dbi)
		{
			// A null database item yields a null result instead of a failed tool run, so callers
			// must check for null as well as for tool errors.
			if (dbi is null)
				return null;

			var arguments = new System.Collections.Generic.List<string>()
			{
				dbi.Path
			};

			// Runs with no environment settings and no progress or cancellation, and the
			// RefreshProjectItems flag refreshes project items after the tool finishes.
			return await ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("RegisterWithGeodatabase_management", arguments.ToArray(), null, ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressor.None, ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems);
		}

		public async System.Threading.Tasks.Task<ArcGIS.Desktop.Core.Geoprocessing.IGPResult> CompressFileGeodatabaseData(ArcGIS.Desktop.Core.Item item, bool lossless)
		{
			if (item is null)
				return null;

			var arguments = new System.Collections.Generic.List<string>()
			{
				item.Path,
				lossless.ToString()
			};

			return await ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("CompressFileGeodatabaseData_management", arguments.ToArray(), null, ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressor.None, ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems);
		}

		public async System.Threading.Tasks.Task<ArcGIS.Desktop.Core.Geoprocessing.IGPResult> UncompressFileGeodatabaseData(ArcGIS.Desktop.Core.Item item)
		{
			if (item is null)
				return null;

			var arguments = new System.Collections.Generic.List<string>()
			{
				item.Path
			};

			// Takes only the item path, so unlike compression there is no lossless choice to pass.
			return await ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("UncompressFileGeodatabaseData_management", arguments.ToArray(), null, ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressor.None, ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems);
		}

		public async System.Threading.Tasks.Task<bool> IsAttributedRelationshipClass(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string name)
		{
			// Both relationship checks pass the relationship class name along with the item info,
			// so the name picks which class inside that item is tested.
			return await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.IsAttributedRelationshipClassAsync(iiv, name);
		}
		public async System.Threading.Tasks.Task<bool> IsMxNRelationshipClass(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string name)
		{
			return await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.IsMxNRelationshipClassAsync(iiv, name);
		}
		public async System.Threading.Tasks.Task<ArcGIS.Core.CIM.CIMDataConnection> GetCIMDataConnectionFromItemInfoValue(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			return await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(iiv);
		}
	}
}
