/*
 * Handles dragging import columns inside the load-table view and dropping them onto the property
 * list or the entity list. StartDrag allows a Move only when every dragged item is a non-spatial
 * ImportColumnInfoModel, putting one model or a filtered sequence in the drag data. CanAcceptData,
 * used by OnDragOver, accepts an entity-list target for any non-empty set of non-spatial columns,
 * and a property-list target only when no dragged column already feeds a property and the insert
 * index is below the list's count. OnDrop builds a new PropertyInfoModel per column, or asks the
 * view model to add an entity, at the drop index.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.DragDrop;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class LoadTableDragDropHandler : DropHandlerBase, IDragSource
	{
		private LoadTableViewModel _viewModel;

		public LoadTableDragDropHandler(LoadTableViewModel loadTableViewModel)
		{
			_viewModel = loadTableViewModel;
		}

		public void StartDrag(DragInfo dragInfo)
		{
			var canDrag = false;

			var count = dragInfo.SourceItems.Cast<object>().Count();
			if (count == 1)
			{
				if (dragInfo.SourceItems.Cast<object>().First() is ImportColumnInfoModel model)
				{
					if (!model.IsSpatialColumn)
					{
						dragInfo.Data = model;
						canDrag = true;
					}
				}
			}
			else if (count > 1)
			{
				// Multiple selections are turned into a typed list and filtered to
				// ImportColumnInfoModel, so other item types are dropped before the spatial check.
				var sourceItems = TypeUtilities.CreateDynamicallyTypedList(
						dragInfo.SourceItems).OfType<ImportColumnInfoModel>();

				if (sourceItems.All(ic => !ic.IsSpatialColumn))
				{
					dragInfo.Data = sourceItems;
					canDrag = true;
				}
			}
			dragInfo.Effects = canDrag ? DragDropEffects.Move : DragDropEffects.None;
		}

		public override void OnDragOver(DropInfo dropInfo)
		{
			if (CanAcceptData(dropInfo))
			{
				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
			}
		}

		private bool CanAcceptData(DropInfo dropInfo)
		{
			if (dropInfo.DragInfo == null || dropInfo.VisualTarget == null)
			{
				return false;
			}

			// Get the drag and drop source items
			var importColumns = dropInfo.DragInfo.SourceItems.OfType<ImportColumnInfoModel>().ToList();

			var canAccept = importColumns.Any() && importColumns.All(ac => !ac.IsSpatialColumn);
			if (dropInfo.TargetCollection is ObservableCollection<PropertyInfoModel> propertyInfoModels)
			{
				// A match on SourceColumnName rejects the whole drop, so dragging columns A and B
				// fails when a property already uses B.
				bool canInsert = propertyInfoModels.Count(prop => importColumns.Any(ic => ic.OriginalName == prop.SourceColumnName)) == 0;
				if (canInsert)
				{
					// The index must be strictly below the count, so an empty property list, with
					// count 0, never accepts a drop.
					canInsert = dropInfo.InsertIndex < propertyInfoModels.Count;
				}
				return canAccept && canInsert;
			}
			else
			{
				var entityInfoModels = dropInfo.TargetCollection as ObservableCollection<EntityInfoModel>;
				return canAccept && entityInfoModels != null;
			}
		}

		public override void OnDrop(DropInfo dropData)
		{
			// Get the source items being dragged
			var sourceItems = dropData.DragInfo.SourceItems.OfType<ImportColumnInfoModel>().ToList();
			if (sourceItems.Any())
			{
				// Need to add in reverse order to get the properties in the correct order.
				sourceItems.Reverse();
				foreach (var sourceItem in sourceItems)
				{
					if (dropData.TargetCollection is ObservableCollection<PropertyInfoModel>)
					{
						// Add the property
						var dataType = sourceItem.UnderlyingFieldType;
						// An object ID column becomes an Integer property; every other type is
						// copied unchanged.
						if ((esriFieldType)sourceItem.UnderlyingFieldType == esriFieldType.esriFieldTypeOID)
						{
							dataType = SupportedEsriFieldType.Integer;
						}
						var propertyInfoModel = new PropertyInfoModel(_viewModel.AssociatedKnowledgeGraph.InvestigationCimPath,
							_viewModel.ReservedSystemPropertyNames, _viewModel.AllowedSystemProperties)
						{ Name = sourceItem.Name, SourceColumnName = sourceItem.OriginalName, FieldType = dataType, IsNewProperty = true };
						_viewModel.AddProperty(dropData.InsertIndex, propertyInfoModel);
					}

					// Both target checks run independently for each item, but a collection matches
					// at most one of them.
					if (dropData.TargetCollection is ObservableCollection<EntityInfoModel>)
					{
						// Add the entity. 
						_viewModel.AddEntity(dropData.InsertIndex, sourceItem);
					}
				}
			}
		}
	}
}
