using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// A page of the image classification wizard: the wizard's data as the pages of that wizard read it, or null when the
  /// page is hosted outside the wizard.
  /// </summary>
  internal abstract class ImageClassificationContentsProviderBase : WizardPageBase
  {
    protected ImageClassificationContentsProviderBase(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {}

    public IImageClassificationWizardData ICWizardData => HostIsWizard ? HostAsWizard.WizardData as IImageClassificationWizardData : null;
  }
}
