/*
 * Sets up the November terms page: it takes November_TermsColl from the CustomizableSettings in
 * Data[0] as the edited list and puts each of the other eleven months' collections into
 * CollsToCompare.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class NovemberViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length > 0)
      {
        CustomizableSettings cs = Data[0] as CustomizableSettings;
        if (cs != null)
        {
          TermsColl = cs.November_TermsColl;
          // A fresh list is built on every initialization, so repeated visits add no duplicate
          // entries; if Data[0] is not a CustomizableSettings, CollsToCompare keeps its earlier
          // value.
          CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>();
          CollsToCompare.Add(cs.January_TermsColl);
          CollsToCompare.Add(cs.February_TermsColl);
          CollsToCompare.Add(cs.March_TermsColl);
          CollsToCompare.Add(cs.April_TermsColl);
          CollsToCompare.Add(cs.May_TermsColl);
          CollsToCompare.Add(cs.June_TermsColl);
          CollsToCompare.Add(cs.July_TermsColl);
          CollsToCompare.Add(cs.August_TermsColl);
          CollsToCompare.Add(cs.September_TermsColl);
          CollsToCompare.Add(cs.October_TermsColl);
          CollsToCompare.Add(cs.December_TermsColl);
        }
      }

      GridLabelText = ExtractLocationsRes.AllowedTerms_November;

      return base.InitializeAsync();
    }
  }
}
