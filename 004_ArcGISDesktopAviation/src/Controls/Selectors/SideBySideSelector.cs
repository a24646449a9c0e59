/*
 * A WPF control that splits a list of strings into two lists: the entries still available
 * (UnselectedItems, shown through a sorted view) and the chosen ones (SelectedItems, bound
 * two-way). Setting Items or replacing SelectedItems rebuilds the available list. The two
 * *ChangedCommand commands record which entries are highlighted in each list, as one entry or
 * several. SelectItemCommand and UnSelectItemCommand then move those entries between the
 * collections. Removing an entry that Items no longer contains first asks for Yes/No confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Aviation.Controls.Selectors
{
	public class SideBySideSelector: Control, INotifyPropertyChanged
	{
		public static readonly DependencyProperty SelectedItemsProperty;
		public static readonly DependencyProperty ItemsProperty;
		public static readonly DependencyProperty ObjectsNameProperty;

		private bool _ItemsUppercase = false;

		private ObservableCollection<string> _UnselectedItems;
		private ICollectionView _UnselectedCollection;
		private string _SelectedItem;
		private List<string> _MultiSelectedItem;

		private string _UnSelectedItem;
		private List<string> _MultiUnselectedItem;

		static SideBySideSelector()
		{
			// Only assigning a new collection fires OnSelectedItemsChanged. Add and Remove calls
			// made by the commands below do not trigger a rebuild.
			SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(ObservableCollection<string>), typeof(SideBySideSelector), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSelectedItemsChanged)));
			ItemsProperty = DependencyProperty.Register("Items", typeof(List<string>), typeof(SideBySideSelector), new PropertyMetadata(null, new PropertyChangedCallback(OnItemsChanged)));
			ObjectsNameProperty = DependencyProperty.Register("ObjectsName", typeof(string), typeof(SideBySideSelector), new PropertyMetadata(null));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(SideBySideSelector), new FrameworkPropertyMetadata(typeof(SideBySideSelector)));
		}

		public SideBySideSelector()
		{
		}


		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}


		public ObservableCollection<string> SelectedItems
		{
			get { return (ObservableCollection<string>)GetValue(SelectedItemsProperty); }
			set { SetValue(SelectedItemsProperty, value); }
		}
		/// <summary>
		/// Rebuilds against the current Items, so that newly chosen entries leave the available
		/// list.
		/// </summary>
		private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SideBySideSelector sss)
			{
				sss.UpdateItems(sss.Items);
			}
		}

		public List<string> Items
		{
			get { return (List<string>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SideBySideSelector sss)
			{
				sss.UpdateItems(e.NewValue as List<string>);
			}
		}

		/// <summary>
		/// SelectedItems must already be set when newItems is non-null, because every item is
		/// checked against it. A null newItems leaves the previous lists untouched.
		/// </summary>
		private void UpdateItems(List<string> newItems)
		{

			if (newItems == null)
			{
				return;
			}

			UnselectedItems = new ObservableCollection<string>();
			// Only the first item decides the flag. For example, "RWY_ID" gives true, "Rwy" gives
			// false, and an empty list gives false because FirstOrDefault returns null.
			ItemsUppercase = ItemUppercase(newItems.FirstOrDefault());

			foreach (string item in newItems)
			{
				// The match ignores case, so a selected "rwy" keeps "RWY" out of the available
				// list.
				if (!SelectedItems.Any(i => i.Equals(item, StringComparison.InvariantCultureIgnoreCase)))
				{
					UnselectedItems.Add(item);
				}
			}

			UnselectedCollection = CollectionViewSource.GetDefaultView(UnselectedItems);
			// A null property name sorts by the strings themselves, in ascending order.
			UnselectedCollection.SortDescriptions.Add(new SortDescription(null, ListSortDirection.Ascending));

			// Dropping the cached commands makes the next read of each property build a new
			// RelayCommand.
			_SelectItemCommand = null;
			_UnSelectItemCommand = null;
		}

		public string ObjectsName
		{
			get { return (string)GetValue(ObjectsNameProperty); }
			set { SetValue(ObjectsNameProperty, value); }
		}

		public bool ItemsUppercase
		{
			get { return _ItemsUppercase; }
			set { _ItemsUppercase = value; }
		}

		public ObservableCollection<string> UnselectedItems
		{
			get { return _UnselectedItems; }
			set
			{
				_UnselectedItems = value;
				OnPropertyChanged("UnselectedItems");
			}
		}

		public ICollectionView UnselectedCollection
		{
			get { return _UnselectedCollection; }
			set
			{
				_UnselectedCollection = value;
				OnPropertyChanged("UnselectedItems");
			}
		}

		public string SelectedItem
		{
			get { return _SelectedItem; }
			set
			{
				_SelectedItem = value;
			}
		}
		public List<string> MultiSelectedItem
		{
			get { return _MultiSelectedItem; }
			set
			{
				_MultiSelectedItem = value;
			}
		}
		public string UnSelectedItem
		{
			get { return _UnSelectedItem; }
			set
			{
				_UnSelectedItem = value;
			}
		}
		public List<string> MultiUnselectedItem
		{
			get { return _MultiUnselectedItem; }
			set
			{
				_MultiUnselectedItem = value;
			}
		}

		/// <summary>
		/// Returns true when input appears in Items, ignoring case.
		/// </summary>
		private bool ValidateItem(string input)
		{
			return Items.Any(i => i.Equals(input, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Appends to the caller's list every item missing from Items, ignoring case, and returns
		/// true only when that list is empty afterwards.
		/// </summary>
		private bool ValidateItems(List<string> items, ref List<string> invalidItems)
		{
			foreach (string item in items)
			{
				if (!Items.Any(i => i.Equals(item, StringComparison.InvariantCultureIgnoreCase)))
				{
					invalidItems.Add(item);
				}
			}

			return invalidItems.Count <= 0;
		}

		/// <summary>
		/// Underscores are ignored, so a string counts as uppercase when none of its other
		/// characters is a lowercase letter. Digits and symbols pass.
		/// </summary>
		private bool ItemUppercase(string input)
		{
			if (input == null)
			{
				return false;
			}

			string inputWOUnderscore = input.Replace("_", "");

			for (int i = 0; i < inputWOUnderscore.Length; i++)
			{
				if (char.IsLower(inputWOUnderscore[i]))
				{
					return false;
				}
			}

			return true;
		}


		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string strProperty)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(strProperty));
		}
		private RelayCommand _SelectItemCommand;
		public ICommand SelectItemCommand
		{
			get
			{
				return _SelectItemCommand ??
					(_SelectItemCommand = new RelayCommand(() =>
					{
						selectItem();
					}, () =>
					{
						return true;
					}, true, true));
			}
		}

		/// <summary>
		/// Moves the highlighted available entries into SelectedItems. MultiUnselection clears the
		/// single entry whenever it receives a list, so usually only the first branch has data.
		/// </summary>
		private void selectItem()
		{
			if (MultiUnselectedItem != null)
			{
				foreach (var item in MultiUnselectedItem)
				{
					SelectedItems.Add(item);
					UnselectedItems.Remove(item);
				}
			}

			// The single-entry path skips an entry that is already selected.
			if (UnSelectedItem != null && !SelectedItems.Contains(UnSelectedItem))
			{
				SelectedItems.Add(UnSelectedItem);
				UnselectedItems.Remove(UnSelectedItem);
			}
		}

		private RelayCommand _SelectedItemsChangedCommand;

		public ICommand SelectedItemsChangedCommand
		{
			get
			{
				return _SelectedItemsChangedCommand ??
					(_SelectedItemsChangedCommand = new RelayCommand(MultiSelection, () =>
					{
						return true;
					}, true, true));
			}
		}

		/// <summary>
		/// The parameter is the list of highlighted selected entries. With one entry only
		/// SelectedItem is set; with more, only the list is set. An empty list leaves the previous
		/// state unchanged, and entries that are not strings are stored as null.
		/// </summary>
		private void MultiSelection(object parameter)
		{
			IList items = parameter as IList;

			if (items == null)
			{
				SelectedItem = null;
				_MultiSelectedItem = null;
				return;
			}

			if (items.Count > 1)
			{
				_SelectedItem = null;
				_MultiSelectedItem = new List<string>();

				foreach (var item in items)
				{
					_MultiSelectedItem.Add(item as string);
				}
			}
			else if (items.Count == 1)
			{
				_SelectedItem = items[0] as string;
				_MultiSelectedItem = null;
			}
		}

		private RelayCommand _UnSelectItemCommand;
		public ICommand UnSelectItemCommand
		{
			get
			{
				return _UnSelectItemCommand ??
					(_UnSelectItemCommand = new RelayCommand(() =>
					{
						UnselectItem();
					}, () =>
					{
						return true;
					}, true, true));
			}
		}

		/// <summary>
		/// The multi-entry branch takes precedence. SelectedItem is used only when no list of
		/// entries is highlighted.
		/// </summary>
		private void UnselectItem()
		{
			if (MultiSelectedItem != null)
			{

				List<string> items = MultiSelectedItem;
				List<string> invalidItems = new List<string>();
				// Example: MultiSelectedItem holds {A, B, X} and Items no longer contains X. The
				// prompt names X. If the answer is anything but Yes, items becomes {A, B} and X
				// stays selected.
				if (!ValidateItems(items, ref invalidItems))
				{
					string invalidItemsStr = string.Join(", ", invalidItems.ToArray());
					MessageBoxResult result = MessageBoxResult.None;

					if (invalidItems.Count == 1)
					{
						result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"The attribute being removed ({invalidItems[0]}) is no longer found in your database. If removed, it can not be replaced unless added to the database. Do you wish to proceed with removal?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning);
					}
					else if (invalidItems.Count > 1)
					{
						result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"The following attributes being removed are no longer found in database:\n({invalidItemsStr})\nIf removed, they can not be replaced " +
								"unless added to database. Do you want to remove?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning);
					}
					// The check for None covers a dialog that was closed without an answer; it is
					// treated as No.
					if (result == MessageBoxResult.No || result == MessageBoxResult.None)
					{
						items = items.Except(invalidItems).ToList();
					}
				}

				foreach (var item in items)
				{
					SelectedItems.Remove(item);
					// The check prevents a duplicate when an entry is already listed as available.
					if (!UnselectedItems.Contains(item))
					{
						UnselectedItems.Add(item);
					}
				}
			}
			else if (SelectedItem != null && !UnselectedItems.Contains(SelectedItem))
			{
				if (!ValidateItem(SelectedItem))
				{
					MessageBoxResult result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"The attribute being removed ({SelectedItem}) is no longer found in your database. If removed, it can not be replaced unless added to the database. Do you wish to proceed with removal?", "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning);
					// Declining the prompt returns before any collection changes, so the entry
					// stays selected.
					if (result == MessageBoxResult.No || result == MessageBoxResult.None)
					{
						return;
					}
				}

				UnselectedItems.Add(SelectedItem);
				SelectedItems.Remove(SelectedItem);
			}
		}

		private RelayCommand _UnselectedItemsChangedCommand;

		public ICommand UnselectedItemsChangedCommand
		{
			get
			{
				return _UnselectedItemsChangedCommand ??
					(_UnselectedItemsChangedCommand = new RelayCommand(MultiUnselection, () =>
					{
						return true;
					}, true, true));
			}
		}

		/// <summary>
		/// Unlike MultiSelection, every list is stored as a list, including one with a single entry
		/// or none at all. The single entry is always cleared, which is why selectItem relies on
		/// MultiUnselectedItem.
		/// </summary>
		private void MultiUnselection(object parameter)
		{
			IList items = parameter as IList;

			if (items == null)
			{
				UnSelectedItem = null;
				_MultiUnselectedItem = null;
				return;
			}

			_UnSelectedItem = null;
			_MultiUnselectedItem = new List<string>();
			foreach (var item in items)
			{
				_MultiUnselectedItem.Add(item as string);
			}
		}
	}
}
