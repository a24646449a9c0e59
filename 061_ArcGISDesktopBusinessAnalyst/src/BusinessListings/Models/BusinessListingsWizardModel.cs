using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models
{
  /// <summary>
  /// The choices of the business listings wizard that its pages share.
  /// </summary>
  internal class BusinessListingsWizardModel : BaseWizardModel
  {
    /// <summary>The text the listings are searched by; the output page names its default output after it.</summary>
    public string SearchString { get; set; }
  }
}
