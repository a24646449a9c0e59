using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that represents a menu item.
	/// </summary>
	public class RunMenuItemInfoModel : PropertyChangedBase
	{
		private bool _isSelected = false;
		private string _icon = string.Empty;
		private string _caption = string.Empty;
		private string _description = null;
		private ICommand _command = null;
		/// <summary>
		/// The list of child items is created once and never replaced, so bindings can hold onto
		/// it; callers change its contents instead.
		/// </summary>
		private ObservableCollection<RunMenuItemInfoModel> _menuItems = new ObservableCollection<RunMenuItemInfoModel>();
		private object _commandParameter = null;
		private bool _isCheckable = false;
		private bool _isChecked = false;
		// only used to notify the parent menu item
		public event EventHandler<bool> IsCheckedChanged;
		private bool _isSeparator = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		public RunMenuItemInfoModel()
		{ }

		/// <summary>
		/// Indicates whether the object is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
		}

		/// <summary>
		/// The icon.
		/// </summary>
		public string Icon
		{
			get { return _icon; }
			set { _icon = value; NotifyPropertyChanged("Icon"); }
		}

		/// <summary>
		/// The caption.
		/// </summary>
		public string Caption
		{
			get { return _caption; }
			set { _caption = value; NotifyPropertyChanged("Caption"); }
		}

		/// <summary>
		/// The tooltip to display.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; NotifyPropertyChanged("Description"); }
		}

		/// <summary>
		///  Attached to ButtonBase.Command and MenuItem.Command.
		/// </summary>
		public ICommand Command
		{
			get { return _command; }
			set { _command = value; NotifyPropertyChanged("Command"); }
		}

		/// <summary>
		/// Attached to ButtonBase.CommandParameter.
		/// </summary>
		public object CommandParameter
		{
			get { return _commandParameter; }
			set { _commandParameter = value; NotifyPropertyChanged("CommandParameter"); }
		}

		/// <summary>
		/// Indicates whether the object can be checked (at top-level only).
		/// </summary>
		public bool IsCheckable
		{
			get { return _isCheckable; }
			set { _isCheckable = value; NotifyPropertyChanged("IsCheckable"); }
		}

		/// <summary>
		/// Indicates whether the object is checked.
		/// </summary>
		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				// Every assignment raises IsCheckedChanged, even when the value has not changed.
				// Use SetIsChecked with false to update the item without telling the parent.
				_isChecked = value; NotifyPropertyChanged("IsChecked");
				if (IsCheckedChanged != null)
				{
					IsCheckedChanged(this, _isChecked);
				}
			}
		}

		/// <summary>
		/// Indicates whether the object is a separator (visual element).
		/// </summary>
		public bool IsSeparator
		{
			get { return _isSeparator; }
			set { _isSeparator = value; NotifyPropertyChanged("IsSeparator"); }
		}

		/// <summary>
		/// The menu items contained in this item.
		/// </summary>
		public ObservableCollection<RunMenuItemInfoModel> MenuItems
		{
			get { return _menuItems; }
		}

		/// <summary>
		/// Sets the object as checked/unchecked.
		/// </summary>
		/// <param name="isChecked">True if the object should be checked.</param>
		/// <param name="notifyChanges">True if its parent menu item should be notified.</param>
		public void SetIsChecked(bool isChecked, bool notifyChanges)
		{
			_isChecked = isChecked;
			NotifyPropertyChanged(nameof(IsChecked));
			// The non-short-circuit & still works here, because both sides are bools and the
			// handler is called only when both are true.
			if (IsCheckedChanged != null & notifyChanges)
			{
				IsCheckedChanged(this, _isChecked);
			}
		}
	}
}
