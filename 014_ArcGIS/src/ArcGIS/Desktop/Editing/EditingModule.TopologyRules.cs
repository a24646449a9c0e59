using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    /// <summary>
    /// The rule of the chosen topology with the id: its id, type, origin class and subtype name, destination class and
    /// subtype name, and its parcel rule type; null when there is no such rule. Which parcel rule a parcel fabric's
    /// topology rule stands for is kept by the native engine with the fabric's rules, which is not here: every rule
    /// reads as esriPRTNone (stand-in, see README).
    /// </summary>
    internal static Task<Tuple<int, esriTopologyRuleType, string, string, string, string, esriParcelRuleType>> GetTopoRuleDetails(int ruleID) =>
      QueuedTask.Run(() =>
      {
        using (var topology = EditOperation.OpenTopology(Editor.SelectedTopologyLayer))
        using (var definition = topology?.GetDefinition())
        {
          var rule = definition?.GetRules().FirstOrDefault(r => r.ID == ruleID);
          if (rule == null)
            return null;
          return Tuple.Create(rule.ID, (esriTopologyRuleType)rule.RuleType, rule.OriginClass, rule.OriginSubtype?.GetName(),
            rule.DestinationClass, rule.DestinationSubtype?.GetName(), esriParcelRuleType.esriPRTNone);
        }
      });

    /// <summary>The layer of a map of the project with the URI; null when none has it.</summary>
    internal static Layer GetLayer(string layerURI) => MappingInternal?.GetLayer(layerURI);
  }
}
