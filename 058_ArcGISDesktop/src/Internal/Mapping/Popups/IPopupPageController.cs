/*
 * Contract between popup pages and their controller. The controller exposes the active map member,
 * properties source and source name, and it drives page navigation, reloading and the clearing of
 * local operations.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;

public interface IPopupPageController
{
    MapMember ActiveMapMember { get; }

    PopupOptionsPropertiesSource ActivePropertiesSource { get; }

    string ActiveSourceName { get; }

    ICommand NavigateBackCmd { get; }

    /// <summary>
    /// allowSelf defaults to false. Forward navigation is synchronous, while backward navigation
    /// and Reload return tasks.
    /// </summary>
    void NavigateForward(PageViewModel popupPage, bool allowSelf = false);

    Task NavigateBackward();

    Task Reload();

    void ClearLocalOperations();

    void SetActivePage(PageViewModel popupPage);

    bool IsFeatureReductionPopup { get; }
}
