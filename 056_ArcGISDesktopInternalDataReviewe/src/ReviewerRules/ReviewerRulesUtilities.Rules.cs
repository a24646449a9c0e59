using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// The members that the rules pane, its rule view models and the rule operations call: the pane of
    /// the active map, the rules saved in a map definition, the map members a rule may run on and the
    /// tables behind them.
    /// </summary>
    internal static partial class ReviewerRulesUtilities
    {
        #region Rules pane
        /// <summary>The open rules pane that is active, or null.</summary>
        internal static ReviewerRulesPaneViewModel GetCurrentActiveRulesPane()
        {
            return FrameworkApplication.Panes?.OfType<ReviewerRulesPaneViewModel>().FirstOrDefault(pane => pane.IsCurrentlyActive);
        }

        /// <summary>The open rules pane of the given map (the pane's key is the map URI), or null.</summary>
        internal static ReviewerRulesPaneViewModel FindRulesPane(this Map map)
        {
            if (map == null)
                return null;
            return FrameworkApplication.Panes?.OfType<ReviewerRulesPaneViewModel>().FirstOrDefault(pane => pane.Key == map.URI);
        }

        /// <summary>Writes the rule's CIM into its map when the active pane holds the rule.</summary>
        internal static async Task UpdateCIM(IReviewerValidationRuleVM ruleVM)
        {
            var pane = GetCurrentActiveRulesPane();
            if (pane == null || !pane.ReviewerRules.Contains(ruleVM as BaseReviewerValidationRule))
                return;

            var cimRule = ruleVM.CIMRule as CIMReviewerValidationRule;
            if (cimRule != null)
                await pane.UpdateRulesInMap(new CIMReviewerValidationRule[] { cimRule });
        }

        /// <summary>Has every rule of the active pane re-read whether it duplicates the selected one.</summary>
        internal static void ExecuteDuplicateUIUpdate()
        {
            var pane = GetCurrentActiveRulesPane();
            if (pane == null)
                return;
            foreach (var rule in pane.ReviewerRules.OfType<IReviewerValidationRuleVM>().ToList())
                rule.ExecuteDuplicateSelection();
        }

        internal static Task DeleteRulesFromActivePane(List<BaseReviewerValidationRule> rules)
        {
            var pane = GetCurrentActiveRulesPane();
            if (pane != null && rules != null)
                pane.DeleteRules(rules);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds the rule to the active pane (its layers bound to the pane's map), selects it and saves it in
        /// the map. A rule the pane already holds is only saved again.
        /// </summary>
        internal static async Task PerformAddRuleOperation(IReviewerValidationRuleVM ruleVM)
        {
            var pane = GetCurrentActiveRulesPane();
            var rule = ruleVM as BaseReviewerValidationRule;
            if (pane == null || rule == null)
                return;

            if (!pane.ReviewerRules.Contains(rule))
            {
                await ruleVM.InitSupportedLayer(pane.SourceMap);
                if (ruleVM is EventOnEventRuleVM eventOnEventRule)
                    await eventOnEventRule.InitSupportedOverlayEventLayers(pane.SourceMap);
                pane.ReviewerRules.Add(rule);
            }
            pane.ClearSelection();
            ruleVM.IsRuleSelected = true;
            pane.SelectedRuleItem = rule;

            var cimRule = ruleVM.CIMRule as CIMReviewerValidationRule;
            if (cimRule != null)
                await pane.UpdateRulesInMap(new CIMReviewerValidationRule[] { cimRule });
        }

        /// <summary>Enables again every layer of the pane's selected rule.</summary>
        internal static void EnableAllLayers(ReviewerRulesPaneViewModel pane)
        {
            var rule = pane?.SelectedRuleItem as IReviewerValidationRuleVM;
            if (rule?.MapLayers == null)
                return;
            foreach (var layer in rule.MapLayers)
                layer.IsEnabled = true;
        }

        /// <summary>The validation rules saved in the map's definition; empty when there are none.</summary>
        internal static async Task<CIMValidationRule[]> GetExistingRules(Map map)
        {
            if (map == null)
                return new CIMValidationRule[0];
            CIMMap mapDef = await QueuedTask.Run(() => map.GetDefinition());
            return mapDef?.ValidationRules ?? new CIMValidationRule[0];
        }

        /// <summary>
        /// The view model of a saved reviewer rule, by the rule's CIM type (a simple rule by its rule type);
        /// null for a rule that has no view model here.
        /// </summary>
        internal static T CreateNewReviewerRuleVM<T>(CIMValidationRule rule) where T : class
        {
            object ruleVM = rule switch
            {
                CIMCutbacksRule cutbacks => new CutbacksRuleVM(cutbacks),
                CIMDomainRule domain => new DomainRuleVM(domain),
                CIMDuplicateFeatureRule duplicateFeature => new DuplicateFeatureRuleVM(duplicateFeature),
                CIMEventOnEventRule eventOnEvent => new EventOnEventRuleVM(eventOnEvent),
                CIMFeatureOnFeatureRule featureOnFeature => new FeatureOnFeatureRuleVM(featureOnFeature),
                CIMInvalidEventRule invalidEvent => new InvalidEventRuleVM(invalidEvent),
                CIMMonotonicityRule monotonicity => new MonotonicityRuleVM(monotonicity),
                CIMSubtypeRule subtype => new SubtypeRuleVM(subtype),
                CIMReviewerSimpleValidationRule simple when simple.RuleType == ReviewerSimpleValidationRuleType.QueryAttributes => new QueryAttributesRuleVM(simple),
                CIMReviewerSimpleValidationRule simple => new InvalidGeometryRuleVM(simple),
                _ => null
            };
            return ruleVM as T;
        }
        #endregion

        #region Comparing rules
        /// <summary>0 when both lists name the same layers with the same definition expressions, in any order; else 1.</summary>
        internal static int CompareParticipatingLayers(CIMRuleLayerDescription[] layers, CIMRuleLayerDescription[] otherLayers)
        {
            var first = layers ?? new CIMRuleLayerDescription[0];
            var second = otherLayers ?? new CIMRuleLayerDescription[0];
            if (first.Length != second.Length)
                return 1;

            foreach (var layer in first)
            {
                if (!second.Any(other => string.Equals(other?.LayerURI, layer?.LayerURI, StringComparison.OrdinalIgnoreCase) &&
                                         string.Equals(other?.DefinitionExpression ?? "", layer?.DefinitionExpression ?? "", StringComparison.Ordinal)))
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Whether two data connections reach the same dataset: standard connections by factory, workspace
        /// and dataset name, other connections by their XML.
        /// </summary>
        internal static bool CompareDataConnection(CIMDataConnection dataConnection, CIMDataConnection otherDataConnection)
        {
            if (dataConnection == null || otherDataConnection == null)
                return false;

            if (dataConnection is CIMStandardDataConnection standard && otherDataConnection is CIMStandardDataConnection otherStandard)
                return standard.WorkspaceFactory == otherStandard.WorkspaceFactory &&
                       string.Equals(standard.WorkspaceConnectionString, otherStandard.WorkspaceConnectionString, StringComparison.OrdinalIgnoreCase) &&
                       string.Equals(standard.Dataset, otherStandard.Dataset, StringComparison.OrdinalIgnoreCase);

            return string.Equals(dataConnection.ToXml(), otherDataConnection.ToXml(), StringComparison.Ordinal);
        }
        #endregion

        #region Map members of a rule
        /// <summary>
        /// The map members the rule's resource filter allows, each checked (with its saved definition
        /// expression) when the rule names it among its participating layers.
        /// </summary>
        internal static async Task<ObservableCollection<ReviewerMapMemberExtension>> GetMapMembers(Map parentMap, BaseReviewerValidationRule rule, reviewerLayerResourceType layerResourceType)
        {
            var result = new ObservableCollection<ReviewerMapMemberExtension>();
            var mapMembers = await GetSupportedMapMembers(parentMap, GetRuleResourceFilter(rule));
            foreach (var mapMember in mapMembers)
            {
                var layerDescription = rule?.ParticipatingLayers?.FirstOrDefault(desc => desc != null && desc.LayerURI == mapMember.URI);
                result.Add(new ReviewerMapMemberExtension(mapMember, layerDescription?.DefinitionExpression ?? "", layerDescription != null, layerResourceType));
            }
            return result;
        }

        /// <summary>The map members a secondary source may be, none of them chosen yet.</summary>
        internal static async Task<ObservableCollection<ReviewerMapMemberExtension>> GetSecondarySourceMapMembers(Map parentMap, IReviewerRuleResourceFilter filter, string datumName)
        {
            var mapMembers = await GetSupportedMapMembers(parentMap, filter, datumName);
            return new ObservableCollection<ReviewerMapMemberExtension>(
                mapMembers.Select(mapMember => new ReviewerMapMemberExtension(mapMember, "", false, reviewerLayerResourceType.secondary)));
        }

        /// <summary>The route layers of an event on event rule, with the route ID and compared fields the rule saved.</summary>
        internal static async Task<ObservableCollection<RouteLayerViewModel>> GetRouteLayerMapMembers(Map parentMap, EventOnEventRuleVM rule)
        {
            var result = new ObservableCollection<RouteLayerViewModel>();
            foreach (var mapMember in await GetSupportedMapMembers(parentMap, rule.RuleResourceFilter))
            {
                var layerDescription = rule.ParticipatingLayers?.FirstOrDefault(desc => desc != null && desc.LayerURI == mapMember.URI) as CIMRuleLRSLayerDescription;
                var routeLayer = new RouteLayerViewModel(mapMember, layerDescription?.DefinitionExpression ?? "", layerDescription != null, reviewerLayerResourceType.primary, true);
                await routeLayer.InitializeAsync(layerDescription?.RouteIDFieldName ?? "", layerDescription?.FieldsToCompare?.ToList());
                result.Add(routeLayer);
            }
            return result;
        }

        /// <summary>The overlay event layers of an event on event rule, with the fields the rule saved for them.</summary>
        internal static async Task<ObservableCollection<EventLayerViewModel>> GetEventLayerMapMembers(Map parentMap, EventOnEventRuleVM rule)
        {
            var result = new ObservableCollection<EventLayerViewModel>();
            foreach (var mapMember in await GetSupportedMapMembers(parentMap, rule.SecondaryResourceFilter))
            {
                var layerDescription = rule.SecondaryLayers?.FirstOrDefault(desc => desc != null && desc.LayerURI == mapMember.URI) as CIMRuleLRSLayerDescription;
                var eventLayer = new EventLayerViewModel(mapMember, layerDescription?.DefinitionExpression ?? "", layerDescription != null, reviewerLayerResourceType.secondary, true);
                await eventLayer.InitializeAsync(layerDescription?.RouteIDFieldName ?? "", layerDescription?.FieldsToCompare?.ToList());
                result.Add(eventLayer);
            }
            return result;
        }

        private static IReviewerRuleResourceFilter GetRuleResourceFilter(BaseReviewerValidationRule rule)
        {
            return rule switch
            {
                BaseReviewerValidationRuleVM independent => independent.RuleResourceFilter,
                BaseReviewerDependentValidationRuleVM dependent => dependent.RuleResourceFilter,
                BaseReviewerSimpleValidationRuleVM simple => simple.RuleResourceFilter,
                _ => null
            };
        }

        /// <summary>Whether the layer that the description names (in the active pane's map, else the active map) has Z, M or both.</summary>
        internal static async Task<LayerAwareType> GetLayerAwareType(CIMRuleLayerDescription layerDescription)
        {
            var map = GetCurrentActiveRulesPane()?.SourceMap ?? GetCurrentActiveMap();
            if (map == null || layerDescription == null)
                return LayerAwareType.None;

            MapMember mapMember = (MapMember)map.FindLayer(layerDescription.LayerURI) ?? map.FindStandaloneTable(layerDescription.LayerURI);
            if (mapMember == null)
                return LayerAwareType.None;

            bool hasZ = await QueuedTask.Run(() => ReviewerUtils.HasZFromObject(mapMember));
            bool hasM = await ReviewerUtils.HasMFromObject(mapMember);
            if (hasZ && hasM)
                return LayerAwareType.ZMAware;
            if (hasZ)
                return LayerAwareType.ZAwareOnly;
            return hasM ? LayerAwareType.MAwareOnly : LayerAwareType.None;
        }
        #endregion

        #region Tables
        /// <summary>The table behind the member's data source, or null.</summary>
        internal static async Task<DETable> GetLayerTable(ReviewerMapMemberExtension memberExtension)
        {
            var mapMember = memberExtension?.ReviewerMapMember;
            if (mapMember == null)
                return null;
            CIMDataConnection dataConnection = await QueuedTask.Run(() => mapMember.GetDataConnection());
            if (dataConnection == null)
                return null;
            return await ItemInfoHelper.GetTableFromDataConnectionAsync(dataConnection.ToXml());
        }

        /// <summary>The tables behind the members, in their order; members whose table can't be read are left out.</summary>
        internal static async Task<ObservableCollection<DETable>> GetLayerTables(ObservableCollection<ReviewerMapMemberExtension> memberExtensions)
        {
            var tables = new ObservableCollection<DETable>();
            if (memberExtensions == null)
                return tables;
            foreach (var memberExtension in memberExtensions)
            {
                var table = await GetLayerTable(memberExtension);
                if (table != null)
                    tables.Add(table);
            }
            return tables;
        }

        /// <summary>The shape field names of the feature classes behind the data connections, each once.</summary>
        internal static async Task<List<string>> GetShapeFieldNames(List<CIMDataConnection> dataConnections)
        {
            var names = new List<string>();
            if (dataConnections == null)
                return names;
            foreach (var dataConnection in dataConnections.Where(connection => connection != null))
            {
                var featureClass = await ItemInfoHelper.GetTableFromDataConnectionAsync(dataConnection.ToXml()) as DEFeatureClass;
                if (!string.IsNullOrEmpty(featureClass?.ShapeFieldName) && !names.Contains(featureClass.ShapeFieldName))
                    names.Add(featureClass.ShapeFieldName);
            }
            return names;
        }
        #endregion
    }
}
