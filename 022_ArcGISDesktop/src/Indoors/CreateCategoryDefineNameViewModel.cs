/*
 * Backs the wizard page where the user names a new category, picks one of the cached feature
 * layers and picks a root group or the none entry. Layers come from the layer cache at
 * initialization and are then kept in step by four category-layer events (add, remove, update,
 * reorder). Their handlers change the observable collection on the UI dispatcher and hold
 * IsReloadingLayers true while they run. The name, chosen layer and group are written to the
 * shared wizard model, and every such change re-runs Validate, which builds the tooltip error text
 * and sets IsValid. A change of the model's active map clears the page and repeats initialization,
 * and a change of its groups reloads the group list while keeping the selected group by id.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Holds the label, symbol, patch image and expression of one rendering class, plus its
	/// accessibility text.
	/// </summary>
	internal class RenderingInfo
	{
		public string Label { get; set; }
		public CIMSymbolReference Symbol { get; set; }
		public ImageSource SymbolPatch { get; set; }
		public string Expression { get; set; }
		public string AutomationId { get; set; }
		public string NarratorText { get; set; }
	}

	/// <summary>
	/// Wraps a feature layer offered on this page with its parent group layer name, symbol patch,
	/// accessibility text and per-class rendering entries.
	/// </summary>
	internal class CategoryLayer
	{
		public FeatureLayer Layer { get; set; }
		public string ParentGroupLayerName { get; set; }
		public ImageSource SymbolPatch { get; set; }
		public string AutomationId { get; set; }
		public string NarratorText { get; set; }
		public List<RenderingInfo> RenderingInfos { get; set; } = new List<RenderingInfo>();
		public int Index { get; set; } = -1;
		public bool IsCategoryLayerSelected { get; set; }
	}

	/// <summary>
	/// Id and display name of a root group; the list's first entry uses Guid.Empty with the none
	/// label.
	/// </summary>
	public class GroupId
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}

	internal class CreateCategoryDefineNameViewModel : CreateCategoryWizardPageViewModelBase
	{
		#region Private Fields

		private CategoryLayer _selectedLayer;
		private bool _isCategoryNameFocused;

		private ObservableCollection<CategoryLayer> _layers = new ObservableCollection<CategoryLayer>();
		private List<GroupId> _groupNames = new List<GroupId>();
		/// <summary>
		/// -1 means no group is chosen, which Validate reports as an error; 0 is the none entry
		/// that GetGroupNames inserts.
		/// </summary>
		private int _selectedGroupIndex = -1;

		private string _validationErrorMessage = string.Empty;
		/// <summary>
		/// Each Validate call increments this, so an older call that resumes after its awaited name
		/// check sees a newer number and drops its result.
		/// </summary>
		private int _validationVersion;

		#endregion Private Fields

		#region Constructor

		public CreateCategoryDefineNameViewModel()
		{
			// Starts invalid because the name and layer are still empty.
			IsValid = false;
			AddedCategoryLayerEvent.Subscribe(OnLayerAdded);
			RemovedCategoryLayerEvent.Subscribe(OnLayerRemoved);
			UpdatedCategoryLayerEvent.Subscribe(OnLayerUpdated);
			ReorderdCategoryLayersEvent.Subscribe(OnLayersReordered);
		}

		#endregion Constructor

		~CreateCategoryDefineNameViewModel()
		{
			AddedCategoryLayerEvent.Unsubscribe(OnLayerAdded);
			RemovedCategoryLayerEvent.Unsubscribe(OnLayerRemoved);
			UpdatedCategoryLayerEvent.Unsubscribe(OnLayerUpdated);
			ReorderdCategoryLayersEvent.Unsubscribe(OnLayersReordered);
		}

		#region Public Properties

		public bool IsInitialized { get; set; }

		#endregion Public Properties


		#region Overrides

		protected override async void OnInitialize()
		{
			await DoInitialization();
		}

		/// <summary>
		/// Does nothing and returns false while no map is active or no wizard model is set.
		/// Otherwise it loads the cached layers, rebuilds the group list and validates before the
		/// page is marked initialized.
		/// </summary>
		private async Task<bool> DoInitialization()
		{
			IsInitialized = false;

			if (MapUtilities.ActiveMap is not null &&
				CategoryWizardContent is not null)
			{
				Layers = IndoorsModule.LayersCache.GetCachedLayers();
				NotifyPropertyChanged(() => Layers);
				await GetGroupNames();
				Validate();
				SetValidationToolTip();

				// While layer events are being applied the handler is not attached here; the
				// ActiveMap branch of the handler attaches it itself after reinitializing, so it
				// is not added a second time.
				if (!IsReloadingLayers)
				{
					CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
				}

				IsCategoryNameFocused = true;
				IsInitialized = true;
			}

			return IsInitialized;
		}

		#endregion Overrides

		#region Internal Methods

		/// <summary>
		/// Clears the selection first, which through the SelectedGroupName setter also writes null
		/// to the wizard model and sets the index to -1. Only root items whose ItemType is "group"
		/// are kept; they are sorted by name and the none entry goes in front. Example: groups B
		/// and A with suggestion B give [None, A, B] and index 2. A suggestion that matches no name
		/// gives -1, which Validate reports as a missing group.
		/// </summary>
		internal async Task<bool> GetGroupNames()
		{
			var loaded = false;
			SelectedGroupName = null;
			SelectedGroupIndex = -1;
			_groupNames.Clear();
			List<GroupId> groups = new List<GroupId>();
			var rootCategoryInfo = await ServiceMethods.GetRootCategoryIds();

			foreach (var categoryDisplayBasics in rootCategoryInfo)
			{
				if (categoryDisplayBasics.ItemType == "group")
				{
					groups.Add(new GroupId() { Id = categoryDisplayBasics.GetGuid(), Name = categoryDisplayBasics.Name });
				}
			}
			
			_groupNames = groups.OrderBy(g => g.Name).ToList();

			_groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
			// Needed because the field is assigned directly, bypassing the setter's change
			// notification.
			NotifyPropertyChanged("GroupNames");

			if (!string.IsNullOrEmpty(CategoryWizardContent.SuggestedGroup))
			{
				// set selected group index if we have a suggestion
				SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == CategoryWizardContent.SuggestedGroup);
			}
			else
			{ 
				// default to <none> if no group suggestion
				SelectedGroupIndex = 0;
			}

			return loaded;
		}

		/// <summary>
		/// Unlike GetGroupNames, keeps the current selection and re-finds it by id rather than by
		/// name, so a renamed group stays selected; a group that no longer exists gives index -1.
		/// </summary>
		internal async Task<bool> ReloadGroupNames()
		{
			var loaded = false;
			var previouslySelectedGroupId = SelectedGroupName != null ? SelectedGroupName.Id : Guid.Empty;
			List<GroupId> groups = new List<GroupId>();
			var rootCategoryInfo = await ServiceMethods.GetRootCategoryIds();

			foreach (var categoryDisplayBasics in rootCategoryInfo)
			{
				if (categoryDisplayBasics.ItemType == "group")
				{
					groups.Add(new GroupId() { Id = categoryDisplayBasics.GetGuid(), Name = categoryDisplayBasics.Name });
				}
			}
			
			_groupNames = groups.OrderBy(g => g.Name).ToList();

			_groupNames.Insert(0, new GroupId() { Id = Guid.Empty, Name = CreateCategoryWizardRes.None });
			NotifyPropertyChanged("GroupNames");

			if (previouslySelectedGroupId != Guid.Empty)
			{
				// select the previously selected group
				SelectedGroupIndex = _groupNames.FindIndex(g => g.Id == previouslySelectedGroupId);
			}
			else
			{
				// default to <none>
				SelectedGroupIndex = 0;
			}

			return loaded;
		}

		#endregion Internal Methods

		#region Event Handlers

		private async void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is CreateCategoryWizardModel wizardContent))
			{
				return;
			}

			// A new map invalidates the chosen layer and name. The suggestion is set to the none
			// label so that GetGroupNames selects index 0 by name.
			if (e.PropertyName == "ActiveMap")
			{
				CategoryWizardContent.SelectedLayer = null;
				CategoryWizardContent.SuggestedGroup = CreateCategoryWizardRes.None;
				SelectedLayer = null;
				CategoryName = string.Empty;

				IsValid = false;
				_validationErrorMessage = string.Empty;
				SetValidationToolTip();
				Layers = new ObservableCollection<CategoryLayer>();

				Thread.Sleep(500);

				// Unsubscribe before reinitializing, then make sure exactly one subscription remains,
				// since reinitializing may not subscribe again.
				CategoryWizardContent.PropertyChanged -= CategoryWizardContent_PropertyChanged;
				await DoInitialization();
				CategoryWizardContent.PropertyChanged -= CategoryWizardContent_PropertyChanged;
				CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
			}
			else if (e.PropertyName == "Groups")
			{
				// Only the group list changes, so the layer and name are kept.
				await ReloadGroupNames();
			}
		}

		/// <summary>
		/// Each added layer goes to its Index when that lies in 0..Count-1, otherwise it is
		/// appended. With 3 layers, Index 1 inserts at position 1, while Index 5 or -1 appends.
		/// Dispatcher.Invoke runs synchronously, so added is set before it is tested.
		/// </summary>
		private void OnLayerAdded(AddCategoryLayerEventArgs args)
		{
			try
			{
				IsReloadingLayers = true;
				var added = false;
				Application.Current.Dispatcher.Invoke(() =>
				{
					foreach (var addedLayer in args.AddedLayersInfo)
					{
						if (addedLayer.Index > -1 && addedLayer.Index < Layers.Count)
						{
							Layers.Insert(addedLayer.Index, addedLayer.CategoryLayer);
						}
						else
						{
							Layers.Add(addedLayer.CategoryLayer);
						}

						added = true;
					}
				});

				if (added)
				{
					NotifyPropertyChanged(() => Layers);
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		private void OnLayerRemoved(RemoveCategoryLayerEventArgs args)
		{
			try
			{
				IsReloadingLayers = true;
				// Captured before the collection changes so the removed layers can be compared
				// with the selection, and so the suggested group can be written back after Reset.
				string previouslySelectedLayerUri = SelectedLayer?.Layer?.URI;
				string suggestedGroupName = CategoryWizardContent.SuggestedGroup;
				var removed = false;
				var resetWizard = false;
				Application.Current.Dispatcher.Invoke(() =>
				{
					foreach (string removedLayerUri in args.RemovedLayerUris)
					{
						foreach (CategoryLayer layer in Layers)
						{
							if (layer.Layer.URI.Equals(removedLayerUri))
							{
								Layers.Remove(layer);
								removed = true;
								if (string.IsNullOrEmpty(previouslySelectedLayerUri) || !previouslySelectedLayerUri.Equals(layer.Layer.URI))
								{
									// Breaking right after Remove is required, since continuing to
									// enumerate a modified ObservableCollection throws; each
									// removed URI therefore removes at most its first matching
									// layer.
									break; // its not the same layer as the previously selected one
								}

								resetWizard = true;
								break;
							}
						}
					}

					if (resetWizard)
					{
						// The removed layer was the selected one, so the wizard restarts with no
						// layer and no name but keeps the suggested group.
						CategoryWizardContent.Reset(false);
						CategoryWizardContent.SelectedLayer = null;
						CategoryWizardContent.SuggestedGroup = suggestedGroupName;
						if (!string.IsNullOrEmpty(CategoryWizardContent.SuggestedGroup))
						{
							// set selected group index if we have a suggestion
							SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == CategoryWizardContent.SuggestedGroup);
						}
						SelectedLayer = null;
						CategoryName = string.Empty;
					}
				});

				if (removed)
				{
					NotifyPropertyChanged(() => Layers);
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		/// <summary>
		/// Replaces the layer whose URI matches at the position it held. count is that position
		/// before removal; once the layer is removed, a last position equals Count and falls
		/// through to Add. Example: [A, B, C] with C updated gives count 2, Count 2 after removal,
		/// so C' is appended, giving [A, B, C'].
		/// </summary>
		private void OnLayerUpdated(UpdateCategoryLayerEventArgs args)
		{
			try
			{
				IsReloadingLayers = true;
				string previouslySelectedLayerUri = SelectedLayer?.Layer?.URI;
				string suggestedGroupName = CategoryWizardContent.SuggestedGroup;
				var updated = false;
				var resetWizard = false;
				Application.Current.Dispatcher.Invoke(() =>
				{
					var count = -1;
					foreach (CategoryLayer layer in Layers)
					{
						count++;
						if (layer.Layer.URI.Equals(args.UpdatedLayerInfo.URI))
						{
							Layers.Remove(layer);
							if (count > -1 && count < Layers.Count)
							{
								Layers.Insert(count, args.UpdatedLayerInfo.CategoryLayer);
							}
							else
							{
								Layers.Add(args.UpdatedLayerInfo.CategoryLayer);
							}
							updated = true;

							// layer is the removed entry, whose URI equals the updated URI, so
							// this tests whether the updated layer was selected.
							if (string.IsNullOrEmpty(previouslySelectedLayerUri) || !previouslySelectedLayerUri.Equals(layer.Layer.URI))
							{
								break; // its not the same layer as the previously selected one
							}

							resetWizard = true;
							break;
						}
					}

					if (resetWizard)
					{
						CategoryWizardContent.Reset(false);
						CategoryWizardContent.SelectedLayer = null;
						CategoryWizardContent.SuggestedGroup = suggestedGroupName;
						if (!string.IsNullOrEmpty(CategoryWizardContent.SuggestedGroup))
						{
							// set selected group index if we have a suggestion
							SelectedGroupIndex = _groupNames.FindIndex(g => g.Name == CategoryWizardContent.SuggestedGroup);
						}
						SelectedLayer = null;
						CategoryName = string.Empty;
					}
				});

				if (updated)
				{
					NotifyPropertyChanged(() => Layers);
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		/// <summary>
		/// For each position in the ordered URI list, moves the matching layer to that position.
		/// Listed layers end up first in the given order, and unlisted layers follow in their
		/// previous relative order. Example: [A, B, C] with order [C, A] moves C to 0, giving [C,
		/// A, B], and A is already at 1. A URI with no matching layer still uses up its position.
		/// </summary>
		private void OnLayersReordered(ReorderCategoryLayerEventArgs args)
		{
			try
			{
				if (Layers.Count > 0)
				{
					IsReloadingLayers = true;

					Application.Current.Dispatcher.Invoke(() =>
					{
						int newIndex = 0;
						while (newIndex < args.OrderedLayerUris.Count)
						{
							CategoryLayer layerToMove = Layers.FirstOrDefault(item =>
							{
								if (item != null)
								{
									return item.Layer.URI == args.OrderedLayerUris[newIndex];
								}
								return false;
							});

							if (layerToMove != null)
							{
								int oldIndex = Layers.IndexOf(layerToMove);
								if (oldIndex >= 0 && oldIndex < Layers.Count && newIndex < Layers.Count)
								{
									Layers.Move(oldIndex, newIndex);
								}
							}
							newIndex++;
						}
					});
				}
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			finally
			{
				IsReloadingLayers = false;
			}
		}

		#endregion Event Handlers

		#region Internal Methods

		/// <summary>
		/// A cleared layer also clears the name. Otherwise the layer goes to the wizard model and
		/// its field info load is awaited before validating.
		/// </summary>
		internal async Task SelectedLayerChanged()
		{
			if (SelectedLayer is null)
			{
				CategoryName = string.Empty;
			}
			else
			{
				CategoryWizardContent.SelectedLayer = SelectedLayer.Layer;
				await CategoryWizardContent.GetFieldInfos();
			}

			Validate();
		}

		#endregion Internal Methods

		#region Public Properties

		public string InstructionalText => $"{CreateCategoryWizardRes.InstructionText_DefineCategory1}\n\n{CreateCategoryWizardRes.InstructionText_DefineCategory2}";

		public object HoldSelectedItem { get; set; }

		/// <summary>
		/// Stored on the wizard model so other pages share it; each set re-validates.
		/// </summary>
		public string CategoryName
		{
			get => CategoryWizardContent.CategoryName;
			set
			{
				CategoryWizardContent.CategoryName = value;
				NotifyPropertyChanged(() => CategoryName);
				Validate();
			}
		}

		public ObservableCollection<CategoryLayer> Layers
		{
			get => _layers;
			set => SetProperty(ref _layers, value, () => Layers);
		}

		/// <summary>
		/// True while a layer event handler is changing Layers; DoInitialization reads it.
		/// </summary>
		public bool IsReloadingLayers { get; set; }

		public CategoryLayer SelectedLayer
		{
			get => _selectedLayer;
			set => SetProperty(ref _selectedLayer, value, () => SelectedLayer);
		}

		public List<GroupId> GroupNames
		{
			get => _groupNames;
			set => SetProperty(ref _groupNames, value, () => GroupNames);
		}

		public int SelectedGroupIndex
		{
			get => _selectedGroupIndex;
			set => SetProperty(ref _selectedGroupIndex, value, () => SelectedGroupIndex);
		}
		
		/// <summary>
		/// Stored on the wizard model. Setting null also resets the index to -1, so Validate
		/// reports a missing group.
		/// </summary>
		public GroupId SelectedGroupName
		{
			get => CategoryWizardContent.GroupName;
			set
			{
				CategoryWizardContent.GroupName = value;
				NotifyPropertyChanged(() => SelectedGroupName);
				if (value == null)
				{
					SelectedGroupIndex = -1;
				}
				Validate();
			}
		}

		public bool IsCategoryNameFocused
		{
			get => _isCategoryNameFocused;
			set => SetProperty(ref _isCategoryNameFocused, value, () => IsCategoryNameFocused);
		}

		#endregion Public Properties

		#region Validation

		/// <summary>
		/// Collects one line per problem: missing name or a name over 255 characters, no layer, no
		/// group. A non-empty name is also checked on the server for duplicates. Example: an empty
		/// name with no layer gives two lines and IsValid false.
		/// </summary>
		private async void Validate()
		{
			var version = ++_validationVersion;
			_validationErrorMessage = string.Empty;

			if (string.IsNullOrEmpty(CategoryName))
			{
				_validationErrorMessage += $"{CreateCategoryWizardRes.MissingName}\n";
			}
			else if (CategoryName.Length > 255)
			{
				_validationErrorMessage += $"{CreateCategoryWizardRes.InvalidNameLength}\n";
			}

			if (SelectedLayer is null)
			{
				_validationErrorMessage += $"{CreateCategoryWizardRes.SelectLayer}\n";
			}

			if (SelectedGroupIndex == -1)
			{
				_validationErrorMessage += $"{CreateCategoryWizardRes.SelectGroup}\n";
			}

			if (!string.IsNullOrEmpty(CategoryName))
			{
				var exists = await ServiceMethods.DoesCategoryNameExist(CategoryName);
				// A newer call has started while the server was checked, so this stale result must
				// not overwrite it.
				if (version != _validationVersion)
				{
					return;
				}
				if (exists)
				{
					_validationErrorMessage += $"{CreateCategoryWizardRes.NameExists}\n";
				}
			}

			IsValid = string.IsNullOrEmpty(_validationErrorMessage);
			SetValidationToolTip();
			NotifyPropertyChanged(() => IsValid);
		}

		public string Error
		{
			// Used exclusively during validation...
			get => _validationErrorMessage;
		}

		protected override void SetValidationToolTip()
		{
			var tooltip = CreateCategoryWizardRes.ToolTip_DefineNamePage;
			if (!IsValid)
			{
				// Trimming drops the trailing newline of the last error line, and the field keeps
				// the trimmed text.
				_validationErrorMessage = _validationErrorMessage.Trim();
				tooltip = $"{tooltip}\n{_validationErrorMessage}";
			}
			Tooltip = tooltip;
		}

		#endregion Validation
	}
}
