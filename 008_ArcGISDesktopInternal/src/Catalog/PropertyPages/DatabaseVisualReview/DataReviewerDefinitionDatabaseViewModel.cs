/*
 * Lets the user pick which point, line and polygon feature classes of a geodatabase project item
 * carry visual review rules, and edit the error descriptions for the two rule categories.
 * InitializeAsync walks the item's containers through CollectFeatureClasses and wraps each
 * qualifying feature class in a DatabaseItemViewModel. It then loads descriptions from the first
 * feature class that already has rules, or falls back to a built-in default set. Edits reach the
 * page through UpdateViewModelProperties and the description list's CollectionChanged handler;
 * both mark the page modified and rerun ValidateDescriptions, whose HasError blocks CommitAsync.
 * CommitAsync sorts feature classes into create, delete and update batches, serializes the enabled
 * descriptions per category to JSON, runs the batches through the mapping module on a queued task
 * and then publishes a change event.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Controls;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
	/// <summary>
	/// CanCreateNewRow and CreateNewRow satisfy INewRowTemplateConsumer; a new row always lands in
	/// the currently selected rule category.
	/// </summary>
	internal class DataReviewerDefinitionDatabaseViewModel : ProjectItemPropertyPage, INewRowTemplateConsumer
	{
		#region Private Fields

		//input params
		private bool _isVisualReviewEnabled;
		/// <summary>
		/// Overwritten for every dataset inspected in CollectFeatureClasses, so after loading it
		/// holds the value of the last dataset processed, not an aggregate over all of them.
		/// </summary>
		private bool _hasVisualReviewRules;
		private CIMDataConnection _cimDataConnection;

		//state vars

		private bool _isInitialized;
		/// <summary>
		/// Set once any description is edited, added or removed after initialization; CommitAsync
		/// uses it to decide whether feature classes that keep their rules get their descriptions
		/// rewritten.
		/// </summary>
		private bool _selectedDescriptionsChanged = false;
		private bool _isSelectAllItemsChecked;
		/// <summary>
		/// InitializeAsync clears and refills this same instance rather than replacing it, so the
		/// default view cached in _featureClassListView stays attached to it.
		/// </summary>
		private ObservableCollection<DatabaseItemViewModel> _featureClassList;
		private ICollectionView _featureClassListView;
		/// <summary>
		/// Holds the descriptions of both categories together; ReviewerDescriptionList exposes only
		/// a filtered copy for the selected category.
		/// </summary>
		private ObservableCollection<ReviewerDescriptionItemViewModel> _reviewerDescriptionList;
		private ReviewerDescriptionItemViewModel _selectedVrDescription;
		private ObservableCollection<esriVisualReviewRuleCategory> _vrRuleCategories;
		/// <summary>
		/// Browse features is selected first, so the description grid initially shows that
		/// category.
		/// </summary>
		private esriVisualReviewRuleCategory _selectedVrRuleCategory = esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures;
		/// <summary>
		/// Fallback set used only when no existing rule yields any description.
		/// </summary>
		private List<ReviewerDescriptionItemViewModel> _defaultDescriptions;
		/// <summary>
		/// Passed to every create and modify call in CommitAsync; it becomes true under the same
		/// conditions as _selectedDescriptionsChanged.
		/// </summary>
		private bool _isCustomDescriptions;

		//commands / events

		private ICommand _vrRuleCategorySelectionChangedCmd;
		private ICommand _vrDescriptionSelectionChangedCmd;
		RelayCommand _deleteVrDescriptionCmd;

		#endregion Private Fields

		#region Public Properties

		/// <summary>
		/// Only a real change (SetProperty returning true) marks the page modified; assigning the
		/// current value again does nothing.
		/// </summary>
		public bool IsVisualReviewEnabled
		{
			get => _isVisualReviewEnabled;
			set
			{
				if (SetProperty(ref _isVisualReviewEnabled, value, () => IsVisualReviewEnabled))
				{
					IsModified = true;
					NotifyPropertyChanged(@"IsModified");
				}
			}
		}
		public bool HasVisualReviewRules => _hasVisualReviewRules;

		public bool IsInitialized
		{
			get => _isInitialized;
			set => SetProperty(ref _isInitialized, value, () => IsInitialized);
		}
		/// <summary>
		/// The getter lazily takes the WPF default view of _featureClassList on first read; the
		/// setter marks the page modified only when a different view is assigned.
		/// </summary>
		public ICollectionView FeatureClassList
		{
			get
			{
				if (_featureClassListView == null)
				{
					_featureClassListView = CollectionViewSource.GetDefaultView(_featureClassList);
					_ = _featureClassListView;
					return _featureClassListView;
				}

				return _featureClassListView;
			}
			set
			{
				if (SetProperty(ref _featureClassListView, value, () => FeatureClassList))
				{
					IsModified = true;
					NotifyPropertyChanged(@"IsModified");
				}
			}
		}

		public bool IsSelectAllItemsChecked
		{
			get => _isSelectAllItemsChecked;
			set => SetProperty(ref _isSelectAllItemsChecked, value, () => IsSelectAllItemsChecked);
		}

		/// <summary>
		/// A new collection is built on every read, filtered to SelectedVrRuleCategory. Adding to
		/// or removing from the returned collection never reaches _reviewerDescriptionList, so this
		/// class changes the private list and then raises a notification for this property. The
		/// items themselves are shared, so edits to an item do reach the stored description.
		/// </summary>
		public ObservableCollection<ReviewerDescriptionItemViewModel> ReviewerDescriptionList
		{
			get => new ObservableCollection<ReviewerDescriptionItemViewModel>(_reviewerDescriptionList.Where(x => x.VrRuleCategory == SelectedVrRuleCategory));
		}

		public ReviewerDescriptionItemViewModel SelectedVrDescription
		{
			get => _selectedVrDescription;
			set
			{
				if (SetProperty(ref _selectedVrDescription, value, () => SelectedVrDescription))
				{
					NotifyPropertyChanged(@"SelectedVrDescription");
				}
			}
		}

		public ObservableCollection<esriVisualReviewRuleCategory> VrRuleCategories
		{
			// Created on first read with exactly the two categories that CommitAsync serializes.
			get => _vrRuleCategories = _vrRuleCategories ?? new ObservableCollection<esriVisualReviewRuleCategory>
			   {
				   esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures,
				   esriVisualReviewRuleCategory.esriVisualReviewFlagMissing
			   };
			set => SetProperty(ref _vrRuleCategories, value, () => VrRuleCategories);
		}

		/// <summary>
		/// Changing the category does not by itself refresh ReviewerDescriptionList;
		/// VrRuleCategorySelectionChangedCmd raises that notification.
		/// </summary>
		public esriVisualReviewRuleCategory SelectedVrRuleCategory
		{
			get => _selectedVrRuleCategory;
			set => SetProperty(ref _selectedVrRuleCategory, value, () => SelectedVrRuleCategory);
		}

		public ICommand VrRuleCategorySelectionChangedCmd
		{
			get => _vrRuleCategorySelectionChangedCmd = _vrRuleCategorySelectionChangedCmd ?? new RelayCommand(() =>
			{
				//Reevaluate the combobox contents
				NotifyPropertyChanged(@"ReviewerDescriptionList");
			}, () => true, true, true);
		}

		/// <summary>
		/// The command parameter is expected to be the list of selected items, which
		/// DataGridSelectedItemsChanged copies into the items' IsSelected flags.
		/// </summary>
		public ICommand VrDescriptionSelectionChangedCmd
		{
			get => _vrDescriptionSelectionChangedCmd = _vrDescriptionSelectionChangedCmd ?? new RelayCommand(sender =>
			{
				DataGridSelectedItemsChanged(sender);
			}, () => true, true, true);
		}

		public ICommand LearnMoreCmd
		{
			get => new RelayCommand(() =>
			{
				FrameworkApplication.ShowHelpTopic("120004986");
			}, () => true, false, false);
		}

		#endregion Public Properties
		#region C O N S T R U C T O R

		/// <summary>
		/// The CollectionChanged handler is attached before any item is added, but it ignores
		/// changes while IsInitialized is false, so the clear and refill done in InitializeAsync do
		/// not mark the page modified.
		/// </summary>
		public DataReviewerDefinitionDatabaseViewModel()
		{
			_reviewerDescriptionList = new ObservableCollection<ReviewerDescriptionItemViewModel>();
			_reviewerDescriptionList.CollectionChanged += VrDescriptions_CollectionChanged;
			SelectAllCommand = new RelayCommand(OnSelectAllChanged, () => true, true, true);
			// Two defaults belong to the flag missing category and seven to browse features; every
			// one is enabled and flagged as default, so none can be deleted.
			_defaultDescriptions = new List<ReviewerDescriptionItemViewModel>
			{
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrAddErrorType, esriVisualReviewErrorType.esriMissingFeature, esriVisualReviewRuleCategory.esriVisualReviewFlagMissing, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrCustomErrorType, esriVisualReviewErrorType.esriCustomError, esriVisualReviewRuleCategory.esriVisualReviewFlagMissing, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrAddFeatureErrorType, esriVisualReviewErrorType.esriAddFeature, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrCustomErrorType, esriVisualReviewErrorType.esriCustomError, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrChangeSubtypeToErrorType, esriVisualReviewErrorType.esriChangeSubType, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrDeleteFeatureErrorType, esriVisualReviewErrorType.esriDeleteFeature, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrMoveFeatureErrorType, esriVisualReviewErrorType.esriMoveFeature, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrReshapeAreaErrorType, esriVisualReviewErrorType.esriReshapeArea, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true),
				new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrReshapeLineErrorType, esriVisualReviewErrorType.esriReshapeLine, esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, true)
			};
		}

		#endregion Constructor

		#region Relay Commands
		public ICommand SelectAllCommand { get; set; }
		/// <summary>
		/// Created on first read; CanDeleteVrDescription gates it.
		/// </summary>
		public ICommand DeleteVrDescriptionCmd => _deleteVrDescriptionCmd = _deleteVrDescriptionCmd ?? new RelayCommand(DeleteVrDesciption, CanDeleteVrDescription, true, true);

		/// <summary>
		/// Looks across both categories, while DeleteVrDesciption removes only selected custom
		/// items in the shown category, so the command can be enabled while selected custom items
		/// exist only in the other category.
		/// </summary>
		public bool CanDeleteVrDescription()
		{
			return _reviewerDescriptionList.Any(x => x.IsSelected && !x.IsDefault);
		}

		private void DeleteVrDesciption()
		{
			if (!CanDeleteVrDescription())
			{
				return;
			}

			// Default descriptions are never removed. Each Remove raises CollectionChanged, which
			// marks the page modified and revalidates once per removed item.
			var selectedDescriptionsList = _reviewerDescriptionList.Where(x => x.IsSelected && !x.IsDefault && x.VrRuleCategory == SelectedVrRuleCategory).ToList();
			if (selectedDescriptionsList?.Count > 0)
			{
				foreach (var item in selectedDescriptionsList)
				{
					_reviewerDescriptionList.Remove(item);
				}

				NotifyPropertyChanged("ReviewerDescriptionList");
			}
		}
		#endregion Relay Commands

		#region Initialization

		/// <summary>
		/// The loading block runs only while IsInitialized is false; the final notification and the
		/// IsInitialized and IsEnabled flags are applied on every call.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			if (!IsInitialized)
			{
				await base.InitializeAsync();

				//Initialize for reset
				if (_featureClassList == null)
					_featureClassList = new ObservableCollection<DatabaseItemViewModel>();
				else
					_featureClassList.Clear();

				//Collect Data for all the Geo Feature Classes within this Geodatabase
				var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;

				// Items are sorted by feature class name (Item1); the catalog path in the sixth
				// tuple slot is discarded.
				var collection = await CollectFeatureClasses(ProjectItem, mapping);
				foreach (var (description, hasVisualReviewRulesVal, itemEnabled, itemInfoValue, configFileConnection, _) in collection.OrderBy(x => x.Item1))
				{
					var vm = new DatabaseItemViewModel(this, description, hasVisualReviewRulesVal, itemEnabled, itemInfoValue, configFileConnection);
					_featureClassList.Add(vm);
				}

				//Notify the Featureclass list
				NotifyPropertyChanged(@"FeatureClassList");

				//Refresh the select All checkbox after collecting all the data
				if (_featureClassList.All(it => it.IsChecked))
					IsSelectAllItemsChecked = true;
				else
					IsSelectAllItemsChecked = false;

				//Collect descriptions
				_reviewerDescriptionList.Clear();
				var listDescriptions = new List<ReviewerDescriptionItemViewModel>();

				//If any feature class has the oreference, pick any visual review rule to get the list of descriptions
				var validatedRule = _featureClassList.FirstOrDefault(x => x.HasVRRules);
				if (validatedRule != null)
				{
					// Each returned row pairs a category number (Item1) with a JSON array of
					// descriptions (Item2), the same shape CommitAsync writes. A row whose JSON
					// fails to parse is skipped by the empty catch, and the other rows are still
					// processed.
					var vrRows = await mapping?.GetVisualReviewRuleDescriptionsAsync(validatedRule.CimConnection.ToXml());
					if (vrRows != null && vrRows.Any())
					{
						foreach (var description in vrRows)
						{
							try
							{
								var vrDescriptions = JsonConvert.DeserializeObject<ReviewerDescriptionItemViewModel[]>(description.Item2);
								if (vrDescriptions != null && vrDescriptions.Any())
								{
									//Default descriptions first, then the custom ones
									listDescriptions.AddRange(vrDescriptions.Where(x => x.IsDefault)
										.OrderBy(x => !x.IsDefault)
										.ThenBy(x => x.DescriptionString)
										.Select(vrDesc => new ReviewerDescriptionItemViewModel(this, vrDesc.DescriptionString, vrDesc.ErrorType, (esriVisualReviewRuleCategory)description.Item1, vrDesc.IsEnabled, vrDesc.IsDefault)));

									// Custom descriptions follow the defaults in their stored
									// order; the category of each rebuilt item comes from the row,
									// not from the JSON.
									listDescriptions.AddRange(vrDescriptions.Where(x => !x.IsDefault)
										.Select(vrDesc => new ReviewerDescriptionItemViewModel(this, vrDesc.DescriptionString, vrDesc.ErrorType, (esriVisualReviewRuleCategory)description.Item1, vrDesc.IsEnabled, vrDesc.IsDefault)));
								}
							}
							catch { }
						}
					}
				}

				//if there are no available descriptions, define default ones
				if (!listDescriptions.Any())
				{
					// Sorted by description text, so both categories are mixed in one list and
					// separated only by the ReviewerDescriptionList filter.
					listDescriptions.AddRange(_defaultDescriptions.OrderBy(x => x.DescriptionString));
				}
				
				//Populate List
				foreach (var item in listDescriptions)
				{
					_reviewerDescriptionList.Add(item);
				}

				// Needed here because the adds above ran while IsInitialized was false, so the
				// CollectionChanged handler skipped validation.
				ValidateDescriptions();
			}

			NotifyPropertyChanged(@"ReviewerDescriptionList");
			IsInitialized = true;
			IsEnabled = true;
		}

		#endregion


		#region Commit

		/// <summary>
		/// Returns false without writing anything when validation errors exist, when the mapping
		/// module is missing, or when a category has no enabled description. An unmodified page
		/// commits only the base state.
		/// </summary>
		protected override async Task<bool> CommitAsync()
		{
			//Abort on errors
			if (HasError)
				return false;

			if (!IsModified)
			{
				await base.CommitAsync();
				return true;
			}

			//Collections
			var newVRRulesColl = new List<(ItemInfoValue iiv, string dsName, (int rst, string jsonDescription)[] vrDescriptions, CIMDataConnection cimConnection)>();
			var deleteVRRulesColl = new List<(ItemInfoValue iiv, string dsName, CIMDataConnection cimConnection)>();
			var updateVRRulesColl = new List<(ItemInfoValue iiv, string dsName, (int rst, string jsonDescription)[] vrDescriptions, CIMDataConnection cimConnection)>();

			//Collect Modifications
			var enumerator = ((System.Collections.IEnumerable)FeatureClassList).GetEnumerator();
			enumerator.Reset();

			var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
			// Returns false without any message to the user.
			if (mapping == null)
				return false;

			// Enabled descriptions and all defaults are kept; a disabled default is written with
			// IsEnabled false, while a disabled custom description is dropped. For example,
			// disabled default "Delete" and disabled custom "X" give an array containing only
			// "Delete".
			var browseFeatureErrorDescriptions = _reviewerDescriptionList.Where(x => x.VrRuleCategory == esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures
			&& (x.IsEnabled || x.IsDefault)).ToArray();
			var flagMissingErrorDescriptions = _reviewerDescriptionList.Where(x => x.VrRuleCategory == esriVisualReviewRuleCategory.esriVisualReviewFlagMissing 
			&& (x.IsEnabled || x.IsDefault)).ToArray();

			//At least one description needs to be enabled (valid) for each category
			if (!browseFeatureErrorDescriptions.Any(x => x.IsEnabled) || !flagMissingErrorDescriptions.Any(x => x.IsEnabled))
			{
				HasError = true;
				DialogManager.ShowMessageBox(PropertyPagesRes.VrNoDescriptionEnabledMsg, PropertyPagesRes.ApplyingChanges, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}

			//only 2 categories are supported
			var vrDescriptionBrowseJson = JsonConvert.SerializeObject(browseFeatureErrorDescriptions);
			var vrDescriptionFlagJson = JsonConvert.SerializeObject(flagMissingErrorDescriptions);

			// One shared pair of payloads goes to every created and updated feature class, so all
			// rules receive identical descriptions.
			var vrDescriptions = new (int rst, string jsonDescription)[]
			{
				((int)esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, vrDescriptionBrowseJson),
				((int)esriVisualReviewRuleCategory.esriVisualReviewFlagMissing, vrDescriptionFlagJson)
			};

			while (enumerator.MoveNext())
			{
				if (enumerator.Current is DatabaseItemViewModel vm)
				{
					// A checked item without rules is created and an unchecked item with rules is
					// deleted. Any item that had rules and stays checked is also updated once a
					// description has changed since load.
					if (!vm.HasVRRules && vm.IsChecked)
						newVRRulesColl.Add((vm.IIV, vm.Name, vrDescriptions, vm.CimConnection));

					if (vm.HasVRRules && !vm.IsChecked)
						deleteVRRulesColl.Add((vm.IIV, vm.Name, vm.CimConnection));
					
					if (vm.HasVRRules && vm.IsChecked && _selectedDescriptionsChanged)
						updateVRRulesColl.Add((vm.IIV, vm.Name, vrDescriptions, vm.CimConnection));
				}
			}

			// One counter is shared by all three loops, so the progress message counts across
			// batches: two creates and one delete show indexes 1, 2 and 3 against a total of 3.
			// The initial message shows index 0.
			var currentProcessingIndex = 0;
			var totalProcessingCount = newVRRulesColl.Count + deleteVRRulesColl.Count + updateVRRulesColl.Count;

			var progSource = new ProgressorSource(string.Format(PropertyPagesRes.ProcessingFeatureClasses, currentProcessingIndex, totalProcessingCount), false);
			// Batches run in order (creates, then deletes, then updates), each call awaited before
			// the next, with progSource's progressor attached to the queued task.
			await QueuedTask.Run(async () =>
			{
				foreach (var (iiv, dsName, vrdescriptions, cimConnection) in newVRRulesColl)
				{
					progSource.Message = string.Format(PropertyPagesRes.ProcessingFeatureClasses, ++currentProcessingIndex, totalProcessingCount);
					await mapping.CreateVisualReviewRulesAsync(iiv, dsName, vrdescriptions, _isCustomDescriptions, cimConnection);
				}

				foreach (var (iiv, dsName, cimConnection) in deleteVRRulesColl)
				{
					progSource.Message = string.Format(PropertyPagesRes.ProcessingFeatureClasses, ++currentProcessingIndex, totalProcessingCount);
					await mapping.DeleteVisualReviewRulesAsync(iiv, dsName, cimConnection);
				}

				foreach (var (iiv, dsName, vrdescriptions, cimConnection) in updateVRRulesColl)
				{
					progSource.Message = string.Format(PropertyPagesRes.ProcessingFeatureClasses, ++currentProcessingIndex, totalProcessingCount);
					await mapping.ModifyVisualReviewRulesAsync(iiv, dsName, vrdescriptions, _isCustomDescriptions, cimConnection);
				}
			}, progSource.Progressor);


			// Published once after all batches, however many feature classes were processed.
			VisualReviewDescriptionsChangedEvent.Publish(new VisualReviewDescriptionsChangedEventArgs());

			return true;
		}


		#endregion Commit

		#region UI change methods

		/// <summary>
		/// Revalidates every time. A feature class change also marks the page modified and
		/// recomputes select-all; a description change additionally sets the flags that make
		/// CommitAsync rewrite existing rules with custom descriptions. Any other object type only
		/// triggers revalidation.
		/// </summary>
		public void UpdateViewModelProperties(object obj)
		{
			ValidateDescriptions();
			if (obj is DatabaseItemViewModel)
			{
				IsModified = true;
				NotifyPropertyChanged(@"IsModified");
				//Check if any feature class is unchecked
				IsSelectAllItemsChecked = _featureClassList.All(it => it.IsChecked);
			}
			else if (obj is ReviewerDescriptionItemViewModel)
			{
				IsModified = true;
				_selectedDescriptionsChanged = true;
				_isCustomDescriptions = true;
				NotifyPropertyChanged(@"IsModified");
			}
		}

		/// <summary>
		/// The parameter must be a boolean. Items whose ItemEnabled is false keep their current
		/// check state even though select-all takes the new value.
		/// </summary>
		private void OnSelectAllChanged(object isChecked)
		{
			foreach (var item in _featureClassList)
			{
				//Select only the enabled Items
				if (item.ItemEnabled)
					item.IsChecked = (bool)isChecked;
			}

			IsSelectAllItemsChecked = (bool)isChecked;
			NotifyPropertyChanged(@"FeatureClassList");
		}

		/// <summary>
		/// Clears IsSelected on descriptions of both categories, then sets it for each item in the
		/// passed list, so the flags mirror the current selection. A null or non-list sender leaves
		/// the flags unchanged.
		/// </summary>
		internal void DataGridSelectedItemsChanged(object sender)
		{
			try
			{
				if (sender == null)
					return;

				var selectedItemsList = sender as System.Collections.IList;

				if (selectedItemsList == null)
					return;

				foreach (var element in _reviewerDescriptionList)
				{
					element.IsSelected = false;
				}

				// Verify items and description can be casted to ReviewerDescriptionItemViewModel, to get to the item corresponding description
				foreach (var item in selectedItemsList)
				{
					int newVal = _reviewerDescriptionList.IndexOf(item as ReviewerDescriptionItemViewModel);
					_reviewerDescriptionList[newVal].IsSelected = true;
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Active only after initialization; any add or remove counts as a description change for
		/// CommitAsync, and sets the same flags as a description edit in UpdateViewModelProperties.
		/// </summary>
		private void VrDescriptions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (IsInitialized)
			{
				IsModified = true;
				_selectedDescriptionsChanged = true;
				_isCustomDescriptions = true;
				NotifyPropertyChanged("IsModified");
				ValidateDescriptions();
			}
		}
		#endregion UI change methods

		#region helpers

		/// <summary>
		/// Returns an empty array for a null item and null when the mapping module is missing.
		/// Otherwise each tuple holds name, has-rules flag, enabled flag, item info, CIM connection
		/// and catalog path. Only enabled feature classes are added, so the third slot is always
		/// true.
		/// </summary>
		private async Task<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>[]> CollectFeatureClasses(Item projectItem, IDesignViewItem mapping)
		{
			if (projectItem == null)
			{
				return Array.Empty<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
			}

			// TypeID containing "_egdb" selects the stricter enterprise requirements applied to
			// itemEnabled below.
			var isSDE = projectItem.TypeID.Contains("_egdb");
			if (mapping == null)
				return null;
			var dbItems = new List<Item>();
			var coll = new List<Tuple<string, bool, bool, ItemInfoValue, CIMDataConnection, string>>();
			// Collects non-container items whose TypeID ends in "_line", "_polygon" or "_point",
			// ignoring case, then recurses into every container. This runs inside the queued task
			// below.
			void ProcessNextItem(Item rootItem)
			{
				var items = rootItem.GetItems();
				dbItems.AddRange(items.Where(x => !x.IsContainer && !string.IsNullOrEmpty(x.TypeID) && (x.TypeID.EndsWith("_line", StringComparison.CurrentCultureIgnoreCase) ||
				 x.TypeID.EndsWith("_polygon", StringComparison.CurrentCultureIgnoreCase) || x.TypeID.EndsWith("_point", StringComparison.CurrentCultureIgnoreCase))));
				foreach (var container in items.Where(x => x.IsContainer))
				{
					ProcessNextItem(container);
				}
			}

			await QueuedTask.Run(async () =>
			{
				//Recursively iterate through Containers and get all valid Items
				ProcessNextItem(projectItem);

				foreach (var item in dbItems)
				{
					// Any exception while inspecting one item skips only that item; the rest are
					// still processed.
					try
					{
						ItemInfoValue itemInfoValue = default;
						IItemInfoService itemInfoService = ServiceManager.Find<IItemInfoService>();
						itemInfoService.GetItemInfo2(Project.Current.ID, item.Path, null, true, ref itemInfoValue);
						if (!string.IsNullOrEmpty(itemInfoValue.typeID))
						{
							var datasetName = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfoValue);

							//Check if the item is an SDE connection:
							//If SDE Connection: Check if the Featureclass is a branch, versioned, editortracking enabled and has GlobalID
							//If Local GDB Connection: Check if the FeatureClass has editortracking enabled and has GlobalID

							_hasVisualReviewRules = await mapping.HasDataReviewerVisualReviewRuleAsync(datasetName);
							//Check for FC Capabilties
							var dataSet = await ItemInfoHelper.GetTableFromDataConnectionAsync(datasetName);
							//Skip tables that are error tables
							if (dataSet is DEFeatureClass featureClass && !IsValidationErrorTable(featureClass.Name) && (featureClass.ShapeType == mitaDorType.mitaDorPolygon ||
							   featureClass.ShapeType == mitaDorType.mitaDorPolyline || featureClass.ShapeType == mitaDorType.mitaDorPoint))
							{

								// Example: a file geodatabase feature class with GlobalID and
								// editor tracking qualifies, while the same class in an enterprise
								// geodatabase also needs to be branch versioned. A class that
								// fails these checks is not listed at all.
								var itemEnabled = isSDE ? dataSet.HasGlobalID && dataSet.EditorTrackingEnabled && dataSet.IsBranch && dataSet.Versioned : dataSet.HasGlobalID && dataSet.EditorTrackingEnabled;
								var cimConnection = await GetCIMDataConnectionFromItemInfoValue(itemInfoValue);
								if (itemEnabled)
									coll.Add(Tuple.Create(item.Name, _hasVisualReviewRules, itemEnabled, itemInfoValue, cimConnection, itemInfoValue.catalogPath));
							}

							datasetName = null;
						}

						itemInfoValue = default;
					}
					catch { }
				}
			});

			return coll.ToArray();
		}

		/// <summary>
		/// Compares only the text after the last dot, so an owner-qualified name such as
		/// "owner.GDB_ValidationLineErrors" still matches. The comparison ignores case, and a name
		/// without dots is compared whole.
		/// </summary>
		private static bool IsValidationErrorTable(string dsName)
		{
			var simpleDs = dsName.Split(".".ToCharArray()).Last();

			if (string.Compare(simpleDs, @"GDB_ValidationPointErrors", true) == 0 ||
				string.Compare(simpleDs, @"GDB_ValidationLineErrors", true) == 0 ||
				string.Compare(simpleDs, @"GDB_ValidationPolygonErrors", true) == 0 ||
				string.Compare(simpleDs, @"GDB_ValidationObjectErrors", true) == 0 ||

				string.Compare(simpleDs, @"AdhocMultipointErrors", true) == 0 ||
				string.Compare(simpleDs, @"AdhocLineErrors", true) == 0 ||
				string.Compare(simpleDs, @"AdhocPolygonErrors", true) == 0 ||
				string.Compare(simpleDs, @"AdhocObjectErrors", true) == 0 
				)
			{
				return true;
			}

			return false;
		}

		private async Task<CIMDataConnection> GetCIMDataConnectionFromItemInfoValue(ItemInfoValue iiv)
		{
			return await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(iiv);
		}

		#endregion helpers

		#region Validation

		/// <summary>
		/// Resets every flag first, then compares each pair of descriptions once. An empty name
		/// marks that item invalid. Names that differ only in case collide within the same
		/// category: "Move" and "move" under browse features both become invalid. The same name in
		/// different categories is allowed, and any error sets HasError, which CommitAsync checks
		/// first.
		/// </summary>
		private void ValidateDescriptions()
		{
			HasError = false;

			//clear error flags
			for (int i = 0; i < _reviewerDescriptionList.Count; i++)
			{
				_reviewerDescriptionList[i].IsValid = true;
			}

			//check for errors
			for (int i = 0; i < _reviewerDescriptionList.Count - 1; i++)
			{
				var vrDescriptionItemLeft = _reviewerDescriptionList[i];
				// An item already marked invalid by an earlier comparison is not used as the left
				// side again.
				if (!vrDescriptionItemLeft.IsValid)
					continue;

				if (string.IsNullOrEmpty(vrDescriptionItemLeft.DescriptionString))
				{
					vrDescriptionItemLeft.IsValid = false;
					vrDescriptionItemLeft.ValidationError = PropertyPagesRes.VrDescriptionNameEmpty;
					HasError = true;
				}
				else
				{
					for (int j = i + 1; j < _reviewerDescriptionList.Count; j++)
					{
						var vrDescriptionItemRight = _reviewerDescriptionList[j];

						if (string.IsNullOrEmpty(vrDescriptionItemRight.DescriptionString))
						{
							vrDescriptionItemRight.IsValid = false;
							vrDescriptionItemRight.ValidationError = PropertyPagesRes.VrDescriptionNameEmpty;
							HasError = true;
						}
						else if (string.Compare(vrDescriptionItemLeft.DescriptionString,
							vrDescriptionItemRight.DescriptionString, true) == 0 &&
							vrDescriptionItemLeft.VrRuleCategory == vrDescriptionItemRight.VrRuleCategory)
						{
							vrDescriptionItemLeft.IsValid = false;
							vrDescriptionItemRight.IsValid = false;
							vrDescriptionItemLeft.ValidationError = PropertyPagesRes.VrDescriptionNameCollision;
							vrDescriptionItemRight.ValidationError = PropertyPagesRes.VrDescriptionNameCollision;
							HasError = true;
						}
					}
				}
			}
		}

		#endregion Validation

		#region Create New Row for Data Grid

		public bool CanCreateNewRow()
		{
			return true;
		}

		public void CreateNewRow()
		{
			if (_reviewerDescriptionList != null)
			{
				// Flag missing rows get the missing feature error type and browse rows get a
				// custom error; the row is enabled and not default, so it can be deleted. Adding
				// two rows without renaming them gives both the same default name, so they collide
				// in ValidateDescriptions and block commit.
				var newItem = new ReviewerDescriptionItemViewModel(this, PropertyPagesRes.VrNewDescriptionName, SelectedVrRuleCategory == esriVisualReviewRuleCategory.esriVisualReviewFlagMissing ? esriVisualReviewErrorType.esriMissingFeature : esriVisualReviewErrorType.esriCustomError, SelectedVrRuleCategory, true, false);
				// Add raises CollectionChanged, which marks the page modified and revalidates once
				// initialization is done.
				_reviewerDescriptionList.Add(newItem);
				NotifyPropertyChanged("ReviewerDescriptionList");
			}
		}

		#endregion
	}
}
