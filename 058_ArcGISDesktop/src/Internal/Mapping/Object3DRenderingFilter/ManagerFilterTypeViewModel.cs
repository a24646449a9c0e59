/*
 * Holds the bindable state of one named entry: a name plus checked, selected, disabled and
 * search-match flags. Each setter goes through SetProperty so bound views are notified of the
 * change.
 */
using System.Text.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	public class ManagerFilterTypeViewModel : PropertyChangedBase
	{
		private string _name;
		private bool _isChecked;
		private bool _isDisabled;
		private bool _isSelected;
		/// <summary>
		/// Starts true so a new entry counts as matching until a search sets it otherwise.
		/// </summary>
		private bool _matchesSearch = true;

		public ManagerFilterTypeViewModel(string name)
		{
			Name = name;
		}

		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value, () => Name); }
		}

		public bool IsChecked
		{
			get { return _isChecked; }
			set { SetProperty(ref _isChecked, value, () => IsChecked); }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, () => IsSelected); }
		}

		public bool IsDisabled
		{
			get { return _isDisabled; }
			set { SetProperty(ref _isDisabled, value, () => IsDisabled); }
		}

		public bool MatchesSearch
		{
			get { return _matchesSearch; }
			set { SetProperty(ref _matchesSearch, value, () => MatchesSearch); }
		}
	}
}
