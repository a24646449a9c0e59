/*
 * Ribbon button that clears the catalog view's sort on the active project pane; it is enabled only
 * while the project pane is in details view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core
{
    #region Classes
    internal class CatalogSortButton : Button
    {
        protected internal override void OnClick()
        {
            ArcGIS.Desktop.Core.ProjectPaneVM pv = FrameworkApplication.Panes.ActivePane as ArcGIS.Desktop.Core.ProjectPaneVM;
            // Does nothing when the active pane is not a project pane.
            if (pv != null)
                pv.ClearCatalogViewSort();
        }

        protected internal override void OnUpdate()
        {
            Enabled = ArcGIS.Desktop.Core.ProjectPaneVM.Current.IsDetailsView;
        }
    }
    #endregion
}
