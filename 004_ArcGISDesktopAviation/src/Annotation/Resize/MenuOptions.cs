/*
 * A dynamic menu that, each time it opens, lists three registered commands by id: increase size,
 * decrease size, and show the set-scale window.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts; // Include to use base ArcGIS.Desktop.Framework.Contracts.Button
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Aviation.Annotation.Resize
{
    internal class MenuOptions : DynamicMenu
    {
        protected override void OnPopup()
        {
            AddReference("esri_aviation_anno_resize_increase");
            AddReference("esri_aviation_anno_resize_decrease");
            AddReference("esri_aviation_anno_resize_show_set_scale_window");           
        }
    }
}
