/*
 * Points the era-aware term grid at BeforeYear_TermsColl from the CustomizableSettings in Data[0]
 * and sets the grid's label.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class BeforeYearViewModel : EraBaseCustomizeViewModel
  {
    protected override  Task InitializeAsync()
    {
      if (Data != null && Data.Length > 0)
      {
        CustomizableSettings cs = Data[0] as CustomizableSettings;
        if (cs != null)
        {
          TermsColl = cs.BeforeYear_TermsColl;
        }
      }

      GridLabelText = ExtractLocationsRes.AllowedTerms_BeforeYear;

      // This call must come after the assignment, because the base hooks whichever collection
      // TermsColl holds at that moment.
      return base.InitializeAsync();
    }
  }
}
