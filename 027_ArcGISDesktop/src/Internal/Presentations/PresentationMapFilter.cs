/*
 * Selectable filter entry for the map list: either a named map path or an "all" filter whose
 * display name comes from resources. The setter can only turn selection on, and it calls the
 * owner's callback when it does; Unselect turns it off without the callback.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresentationMapFilter : ViewModelBase
	{
		#region Private Members

		protected string _name = String.Empty;
		protected string _mapPath = String.Empty;
		protected bool _isSelected;
		protected bool _isAllFilter;

		#endregion Private Members

		#region Public Properties

		protected Action<PresentationMapFilter> OnFilterSelected { get; set; }

		public bool IsAllFilter
		{
			get { return _isAllFilter; }
			protected set { SetProperty(ref _isAllFilter, value, "IsAllFilter"); }
		}

		public string MapPath
		{
			get { return _mapPath; }
			protected set { SetProperty(ref _mapPath, value, "MapPath"); }
		}

		public string Name
		{
			get { return IsAllFilter ? PresentationRes.AllFilter : _name; }
			set { SetProperty(ref _name, value, "Name"); }
		}

		/// <summary>
		/// Setting false on a selected filter is ignored, so the callback runs only when
		/// SetProperty reports a change from false to true.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected && !value)
					return;

				if (SetProperty(ref _isSelected, value, "IsSelected"))
				{
					OnFilterSelected?.Invoke(this);
				}
			}
		}

		#endregion Public Properties

		#region Construction

		/// <summary>
		/// The initial selection is written straight to the field, so construction never triggers
		/// the callback.
		/// </summary>
		public PresentationMapFilter(bool isAllFilter, string name, string mapPath, bool isSelected, Action<PresentationMapFilter> onFilterSelected)
		{
			IsAllFilter = isAllFilter;
			Name = name;
			MapPath = mapPath;
			_isSelected = isSelected;
			OnFilterSelected = onFilterSelected;
		}

		#endregion Construction

		/// <summary>
		/// Skips both the setter's guard and the callback, while still raising change notification
		/// for bindings.
		/// </summary>
		public void Unselect()
		{
			_isSelected = false;
			NotifyPropertyChanged("IsSelected");
		}
	}
}
