using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages
{
    /// <summary>
    /// View model for StandaloneMapping wizard page.
    /// </summary>
    internal class StandaloneMappingViewModel : GnToUnMigrationWizardPageViewModelBase, IDropTarget
    {
        #region Properties
        /// <summary>
        /// Selected list of tables
        /// </summary>
        private readonly ObservableCollection<TableViewModel> _selectedItems = new ObservableCollection<TableViewModel>();

        /// <summary>
        /// Standalone tables
        /// </summary>
        public ICollectionView StandaloneTables
        {
            get { return GnToUnMigrationWizardContent.StandaloneTablesView; }
        }

        /// <summary>
        /// Selected tables
        /// </summary>
        public ObservableCollection<TableViewModel> SelectedTables => _selectedItems;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public StandaloneMappingViewModel()
        {
            // The page starts valid, so the wizard can move past it without adding any standalone
            // table.
            IsValid = true;
            // This is the page's position in the wizard order. It sits after the target mapping
            // page at 3 and before the summary at 5.
            PageIndex = 4;
        }

        #region AddStandaloneClass
        /// <summary>
        /// Launch the wizard to add standalone feature class.
        /// </summary>
        internal async Task OnAddStandaloneClass()
        {
            // The page holds no state of its own for the added class. The shared wizard content
            // owns the standalone collection that the view is bound to.
            await GnToUnMigrationWizardContent.AddStandaloneClass();
        }
        #endregion

        #region DeleteTable
        /// <summary>
        /// Determines whether the button to delete a standalone table should be enabled or not.
        /// </summary>
        public bool CanDeleteTables => SelectedTables.Any();

        /// <summary>
        /// Deletes a standalone table.
        /// </summary>
        internal void OnDeleteTable()
        {
            // Iterate on a copy of a list as items are being removed during the iteration.
            foreach (var item in SelectedTables.ToList())
            {
                // Removal goes through the shared wizard content, so the summary page's
                // StandaloneTables view reflects the change too.
                GnToUnMigrationWizardContent.StandaloneTables.Remove(item);
            }
        }
        #endregion

        #region Drag and Drop
        /// <summary>
        /// Called when the InfoItems is being dragged over this list
        /// </summary>
        /// <param name="dropInfo"></param>
        public void OnDragOver(DropInfo dropInfo)
        {
            // Every drag is accepted at this point. Filtering is deferred to OnDrop, so items that
            // are not feature classes are dropped silently rather than rejected while hovering.
            dropInfo.Effects = DragDropEffects.Move;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        }

        /// <summary>
        /// Add dropped item to collection
        /// </summary>
        /// <param name="dropInfo"></param>
        public async void OnDrop(DropInfo dropInfo)
        {
            // A negative insert index or an empty payload means there is nothing to place, so the
            // drop is ignored.
            if (dropInfo.InsertIndex >= 0 && dropInfo.Items.Count > 0)
            {
                List<ClipboardItem> items = new(); 
                foreach (DropDataItem dropItem in dropInfo.Items)
                {
                    // Dropped data that is not a ClipboardItem, or that is not a feature class, is
                    // skipped. It produces no message.
                    var item = dropItem.Data as ClipboardItem;
                    if (item is not null && ItemInfoHelper.IsFeatureClass(item.ItemInfoValue.typeID))
                    {
                        items.Add(item);
                    }
                }

                // If nothing usable was dropped, this returns before InfoMessage is cleared, so
                // any earlier message stays visible.
                if (items.Count == 0)
                {
                    return;
                }

                // Clear the message only once there is real work to do, so it reflects this drop
                // alone.
                InfoMessage = null;
                List<TableViewModel> skippedTables = new();
                foreach (var item in items)
                {
                    (bool firstDrop, TableViewModel table) = await GnToUnMigrationWizardContent.AddFcItem(item.ItemInfoValue, item.CatalogPath, addToStandalone: true);
                    // A false firstDrop means the class was already present. The returned table is
                    // collected so its alias can be reported.
                    if (!firstDrop)
                    {
                        skippedTables.Add(table);
                    }
                }

                if (skippedTables.Any())
                {
                    // The message is the resource text followed by one alias per line. For
                    // example, two repeats give three lines.
                    var sb = new StringBuilder(WizardsRes.GnToUnTablesAlreadyAddedMessage);
                    foreach (var table in skippedTables)
                    {
                        sb.AppendLine();
                        sb.Append(table.Alias);
                    }
                    InfoMessage = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Dragging out of this list is not supported. The method exists only to satisfy
        /// IDropTarget.
        /// </summary>
        public void StartDrag(DragInfo dragInfo)
        {
        }
        #endregion
    }
}
