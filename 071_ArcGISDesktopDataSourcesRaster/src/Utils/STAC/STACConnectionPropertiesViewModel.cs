/*
 * Hosts a STAC connection editor as a property page. On initialization it reads a
 * ProjectItemManager from the first slot of the page's Data, builds a STACConnectionViewModel for
 * the one selected item's path and listens to its property changes. The handler maps EnableOK to
 * the page's IsValid and treats any other change as a modification. Committing calls OnOK on the
 * view model. Uninitializing detaches the handler, tears down the view model and records this
 * page's ID on the manager if the page is selected.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    /// <summary>
    /// Property view of the STAC Connection preview.
    /// </summary>
    internal class STACConnectionPropertiesViewModel : Page
    {
        private ProjectItemManager _projectItemManager;

        public STACConnectionPropertiesViewModel() { }

        public STACConnectionViewModel STACConnectionVM { get; private set; }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            var projItemMngr = ((object[])Data)?[0] as ProjectItemManager;

            // Exactly one project item is required. With none or several, STACConnectionVM stays
            // null, and Uninitialize and CommitAsync check for that.
            if (projItemMngr?.ProjectItems == null || projItemMngr.ProjectItems.Count != 1)
                return;

            string path = projItemMngr.ProjectItems[0].PhysicalPath;

            path = path ?? string.Empty;
            STACConnectionVM = new STACConnectionViewModel();
            await STACConnectionVM.InitializeAsync(path);

            _projectItemManager = projItemMngr;

            // The handler is attached only after InitializeAsync finishes, so changes raised while
            // loading do not mark the page modified.
            STACConnectionVM.PropertyChanged += OnSTACConnectionVMPropertyChanged;
        }

        protected override void Uninitialize()
        {
            if (STACConnectionVM != null)
            {
                STACConnectionVM.PropertyChanged -= OnSTACConnectionVMPropertyChanged;
                STACConnectionVM.Uninitialize();
            }

            if (_projectItemManager != null && IsSelected)
                _projectItemManager.LastSelectedPageId = ID;

            _projectItemManager = null;

            base.Uninitialize();
        }

        protected override async Task CommitAsync()
        {
            if (STACConnectionVM != null)
                STACConnectionVM.OnOK();

            await base.CommitAsync();
        }

        private void OnSTACConnectionVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // EnableOK drives validity only. Every other property name, whatever it is, sets
            // IsModified.
            if (e.PropertyName == nameof(STACConnectionVM.EnableOK))
            {
                IsValid = STACConnectionVM.EnableOK;
            }
            else
            {
                IsModified = true;
            }
        }
    }
}
