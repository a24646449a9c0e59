/*
 * Backs a tooltip window for one topology rule type. The constructor looks up the rule's tooltip
 * data by its type key and exposes the rule's name, description and two image strings for binding.
 * The close command sets DialogResult, and the help command maps the rule's geometry type to a
 * help topic and opens it.
 */
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule
{
    internal class TopologyRuleTooltipViewModel : ViewModelBase
    {
        private readonly TopologyRuleTooltip _rule;
        private bool? _dialogResult;
      private RelayCommand _helpCmd;
      private RelayCommand _closeCmd;

      public TopologyRuleTooltipViewModel(string ruleType)
        {
            // An unknown ruleType leaves _rule null, so the display properties return null and the
            // help command falls through to a null topic.
            _rule = GetRuleTip(ruleType);

         #region RelayCommand definitions
         _closeCmd = new RelayCommand(() =>
         {
            // Close does not touch the window itself; it sets DialogResult to true and relies on
            // the change notification raised by SetProperty.
            DialogResult = true;
         },
         true);
         _helpCmd = new RelayCommand(() =>
         {
            ShowHelpTopic(_rule);
         },
         true);
         #endregion
      }

        #region Private Methods

        private static TopologyRuleTooltip GetRuleTip(string ruleType)
        {
            // The key is checked first so that a missing rule type yields null instead of reaching
            // the indexer.
            if (!TopologyRuleTooltips.Instance.ContainsKey(ruleType))
                return null;

            return TopologyRuleTooltips.Instance[ruleType];
        }

        private static void ShowHelpTopic(TopologyRuleTooltip rule)
        {
            FrameworkApplication.ShowHelpTopic(GetHelpTopic(rule));
        }

        private static string GetHelpTopic(TopologyRuleTooltip rule)
        {
            return GetHelpTopic(GetGeometryType(rule));
        }

        private static GeometryType GetGeometryType(TopologyRuleTooltip rule)
        {
          // A null rule gives the enum's zero value instead of throwing.
          return rule?.GeometryType ?? 0;
        }

        private static string GetHelpTopic(GeometryType geometryType)
        {
            // Only Point, Polyline and Polygon map to a help topic, and any other geometry type
            // yields null.
            switch (geometryType)
            {
                case GeometryType.Point:
                    return "120001176";
                case GeometryType.Polyline:
                    return "120001180";
                case GeometryType.Polygon:
                    return "120001179";
                default:
                    return null;
            }
        }

        #endregion

      //Properties

      public bool? DialogResult
      {
         get
         {
            return _dialogResult;
         }
         set
         {
            SetProperty(ref _dialogResult, value, nameof(DialogResult));
         }
      }

      /// <summary>
      /// Help button click action
      /// </summary>
      public ICommand HelpCmd => _helpCmd;
      public ICommand CloseCmd => _closeCmd;

      public string RuleName => _rule?.RuleName;
      public string RuleDescription => _rule?.RuleDesc;
      public string Image1 => _rule?.Image1;
      public string Image2 => _rule?.Image2;
    }
}
