/*
 * Fills a ribbon gallery with the rendering filters of the single selected filter-capable layer,
 * and lets each entry be activated, edited, duplicated or deleted. Opening the drop-down disposes
 * and rebuilds the items and marks the active filter with a check image; clicks are ignored until
 * that rebuild finishes. Activating or duplicating a filter opens the shared
 * Object3DRenderingFilterDockPaneViewModel on it, and layer changes run inside QueuedTask.Run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Model;
using ArcGIS.Desktop.Mapping;
using FeatureClass = ArcGIS.Core.Data.FeatureClass;
using RasterLayer = ArcGIS.Desktop.Mapping.RasterLayer;
using StandaloneTable = ArcGIS.Desktop.Mapping.StandaloneTable;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
	internal class Object3DRenderingFilterGallery : Gallery
	{
		/// <summary>
		/// False while OnDropDownOpened rebuilds the items; its finally block sets it back even if
		/// the rebuild throws.
		/// </summary>
		private bool _initialized;
		internal Object3DRenderingFilterGallery()
		{
			AlwaysFireOnClick = true;
			DisabledTooltip = Object3DRenderingFilterRes.MissingStatisticsFilterNA;
		}

		/// <summary>
		/// Disabled unless one selected layer resolves to a filter-capable layer with summary
		/// statistics; a BuildingLayer without statistics gets its own tooltip.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (InternalObject3DRenderingFilter == null)
			{
				Enabled = false;
				return;
			}

			Enabled = InternalObject3DRenderingFilter.HasSummaryStatistics();
			if (!Enabled && InternalObject3DRenderingFilter is BuildingLayer)
			{
				DisabledTooltip = Object3DRenderingFilterRes.Object3DRenderingFilterGalleryForBLDisabledTooltip;
			}
			else if (!Enabled)
            {
                DisabledTooltip = Object3DRenderingFilterRes.MissingStatisticsFilterNA;
			}
		}

		/// <summary>
		/// Acts as a toggle. Clicking an inactive filter makes it active and opens it for editing,
		/// while clicking the active one clears both the selection and the active filter; in either
		/// case the project is marked dirty.
		/// </summary>
		protected override async void OnClick(GalleryItem item)
		{
		    if (!_initialized)
			    return; // ignore clicks while initializing

			var internalObject3DRenderingFilter = InternalObject3DRenderingFilter;
			if (internalObject3DRenderingFilter != null)
			{
				if (item is Object3DRenderingFilterGalleryItem filterGalleryItem)
				{
					if (internalObject3DRenderingFilter.GetActiveFilterID() != filterGalleryItem.Filter.ID)
					{
						await QueuedTask.Run(() =>
						{
							internalObject3DRenderingFilter.SetActiveFilter(filterGalleryItem.Filter.ID, true);
						});

						// Edit compares IDs again before activating, so here it mostly opens the
						// dock pane on this filter.
						filterGalleryItem.Edit();
					}
					else
					{
						SelectedItem = null;
						await QueuedTask.Run(() =>
						{
							internalObject3DRenderingFilter.ClearActiveFilter();
						});
					}

					if (Project.Current != null)
						Project.Current.SetDirty(true);
				}
			}
		}

		protected override void OnDropDownOpened()
		{
            try
			{
				_initialized = false;
				base.OnDropDownOpened();
				// cleanup and Dispose of previous items, before clearing
				foreach (var galItem in ItemCollection.OfType<Object3DRenderingFilterGalleryItem>())
				{
					galItem.Dispose();
				}
				Clear();
				ClearSelection();

				var internalObject3DRenderingFilter = InternalObject3DRenderingFilter;
				if (internalObject3DRenderingFilter != null)
				{
					foreach (var filter in internalObject3DRenderingFilter.GetFilters())
					{
						// Only the active filter gets the check image, becomes the selected item
						// and has its delete command disabled.
						var isSelected = filter.ID == internalObject3DRenderingFilter.GetActiveFilterID();

						ImageSource image = null;
						if (isSelected)
							image = System.Windows.Application.Current.Resources["TaskCheck16"] as ImageSource;

						// create the gallery item
						var galItem = new Object3DRenderingFilterGalleryItem(
							filter,
							image);

						Add(galItem);

						if (isSelected)
						{
							SelectedItem = galItem;
							galItem.CanDelete = false;
						}
					}
				}

				// With no filters, or with no filter-capable layer, the gallery shows the
				// none-available message.
				if (ItemCollection == null || ItemCollection.Count() < 1)
				{
					HasFailedToLoadItems = true;
					LoadingMessage = Object3DRenderingFilterRes.NoneAvailable;
				}
			}
			finally
			{
				_initialized = true;
			}
		}

		/// <summary>
		/// Null unless the active table of contents has exactly one selected layer; otherwise the
		/// nearest of that layer and its ancestors implementing IInternalObject3DRenderingFilter.
		/// </summary>
		private IInternalObject3DRenderingFilter InternalObject3DRenderingFilter => MappingModule.ActiveTOC == null || MappingModule.ActiveTOC.SelectedLayers == null || MappingModule.ActiveTOC.SelectedLayers.Count != 1 ? null : MappingModule.ActiveTOC.SelectedLayers[0].SelfAndAncestors.OfType<IInternalObject3DRenderingFilter>().FirstOrDefault();
	}

	internal class Object3DRenderingFilterGalleryItem : GalleryItem, IDisposable
	{
		public string EditTooltip { get; private set; } = Object3DRenderingFilterRes.EditFilterToolTip;
		public string DeleteTooltip { get; private set; } = Object3DRenderingFilterRes.DeleteFilterToolTip;
		public string DuplicateTooltip { get; private set; } = Object3DRenderingFilterRes.DuplicateFilterToolTip;

		/// <summary>
		/// The delete and duplicate commands read these flags for their can-execute state; the edit
		/// command is always enabled.
		/// </summary>
		public bool CanDelete { get; set; } = true;
		public bool CanDuplicate { get; set; } = true;

		public Object3DRenderingFilterGalleryItem(CIMObject3DRenderingFilter filter, ImageSource image) : base(filter.Name, image, filter.Description, "")
		{
			Filter = filter;
			_editCmd = new RelayCommand(new Action(() =>
			{
				Edit();
			}), true);

			_duplicateCmd = new RelayCommand(() => Duplicate(), () => CanDuplicate, true, true);
			_deleteCmd = new RelayCommand(() => Delete(), () => CanDelete, true, true);
		}

		/// <summary>
		/// Disconnects the three commands; the gallery calls this before discarding items.
		/// </summary>
		public void Dispose()
		{
			if (_editCmd != null)
				_editCmd.Disconnect();
			if (_deleteCmd != null)
				_deleteCmd.Disconnect();
			if (_duplicateCmd != null)
				_duplicateCmd.Disconnect();
		}

		public CIMObject3DRenderingFilter Filter { get; private set; }

		private RelayCommand _editCmd;
		public ICommand EditCmd => _editCmd;
		/// <summary>
		/// Activates this filter if it is not already active, then shows the dock pane and rebuilds
		/// it for this filter. Exceptions are written to trace output rather than rethrown.
		/// </summary>
		internal async void Edit()
		{
			try
			{
				var vsfDockPaneVM = Object3DRenderingFilterDockPaneViewModel.GetInstance;
				if (vsfDockPaneVM == null)
					return;
				// Make this filter the active one
				var internalObject3DRenderingFilter = InternalObject3DRenderingFilter;
				var filter = Filter;
				if (internalObject3DRenderingFilter != null && filter != null &&  filter.ID != internalObject3DRenderingFilter.GetActiveFilterID())
				{
					await QueuedTask.Run(() =>
					{
						internalObject3DRenderingFilter.SetActiveFilter(filter.ID, true);
					});
				}

				//show the object3Dfilter dockpane, passing the filter
				vsfDockPaneVM.ShowDockingPane();
				await vsfDockPaneVM.InitializeViewModelAsync(Filter);
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine("--- Object3DRenderingFilterGalleryItem : begin ---");
				System.Diagnostics.Trace.WriteLine(exc);
				System.Diagnostics.Trace.WriteLine("--- Object3DRenderingFilterGalleryItem : end ---");
			}
		}

		private RelayCommand _deleteCmd;
		public ICommand DeleteCmd => _deleteCmd;
		/// <summary>
		/// Deletes by ID on the queued task; does nothing when no filter-capable layer is selected.
		/// </summary>
		internal async Task Delete()
		{
			var internalObject3DRenderingFilter = InternalObject3DRenderingFilter;
			var filter = Filter;
			if (internalObject3DRenderingFilter != null && filter != null)
			{
				await QueuedTask.Run(() =>
				{
					internalObject3DRenderingFilter.DeleteFilter(filter.ID);
				});
			}
		}

		private RelayCommand _duplicateCmd;
		public ICommand DuplicateCmd => _duplicateCmd;
		/// <summary>
		/// Opens the dock pane on the copy returned by DuplicateFilter, not on this item's filter.
		/// </summary>
		internal async Task Duplicate()
		{
			var internalObject3DRenderingFilter = InternalObject3DRenderingFilter;
			var filter = Filter;
			if (internalObject3DRenderingFilter != null && filter != null)
			{
				var newfilter = await QueuedTask.Run(() =>
				{
					return internalObject3DRenderingFilter.DuplicateFilter(filter.ID);
				});

				var vsfDockPaneVM = Object3DRenderingFilterDockPaneViewModel.GetInstance;
				if (vsfDockPaneVM == null)
					return;
				//show the object3Dfilter dockpane, passing the new filter
				vsfDockPaneVM.ShowDockingPane();
				await vsfDockPaneVM.InitializeViewModelAsync(newfilter);
			}
		}

		/// <summary>
		/// Unlike the gallery's version, this also requires the selected layer to be Valid.
		/// </summary>
		private IInternalObject3DRenderingFilter InternalObject3DRenderingFilter => MappingModule.ActiveTOC.SelectedLayers.Count != 1 || !MappingModule.ActiveTOC.SelectedLayers[0].Valid ? null : MappingModule.ActiveTOC.SelectedLayers[0].SelfAndAncestors.OfType<IInternalObject3DRenderingFilter>().FirstOrDefault();
	}
}
