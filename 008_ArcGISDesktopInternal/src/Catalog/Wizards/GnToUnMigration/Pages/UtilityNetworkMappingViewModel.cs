using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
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
    /// View model for UN Mapping wizard page.
    /// </summary>
    internal class UtilityNetworkMappingViewModel : GnToUnMigrationWizardPageViewModelBase, IDropTarget
    {
        #region Properties
        /// <summary>
        /// Selected list of tables
        /// </summary>
        private readonly ObservableCollection<TableViewModel> _selectedItems = new ObservableCollection<TableViewModel>();

        /// <summary>
        /// Target UN tables.
        /// </summary>
        public ICollectionView UnTables
        {
            // The view is owned by the shared wizard content and also shown on the summary page.
            // Edits here appear there too.
            get { return GnToUnMigrationWizardContent.UnTablesView; }
        }

        /// <summary>
        /// Selected tables
        /// </summary>
        public ObservableCollection<TableViewModel> SelectedTables => _selectedItems;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public UtilityNetworkMappingViewModel()
        {
            // The page starts valid. ValidatePage recomputes validity from the current mapping.
            IsValid = true;
            PageIndex = 3;
        }

        #region Add UN Class
        /// <summary>
        /// Launch the wizard to add a new target UN class.
        /// </summary>
        internal async Task OnAddUnClass()
        {
            // The add dialog updates the shared UnTables collection, not any state held by this
            // page.
            await GnToUnMigrationWizardContent.AddUnClass();
        }
        #endregion

        #region Delete UN Class
        /// <summary>
        /// Determines whether the button to delete a UN table should be enabled or not.
        /// </summary>
        public bool CanDeleteTables => SelectedTables.Any();

        /// <summary>
        /// Deletes a UN table.
        /// </summary>
        internal void OnDeleteUnClass()
        {
            // Iterate on a copy of a list as items are being removed during the iteration.
            foreach (var item in SelectedTables.ToList())
            {
                // Each table is removed from the shared collection. The copy above keeps the
                // enumeration stable while SelectedTables may change in response.
                GnToUnMigrationWizardContent.UnTables.Remove(item);
            }
        }
        #endregion

        #region LearnMoreUtilTargetClass
        /// <summary>
        /// Command to open help topic related to utility network target classes.
        /// </summary>
        public ICommand OnLearnMoreTargetClassCmd
        {
            get
            {
                // A new command is built on every get, and it is always executable.
                return new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120005097");
                }, true);
            }
        }
        #endregion

        #region ValidatePage
        /// <summary>
        /// Validate page.
        /// </summary>
        protected override void ValidatePage()
        {
            // The shared mapping is validated first, so base.ValidatePage then sees the updated
            // state. The null argument is passed as-is.
            GnToUnMigrationWizardContent.ValidateUnMapping(null);

            base.ValidatePage();
        }
        #endregion

        #region IDropTarget
        /// <summary>
        /// Called when the InfoItems is being dragged over this list
        /// </summary>
        /// <param name="dropInfo"></param>
        public void OnDragOver(DropInfo dropInfo)
        {
            // Every drag is accepted while hovering. Only feature classes are kept in OnDrop.
            dropInfo.Effects = DragDropEffects.Move;
            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
        }

        /// <summary>
        /// Add dropped item to collection
        /// </summary>
        /// <param name="dropInfo"></param>
        public async void OnDrop(DropInfo dropInfo)
        {
            // Drops without a valid insert position or without items do nothing.
            if (dropInfo.InsertIndex >= 0 && dropInfo.Items.Count > 0)
            {
                List<ClipboardItem> items = new();
                foreach (DropDataItem dropItem in dropInfo.Items)
                {
                    var item = dropItem.Data as ClipboardItem;
                    if (item is not null && ItemInfoHelper.IsFeatureClass(item.ItemInfoValue.typeID))
                    {
                        items.Add(item);
                    }
                }

                // When no dropped item is a feature class, the method returns early and the
                // previous InfoMessage is kept.
                if (items.Count == 0)
                {
                    return;
                }

                // The message is reset only after at least one feature class is about to be added.
                InfoMessage = null;
                List<TableViewModel> skippedTables = new();
                foreach (var item in items)
                {
                    (bool firstDrop, TableViewModel table) = await GnToUnMigrationWizardContent.AddFcItem(item.ItemInfoValue, item.CatalogPath, addToStandalone: false);
                    // Tables that were already in the mapping are reported back, not added again.
                    if (!firstDrop)
                    {
                        skippedTables.Add(table);
                    }
                }

                if(skippedTables.Any())
                {
                    // The already-added text is followed by one table alias per line.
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
        /// This list is only a drop target, so no drag starts from it.
        /// </summary>
        public void StartDrag(DragInfo dragInfo)
        {
        }
        #endregion
    }
}
