/*
 * Holds a list of grantees for a dialog and exposes a view over them that can be narrowed by name,
 * recording the OK or Cancel choice as a nullable result. Each change to NameFilter rebuilds the
 * view's filter, refreshes it and moves the current item to the first match. In test mode those
 * view updates run through the application dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
	internal class AddPrivilegesDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// Stays null until OnOk sets true or OnCancel sets false.
		/// </summary>
		private bool? _dialogResult;
		private ObservableCollection<GranteeViewModel> _grantees;
		private ICollectionView _granteesView;
		private string _nameFilter;

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public ObservableCollection<GranteeViewModel> Grantees { get { return _grantees; } }

		public ICollectionView GranteesView { get { return _granteesView; } }

		public string NameFilter
		{
			get { return _nameFilter; }
			set
			{
				// Filtering is redone only when SetProperty reports that the value changed.
				if (SetProperty(ref _nameFilter, value, () => NameFilter))
				{
					SetFilters();
				}
			}
		}

		public AddPrivilegesDialogViewModel(System.Collections.Generic.IEnumerable<GranteeViewModel> grantees)
		{
			_grantees = new ObservableCollection<GranteeViewModel>(grantees);
			// Filter changes apply to this default view of the collection.
			_granteesView = System.Windows.Data.CollectionViewSource.GetDefaultView(_grantees);
		}

		private void SetFilters()
		{
			Predicate<object> filterFunc = (o) =>
			{
				var grantee = o as GranteeViewModel;
				if (null == grantee)
					return false;

				// A null or empty filter keeps every grantee.
				if (!string.IsNullOrEmpty(NameFilter))
				{
					// Both sides are upper-cased, so "adm" matches "Admins".
					if (!grantee.Name.ToUpper().Contains(NameFilter.ToUpper()))
						return false;
				}

				return true;
			};

			if (FrameworkApplication.TestMode)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					GranteesView.Filter = filterFunc;
					GranteesView.Refresh();
					GranteesView.MoveCurrentToFirst();
				});
			}
			else
			{
				GranteesView.Filter = filterFunc;
				GranteesView.Refresh();
				GranteesView.MoveCurrentToFirst();
			}
		}

		public void OnOk()
		{
			DialogResult = true;
		}

		public void OnCancel()
		{
			DialogResult = false;
		}
	}
}
