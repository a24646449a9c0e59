/*
 * Backs a dialog where the user ticks entries from a key/value dictionary, optionally limited to
 * an exact count. Each entry becomes a ToggleCheckBoxListItemViewModel whose check handler is
 * OnChecked, which disables the unticked entries once the limit is reached, re-enables all of them
 * otherwise, and then refreshes IsOKEnabled. The list lives on a dynamic ObservableDynamicObject
 * exposed as Properties, and OnOK and OnCancel set DialogResult for the window to close on.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	/// <summary>
	/// Adds an IsEnabled flag so the list can grey out entries that may no longer be ticked.
	/// </summary>
	internal class ToggleCheckBoxListItemViewModel : CheckBoxListItemViewModel
	{
		private bool _isEnabled = true;

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				this.SetProperty(ref _isEnabled, value, () => IsEnabled);
			}
		}
		public ToggleCheckBoxListItemViewModel(string key, string value, Action<CheckBoxListItemViewModel, bool, bool> onCheckedHandler = null, bool isEnabled = true) :
			base(key, value, onCheckedHandler)
		{
			IsEnabled = isEnabled;	
		}
	}

    internal class SelectFromListViewModel : ViewModelBase
    {
		bool? _dialogResult;
		string _title = string.Empty;
		/// <summary>
		/// -1 means no limit; IsOKEnabled treats any other value as an exact required count, while
		/// OnChecked only enforces values above zero.
		/// </summary>
		int _maxAllowed = -1;
		private dynamic _properties;

		public SelectFromListViewModel(string title, Dictionary<string, string> values, int maxAllowed = -1)
		{
			_title = title;
			_properties = new ObservableDynamicObject();
			List<ToggleCheckBoxListItemViewModel> items = new List<ToggleCheckBoxListItemViewModel>();
			foreach (var value in values)
			{
				var item = new ToggleCheckBoxListItemViewModel(value.Key, value.Value, OnChecked);
				items.Add(item);
			}

			_properties.List = new ReadOnlyCollection<ToggleCheckBoxListItemViewModel>(items);
			_maxAllowed = maxAllowed;
			this.NotifyPropertyChanged(() => Title);
			this.NotifyPropertyChanged(() => Properties);
		}
		public string Title
		{
			get { return _title; }
		}
		public object Properties
		{
			get { return _properties; }
		}
		/// <summary>
		/// This should be referenced by the XAML Window in the Close attribute
		/// </summary>
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public bool IsOKEnabled
		{
			get
			{
				// The dynamic List is cast back; if it is missing or of another type the cast
				// yields null and OK stays disabled.
				var values = _properties.List as ReadOnlyCollection<ToggleCheckBoxListItemViewModel>;
				if (values == null)
					return false;
				if (_maxAllowed != -1)
					return values.Where(it => it.IsChecked).Count() == _maxAllowed;
				return true;
			}
		}

		public void OnOK()
		{
			DialogResult = true;
		}
		public void OnCancel()
		{
			DialogResult = false;
		}

		private void OnChecked(CheckBoxListItemViewModel model, bool isChecked, bool useSelection)
		{
			var values = _properties.List as ReadOnlyCollection<ToggleCheckBoxListItemViewModel>;
			if (values == null)
				return;
			if (_maxAllowed > 0)
			{
				// A count above max-1 means the limit is reached; with max 3 and three ticked, the
				// unticked boxes are disabled, and unticking one drops the count to 2 and
				// re-enables all.
				if (values.Where(it => it.IsChecked).Count() > _maxAllowed - 1)
				{
					values.Where(it => !it.IsChecked).ToList().ForEach(it => it.IsEnabled = false);
				}
				else
					values.ToList().ForEach((it) => it.IsEnabled = true);
			}
			else
				values.ToList().ForEach((it) => it.IsEnabled = true);

			// IsOKEnabled is computed rather than stored, so its change must be raised here after
			// each tick.
			this.NotifyPropertyChanged(() => IsOKEnabled);
		}
	}
}
