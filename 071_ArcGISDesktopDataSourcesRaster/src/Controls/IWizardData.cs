/*
 * Wizard data that combines single-component values and per-component values, plus output web item
 * info.
 */
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IWizardData : IUIComponentData, IUIComponentDataCollection
    {
        object GetOutputWebItemInfoCopy();
        void SetOutputWebItemInfo(object owii); //OutputWebItemInfo
    }
}
