/*
 * Keeps a set of categories of a map's members in step with the map as layers, tables, videos,
 * link charts, timelines and elevation surface layers are added, removed or reordered. Derived
 * classes supply the categories and Name; Populate hands each existing member to the first
 * category that accepts it, and Members_CollectionChanged routes later changes the same way. When
 * layers are flattened, the leaf layers and tables inside group layers are categorized instead of
 * the groups, and the handler is also hooked onto each group's child collections. Categories left
 * empty by removals are dropped, and DisconnectFromMap undoes the constructor's subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC.Categories;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	public abstract class Categorization
	{
		#region Fields
		/// <summary>
		/// The map whose member collections feed the categories; every subscription made here is to
		/// this map or its containers.
		/// </summary>
		protected Map _map;
		/// <summary>
		/// Read-only view over _categories handed out through Categories, so callers can observe
		/// changes but cannot edit the list.
		/// </summary>
		private ReadOnlyObservableCollection<Category> _categoriesWrapper;
		/// <summary>
		/// Fixed at construction; decides whether group layers are expanded into their contents in
		/// the constructor, Populate, Remove, new-member handling and DisconnectFromMap alike.
		/// </summary>
		protected readonly bool _flattenLayers = true;
		/// <summary>
		/// The live category list that derived classes fill; GetCategories copies it under
		/// _accessLock for iteration.
		/// </summary>
		protected ObservableCollection<Category> _categories = new ObservableCollection<Category>();
		/// <summary>
		/// Guards _categories while it is copied, searched for removal or pruned.
		/// </summary>
		protected readonly object _accessLock = new object();
		#endregion

		#region Constructors
		/// <summary>
		/// Hooks the same handler onto the map's top-level collections and, when flattening, onto
		/// the layer and table collections of every nested container, so a change at any depth
		/// arrives in one place. Categories are not filled here; Populate does that.
		/// </summary>
		public Categorization(Map map, bool flattenLayers = true)
		{
			_map = map;
			_flattenLayers = flattenLayers;

			_map.InternalLayers.CollectionChanged += Members_CollectionChanged;
			_map.InternalStandaloneTables.CollectionChanged += Members_CollectionChanged;
			_map.InternalStandaloneVideos.CollectionChanged += Members_CollectionChanged;
			_map.InternalLinkCharts.CollectionChanged += Members_CollectionChanged;
			_map.InternalTimelines.CollectionChanged += Members_CollectionChanged;

			if (_flattenLayers)
			{
				foreach (ILayerContainerInternal container in _map.GetLayersAsFlattenedList().OfType<ILayerContainerInternal>())
				{
					container.InternalLayers.CollectionChanged += Members_CollectionChanged;
					GroupLayer groupLayer = container as GroupLayer;
					if (groupLayer != null)
						groupLayer.InternalStandaloneTables.CollectionChanged += Members_CollectionChanged;
				}
			}

			_categoriesWrapper = new ReadOnlyObservableCollection<Category>(_categories);

			// Elevation surface changes arrive through a shared event rather than a collection
			// event, so the handler filters on the map URI.
			ElevationSurfaceLayerCollectionChangedEvent.Subscribe(ElevationSurfaceLayers_CollectionChanged, false);
			foreach (ILayerContainerInternal container in _map.ElevationSurfaceLayerContainer.GetSnapshot().OfType<ILayerContainerInternal>())
			{
				container.InternalLayers.CollectionChanged += Members_CollectionChanged;
			}
		}
		#endregion

		#region Properties
		internal abstract string Name { get; }

		internal ReadOnlyObservableCollection<Category> Categories
		{
			get { return _categoriesWrapper; }
		}

		internal bool LayersAreFlattened
		{
			get { return _flattenLayers; }
		}

		internal IntercategoryMove MoveInProgress { get; set; }
		#endregion

		/// <summary>
		/// Returns a copy taken under the lock, so callers can iterate while categories are added
		/// or removed.
		/// </summary>
		internal IReadOnlyList<Category> GetCategories()
		{
			lock (_accessLock)
			{
				return _categories.ToList();
			}
		}

		/// <summary>
		/// The first qualifying category in list order wins. Category.Add places the member by its
		/// map position, hands it to a qualifying subcategory, and inserts nothing if the member is
		/// already there. Returns false when no category accepts the member, which then stays
		/// uncategorized.
		/// </summary>
		internal virtual bool Assign(MapMember mapMember)
		{
			foreach (Category category in GetCategories())
			{
				if (category.MemberQualifies(mapMember))
				{
					category.Add(mapMember, _map);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stops at the first category that held the member, then prunes any categories left empty.
		/// </summary>
		internal bool Remove(MapMember mapMember)
		{
			lock (_accessLock)
			{
				foreach (Category category in Categories)
				{
					if (category.Remove(mapMember))
					{
						RemoveEmptyCategories();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Under flattening, only a group's leaf layers and tables were assigned, so a removed
		/// group is expanded into them; a group holding layers A and B and table T yields the batch
		/// A, B, T. The handler is detached from the group's own collections. Empty categories are
		/// not pruned here.
		/// </summary>
		internal void Remove(IList mapMembers)
		{
			ArrayList membersToRemove = new ArrayList();
			foreach (object member in mapMembers)
			{
				if (member is GroupLayer)
				{
					if (_flattenLayers)
					{
						foreach (MapMember child in GetAllLayerMembersButComposites(member as GroupLayer))
							membersToRemove.Add(child);
					}
					else
					{
						membersToRemove.Add(member);
					}

					(member as ILayerContainerInternal).InternalLayers.CollectionChanged -= Members_CollectionChanged;
					GroupLayer groupLayer = member as GroupLayer;
					if (groupLayer != null)
						groupLayer.InternalStandaloneTables.CollectionChanged -= Members_CollectionChanged;
				}
				else
				{
					membersToRemove.Add(member);
				}
			}

			foreach (Category category in GetCategories())
			{
				category.Remove((IList)membersToRemove);
			}
		}

		/// <summary>
		/// Mirrors the constructor's subscriptions, walking the map's current flattened list, so
		/// groups hooked later by HandleNewGroupLayer are released as long as they are still in the
		/// map.
		/// </summary>
		internal virtual void DisconnectFromMap()
		{
			_map.InternalLayers.CollectionChanged -= Members_CollectionChanged;
			_map.InternalStandaloneTables.CollectionChanged -= Members_CollectionChanged;
			_map.InternalStandaloneVideos.CollectionChanged -= Members_CollectionChanged;
			_map.InternalLinkCharts.CollectionChanged -= Members_CollectionChanged;
			_map.InternalTimelines.CollectionChanged -= Members_CollectionChanged;

			if (_flattenLayers)
			{
				foreach (ILayerContainerInternal container in _map.GetLayersAsFlattenedList().OfType<ILayerContainerInternal>())
				{
					container.InternalLayers.CollectionChanged -= Members_CollectionChanged;
					GroupLayer groupLayer = container as GroupLayer;
					if (groupLayer != null)
						groupLayer.InternalStandaloneTables.CollectionChanged -= Members_CollectionChanged;
				}
			}

			ElevationSurfaceLayerCollectionChangedEvent.Unsubscribe(ElevationSurfaceLayers_CollectionChanged);
			foreach (ILayerContainerInternal container in _map.ElevationSurfaceLayerContainer.GetSnapshot().OfType<ILayerContainerInternal>())
			{
				container.InternalLayers.CollectionChanged -= Members_CollectionChanged;
			}
		}

		/// <summary>
		/// Without flattening, the map's own snapshot is assigned as is, so group layers are
		/// categorized as single members. Order within a category follows map position, not this
		/// loop order, because Category.Add sorts on insertion.
		/// </summary>
		protected void Populate()
		{
			IEnumerable<MapMember> members;
			if (!_flattenLayers)
				members = _map.GetSnapshot();
			else
				members = GetAllLayerMembersButComposites(_map);

			foreach (MapMember member in members)
				Assign(member);

			foreach (StandaloneTable table in ((IStandaloneTableContainer)_map).GetSnapshot())
				Assign(table);

			foreach (StandaloneVideo video in _map.InternalStandaloneVideos)
				Assign(video);

			foreach (LinkChart linkChart in _map.InternalLinkCharts)
				Assign(linkChart);

			foreach (Timeline timeline in _map.InternalTimelines)
				Assign(timeline);

			foreach (Layer layer in _map.ElevationSurfaceLayerContainer.GetSnapshot())
				Assign(layer);
		}

		/// <summary>
		/// Pruning waits until after the loop, so the category count and index i stay stable while
		/// each category's members are removed.
		/// </summary>
		protected void Clear()
		{
			lock (_accessLock)
			{
				for (int i = 0; i < Categories.Count; i++)
				{
					Remove((IList)Categories[i].Members);
				}
				RemoveEmptyCategories();
			}
		}

		/// <summary>
		/// Only bulk moves are handled. The category holding the first moved item decides which
		/// ordered category re-sorts; categories that are not ordered ignore the move.
		/// </summary>
		protected virtual void OnMembersMoved(NotifyCollectionChangedEventArgs e)
		{
			NotifyBulkMoveEventArgs moveArgs = e as NotifyBulkMoveEventArgs;
			if (moveArgs != null)
			{
				OrderedCategory orderedCategory = GetContainingCategory(moveArgs.Moves[0].Item as MapMember) as OrderedCategory;
				if (orderedCategory != null)
					orderedCategory.OnMembersMoved(_map, moveArgs);
			}
		}

		/// <summary>
		/// Looks only at each category's own Members list, so a member stored in a subcategory is
		/// not found here.
		/// </summary>
		protected virtual Category GetContainingCategory(MapMember member)
		{
			foreach (Category category in GetCategories())
			{
				if (category.Members.Contains(member))
					return category;
			}
			return null;
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries still to be visited; with member
		/// counts [0, 2, 0], index 2 and then index 0 are removed.
		/// </summary>
		protected virtual void RemoveEmptyCategories()
		{
			lock (_accessLock)
			{
				for (int i = _categories.Count - 1; i >= 0; i--)
				{
					if (_categories[i].Members.Count == 0)
						_categories.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Bulk insertions are handled item by item. Removals are followed by pruning, because
		/// Remove(IList) does not prune. Replace and Reset actions are ignored.
		/// </summary>
		private void Members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					NotifyBulkInsertEventArgs insertArgs = e as NotifyBulkInsertEventArgs;
					if (insertArgs != null)
					{
						foreach (ItemMove insertion in insertArgs.Insertions)
							HandleNewMapMember(insertion.Item as MapMember);
						return;
					}
					HandleNewMapMember(e.NewItems[0] as MapMember);
					return;
				case NotifyCollectionChangedAction.Remove:
					Remove(e.OldItems);
					RemoveEmptyCategories();
					return;
				case NotifyCollectionChangedAction.Move:
					OnMembersMoved(e);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// Events for other maps are ignored; the rest are replayed on the UI thread through the
		/// shared collection handler.
		/// </summary>
		private void ElevationSurfaceLayers_CollectionChanged(ElevationSurfaceLayerCollectionChangedEventArgs eventArgs)
		{
			if (eventArgs.MapURI != _map.URI)
				return;

			Utilities.StartOnUIThread(() =>
			{
				Members_CollectionChanged(eventArgs.Sender, eventArgs.Args);
			}, DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Elevation surface layers are checked before flattening applies: the handler is hooked
		/// onto their child layers and the surface itself is assigned.
		/// </summary>
		private void HandleNewMapMember(MapMember mapMember)
		{
			ElevationSurfaceLayer surfaceLayer = mapMember as ElevationSurfaceLayer;
			if (surfaceLayer != null)
			{
				((ILayerContainerInternal)surfaceLayer).InternalLayers.CollectionChanged += Members_CollectionChanged;
				Assign(mapMember);
				return;
			}

			if (_flattenLayers)
			{
				GroupLayer groupLayer = mapMember as GroupLayer;
				if (groupLayer != null)
				{
					HandleNewGroupLayer(groupLayer);
					return;
				}
			}

			Assign(mapMember);
		}

		/// <summary>
		/// Hooks the group and all nested groups before assigning its leaf layers and tables, so
		/// later changes inside any of them are seen.
		/// </summary>
		private void HandleNewGroupLayer(GroupLayer groupLayer)
		{
			if (!_flattenLayers)
				throw new InvalidOperationException("This function is meant for flattened categorizations.");

			((ILayerContainerInternal)groupLayer).InternalLayers.CollectionChanged += Members_CollectionChanged;
			groupLayer.InternalStandaloneTables.CollectionChanged += Members_CollectionChanged;

			foreach (GroupLayer subgroup in ((ILayerContainer)groupLayer).GetSnapshot().OfType<GroupLayer>())
				WatchNestedGroupLayer(subgroup);

			foreach (MapMember member in GetAllLayerMembersButComposites(groupLayer))
				Assign(member);
		}

		/// <summary>
		/// Removing the handler before adding it leaves exactly one subscription even if the
		/// constructor already hooked this group, because removing an absent handler has no effect.
		/// </summary>
		private void WatchNestedGroupLayer(GroupLayer groupLayer)
		{
			((ILayerContainerInternal)groupLayer).InternalLayers.CollectionChanged -= Members_CollectionChanged;
			((ILayerContainerInternal)groupLayer).InternalLayers.CollectionChanged += Members_CollectionChanged;
			groupLayer.InternalStandaloneTables.CollectionChanged -= Members_CollectionChanged;
			groupLayer.InternalStandaloneTables.CollectionChanged += Members_CollectionChanged;

			foreach (GroupLayer subgroup in ((ILayerContainer)groupLayer).GetSnapshot().OfType<GroupLayer>())
				WatchNestedGroupLayer(subgroup);
		}

		/// <summary>
		/// Collects leaf layers depth-first in snapshot order, with each group's tables after its
		/// layers, then the container's own tables if it is a CompositeLayerWithTables; for G(A, B;
		/// table T) followed by C, this gives A, B, T, C.
		/// </summary>
		private static Collection<MapMember> GetAllLayerMembersButComposites(ILayerContainer layerContainer)
		{
			Collection<MapMember> members = new Collection<MapMember>();
			foreach (Layer layer in layerContainer.GetSnapshot())
				AddMapMember(layer, ref members);

			CompositeLayerWithTables compositeLayer = layerContainer as CompositeLayerWithTables;
			if (compositeLayer != null)
			{
				foreach (StandaloneTable table in ((IStandaloneTableContainer)compositeLayer).GetSnapshot())
					members.Add(table);
			}
			return members;
		}

		private static void AddMapMember(Layer layer, ref Collection<MapMember> members)
		{
			if (layer is GroupLayer)
			{
				foreach (Layer child in (layer as ILayerContainer).GetSnapshot())
					AddMapMember(child, ref members);

				IReadOnlyList<StandaloneTable> tables = (layer as IStandaloneTableContainer).GetSnapshot();
				// Tables are added only when the group reports a table snapshot.
				if (tables != null)
				{
					foreach (StandaloneTable table in tables)
						members.Add(table);
				}
			}
			else
			{
				members.Add(layer);
			}
		}

		/// <summary>
		/// Matches by name, but two DataSourceCategory instances must also share a
		/// DatabasePlatform. A null category or name gives false; a name match where either side is
		/// not a data source category gives true.
		/// </summary>
		public bool CategoriesContains(Category category)
		{
			if (category == null || category.Name == null)
				return false;

			foreach (Category existing in GetCategories())
			{
				if (category.Name == existing.Name)
				{
					if (!(category is DataSourceCategory) || !(existing is DataSourceCategory) ||
						(category as DataSourceCategory).DatabasePlatform == (existing as DataSourceCategory).DatabasePlatform)
						return true;
				}
			}
			return false;
		}
	}
}
