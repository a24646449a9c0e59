/*
 * A checkable list item for view binding: Name and an optional Description give its display text,
 * and IsChecked drives a derived Selected or Unselected Status.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal class SelectableItem : ViewModelBase
	{
		private string _name;
		private bool _isChecked;
		private string _description;
		public bool Resetting { get; set; }

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				// Status is computed from IsChecked and has no setter, so its change notice is
				// raised by hand after each IsChecked set.
				SetProperty(ref _isChecked, value, () => IsChecked);

				NotifyPropertyChanged(() => Status);
			}
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public StatusEnum Status
		{
			get
			{
				if (IsChecked == false)
					return StatusEnum.Unselected;

				return StatusEnum.Selected;
			}
		}

		public override string ToString()
		{
			if (!string.IsNullOrWhiteSpace(_description))
				return Name + "-" + Description;
			else
				return Name;
		}

		internal enum StatusEnum
		{
			Selected,
			Unselected
		}
	}
}
