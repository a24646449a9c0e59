/*
 * Holds one selectable value of a filter attribute: its name, display text, check state, selection
 * state and whether it matches the current search. Each setter goes through SetProperty so bound
 * views are notified of changes.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	public class Object3DRenderingFilterValueViewModel : PropertyChangedBase
	{
		private string _name;
		private string _displayName;
		private bool _isChecked;
		private bool _isSelected;
		/// <summary>
		/// Starts true, so every new value counts as matching until a search sets it.
		/// </summary>
		private bool _matchesSearch = true;

		public Object3DRenderingFilterValueViewModel(string name, string displayName, bool isChecked)
		{
			Name = name;
			DisplayName = displayName;
			// All three assignments use the setters, so change notifications are raised during
			// construction.
			IsChecked = isChecked;
		}

		public string Name
		{
			get => _name;
			set
			{
				SetProperty(ref _name, value, "Name");
			}
		}

		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				SetProperty(ref _displayName, value, "DisplayName");
			}
		}

		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				SetProperty(ref _isChecked, value, "IsChecked");
			}
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value, "IsSelected");
		}

		public bool MatchesSearch
		{
			get => _matchesSearch;
			set => SetProperty(ref _matchesSearch, value, "MatchesSearch");
		}
	}
}
