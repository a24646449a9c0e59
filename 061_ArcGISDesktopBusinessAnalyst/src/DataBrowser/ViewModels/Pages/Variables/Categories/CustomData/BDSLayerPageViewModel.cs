using System.Windows.Media;
// ResourceImages is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.BusinessAnalyst.Images.ResourceImages;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories.CustomData
{
    /// <summary>
    /// Custom-data page for the CybeRixBDSLayers entry, shown with the Custom data-browser icon.
    /// </summary>
    internal class BDSLayerPageViewModel : CustomDataPageViewModelBase
    {
        public BDSLayerPageViewModel(PageViewModelBase parent) : base(parent, PagesRes.CybeRixBDSLayers, "MyData")
        {
            // Set in the constructor, so this page starts in the loaded state.
            VariableCountLoaded = true;
        }

        public override ImageSource ItemImageSource => Images.ResourceImages.DataBrowser.Custom.CreateImageSource32();
    }
}
