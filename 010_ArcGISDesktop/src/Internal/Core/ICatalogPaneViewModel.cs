/*
 * Internal notifications a catalog pane view model receives: selection, scrollbar update and
 * activation.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    interface ICatalogPaneViewModel // #ArcGIS #ProjectItems
    {
        void OnSelectedItem();
        void OnUpdateScrollbar();
        void OnViewActivated();
    }
}
