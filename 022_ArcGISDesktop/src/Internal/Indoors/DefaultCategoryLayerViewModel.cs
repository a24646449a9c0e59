/*
 * Lists the category layers that have rendering infos or a symbol patch, holds the chosen one, and
 * keeps a list of groups from ServiceMethods.GetRootCategoryIds with a leading None entry.
 * DoInitialization builds the layer list from IndoorsModule.LayersCache and loads the groups. It
 * also listens to the shared DefaultCategoryWizardContent model, restores the layer matching
 * SelectedLayerURI and validates. Layer add, remove, update and reorder events keep
 * UniqueValueLayers in step, changing it on the UI dispatcher while IsReloadingLayers is set. When
 * the selected layer goes away, the shared model's selection is cleared. Validate sets IsValid and
 * the tooltip from whether a layer is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class DefaultCategoryLayerViewModel : DefaultCategoryWizardViewModelBase
	{
		private CategoryLayer _selectedLayer;
		private string _validationErrorMessage = string.Empty;
		private ObservableCollection<CategoryLayer> _uniqueValuelayers = new ObservableCollection<CategoryLayer>();
		private List<GroupId> _groupNames = new List<GroupId>();
		/// <summary>
		/// -1 means no group is selected; once groups are loaded, index 0 is always the None entry.
		/// </summary>
		private int _selectedGroupIndex = -1;

		public DefaultCategoryLayerViewModel()
		{
			// The page stays invalid until initialization runs and Validate finds a selected
			// layer.
			IsValid = false;

			// These four subscriptions feed the incremental list updates below; the finalizer
			// removes the same four handlers.
			AddedCategoryLayerEvent.Subscribe(OnLayerAdded);
			RemovedCategoryLayerEvent.Subscribe(OnLayerRemoved);
			UpdatedCategoryLayerEvent.Subscribe(OnLayerUpdated);
			ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
		}
		~DefaultCategoryLayerViewModel()
		{
			AddedCategoryLayerEvent.Unsubscribe(OnLayerAdded);
			RemovedCategoryLayerEvent.Unsubscribe(OnLayerRemoved);
			UpdatedCategoryLayerEvent.Unsubscribe(OnLayerUpdated);
			ReorderdCategoryLayersEvent.Unsubscribe(OnLayersReordered);
		}

		public ObservableCollection<CategoryLayer> UniqueValueLayers
		{
			get { return _uniqueValuelayers; }
			set { SetProperty(ref _uniqueValuelayers, value, () => UniqueValueLayers); }
		}

		public bool IsInitialized { get; set; }

		public List<GroupId> GroupNames
		{
			get { return _groupNames; }
			set { SetProperty(ref _groupNames, value, () => GroupNames); }
		}

		public bool IsReloadingLayers { get; set; }

		public int SelectedGroupIndex
		{
			get { return _selectedGroupIndex; }
			set
			{
				SetProperty(ref _selectedGroupIndex, value, () => SelectedGroupIndex);
			}
		}

		/// <summary>
		/// The group is stored on the shared wizard model rather than in a field, so anything
		/// reading DefaultCategoryWizardContent.GroupName sees it; setting null also drops
		/// SelectedGroupIndex to -1.
		/// </summary>
		public GroupId SelectedGroupName
		{
			get { return DefaultCategoryWizardContent.GroupName; }
			set
			{
				DefaultCategoryWizardContent.GroupName = value;
				NotifyPropertyChanged(() => SelectedGroupName);

				if (value == null)
					SelectedGroupIndex = -1;
			}
		}

		public CategoryLayer SelectedLayer
		{
			get { return _selectedLayer; }
			set
			{
				SetProperty(ref _selectedLayer, value, () => SelectedLayer);
			}
		}
		public object HoldSelectedItem { get; set; }

		protected override async void OnInitialize()
		{
			await DoInitialization();
		}


		/// <summary>
		/// Returns IsInitialized, which becomes true only when both an active map and the wizard
		/// content exist; if anything throws, the error is logged and the flag is returned as it
		/// stood at that moment.
		/// </summary>
		private async Task<bool> DoInitialization()
		{
			IsInitialized = false;

			try
			{
				var uniqueLayers = new ObservableCollection<CategoryLayer>();

				var activeMap = MapUtilities.ActiveMap;

				if (activeMap is not null && DefaultCategoryWizardContent is not null)
				{
					var layers = IndoorsModule.LayersCache.GetCachedLayers();

					foreach (var layer in layers)
					{
						// A layer qualifies when it has at least one rendering info or a symbol
						// patch; OnLayerAdded and OnLayerUpdated apply the same test.
						if (layer.RenderingInfos.Count > 0 || layer.SymbolPatch is not null)
							uniqueLayers.Add(layer);
					}

					IsValid = true;
					IsInitialized = true;

					NotifyPropertyChanged(() => UniqueValueLayers);

					await GetGroupNames();
				}

				// Reload paths run with IsReloadingLayers true and the handler still attached, so
				// skipping here keeps a single subscription; the ActiveMap branch detaches first,
				// so the handler is attached again here.
				if (!IsReloadingLayers)
					DefaultCategoryWizardContent.PropertyChanged += DefaultCategoryWizardContent_PropertyChanged;

				// The list is replaced on the UI dispatcher because bound controls observe this
				// collection.
				Application.Current.Dispatcher.Invoke(() =>
				{
					UniqueValueLayers = uniqueLayers;
				});

				if (DefaultCategoryWizardContent.SelectedLayerURI != string.Empty)
				{
					// Matching is by working URI; if no layer matches, FirstOrDefault gives null,
					// the selection is cleared and Validate then marks the page invalid.
					var suggestedLayer = UniqueValueLayers.Where(cl => cl.GetWorkingURI() == DefaultCategoryWizardContent.SelectedLayerURI).FirstOrDefault();

					SelectedLayer = suggestedLayer;
				}

				Validate();

				return IsInitialized;
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}

			return IsInitialized;
		}

		/// <summary>
		/// Reacts to three property names raised by the shared wizard model and ignores senders of
		/// any other type.
		/// </summary>
		private async void DefaultCategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is not DefaultCategoryWizardModel)
				return;

			if (e.PropertyName == "ActiveMap")
			{
				// A new active map invalidates the old layers, so the selection, suggested group
				// and list are all cleared before initialization runs again.
				DefaultCategoryWizardContent.SelectedLayer = null;
				DefaultCategoryWizardContent.SuggestedGroup = CreateCategoryWizardRes.None;

				SelectedLayer = null;
				IsValid = false;

				UniqueValueLayers = new ObservableCollection<CategoryLayer>();

				Thread.Sleep(500);
				DefaultCategoryWizardContent.PropertyChanged -= DefaultCategoryWizardContent_PropertyChanged;

				await DoInitialization();
			}
			else if (e.PropertyName == "SelectedLayer")
			{
				// Groups are matched to the layer by name. For example, selecting layer "Rooms"
				// with no "Rooms" group adds a group with a fresh Guid, records its Id as
				// NewGroupId and selects it.
				int groupIndex = GroupNames.FindIndex(g => g.Name == SelectedLayer?.Layer.Name);
				if (groupIndex == -1 && SelectedLayer is not null)
				{
					var newGroup = new GroupId { Id = System.Guid.NewGuid(), Name = SelectedLayer.Layer.Name };
					GroupNames.Add(newGroup);
					DefaultCategoryWizardContent.NewGroupId = newGroup.Id;

					SelectedGroupName = newGroup;
				}
				else if (groupIndex == -1 && SelectedLayer is null)
				{
					// With no layer selected, the None index is set, clearing the name drops the
					// index to -1, and the reload then sets index 0 again because no group Id is
					// remembered.
					SelectedGroupIndex = 0;
					SelectedGroupName = null;
					await ReloadGroupNames();
				}
				else
				{
					SelectedGroupIndex = groupIndex;
				}
			}
			else if (e.PropertyName == "Groups")
			{
				await ReloadGroupNames();
			}
		}

		/// <summary>
		/// Remembers the selected group's Id, rebuilds the list from the service and restores the
		/// selection by Id; if that Id is no longer present, FindIndex yields -1.
		/// </summary>
		internal async Task<bool> ReloadGroupNames()
		{
			var loaded = false;

			var previouslySelectedGroupId = SelectedGroupName is not null ? SelectedGroupName.Id : Guid.Empty;
			var groups = new List<GroupId>();
			var groupIds = await ServiceMethods.GetRootCategoryIds();

			foreach (var serviceCategory in groupIds)
			{
				// Only service items whose ItemType is "group" become entries; other root
				// categories are skipped.
				if (serviceCategory.ItemType == "group")
					groups.Add(new GroupId { Id = serviceCategory.GetGuid(), Name = serviceCategory.Name });
			}

			// when creating our first category layer, it takes a few seconds for a category to be created based on the layer name.  there are a few seconds when no categories will exist!
			if (SelectedLayer is not null &&
				groups.Find(x => x.Name == SelectedLayer.Layer.Name) is null &&
				SelectedGroupName is not null &&
				SelectedGroupName.Name == SelectedLayer.Layer.Name)
			{
				// Keeps the locally created group that matches the selected layer's name, so the
				// selection survives the gap described above.
				groups.Add(new GroupId { Id = SelectedGroupName.Id, Name = SelectedGroupName.Name });
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				GroupNames.Clear();

				// Sorting happens before None is inserted, so None is always at index 0 and real
				// groups start at 1.
				GroupNames = groups.OrderBy(g => g.Name).ToList();
				GroupNames.Insert(0, new GroupId { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
			}
			);

			// The index is searched in the final list, which already includes None. For example,
			// groups "A" and "B" give [None, A, B], and a remembered Id of B gives index 2.
			if (previouslySelectedGroupId != Guid.Empty)
			{
				SelectedGroupIndex = _groupNames.FindIndex(g => g.Id == previouslySelectedGroupId);
			}
			else
			{
				SelectedGroupIndex = 0;
			}

			NotifyPropertyChanged(nameof(GroupNames));
			NotifyPropertyChanged(nameof(SelectedGroupIndex));

			return loaded;
		}

		/// <summary>
		/// Unlike ReloadGroupNames, this drops the current selection and picks the model's
		/// suggested group by name, or None when there is no suggestion; a suggested name not in
		/// the list yields index -1.
		/// </summary>
		internal async Task<bool> GetGroupNames()
		{
			var loaded = false;
			SelectedGroupName = null;
			SelectedGroupIndex = -1;

			_groupNames.Clear();

			var groups = new List<GroupId>();
			var groupIds = await ServiceMethods.GetRootCategoryIds();

			foreach (var serviceCategory in groupIds)
			{
				if (serviceCategory.ItemType == "group")
					groups.Add(new GroupId { Id = serviceCategory.GetGuid(), Name = serviceCategory.Name });
			}

			// Writes the field directly and raises a single GroupNames notification afterwards,
			// instead of one notification per change.
			_groupNames = groups.OrderBy(g => g.Name).ToList();

			_groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });

			NotifyPropertyChanged(nameof(GroupNames));

			if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
				SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);
			else
				SelectedGroupIndex = 0; // select 'None' by default

			return loaded;
		}

		/// <summary>
		/// Copies the selected layer into the shared model and awaits its field infos before
		/// validating; a null selection goes straight to Validate, which reports the missing layer.
		/// </summary>
		internal async Task SelectedLayerChanged()
		{
			if (SelectedLayer is not null)
			{

				// The three dynamic map service values are copied together when a URL exists, or
				// reset together to empty strings and -1, so no values from a previous layer
				// remain.
				if (!string.IsNullOrEmpty(SelectedLayer.DynamicMapServiceUrl))
				{
					DefaultCategoryWizardContent.DynamicServiceLayerURL = SelectedLayer.DynamicMapServiceUrl;
					DefaultCategoryWizardContent.DynamicServiceSublayerId = SelectedLayer.DynamicMapServiceSublayerId;
					DefaultCategoryWizardContent.DynamicServiceSublayerURI = SelectedLayer.DynamicMapServiceSublayerUri;
				}
				else
				{
					DefaultCategoryWizardContent.DynamicServiceLayerURL = string.Empty;
					DefaultCategoryWizardContent.DynamicServiceSublayerId = -1;
					DefaultCategoryWizardContent.DynamicServiceSublayerURI = string.Empty;
				}

				DefaultCategoryWizardContent.SelectedLayer = SelectedLayer.Layer;

				await DefaultCategoryWizardContent.GetFieldInfos();
			}

			Validate();
		}

		/// <summary>
		/// The cache order decides where a new layer goes. For example, if the added layer sits at
		/// index 2 among qualifying cached layers and the list has 3 items, it is inserted at 2; if
		/// it is not found, it is appended.
		/// </summary>
		private void OnLayerAdded(AddCategoryLayerEventArgs args)
		{
			try
			{
				IsReloadingLayers = true;

				var added = false;
				var uniqueLayers = new List<CategoryLayer>();

				//adding the new layer to the unique Values collection has to occur on the main UI thread
				//therefore we collect first the list of layers that already exist in the unique collection
				//dispatch to the main ui thread, and then look for the proper insertion point

				uniqueLayers = IndoorsModule.LayersCache.GetCachedLayers()
					.Where(w => w.RenderingInfos.Count > 0 || w.SymbolPatch != null).ToList();

				Application.Current.Dispatcher.Invoke(() =>
				{
					foreach (var addedLayer in args.AddedLayersInfo)
					{
						if (addedLayer.CategoryLayer.RenderingInfos.Count > 0 || addedLayer.CategoryLayer.SymbolPatch != null)
						{
							var index = uniqueLayers.FindIndex(x => x.GetWorkingURI() == addedLayer.URI);

							// Count >= index allows insertion at the very end, since Insert at
							// Count is valid for a collection.
							if (index > -1 && UniqueValueLayers.Count >= index)
								UniqueValueLayers.Insert(index, addedLayer.CategoryLayer);
							else
								UniqueValueLayers.Add(addedLayer.CategoryLayer);

							added = true;
						}
					}
				});

				if (added)
					NotifyPropertyChanged(() => UniqueValueLayers);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		/// <summary>
		/// The selected URI and suggested group are captured before the list changes, so the code
		/// can tell afterwards whether the selected layer was removed and restore the group.
		/// </summary>
		private void OnLayerRemoved(RemoveCategoryLayerEventArgs args)
		{
			try
			{
				var previouslySelectedLayerUri = SelectedLayer?.GetWorkingURI();
				var suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;
				IsReloadingLayers = true;

				var removed = false;
				var resetWizard = false;

				Application.Current.Dispatcher.Invoke(() =>
				{
					foreach (var uriToRemove in args.RemovedLayerUris)
					{
						foreach (var layer in UniqueValueLayers)
						{
							if (layer.GetWorkingURI().Equals(uriToRemove))
							{
								// The break after Remove is required: changing an
								// ObservableCollection while enumerating it throws on the next
								// step. Each URI therefore removes only the first matching layer.
								UniqueValueLayers.Remove(layer);
								removed = true;

								//then we need to reset the wizard to its default settings
								if (string.IsNullOrEmpty(previouslySelectedLayerUri) || !previouslySelectedLayerUri.Equals(layer.GetWorkingURI()))
									break;

								resetWizard = true;
								break;
							}
						}
					}

					//then we would need to reset the wizard so the user knows they've selected a layer
					//that no longer exists
					if (resetWizard)
					{
						// Clearing the model's layer and writing back the captured suggested group
						// resets the wizard, then the group index is moved to that group by name.
						DefaultCategoryWizardContent.SelectedLayer = null;
						DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

						if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
							SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);

						SelectedLayer = null;
					}
				});

				if (removed)
					NotifyPropertyChanged(() => UniqueValueLayers);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		/// <summary>
		/// Before dispatching, decides whether the update brings in a new layer: a point or polygon
		/// layer that qualifies by rendering info or symbol patch and is not yet in the list is
		/// appended. Otherwise the existing entry is swapped in place.
		/// </summary>
		private void OnLayerUpdated(UpdateCategoryLayerEventArgs args)
		{
			try
			{
				var previouslySelectedLayerUri = SelectedLayer?.GetWorkingURI();
				var suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;
				IsReloadingLayers = true;

				var updated = false;
				var resetWizard = false;
				var addLayer = false;

				var layer = args.UpdatedLayerInfo.CategoryLayer.Layer;

				if (layer is not null)
				{
					if (layer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint || layer.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
					{
						//if it's a symbology change
						if (args.UpdatedLayerInfo.CategoryLayer.RenderingInfos.Count > 0 || args.UpdatedLayerInfo.CategoryLayer.SymbolPatch != null)
						{
							if (UniqueValueLayers.Where(fi => fi.GetWorkingURI() == args.UpdatedLayerInfo.URI).FirstOrDefault() == null)
								addLayer = true;
						}
					}
				}

				Application.Current.Dispatcher.Invoke(() =>
				{
					var index = -1;
					if (!addLayer)
					{
						foreach (var wizardLayer in UniqueValueLayers)
						{
							index++;

							if (wizardLayer.GetWorkingURI().Equals(args.UpdatedLayerInfo.URI))
							{
								UniqueValueLayers.Remove(wizardLayer);

								if (args.UpdatedLayerInfo.CategoryLayer.RenderingInfos.Count > 0 || args.UpdatedLayerInfo.CategoryLayer.SymbolPatch != null)
								{
									// Keeps the layer's position. For example, in [A, B, C]
									// updating B at index 1 removes it to give [A, C], and 1 < 2
									// inserts at 1; updating C at index 2 leaves [A, B], so it is
									// appended, which is the same position.
									if (index > -1 && index < UniqueValueLayers.Count)
									{
										UniqueValueLayers.Insert(index, args.UpdatedLayerInfo.CategoryLayer);
									}
									else
									{
										UniqueValueLayers.Add(args.UpdatedLayerInfo.CategoryLayer);
									}

									// If the updated layer no longer qualifies, it stays removed
									// and updated remains false.
									updated = true;
								}

								//then we need to reset the wizard to its default settings
								if (string.IsNullOrEmpty(previouslySelectedLayerUri) || !previouslySelectedLayerUri.Equals(wizardLayer.GetWorkingURI()))
									break;

								// The wizard is reset whenever the selected layer is the one
								// updated, even when it was put back into the list.
								resetWizard = true;
								break;
							}
						}
					}
					else
					{
						UniqueValueLayers.Add(args.UpdatedLayerInfo.CategoryLayer);
						updated = true;
					}

					//then we would need to reset the wizard so the user knows they've selected a layer
					//that no longer exists
					if (resetWizard)
					{
						DefaultCategoryWizardContent.SelectedLayer = null;
						DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

						if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
							SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);

						SelectedLayer = null;
					}
				});

				if (updated)
					NotifyPropertyChanged(() => UniqueValueLayers);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}
		/// <summary>
		/// Clears the selection and rebuilds the whole list through DoInitialization;
		/// IsReloadingLayers stays true during this, so DoInitialization does not attach a second
		/// model handler.
		/// </summary>
		private async void OnLayersReordered(EventArgs obj)
		{
			try
			{
				var suggestedGroupName = DefaultCategoryWizardContent.SuggestedGroup;
				IsReloadingLayers = true;

				// Invoke<Task> returns the async lambda's task, so this await waits for the
				// rebuild to finish before the finally block clears IsReloadingLayers.
				await Application.Current.Dispatcher.Invoke<Task>(async () =>
				{
					DefaultCategoryWizardContent.SelectedLayer = null;
					DefaultCategoryWizardContent.SuggestedGroup = suggestedGroupName;

					if (!string.IsNullOrEmpty(DefaultCategoryWizardContent.SuggestedGroup))
						SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == DefaultCategoryWizardContent.SuggestedGroup);

					SelectedLayer = null;
					IsValid = false;

					UniqueValueLayers = new ObservableCollection<CategoryLayer>();

					Thread.Sleep(500);
					await DoInitialization();

					NotifyPropertyChanged(() => UniqueValueLayers);
				});
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		/// <summary>
		/// Reloading through GetGroupNames resets the group selection to the suggested group or
		/// None.
		/// </summary>
		private async void OnGroupAdded(IndoorsGroupEventArgs obj)
		{
			await GetGroupNames();
		}

		/// <summary>
		/// The only rule is that a layer must be selected; each failing rule adds a line ending in
		/// a newline, and the tooltip trims that before showing it.
		/// </summary>
		private void Validate()
		{
			_validationErrorMessage = string.Empty;

			//check if any layer is selected
			if (SelectedLayer is null)
				_validationErrorMessage += DefaultCategoryRes.MissingLayerSelection + "\n";

			SetValidationToolTip();

			IsValid = string.IsNullOrEmpty(_validationErrorMessage);
			NotifyPropertyChanged(() => IsValid);
		}

		/// <summary>
		/// Holds the text from the last Validate run; it is empty when no rule failed.
		/// </summary>
		public string Error
		{
			get { return _validationErrorMessage; }
		}

		protected override void SetValidationToolTip()
		{
			// The tooltip always starts with the page's resource text and adds the trimmed error
			// lines only when IsValid is false.
			var msg = CreateCategoryWizardRes.ToolTip_DefineNamePage;
			if (!IsValid)
			{
				_validationErrorMessage = _validationErrorMessage.Trim();
				msg += "\n" + _validationErrorMessage;
			}

			Tooltip = msg;
		}
	}
}
