using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{

	#region SubElementComboBox
	internal class SubElementComboBox : ComboBox, IDisposable
	{
		private object _lockObj = new object();

		public SubElementComboBox()
		{
			// Lets WPF bindings read ItemCollection while it is changed from another thread, as
			// long as changes happen inside a lock on _lockObj.
			BindingOperations.EnableCollectionSynchronization(ItemCollection, _lockObj);

			#region Subscribe Events
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			ElementEvent.Subscribe(OnElementEvent);
			#endregion Subscribe Events

			// Call event for synchronization
			OnElementSelectionChanged(null);
		}

		public void Dispose()
		{
			#region Unsubscribe Events
			ElementEvent.Unsubscribe(OnElementEvent);
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			#endregion Unsubscribe Events
		}

		#region Event Handlers
		/// <summary>
		/// ElementSelectionChanged event handler
		/// Updates items in the subelement combolbox.
		/// </summary>
		/// <param name="args" > The <see cref="ElementSelectionChangedEvent"/> args.</param>
		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			// Remember current Subelement
			var currSubElementName = LayoutsModule.SubElement != null
				? LayoutsModule.SubElement.Caption
				: "";

			var items = new ObservableCollection<object>();
			ComboBoxItem preselectItem = null;

			// With no sub-parts the old items and selection stay as they are.
			if (LayoutsModule.SubElements != null && 0 < LayoutsModule.SubElements.Count)
			{
				// Fill in the SubElements items
				for (int index = 0; index < LayoutsModule.SubElements.Count; index++)
				{
					var item = new ComboBoxItem(LayoutsModule.SubElements[index].Caption, tooltip: LayoutsModule.SubElements[index].ToolTip);
					items.Add(item);
					if (item.Text == currSubElementName)
					{
						preselectItem = item;
					}
				}

				// Populate the SubElements combo box
				lock (_lockObj)
				{
					Clear();
					foreach (var item in items)
					{
						Add(item);
					}
				}

				// Select the SubElements combo box
				SelectedItem = preselectItem ?? items[0];
			}
		}

		/// <summary>
		/// Updates the selected index of the subelements combobox
		/// </summary>
		private void UpdateSelectedIndex()
		{
			if (LayoutsModule.SubElements == null || LayoutsModule.SubElement == null)
			{
				return;
			}
			var cbitem = SelectedItem as ComboBoxItem;
			// avoid doing any alters if we don't need to
			if (cbitem != null && LayoutsModule.SubElement != null && cbitem.Text == LayoutsModule.SubElement.Caption)
			{
				return;
			}
			// TFS#500634 The state of the TOC dynamic drop-down resets 
			SelectedIndex = LayoutsModule.SubElements.IndexOf(LayoutsModule.SubElement);
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			ElementEventHint? hint = args?.Hint;
			if (hint != null && hint == ElementEventHint.StyleChanged)
			{
				UpdateSelectedIndex();
			}
		}

		/// <summary>
		/// SubElements item select event handler
		/// </summary>
		/// <param name="item" >ComboBox item</param>
		protected override void OnSelectionChange(ComboBoxItem item)
		{
			// Remove to disable select
			if (LayoutsModule.SubElements == null)
			{
				return;
			}
			// Choosing the caption already active does nothing, so no redundant assignment of
			// LayoutsModule.SubElement is made.
			if (LayoutsModule.SubElement != null && item.Text == LayoutsModule.SubElement.Caption)
			{
				return;
			}
			SubElement subElement = null;
			foreach (var sub in LayoutsModule.SubElements)
			{
				if (sub.Caption == item.Text)
				{
					subElement = sub;
					break;
				}
			}
			if (subElement == null)
			{
				return;
			}

			LayoutsModule.SubElement = subElement;
		}
		#endregion Event Handlers
	}
	#endregion SubElementComboBox

	internal class TableFrameFieldsMenu : DynamicMenu
	{
		private string[] _fieldNames = null;
		private TableFrame _tableFrame = null;

		public TableFrameFieldsMenu()
		{
		}
		protected override void OnPopup()
		{
			// Items are added on every popup with no clearing here.
			Fill(TableFrame.SelectedTableFrame);
		}

		internal void Fill(TableFrame tableFrame)
		{
			_tableFrame = tableFrame;
			_fieldNames = _tableFrame?.UnusedFieldNames;
			if (_fieldNames == null || !_fieldNames.Any())
			{
				return;
			}
			foreach (var itemName in _fieldNames)
			{

				string alias = _tableFrame.FindAlias(itemName);
				string tooltip = string.Format(Resources.TableFrameFieldAndAliasTip, alias);
				// any "_" need to be escaped with another "_"
				string itemText = itemName.Replace("_", "__");
				this.Add(itemText, "", Resources.AddField, tooltip, null, false, true, false, null);
			}
		}

		protected override void OnUpdate()
		{
			Enabled = CheckIsEnabled();
		}

		private bool CheckIsEnabled()
		{
			_tableFrame = TableFrame.SelectedTableFrame;
			if (_tableFrame == null)
			{
				return false;
			}
			// Refreshed on each update so OnClick's indices refer to the list the menu was last
			// enabled for.
			_fieldNames = _tableFrame.UnusedFieldNames;
			if (_fieldNames == null || _fieldNames.Length < 1)
			{
				return false;
			}
			return true;
		}

		protected override void OnClick(int index)
		{
			if (_tableFrame == null || _fieldNames == null)
			{
				return;
			}
			// check for dummy entry in the dynamic menu
			if (index < 0 || _fieldNames.Length <= index)
			{
				return;
			}
			OnClickAsync(index);
		}

		internal async Task OnClickAsync(int index)
		{
			if (_tableFrame == null || _fieldNames == null)
			{
				return;
			}
			// check for dummy entry in the dynamic menu
			if (index < 0 || _fieldNames.Length <= index)
			{
				return;
			}
			await _tableFrame.AddFieldAsync(_fieldNames[index], false);
		}
	}

	internal class TemplateGalleryViewModel : Gallery
	{
		protected bool _bShowSelection;
		private string _lastTemplatePath;
		private bool _selecting;
		private readonly Dictionary<string, List<GalleryItem>> _items = new Dictionary<string, List<GalleryItem>>();
		private Task _scanTask = Task.CompletedTask;

		public TemplateGalleryViewModel()
		{ }

		protected override async void OnDropDownOpened()
		{
			base.OnDropDownOpened();
			await InitAsync();
		}

		public virtual async Task InitAsync()
		{
			// Initialize
			var items = await InitItemsAsync();
			if (items == null || !items.Any())
			{
				HasFailedToLoadItems = true;
				LoadingMessage = Resources.TemplatesMissing;
				return;
			}
			else
			{
				// Replace current items in the gallery
				if (ItemCollection != null && ItemCollection.Any())
				{
					CopyFrom(items);
				}
				else
				{
					foreach (var item in items)
					{
						Add(item);
					}
				}
				HasFailedToLoadItems = false;
				LoadingMessage = Resources.Loading;
			}

			InitSelection();
		}

		protected virtual void InitSelection()
		{
			// Set Selection
			_selecting = true;
			// _selecting makes OnClick ignore any click raised while the selection is being reset,
			// so clearing it does not open a template.
			SelectedIndex = -1;
			_selecting = false;
		}

		private string First(string sentence)
		{
			char[] punctuation = {
				' ', ',', '\n', '@'
			};
			string[] words = sentence.Split(punctuation, StringSplitOptions.RemoveEmptyEntries);
			return words?.FirstOrDefault();
		}

		/// <summary>
		/// Adds templates to return List of GalleryItems
		/// </summary>
		/// <param name="group"></param>
		/// <param name="items"></param>
		/// <param name="folderGroups"></param>
		/// <returns>List<LayoutTemplateItem></returns>
		private List<GalleryItem> AddTemplates(string group, IEnumerable<ArcGIS.Desktop.Core.Item> items, bool folderGroups)
		{
			var templates = new List<GalleryItem>();
			if (items == null || !items.Any()) 
				return templates;
			// Starts at the given group and switches to a folder's name whenever a folder item is
			// met; every later template inherits the most recent folder.
			string theGroup = @group;
			foreach (var item in items)
			{
				if (item == null) 
					continue;
				// recursive folders
				if (folderGroups && item.TypeID == ("folder_general"))
				{
					theGroup = item.Name;

				}
				// maps
				else if (item.TypeID == "map_pagx")
				{
					// Create the map
					var mapItem = new LayoutTemplateItem(theGroup, item);
					// Process map data (metadata etc).
					mapItem.Init();
					templates.Add(mapItem);
				}
			}
			return templates;
		}

		/// <summary>
		/// Gets all templates from passed Path. No subfolders.
		/// </summary>
		/// <param name="path"></param>
		/// <returns>Enumerable<Core.Item></returns>
		private static IEnumerable<ArcGIS.Desktop.Core.Item> GetFolderItems(string path)
		{
			List<Core.IItemInternal> items = new List<Core.IItemInternal>();
			// The top folder itself is not added as an item, so its templates keep the group
			// passed to AddTemplates; subfolders are added through the recursive call.
			GetFolderItems(path, items, false);
			return items.Cast<ArcGIS.Desktop.Core.Item>();
		}

		/// <summary>
		/// Get only templates in passed path. No subfolders.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="items"></param>
		/// <param name="addFolders"></param>
		private static void GetFolderItems(string path, List<Core.IItemInternal> items, bool addFolders = true)
		{
			var folder = ArcGIS.Desktop.Core.ItemFactory.Instance.Create(path) as Core.IItemInternal;
			if (folder == null) return;
			var itemType = (folder as ArcGIS.Desktop.Core.Item).TypeID;
			if (itemType == ("map_pagx"))
			{
				items.Add(folder);
			}
			else if (itemType == ("folder_general"))
			{
				var pagxItems = folder.GetItems(Core.BrowseConcerns.Refresh);
				// check for layoutm templates
				var templates = pagxItems?.Where(i => i.TypeID == ("map_pagx"));
				if (templates != null && templates.Any())
				{
					// A folder is added only when it holds templates directly, and always before
					// them, so the ordering AddTemplates relies on holds.
					if (addFolders)
					{
						items.Add(folder);
					}
					foreach (var item in templates)
					{
						items.Add(item as Core.IItemInternal);
					}
				}

				// check for subfolders
				var subfolders = pagxItems?.Where(i => i.TypeID == ("folder_general"));
				if (subfolders != null && subfolders.Any())
				{
					foreach (var item in subfolders)
					{
						// Get list of folders that contain layout templates
						GetFolderItems(item.Path, items);
					}
				}
			}
		}

		protected virtual async Task<List<GalleryItem>> InitItemsAsync()
		{
			// The setting may contain environment variables; an empty result or a path that does
			// not exist yields null, which InitAsync reports as missing templates.
			string templateDir = Environment.ExpandEnvironmentVariables(LayoutsModule.TemplatePath);
			if (String.IsNullOrEmpty(templateDir) || !System.IO.Path.Exists(templateDir))
				return null;

			// Results are cached per expanded folder, so a first visit scans the folder in full
			// while later openings only add and remove differences.
			if (!_items.ContainsKey(templateDir))
			{
				// The list is created before the await, so a second opening that arrives during
				// the scan takes the diff branch instead of starting another full scan.
				_items[templateDir] = new List<GalleryItem>();
				//Run the query async and load the gallery and gallery items on the UI thread 
				_scanTask = BackgroundTask.Run(TaskPriority.normal, () =>
				{
					IEnumerable<ArcGIS.Desktop.Core.Item> templates = GetFolderItems(templateDir);
					lock (_items)
					{
						// Folders reached through recursion are added ahead of their templates, so
						// AddTemplates groups each following template under that folder's name.
						_items[templateDir].AddRange(AddTemplates(Resources.Custom, templates, true));
						_lastTemplatePath = templateDir;
					}
				}, BackgroundProgressor.None, TaskContinuationOptions.None);
				await _scanTask;
				//initial load item details 
				LayoutTemplateItem[] backgroundItems;
				lock (_items)
				{
					backgroundItems = _items[templateDir].OfType<LayoutTemplateItem>().ToArray();
				}
				// Not awaited: item details load in the background after the gallery already has
				// its items, so the drop-down does not wait on metadata.
				BackgroundTask.Run(TaskPriority.normal, () =>
				{
					foreach (var item in backgroundItems)
					{
						item.LoadDetails();
					}
				}, BackgroundProgressor.None, TaskContinuationOptions.None);
			}
			else
			{ // Same template folder, but no indexer info e.g. index becomes available... etc.
			  // Check for new items by comparing data.ItemInfoValue.name via data.ItemInfoValue.name which is unique per template
				await _scanTask;
				await BackgroundTask.Run(TaskPriority.normal, () =>
				{
					IEnumerable<ArcGIS.Desktop.Core.Item> templates = GetFolderItems(templateDir);
					lock (_items)
					{
					// Any new items
					var diffItems = templates?.Where(t => !_items[templateDir].OfType<LayoutTemplateItem>().Any(i => i.Item?.ItemInfoValue.name == t.Name))?.ToArray();
					// Any removed items
					var deletedItems = _items[templateDir]?.OfType<LayoutTemplateItem>().Where(i => !templates.Any(t => t.Name == i.Item?.ItemInfoValue.name))?.ToArray();

					if (diffItems != null && diffItems.Any())
					{
						// Add "new" templates
						_items[templateDir].AddRange(AddTemplates(Resources.Custom, diffItems, true));
					}
					if (deletedItems != null && deletedItems.Any())
					{
						// Remove "missing" templates
						foreach (var item in deletedItems)
						{
							_items[templateDir].Remove(item);
						}
					}
					}
				}, BackgroundProgressor.None, TaskContinuationOptions.None);
			}
			lock (_items)
			{
				return _items[templateDir].ToList();
			}
		}

		protected override async void OnClick(GalleryItem item)
		{
			if (_selecting)
			{
				return;
			}
			await ApplyAsync(item as LayoutTemplateItem);
		}

		/// <summary>
		/// Open the template on click
		/// </summary>
		/// <param name="item"></param>
		public virtual Task ApplyAsync(LayoutTemplateItem item)
		{
			if (item == null)
			{
				return Task.FromResult(0);
			}
			var importParams = DesktopService.ImportParameters.Default();
			// Only the layout is imported; maps referenced by the template are not brought in with
			// it.
			importParams.importLayoutMaps = false;
			// open it - get a new pagx from our templates item
			return LayoutsModule.InternalCoreModule.ImportDocument(new[] { item.Item as ArcGIS.Desktop.Core.Item }, importParams);
		}
	}

}
