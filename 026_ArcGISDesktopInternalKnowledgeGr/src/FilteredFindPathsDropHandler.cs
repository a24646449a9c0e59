/*
 * Turns query result items dragged onto the filtered find-paths pane into source entities, target
 * entities or path filters in the view model's current configuration. OnDragOver calls
 * CanAcceptData and offers a move with a highlight only when the drag carries selected items or
 * query result rows. OnDrop picks a retrieval mode from the target grid's name. For the path
 * filter grid it also stores the filter type of the group that was dropped on in a field, which
 * AddEntity and AddRelationship read when they build filter models. After the items are added, the
 * drop asks the view model to validate the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class FilteredFindPathsDropHandler : DropHandlerBase
	{
		FilteredFindPathsPaneViewModel _viewModel;
		/// <summary>
		/// Written only by OnDrop when the target is the path filter grid, and read only when path
		/// filter models are built, so a value left from an earlier drop is never used in origin or
		/// destination mode.
		/// </summary>
		FindPathsFilterType _filterType;


		public FilteredFindPathsDropHandler(FilteredFindPathsPaneViewModel filteredFindPathsPaneViewModel)
		{
			_viewModel = filteredFindPathsPaneViewModel;
		}

		/// <summary>
		/// When CanAcceptData returns false, neither the effects nor the adorner are set here.
		/// </summary>
		public override void OnDragOver(DropInfo dropInfo)
		{
			if (CanAcceptData(dropInfo))
			{
				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
			}
		}

		private bool CanAcceptData(DropInfo dropInfo)
		{
			// A drop target and drag information are both required before either payload shape is
			// inspected.
			if ((dropInfo.DragInfo == null) || (dropInfo.VisualTarget == null))
				return false;

			// Two payload shapes are accepted: a QrmDragDropHandler with at least one selected
			// item, or drag source items that include a QueryResultRow.
			QrmDragDropHandler drop = dropInfo.Data as QrmDragDropHandler;
			if (drop != null)
			{
				return (drop.SelectedItems.Count > 0);
			}
			else
			{
				return dropInfo.DragInfo.SourceItems.OfType<QueryResultRow>().ToList().Any();
			}

		}

		public override void OnDrop(DropInfo dropData)
		{
			EditSafeDataGrid dataGrid = dropData.VisualTarget as EditSafeDataGrid;
			if (dataGrid != null)
			{
				// A grid whose name matches none of the three names falls back to origin entities.
				SelectionRetrievalMode selectionRetrievalMode = SelectionRetrievalMode.OriginEntities;

				if (dataGrid.Name == "SourceEntitiesDataGrid")
				{
					selectionRetrievalMode = SelectionRetrievalMode.OriginEntities;
				}
				else if (dataGrid.Name == "TargetEntitiesDataGrid")
				{
					selectionRetrievalMode = SelectionRetrievalMode.DestinationEntities;
				}
				else if (dataGrid.Name == "PathFiltersDataGrid")
				{
					// A drop on a group whose key is a FindPathsFilterType takes that key as the
					// filter type. A drop outside a group item, or on a group with no
					// CollectionViewGroup or with another kind of key, uses Exclude.
					GroupItem groupItem = (dropData.VisualTargetItem as GroupItem);

					if (groupItem != null)
					{
						CollectionViewGroup collectionViewGroup = groupItem.DataContext as CollectionViewGroup;

						if (collectionViewGroup != null)
						{
							object key = collectionViewGroup.Name;

							if (key is FindPathsFilterType)
							{
								FindPathsFilterType filterType = (FindPathsFilterType)key;
								_filterType = filterType;
							}
							else
							{
								_filterType = FindPathsFilterType.Exclude;
							}
						}
						else
						{
							_filterType = FindPathsFilterType.Exclude;
						}
					}
					else
					{
						_filterType = FindPathsFilterType.Exclude;
					}

					selectionRetrievalMode = SelectionRetrievalMode.PathFilterEntitiesAndRelationships;
				}

				QrmDragDropHandler drop = dropData.Data as QrmDragDropHandler;
				if (drop != null)
				{
					// Each selected item is tested as an entity and as a relationship, and items
					// of any other kind are skipped.
					foreach (QueryResultValue_SelectableObject qrvsentry in drop.SelectedItems)
					{
						var entity = qrvsentry as QueryResultValue_Entity;
						if (entity != null)
						{
							AddEntity(selectionRetrievalMode, entity);
						}

						var relationship = qrvsentry as QueryResultValue_Relationship;
						if (relationship != null)
						{
							AddRelationship(selectionRetrievalMode, relationship);
						}
					}
				}
				else
				{
					// Only drop items whose Data is a QueryResultRow are kept, and all other
					// dragged items are ignored.
					List<QueryResultRow> rows = dropData.Items.Where(it => it.Data is QueryResultRow).Select(it => it.Data).Cast<QueryResultRow>().ToList();

					foreach (QueryResultRow row in rows)
					{
						// Only the first value of each row is read, through its DisplayList, and
						// rows with no values are skipped.
						if (row.Values.Count > 0)
						{
							foreach (QueryResultValue value in row.Values[0].DisplayList)
							{
								var entity = value as QueryResultValue_Entity;
								if (entity != null)
								{
									AddEntity(selectionRetrievalMode, entity);
								}

								var relationship = value as QueryResultValue_Relationship;
								if (relationship != null)
								{
									AddRelationship(selectionRetrievalMode, relationship);
								}
							}
						}
					}
				}

				// Runs once per drop, after every addition, and only when the target was an
				// EditSafeDataGrid.
				_viewModel.ValidateConfiguration();
			}
		}

		private void AddEntity(SelectionRetrievalMode selectionRetrievalMode, QueryResultValue_Entity entity)
		{
			switch (selectionRetrievalMode)
			{
				case SelectionRetrievalMode.OriginEntities:
					{
						// Counts as a duplicate only if an instance-mode source entity has the
						// same type and object ID, so search-mode or type-mode entries of that
						// type do not block the add.
						if (!_viewModel.CurrentConfiguration.GetSourceEntityExists(ent => (ent.Type == entity.Type) && (ent.OId == entity.ObjectID) && ent.IsInInstanceMode))
						{
							// Dropped entities become fixed instances, so their type and name
							// cannot be edited.
							FilteredFindPaths.EntityInfoModel model = new FilteredFindPaths.EntityInfoModel(_viewModel.WorkspaceConnection)
							{
								Type = entity.Type,
								DisplayName = entity.DisplayExpressionValue,
								Id = entity.ID,
								OId = entity.ObjectID,
								IsInSearchMode = false,
								IsInTypeMode = false,
								IsInInstanceMode = true,
								IsTypeEditable = false,
								IsNameEditable = false,
								IsSourceEntity = true
							};
							_viewModel.AddEntityToConfiguration(model);
						}
					}
					break;

				case SelectionRetrievalMode.DestinationEntities:
					{
						// Same duplicate rule as for sources, but checked against target entities,
						// and the model is marked as not a source.
						if (!_viewModel.CurrentConfiguration.GetTargetEntityExists(ent => (ent.Type == entity.Type) && (ent.OId == entity.ObjectID) && ent.IsInInstanceMode))
						{
							FilteredFindPaths.EntityInfoModel model = new FilteredFindPaths.EntityInfoModel(_viewModel.WorkspaceConnection)
							{
								Type = entity.Type,
								DisplayName = entity.DisplayExpressionValue,
								Id = entity.ID,
								OId = entity.ObjectID,
								IsInSearchMode = false,
								IsInTypeMode = false,
								IsInInstanceMode = true,
								IsTypeEditable = false,
								IsNameEditable = false,
								IsSourceEntity = false
							};
							_viewModel.AddEntityToConfiguration(model);
						}
					}
					break;

				case SelectionRetrievalMode.PathFilterEntitiesAndRelationships:
					{
						// The ItemType test keeps an entity filter separate from a relationship
						// filter that has the same type and object ID.
						if (!_viewModel.CurrentConfiguration.GetPathFilterExists(pf => (pf.ItemType == ItemType.Entity) && (pf.Type == entity.Type) && pf.OId == entity.ObjectID && pf.IsInInstanceMode))
						{
							PathFilterInfoModel model = new PathFilterInfoModel(_viewModel.WorkspaceConnection)
							{
								ItemType = ItemType.Entity,
								Type = entity.Type,
								FilterType = _filterType,
								DisplayName = entity.DisplayExpressionValue,
								Id = entity.ID,
								OId = entity.ObjectID,
								IsInSearchMode = false,
								IsInTypeMode = false,
								IsInInstanceMode = true,
								IsTypeEditable = false,
								IsNameEditable = false
							};
							_viewModel.AddPathFilterToConfiguration(model);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Relationships are only accepted as path filters, so when relationships are dropped on
		/// the source or target grid, nothing is added.
		/// </summary>
		private void AddRelationship(SelectionRetrievalMode selectionRetrievalMode, QueryResultValue_Relationship relationship)
		{
			switch (selectionRetrievalMode)
			{
				case SelectionRetrievalMode.PathFilterEntitiesAndRelationships:
					{
						if (!_viewModel.CurrentConfiguration.GetPathFilterExists(pf => (pf.ItemType == ItemType.Relationship) && (pf.Type == relationship.Type) && (pf.OId == relationship.ObjectID) && pf.IsInInstanceMode))
						{
							PathFilterInfoModel model = new PathFilterInfoModel(_viewModel.WorkspaceConnection)
							{
								ItemType = ItemType.Relationship,
								Type = relationship.Type,
								FilterType = _filterType,
								DisplayName = relationship.DisplayExpressionValue,
								Id = relationship.ID,
								OId = relationship.ObjectID,
								IsInSearchMode = false,
								IsInTypeMode = false,
								IsInInstanceMode = true,
								IsTypeEditable = false,
								IsNameEditable = false
							};
							_viewModel.AddPathFilterToConfiguration(model);
						}
					}
					break;
			}
		}
	}
}
