using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// View model of the template preview window: the wizard data the preview shows.
  /// </summary>
  internal class TemplatePreviewVM : PropertyChangedBase
  {
    private TemplatesWizardData _templateWizardData;

    public TemplatesWizardData TemplateWizardData
    {
      get { return _templateWizardData; }
      set { SetProperty(ref _templateWizardData, value, () => TemplateWizardData); }
    }
  }
}
