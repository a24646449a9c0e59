/*
 * Keeps a product's "add to map" and "keep on map" flags in step with the project's stored output
 * settings and syncs its outputs with the project's maps. Values are read from the first
 * map-enabled product type but written to every one. Edits made through the properties, or through
 * matching setting-updated events, are persisted unless the model is refreshing. Turning on
 * add-to-map also syncs existing outputs and regenerates missing reference outputs on the
 * queued-task thread.
 */
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
	internal abstract class MapAddableProductModel : ProductModel, IMapAddableProductModel
	{
		private bool _addToMap;

		private bool _keepOnMap;
		
		public abstract IReadOnlyList<ProjectProductTypeEnum> MapEnabledProductTypes { get; }

		protected MapAddableProductModel(IDroneProject project) : base(project)
		{ }

		protected override void LoadOutputSettings()
		{
			try
			{
				if (Project is IMapSupportDroneProject project)
				{
					// With an empty list this is the enum's default value. Exceptions are logged
					// and not rethrown.
					var mapType = MapEnabledProductTypes.FirstOrDefault();
					AddToMap = Project.GetOutputProductSetting<bool>(mapType, "addToMap");
					KeepOnMap = Project.GetOutputProductSetting<bool>(mapType, "keepOnMap");
				}
			}
			catch (Exception ex)
			{
				Drone2MapLogger.Error(ex, nameof(MapAddableProductModel), nameof(LoadOutputSettings), ApplicationLoggerType.Main);
			}
		}

		public bool KeepOnMap
		{
			get => _keepOnMap;
			set
			{
				if (_keepOnMap != value)
				{
					// The equality guard stops an echoed setting event from persisting the same
					// value again.
					SetProperty(ref _keepOnMap, value, () => KeepOnMap);

					if (!IsRefreshing)
					{
						SetOutputProductSetting("keepOnMap", value);
					}
				}
			}
		}

		private void SetOutputProductSetting(string settingKey, object settingValue)
		{
			// Every map-enabled type gets the same key and value, so they cannot drift apart.
			foreach (var productType in MapEnabledProductTypes)
			{
				Project.SetOutputProductSetting(productType, settingKey, settingValue, true);
			}
		}

		public bool AddToMap 
		{ 
			get => _addToMap; 
			set
			{
				if (_addToMap != value)
				{
					SetProperty(ref _addToMap, value, () => AddToMap);
					
					if (!IsRefreshing)
					{
						SetOutputProductSetting("addToMap", value);
						// The returned task is not awaited, so the setter returns before the map
						// sync ends.
						OnAddToMapToggledAsync();
					}
				}
			} 
		}

		protected virtual bool BlockSettingsUpdate => false;

		protected override void HandleOutputProductSettingUpdated(OutputProductSettingUpdatedEventArgs args)
		{
			if(args == null || BlockSettingsUpdate)
				return;

			if (string.IsNullOrWhiteSpace(args.Key) || args.Value == null || !Drone2MapModule.Instance.D2MService.IsCurrentOpenedProject(args.DroneProject))
				return;

			if (OutputsInProductModel.Contains(args.ProductType))
			{
				var setting = args.Key;
				switch (args.Value)
				{
					case bool result:
						switch (setting)
						{
							case "addToMap":
								// Assigning through the setter persists the value again and starts
								// the map sync unless refreshing.
								if (AddToMap != result) { AddToMap = result; return;  }
								break;
							case "keepOnMap":
								if (KeepOnMap != result) { KeepOnMap = result; }
								break;
						}
						break;
				}
			}
		}

		protected virtual Task OnAddToMapToggledAsync()
		{
			return QueuedTask.Run(OnAddToMapToggledInternalAsync);
		}

		private async Task OnAddToMapToggledInternalAsync()
		{
			if (Project is not IMapSupportDroneProject project)
				return;
			
			List<Task> tasks = new();
			// The outputs are copied once so syncing and the regeneration checks see the same set.
			var existingOutputsList = ExistingOutputs.ToList();
			foreach (var existingProductOutput in existingOutputsList)
			{
				tasks.Add(project.SyncOutputWithMapsAsync(existingProductOutput));
			}

			if (AddToMap)
			{
				foreach (var regen in RegenReferenceOutputs)
				{
					// A reference output is regenerated only if no existing output has its type.
					var regenExists = existingOutputsList.FirstOrDefault(x => x.Type == regen.Type) != null;
					if (regenExists || !await OutputProductUtils.Instance.ProductCanBeRegenerated(Project, regen))
						continue;

					tasks.Add(ProjectManagerService.Instance.RegenerateOutputAsync(Project, regen));
				}
			}

			// The sync and regeneration tasks run concurrently.
			await Task.WhenAll(tasks);
		}

		internal override Task OnBeforeRegenerateProductAsync()
		{
			// Going through the setter persists the flag and starts the map sync.
			if (!_addToMap)
				AddToMap = true;

			return Task.CompletedTask;
		}
	}
}
