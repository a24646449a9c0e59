using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Base view model of the template wizard pages. The pages are made by their views with no
  /// arguments, so they share one wizard data; Init links the page's footer to it.
  /// </summary>
  internal abstract class BaseWizardPageVM : ViewModelBase
  {
    private static readonly TemplatesWizardData _wizardData = new TemplatesWizardData();

    public TemplatesWizardData WizardData => _wizardData;

    /// <summary>The footer of the page's view, set by the view before Init.</summary>
    public TemplateWizardPageFooterVM TemplateWizardPageFooterVM { get; set; }

    public ObservableCollection<TemplateLengthField> LengthFields => WizardData.LengthFields;

    public ObservableCollection<TemplateFeatureCountField> FeatureCountFields => WizardData.FeatureCountFields;

    public virtual void Init()
    {
      if (TemplateWizardPageFooterVM != null)
        TemplateWizardPageFooterVM.WizardData = WizardData;
    }
  }

  /// <summary>The page that chooses the data product type.</summary>
  internal class TemplateDataProductTypePageVM : BaseWizardPageVM
  {
  }

  /// <summary>The page that chooses the length fields.</summary>
  internal class TemplateLengthFieldsPageVM : BaseWizardPageVM
  {
  }

  /// <summary>The page that chooses the feature count fields.</summary>
  internal class TemplateFeatureCountFieldsPageVM : BaseWizardPageVM
  {
  }
}
