/*
 * Gallery item for a single data check that also records its ReviewerRuleType; the icon is
 * resolved and the category converted to the base item's group string.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class RunDataCheckGalleryItem : ArcGIS.Desktop.Framework.Contracts.GalleryItem
  {
    public RunDataCheckGalleryItem(ReviewerRuleType type,
                                   string text,
                                   object icon = null,
                                   string tooltip = "",
                                   ReviewerRulesUtilities.ReviewerRuleCategory category = ReviewerRulesUtilities.ReviewerRuleCategory.Undefined,
                                   string aid="")
                                   : base(text, GetImage(icon), tooltip, ReviewerRulesUtilities.ToRuleCategoryString(category))
    {
      RevRuleType = type;
      AutomationID = aid;
    }

    /// <summary>
    /// The private setter means only the constructor sets the rule type.
    /// </summary>
    public ReviewerRuleType RevRuleType { get; private set; }
    /// <summary>
    /// Alias of the base Text.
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
      // String icons are application resource keys; other values, null included, pass through.
      return imgName == null ? image : System.Windows.Application.Current.Resources[imgName];
    }
  }
}
