/*
 * Keeps this wizard page's item-detail settings in step with the chosen layer types and input
 * mode, and never blocks leaving the page.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  partial class HostedImageryItemDetailsViewModel : HostedImageryProviderBase
  {
    public override void OnWizardDataChanged()
    {
      Settings.ShowTILItemInfo = HIWizardData.CreateTiledImageryLayer;
      Settings.ShowDILItemInfo = HIWizardData.CreateDynamicImageryLayer;

      Settings.CreatingBothLayerTypes = Settings.ShowTILItemInfo && Settings.ShowDILItemInfo;
      // Shared info only makes sense while both layer types are shown, so it is cleared when
      // either is off.
      if (Settings.UseSameInfoForBothLayersAsApplicable && !Settings.CreatingBothLayerTypes)
        Settings.UseSameInfoForBothLayersAsApplicable = false;
      Settings.NameItemUsingTemplate = HIWizardData.ImageryLayerInputType == esriWebImageryLayerInputType.CollectionOfImages &&
        HIWizardData.CollectionOfImagesProcessingMode == esriCollectionOfImagesProcessingMode.IndividualItems;

      Settings.TILItemInfo.NameItemUsingTemplate = Settings.DILItemInfo.NameItemUsingTemplate = Settings.NameItemUsingTemplate;

      // The page is skipped when neither layer type is created.
      Applies = HIWizardData.CreateTiledImageryLayer || HIWizardData.CreateDynamicImageryLayer;
    }

    public async override Task<bool> OnBeforeWizardMovingToNextPageAsync()
    {
      return true;
    }

    public override Task<bool> OnBeforeWizardJumpingToAnotherPageAsync()
    {
      // Jumping uses the same check as moving forward, which currently always allows it.
      return OnBeforeWizardMovingToNextPageAsync();
    }
  }
}
