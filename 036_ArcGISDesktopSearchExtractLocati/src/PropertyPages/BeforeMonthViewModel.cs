/*
 * Points the inherited term grid at the shared BeforeMonth_TermsColl of the CustomizableSettings
 * in Data[0] and sets the grid's label.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class BeforeMonthViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length > 0)
      {
        // Any other object in Data[0] leaves TermsColl unchanged.
        CustomizableSettings cs = Data[0] as CustomizableSettings;
        if (cs != null)
        {
          TermsColl = cs.BeforeMonth_TermsColl;
        }
      }

      GridLabelText = ExtractLocationsRes.AllowedTerms_BeforeMonth;

      return base.InitializeAsync();
    }
  }
}
