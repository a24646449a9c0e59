/*
 * Wraps a composite data check as a gallery item: the constructor resolves the icon and turns the
 * rule category into the base item's group string.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class CompositeRunDataCheckGalleryItem : ArcGIS.Desktop.Framework.Contracts.GalleryItem
  {
    public CompositeRunDataCheckGalleryItem(string text,
                                   object icon = null,
                                   string tooltip = "",
                                   ReviewerRulesUtilities.ReviewerRuleCategory category = ReviewerRulesUtilities.ReviewerRuleCategory.Undefined,
                                   string aid = "")
                                   : base(text, GetImage(icon), tooltip, ReviewerRulesUtilities.ToRuleCategoryString(category))
    {
      AutomationID = aid;
    }


    /// <summary>
    /// Alias of the base Text, so setting one changes the other.
    /// </summary>
    public string RuleName
    {
      get { return Text; }
      set { Text = value; }
    }

    public string AutomationID { get; set; }

    private static object GetImage(object image)
    {
      var imgName = image as string;
      // A string icon is used as an application resource key; other values, null included, pass
      // through unchanged.
      return imgName == null ? image : System.Windows.Application.Current.Resources[imgName];
    }
  }
}
