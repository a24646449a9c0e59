using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public partial class TrafficStreetsProfileIDFieldAssignmentViewModel
	{
		private readonly TrafficSettingsHistoricalSubPage _parentSubPage;
		private string _fieldName;
		private ICollectionView _itemsView;

		internal TrafficStreetsProfileIDFieldAssignmentViewModel(DayOfWeek dayOfWeek, string fieldName, TrafficSettingsHistoricalSubPage parentSubPage)
		{
			DayOfWeek = dayOfWeek;
			_fieldName = fieldName ?? string.Empty;
			_parentSubPage = parentSubPage;
			if (parentSubPage?.CandidateProfileIDFieldNames is { } candidates)
				_itemsView = CollectionViewSource.GetDefaultView(candidates);
		}

		public DayOfWeek DayOfWeek { get; }

		public string DayName => CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek);

		/// <summary>
		/// The profile ID field of the day; a change is passed on to the historical tab, which
		/// writes it into the traffic data model.
		/// </summary>
		public string FieldName
		{
			get => _fieldName;
			set
			{
				if (SetProperty(ref _fieldName, value, nameof(FieldName)))
					_parentSubPage?.UpdatedProfileIDAssignment(DayOfWeek, value);
			}
		}

		/// <summary>
		/// The candidate fields of the join table; null once the tab is uninitialized.
		/// </summary>
		public ICollectionView ItemsView
		{
			get => _itemsView;
			set => SetProperty(ref _itemsView, value, nameof(ItemsView));
		}

		/// <summary>
		/// Shows the join table's candidate fields anew.
		/// </summary>
		internal void RefreshCandidateFieldNames()
		{
			ItemsView?.Refresh();
		}
	}
}
