/*
 * Uses the menu popup only to set a framework state and adds no items. The state is cleared first.
 * It is then activated when the core module's context item is a custom style that has finished
 * loading and whose type is not web_style.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShareAsWebStyleDummyDynamicMenu : DynamicMenu
    {
        private readonly IInternalCoreModule _coreModule;

        public ShareAsWebStyleDummyDynamicMenu() : base() { }

        protected override void OnPopup() => CheckCustomWebStyle();

        private void CheckCustomWebStyle()
        {
            // Clearing first keeps an earlier true state from surviving when the current context
            // item fails the checks.
            FrameworkApplication.State.Deactivate("esri_sharing_cumstomDesktopStyleSelected");

            var coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            if (coreModule is null)
                return;

            if (coreModule.GetContextItem() is StyleProjectItem styleItem &&
                !styleItem.IsContentLoading() &&
                styleItem.IsCustomStyle &&
                styleItem.TypeID != "web_style")
            {
                FrameworkApplication.State.Activate("esri_sharing_cumstomDesktopStyleSelected");
            }
        }
    }
}
