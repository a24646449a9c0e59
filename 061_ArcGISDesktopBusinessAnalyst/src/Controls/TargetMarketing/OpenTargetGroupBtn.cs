/*
 * Context-menu button that takes the clicked project item and, if it is a segmentation target
 * group, refreshes it and opens it for editing through the target marketing utilities.
 */
using System;
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Modules;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.TargetMarketing
{
	internal class OpenTargetGroupBtn : Button
    {
        protected override async void OnClick()
        {
            var item = ModulesManager.CoreModule?.GetContextMenuProjectItem() as SegmentationTargetGroupProjectItem;
            // Other item types, or no item at all, make the click do nothing.
            if (item != null)
            {
                // Verify that item state is valid
                item.Refresh();
                if (item.IsInvalid)
                    return;

                await TargetMarketingUtilities.EditTargetGroupAsync(item);
            }
        }
    }
}
