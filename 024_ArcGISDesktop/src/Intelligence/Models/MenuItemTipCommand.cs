using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// Wrapper for Menu Item Commands - allows us to wire up a <seealso cref="TipCommand"/>'s properties to
	/// a <see cref="System.Windows.Controls.MenuItem"/>
	/// </summary>
	internal class MenuItemTipCommand : TipCommand
	{
		private string _itemHeader;
		private bool _itemIsCheckable;
		private bool _itemIsChecked;
		public MenuItemTipCommand(RelayCommand command, string tipHeader, string tipText, string disabledTipText = null) : base(command, tipHeader, tipText, disabledTipText)
		{
		}
		#region Properties
		/// <summary>
		/// Each setter goes through SetProperty so that a bound menu item is notified of the
		/// change.
		/// </summary>
		public string ItemHeader
		{
			get { return _itemHeader; }
			set { SetProperty(ref _itemHeader, value, nameof(ItemHeader)); }
		}

		public bool ItemIsCheckable
		{
			get { return _itemIsCheckable; }
			set { SetProperty(ref _itemIsCheckable, value, nameof(ItemIsCheckable)); }
		}

		public bool ItemIsChecked
		{
			get { return _itemIsChecked; }
			set { SetProperty(ref _itemIsChecked, value, nameof(ItemIsChecked)); }
		}
		#endregion
	}
}
