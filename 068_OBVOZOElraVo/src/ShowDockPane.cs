/*
 * Seven ribbon buttons each bring one dock pane into view by looking it up under a fixed ID in the
 * framework's dock pane manager and activating it. Every button runs the same two steps and
 * differs only in the ID string, which must match the ID the pane is registered under.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace OBVOZO.ElraVo
{
    internal class FGD_ShowButton : Button
    {
        protected override void OnClick()
        {
            // Find returns null when no pane is registered under this ID.
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_FGD_DockPane");
            // Returning early turns an unknown ID into a click that does nothing rather than a
            // null reference on Activate.
            if (pane == null)
                return;

            // Activate brings the found pane into view; the later buttons repeat this same lookup
            // for their own pane IDs.
            pane.Activate();
        }

    }

    internal class KGGML_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_KGGML_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }

    internal class DM_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_DM_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }

    internal class SymbolDM_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_SymbolDM_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }

    internal class CheckDM_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_CheckDM_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }

    internal class MOJ_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_MOJ_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }

    internal class CheckMOJ_ShowButton : Button
    {
        protected override void OnClick()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("JPDataCnv_CheckMOJ_DockPane");
            if (pane == null)
                return;

            pane.Activate();
        }

    }
}
