/*
 * Holds one filter group of a link chart: its ID, name, description, enabled flag and an
 * observable list of filters that is exposed read-only. The group is filled either from a CIM
 * definition in the constructor or from a property set in Initialize. Initialize builds new
 * filters when creating and otherwise updates existing filters matched by ID. Outside changes go
 * through CanSetProperty and then an update operation, while GetProperty and UpdateProperty read
 * and write values keyed by the property enum. OnLinkChartFiltersRemoved drops filters by ID and
 * publishes change events on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using QuaneniaSoftware.Windows.Extensions;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Represents a Link Chart Filter Group embedded in a Link Chart.
/// </summary>
public sealed class LinkChartFilterGroup : LinkChartFilterGroupBase
{
	#region Values

	// private hidden values
	private string _id;
	private string _name;
	private string _description;
	private bool _enabled = true;
	private ObservableCollection<LinkChartFilter> _filters = new();
	/// <summary>
	/// Stays null until Filters is first read, then wraps _filters, so callers see later additions
	/// and removals but cannot change the list themselves.
	/// </summary>
	private ReadOnlyObservableCollection<LinkChartFilter> _readOnlyFilters;

	#endregion Values

	#region ctors	

	internal LinkChartFilterGroup(LinkChart linkChart)
	{
		LinkChart = linkChart;
	}

	/// <summary>
	/// Writes the backing fields directly instead of going through the setters, so building from
	/// CIM raises no PropertyChanged notifications; each CIM filter is turned into a filter whose
	/// parent is this group.
	/// </summary>
	internal LinkChartFilterGroup(LinkChart linkChart, CIMLinkChartFilterGroup cimFilterGroup) : this(linkChart)
	{
		this._id = cimFilterGroup.ID;
		this._name = cimFilterGroup.Name;
		this._description = cimFilterGroup.Description;
		this._enabled = cimFilterGroup.Enabled;

		//Filters
		var filters = cimFilterGroup.Filters.Select(cimLinkChartFilter => Util.CreateLinkChartFilter(this, cimLinkChartFilter)).ToList();
		InternalFilters.AddRange(filters);
	}

	#endregion ctors

	#region Properties

	/// <summary>
	/// Gets the filter group ID.
	/// </summary>
	/// <remarks>
	/// This ID is a unique identifier within the Link Chart and can be used to locate a Link Chart Filter Group
	/// within a Link Chart using the <see cref="LinkChart.LookupLinkChartFilterGroup(string)"/> method
	/// </remarks>
	/// <seealso cref="LinkChart.LookupLinkChartFilterGroup(string)"/>
	public string ID
	{
		get => _id;
		private set => SetProperty(ref _id, value);
	}

	/// <summary>
	/// Gets the filter group name
	/// </summary>
	public string Name
	{
		get => _name;
		private set => SetProperty(ref _name, value);
	}

	/// <summary>
	/// Gets the filter group description
	/// </summary>
	public string Description
	{
		get => _description;
		private set => SetProperty(ref _description, value);
	}

	/// <summary>
	/// Gets whether or not the filter group is enabled
	/// </summary>
	public bool Enabled
	{
		get => _enabled;
		private set => SetProperty(ref _enabled, value);
	}

	/// <summary>
	/// Gets the <see cref="ReadOnlyObservableCollection{LinkChartFilter}"/> for this filter group
	/// </summary>
	public ReadOnlyObservableCollection<LinkChartFilter> Filters => _readOnlyFilters ??= new (_filters);

	/// <summary>
	/// Gets the <see cref="LinkChart"/> containing this filter group.
	/// </summary>
	internal LinkChart LinkChart { get; }

	/// <summary>
	/// the backing filters collection
	/// </summary>
	internal ObservableCollection<LinkChartFilter> InternalFilters => _filters;

	/// <summary>
	/// Gets whether or not there are any filters that are enabled
	/// </summary>
	internal bool HasFiltersEnabled => InternalFilters.Any(x => x.Enabled);

	/// <summary>
	/// Gets whether or not there are any exclusion filters
	/// </summary>
	internal bool HasExclusionFilters => InternalFilters.Any(x => x.IsExclusion);

	#endregion Properties

	#region Methods

	/// <summary>
	/// Appends the filters in the given order with no duplicate or null check and publishes no
	/// events, unlike the removal path below.
	/// </summary>
	internal void OnLinkChartFiltersAdded(IEnumerable<LinkChartFilter> addedFilters)
	{
		foreach (var addedFilter in addedFilters)
		{
			_filters.Add(addedFilter);
		}
	}

	internal void OnLinkChartFiltersRemoved(string[] filterIds)
	{
		if (filterIds == null || filterIds.Length == 0) return;
		if (_filters.Count == 0) return;

		var removedFilters = new List<LinkChartFilter>();

		for (var i = 0; i < filterIds.Length; i++)
		{
			var filterId = filterIds[i];
			// Blank IDs are skipped; if an ID appears twice, the second lookup finds nothing once
			// the first match is removed, unless another filter shares that ID.
			if (string.IsNullOrWhiteSpace(filterId)) continue;

			var filter = Util.FindFilterById(_filters, filterId);
			if (filter == null) continue;

			_filters.Remove(filter);
			removedFilters.Add(filter);
		}

		if (removedFilters.Count > 0)
		{
			// The removal args are parallel arrays: for 3 removed filters, the link chart and this
			// group are each repeated 3 times, so index i of every array describes one removal.
			var removedPayload = new LinkChartFiltersRemovedEventArgs(Enumerable.Repeat(LinkChart, removedFilters.Count).ToArray(),
				  Enumerable.Repeat(this, removedFilters.Count).ToArray(), removedFilters.ToArray());

			var filterGroupPayload = new LinkChartFilterGroupPropertiesChangedEventArgs(new[] { LinkChart }, new[] { this },
				new[] { LinkChartFilterGroupProperty.Filters });

			var linkChartPayLoad = new LinkChartPropertiesChangedEventArgs(new[] { LinkChart }, new[] { LinkChartProperty.LinkChartFilterGroups });

			// The hint array has one element holding the enum's default value, matching the single
			// map member.
			var mapMemberPayload =
				new MapMemberPropertiesChangedEventArgs(new MapMemberEventHint[1], new MapMember[] { LinkChart });

			// Payloads are built before dispatch, and the events go out in order: filter removal,
			// group change, link chart change, then map member change.
			Utilities.RunOnUIThread(() =>
			{
				LinkChartFiltersRemovedEvent.Publish(removedPayload);
				LinkChartFilterGroupPropertiesChangedEvent.Publish(filterGroupPayload);
				LinkChartPropertiesChangedEvent.Publish(linkChartPayLoad);
				MapMemberPropertiesChangedEvent.Publish(mapMemberPayload);
			});
		}
	}

	/// <summary>
	/// initializes the filter group and the internal filters
	/// </summary>
	internal void Initialize(ILinkChartFilterGroupPropertySet properties, bool creating = true)
	{
		// When creating, fireEvent is false, so values are stored silently; when updating, a
		// changed value raises PropertyChanged and is recorded in the base class's
		// changed-properties list.
		TrySetProperty(properties, LinkChartFilterGroupProperty.Id, ref _id, !creating, nameof(ID));
		TrySetProperty(properties, LinkChartFilterGroupProperty.Name, ref _name, !creating, nameof(Name));
		TrySetProperty(properties, LinkChartFilterGroupProperty.Description, ref _description, !creating, nameof(Description));
		TrySetProperty(properties, LinkChartFilterGroupProperty.Enabled, ref _enabled, !creating, nameof(Enabled));

		var filters = properties.GetFilters();
		if (creating)
		{
			// Creation replaces the whole list, so any filters already present are discarded.
			_filters.Clear();
			foreach (var filter in filters)
			{
				LinkChartFilter internalFilter = null;
				if (filter.ContainsKey(LinkChartFilterProperty.FieldFilter_Field))
				{
					internalFilter = new LinkChartFieldFilter(this);
				}
				// This check runs after the field-filter check, so an entry holding both keys
				// becomes a property filter; an entry holding neither becomes a plain filter.
				if (filter.ContainsKey(LinkChartFilterProperty.PropertyFilter_DataType))
				{
					internalFilter = new LinkChartPropertyFilter(this);
				}
				internalFilter ??= new LinkChartFilter(this);
				internalFilter.Initialize(filter, creating);
				_filters.Add(internalFilter);
			}
		}
		else
		{
			// Outside creation, no filters are added or removed; entries without an ID, or whose
			// ID matches no current filter, are ignored.
			foreach (var filter in filters)
			{
				if (filter.ContainsKey(LinkChartFilterProperty.Id))
				{
					var id = filter.GetValue(LinkChartFilterProperty.Id);
					// IDs are compared with object Equals, so the value from the property set must
					// be of the same type as the filter's ID to match.
					var currentFilter = _filters.ToArray().FirstOrDefault(x => Equals(x.ID, id));
					currentFilter?.Initialize(filter, creating);
				}
			}
		}
	}

	internal void UpdateProperty(LinkChartFilterGroupProperty prop, object value)
	{
		switch (prop)
		{
			case LinkChartFilterGroupProperty.Id:
				ID = value.ValueAsString();
				break;
			case LinkChartFilterGroupProperty.Name:
				Name = value.ValueAsString();
				break;
			case LinkChartFilterGroupProperty.Description:
				Description = value.ValueAsString();
				break;
			case LinkChartFilterGroupProperty.Enabled:
				Enabled = value.ValueAsBool(true);
				break;
		}
	}

	internal object GetProperty(LinkChartFilterGroupProperty prop)
	{
		switch (prop)
		{
			case LinkChartFilterGroupProperty.Id:
				return ID;
			case LinkChartFilterGroupProperty.Name:
				return Name;
			case LinkChartFilterGroupProperty.Description:
				return Description;
			case LinkChartFilterGroupProperty.Enabled:
				return Enabled;
		}

		// Keys with no stored value, such as Any or Filters, yield null.
		return null;
	}

	/// <summary>
	/// decides if that property can be set
	/// </summary>
	internal bool CanSetProperty(LinkChartFilterGroupProperty prop)
	{
		switch (prop)
		{
			//filter
			case LinkChartFilterGroupProperty.Any:
			case LinkChartFilterGroupProperty.Id:
			case LinkChartFilterGroupProperty.Filters:
				return false;
			//settable
			case LinkChartFilterGroupProperty.Name:
			case LinkChartFilterGroupProperty.Description:
			case LinkChartFilterGroupProperty.Enabled:
				return true;
		}
		// Unlike GetProperty, an unhandled enum value throws here instead of returning a default.
		throw new ArgumentOutOfRangeException(nameof(prop), prop, null);
	}

	internal void SetProperty(LinkChartFilterGroupProperty prop, object value, bool placeOnOperationStack = true)
	{
		// Read-only keys (Id, Filters, Any) are ignored without error.
		if (!CanSetProperty(prop)) return;

		// The operation is handed placeOnOperationStack unchanged, along with the link chart, this
		// group and the new value.
		UpdateLinkChartFilterGroupOperation.CreateAndApplyOperation(LinkChart, this, prop, value, placeOnOperationStack);
	}

	internal async Task SetPropertyAsync(LinkChartFilterGroupProperty prop, object value, bool placeOnOperationStack = true)
	{
		if (!CanSetProperty(prop)) return;

		await UpdateLinkChartFilterGroupOperation.CreateAndApplyOperationAsync(LinkChart, this, prop, value, placeOnOperationStack);
	}

	#endregion Methods
}
