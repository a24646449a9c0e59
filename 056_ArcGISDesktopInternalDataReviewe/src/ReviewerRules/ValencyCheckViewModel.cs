/*
 * Holds the editable settings of a valency check rule and keeps them in step with the rule's
 * string `CheckParameters`. The constructor reads the saved parameters into fields. Saved line
 * comparison rules are parsed from JSON into placeholder rows that have no parent. Afterwards,
 * nearly every property setter calls `SetCheckParameters`, which writes all values back and
 * serializes the comparison rules. `InitializeAsync` runs after the constructor returns without
 * being awaited. It settles whether the primary layer is a polyline, lists candidate secondary
 * layers, loads real fields, rebuilds the placeholder rows bound to this instance and then sets
 * `_initializedComparisonRules`. Until that flag is set, rules are not saved, added or cleared.
 * The selected secondary layer drives the field list, both query builder filters and the
 * selection-count message, and `HasError` and the indexer report validation.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using JsonSerializer = System.Text.Json.JsonSerializer;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// The view model also implements `IReviewerDependentCheckViewModel`, whose
    /// `HasValidationErrors` flag is folded into `HasError`.
    /// </summary>
    internal class ValencyCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
    {
        /// <summary>
        /// One selectable condition in a comparison rule. `Key` is the value stored in the JSON
        /// `condition` property, and `DisplayName` is the text shown to the user.
        /// </summary>
        public class ComparisonRowViewModel : PropertyChangedBase
        {
            private readonly string _key;
            private readonly string _displayName;
            private string _value;

            public ComparisonRowViewModel(string key, string displayName)
            {
                _value = "";
                _key = key;
                _displayName = displayName;
            }

            public string Key => _key;

            public string DisplayName => _displayName;

            public string Value {
                get => _value;
                set => SetProperty(ref _value, value, nameof(Value));
            }
        }

        /// <summary>
        /// One line comparison rule: a field, a condition and, for the specific-values condition, a
        /// comma-separated value list. With a non-null parent, every property change except
        /// `IsValid` makes the parent re-save all rules, so edits reach `CheckParameters` at once.
        /// With a null parent, as for the placeholders built in the constructor, nothing is saved
        /// and `Delete` does nothing.
        /// </summary>
        public class ComparisonRuleViewModel : PropertyChangedBase
        {
            private readonly ValencyCheckViewModel _parent;
            private Field _selectedField;
            private ComparisonRowViewModel _selectedComparison;
            private string _specificValues;
            private bool _isValid;

            public ComparisonRuleViewModel(ValencyCheckViewModel parent)
            {
                _parent = parent;
                // Removing the rule raises the parent's `CollectionChanged`, whose handler
                // re-saves the remaining rules once initialization is done.
                Delete = new RelayCommand(() => _parent?.ComparisonRules.Remove(this));
                if (_parent != null)
                {
                    PropertyChanged += (o, e) =>
                    {
                        // `IsValid` is skipped because `SaveComparisonRules` calls
                        // `CheckComparisons`, which sets `IsValid` on every rule. Saving on that
                        // change would re-enter saving for each validity flip.
                        if (e.PropertyName == nameof(IsValid)) return;
                        _parent?.SaveComparisonRules();
                    };
                }
            }

            public Field[] Fields { get; init; }

            /// <summary>
            /// Choosing a new field clears the condition, and that in turn clears the specific
            /// values. In an object initializer, `SelectedField` must therefore come before
            /// `SelectedComparison`, or the condition is wiped.
            /// </summary>
            public Field SelectedField {
                get => _selectedField;
                set {
                    SetProperty(ref _selectedField, value, nameof(SelectedField));
                    SelectedComparison = null;
                }
            }

            public ObservableCollection<ComparisonRowViewModel> Comparisons { get; set; }

            public ComparisonRowViewModel SelectedComparison {
                get => _selectedComparison;
                set {
                    // The row's `Value` and `SpecificValues` are reset only on a real change.
                    // Values must therefore be assigned after the condition, as `InitializeAsync`
                    // does, or they are erased.
                    if (SetProperty(ref _selectedComparison, value, nameof(SelectedComparison)))
                    {
                        if (_selectedComparison != null)
                        {
                            _selectedComparison.Value = "";
                        }

                        SpecificValues = "";
                    }

                    // `IsSpecific` is raised even when the selection is unchanged, so bindings
                    // that show the value box re-read it.
                    NotifyPropertyChanged(nameof(IsSpecific));
                }
            }

            public string SpecificValues {
                get => _specificValues;
                // The change notification uses the `COMPARISON_RULE_SPECIFICVALUES` constant as
                // the property name. Its text matches this property's name, so bindings still see
                // the change.
                set => SetProperty(ref _specificValues, value, COMPARISON_RULE_SPECIFICVALUES);
            }

            /// <summary>
            /// Splits on commas with no trimming, so "1, 2" gives "1" and " 2", and a null string
            /// gives an empty array. The setter joins with commas, so a single value that itself
            /// contains a comma reads back as two values.
            /// </summary>
            public string[] SpecificValuesEx {
                get => SpecificValues?.Split(",") ?? Array.Empty<string>();
                set => SpecificValues = string.Join(',', value);
            }

            /// <summary>
            /// True only when the chosen condition is the specific-values row, which is offered
            /// only while the goal is "is equal to".
            /// </summary>
            public bool IsSpecific => SelectedComparison?.Key == COMPARISON_RULE_SPECIFICVALUES;

            public bool IsValid {
                get => _isValid;
                set => SetProperty(ref _isValid, value, nameof(IsValid));
            }

            public ICommand Delete { get; }
        }

        #region Private properties

        /// <summary>
        /// Built once in the static constructor and returned for every instance by
        /// `RuleResourceFilter`.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter;

        /// <summary>
        /// Keys stored in the "digitizeddirection" parameter. The blank first entry of
        /// `_digitizedDirections` stands for no direction.
        /// </summary>
        private const string DIRECTION_ONLY_IN = "onlyin";
        private const string DIRECTION_ONLY_OUT = "onlyout";
        private const string DIRECTION_ALL_SAME = "allsame";
        private const string DIRECTION_ALL_NOT_SAME = "allnotsame";
        private const string DIRECTION_SPECIFY_CARDINALITY = "specifycardinality";

        /// <summary>
        /// Condition keys written to each JSON rule's "condition" property and matched when rules
        /// are read back.
        /// </summary>
        private const string COMPARISON_RULE_SAME = "Same";
        private const string COMPARISON_RULE_NOTSAME = "NotSame";
        private const string COMPARISON_RULE_SPECIFICVALUES = "SpecificValues";

        /// <summary>
        /// Property names of each object in the "linecomparisonrules" JSON array, for example
        /// {"fieldName":"A","condition":"SpecificValues","values":["1","2"]}.
        /// </summary>
        private const string COMPARISON_JSON_FIELDNAME = "fieldName";
        private const string COMPARISON_JSON_CONDITION = "condition";
        private const string COMPARISON_JSON_VALUES = "values";

        private IEnumerable<MapMember> _secondaryMapLayers;
        private MapMember _selectedSecondaryLayer;

        private QueryBuilderExpression _secondaryFilter;
        private string _secondaryFilterText;
        /// <summary>
        /// Kept in a field so the same delegate instance can be unsubscribed when `SecondaryFilter`
        /// is replaced.
        /// </summary>
        private readonly NotifyCollectionChangedEventHandler _handler_SecondaryFilterErrors_CollectionChanged;

        private string _secondaryLayerMsg;
        private bool _showSecondarySelectionInfo = false;
        /// <summary>
        /// Remembers the use-selection choice per secondary layer URI. Layers not yet seen default
        /// to true.
        /// </summary>
        private readonly Dictionary<string, bool> _useSelectionMapping = new();
        /// <summary>
        /// Zero or one, changed with `Interlocked` and `Volatile`, so that only one feature count
        /// is queued at a time in `MapViewChanged`.
        /// </summary>
        private int _getcount_in_progress = 0;

        private bool _isApply;
        private string _selectedCompareOperatorKey;
        private EvaluateCheckParameterViewModel _selectedDigitizedDirection;
        private int _valueLimit;
        private int? _inSpecifyValues;
        private int? _outSpecifyValues;
        private bool _seachOnlyForMissingPoint;

        private string _attributeFilterText;
        private QueryBuilderExpression _attributeFilter;
        private readonly NotifyCollectionChangedEventHandler _handler_AttributeFilterErrors_CollectionChanged;

        /// <summary>
        /// False until `InitializeAsync` has rebuilt the comparison rules. While false,
        /// `SaveComparisonRules` writes "false" and an empty rule list, `AddComparisonRule` does
        /// nothing, and the collection handler skips saving.
        /// </summary>
        private bool _initializedComparisonRules;
        /// <summary>
        /// Cache of comparison fields for the current layer. It is cleared only when the secondary
        /// layer URI changes after initialization.
        /// </summary>
        private Field[] _currentFields;
        private bool _isLine;

        private bool _hasValidationErrors;


        #endregion Private properties

        /// <summary>
        /// Combines a line filter and a point filter into the filter returned by
        /// `RuleResourceFilter`.
        /// </summary>
        private static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter
            {
                new LineFilter(),
                new PointFilter()
            };
        }
        /// <summary>
        /// The operator keys are English phrases that other members compare literally, such as "is
        /// equal to". They must stay identical to the strings used in those comparisons. Only the
        /// specify-cardinality direction is built with false as its last argument.
        /// </summary>
        static ValencyCheckViewModel()
        {
            _ruleResourceFilter = StaticInitResourceFilter();

            CompareOperators = new List<EvaluateCheckParameterViewModel>
            {
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_Equal, "is equal to", true),
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_NotEqual, "is not equal to", true),
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_LT, "is less than", true),
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_LTE, "is less than or equal to", true),
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_GT, "is greater than", true),
                new (ReviewerRulesRes.EvaluateCheckParametersView_Operator_GTE, "is greater than or equal to", true)
            }.AsReadOnly();
            _digitizedDirections = new List<EvaluateCheckParameterViewModel>
            {
                new (string.Empty, string.Empty, true),
                new (ReviewerRulesRes.ValencyDirectionIn, DIRECTION_ONLY_IN, true),
                new (ReviewerRulesRes.ValencyDirectionOut, DIRECTION_ONLY_OUT, true),
                new (ReviewerRulesRes.ValencyDirectionAreSame, DIRECTION_ALL_SAME, true),
                new (ReviewerRulesRes.ValencyDirectionAreNotSame, DIRECTION_ALL_NOT_SAME, true),
                new (ReviewerRulesRes.ValencyDirectionSpecify, DIRECTION_SPECIFY_CARDINALITY, false)
            }.AsReadOnly();
        }

        public ValencyCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView) : base(rule, ReviewerRuleType.Valency, mapView)
        {
            // The query builder's error list can change without its text changing. Re-raising
            // `SecondaryFilter` and the error state keeps the bound error display current.
            _handler_SecondaryFilterErrors_CollectionChanged = (_, _) =>
            {
                NotifyPropertyChanged(nameof(SecondaryFilter));
                NotifyErrorChanged();
            };
            SecondaryFilterOptions = new QueryBuilderControlInternalOptions
            {
                AlternateQueryName = ReviewerRulesRes.FeatureToCompareQueryBuilderAlternateName,
                KeepNormalModeOnNullSource = true,
                ShowApplyButton = true,
                ShowSQLToggleButton = false,
                ShowLoadButton = false,
                ShowSaveButton = false,
                ShowCreateNewExpressionInSQLMenuItem = false,
                ShowAddExpressionFromFileMenuItem = false
            };

            SecondaryFilterActionCommand = new RelayCommand(action =>
            {
                // The setter lambda receives the applied expression text, which then persists
                // through `SecondaryFilterText`.
                ProcessQueryBuilderAction(action, SecondaryFilter, v => SecondaryFilterText = v, nameof(SecondaryFilter));
            });

            // Writes the value back so the "comparefilters" key exists even when it was missing.
            // In that case it holds null.
            _secondaryFilterText = CheckParameters["comparefilters"] = CheckParameters.GetValueOrDefault("comparefilters");

            _handler_AttributeFilterErrors_CollectionChanged = (_, _) =>
            {
                NotifyPropertyChanged(nameof(AttributeFilter));
                NotifyErrorChanged();
            };
            AttributeFilterOptions = new QueryBuilderControlInternalOptions
            {
                AlternateQueryName = ReviewerRulesRes.AttributeComparisonQueryBuilderAlternateName,
                KeepNormalModeOnNullSource = true,
                ShowApplyButton = true,
                ShowSQLToggleButton = false,
                ShowLoadButton = false,
                ShowSaveButton = false,
                ShowCreateNewExpressionInSQLMenuItem = false,
                ShowAddExpressionFromFileMenuItem = false
            };

            AttributeFilterActionCommand = new RelayCommand(action =>
            {
                ProcessQueryBuilderAction(action, AttributeFilter, v => AttributeFilterText = v, nameof(AttributeFilter));
            });

            _attributeFilterText = CheckParameters.GetValueOrDefault("attributecomparison");
            // `_selectedCompareOperatorKey` must be set before the digitized direction is
            // restored, because `DigitizedDirections` filters on it.
            _selectedCompareOperatorKey = CheckParameters.GetValueOrDefault("evaluationgoal", "");

            // Parsed with the invariant culture. A missing key or text such as "abc" gives 0, and
            // "3" gives 3.
            if (!CheckParameters.TryGetValue("valencyvaluelimit", out var valueLimitStr) ||
                !int.TryParse(valueLimitStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out _valueLimit))
            {
                _valueLimit = 0;
            }

            // `bool.TryParse` accepts "true" or "false" in any letter case. Anything else leaves
            // the flag false.
            if (!CheckParameters.TryGetValue("onlymissingpoints", out var onlymissingpointsStr) ||
                !bool.TryParse(onlymissingpointsStr, out _seachOnlyForMissingPoint))
            {
                _seachOnlyForMissingPoint = false;
            }

            if (CheckParameters.TryGetValue("usedigitizeddirection", out var usedigitizeddirectionStr) &&
                bool.TryParse(usedigitizeddirectionStr, out var usedigitizeddirection) &&
                usedigitizeddirection &&
                CheckParameters.TryGetValue("digitizeddirection", out var digitizedDirection) &&
                !string.IsNullOrEmpty(digitizedDirection))
            {
                // Looks only among the directions offered for the restored goal. A saved
                // specify-cardinality direction is therefore found only when the goal is "is equal
                // to", and an unknown key leaves the direction null.
                _selectedDigitizedDirection = DigitizedDirections.FirstOrDefault(x => x?.Key.Equals(digitizedDirection) ?? false);

                // Cardinalities are restored only when both parse and their sum equals the value
                // limit. With limit 3, in 1 and out 2 are kept, but in 1 and out 1 leave both
                // null.
                if (digitizedDirection == DIRECTION_SPECIFY_CARDINALITY &&
                    CheckParameters.TryGetValue("incardinality", out var inCardinality) &&
                    CheckParameters.TryGetValue("outcardinality", out var outCardinality) &&
                    int.TryParse(inCardinality, out var _inSpecifyValue) &&
                    int.TryParse(outCardinality, out var _outSpecifyValue) &&
                    _inSpecifyValue + _outSpecifyValue == _valueLimit)
                {
                    _inSpecifyValues = _inSpecifyValue;
                    _outSpecifyValues = _outSpecifyValue;
                }
            }

            if (CheckParameters.TryGetValue("uselinecomparisonrules", out var useLineComparisonRules) &&
                bool.TryParse(useLineComparisonRules, out var useLineComparisonRulesVal) &&
                useLineComparisonRulesVal &&
                CheckParameters.TryGetValue("linecomparisonrules", out var lineComparisonRulesStr) &&
                !string.IsNullOrEmpty(lineComparisonRulesStr))
            {
                // `JsonNode.Parse` throws on malformed JSON, and that exception leaves this
                // constructor.
                var comparisonArray = JsonNode.Parse(lineComparisonRulesStr).AsArray();
                foreach (var node in comparisonArray)
                {
                    var fieldName = node[COMPARISON_JSON_FIELDNAME]?.GetValue<string>();
                    var condition = node[COMPARISON_JSON_CONDITION]?.GetValue<string>();
                    // A rule without a "values" property gets an empty value list.
                    var specificValues = node[COMPARISON_JSON_VALUES]?.AsArray().Select(x => x.GetValue<string>()).ToArray() ?? [];

                    // The placeholder only carries the saved field name. `InitializeAsync` matches
                    // that name against the real fields and replaces this row.
                    Field[] fields = new Field[] { new Field() { Name = fieldName, AliasName = fieldName, Type = ArcGIS.Core.CIM.esriFieldType.String } };

                    var customComparison = new ObservableCollection<ComparisonRowViewModel>();
                    // The placeholder's only row uses the saved condition as its key. A
                    // specific-values condition gets a null display name, since only the key is
                    // read back later.
                    customComparison.Add(new ComparisonRowViewModel(condition, condition switch
                    {
                        COMPARISON_RULE_SAME => ReviewerRulesRes.ValencyComparisonRuleAreSame,
                        COMPARISON_RULE_NOTSAME => ReviewerRulesRes.ValencyComparisonRuleAreNotSame,
                        _ => null
                    }));

                    var comparison = customComparison;

                    // A null parent keeps these placeholders from saving. Property order matters,
                    // because each setter clears the one after it.
                    ComparisonRules.Add(new ComparisonRuleViewModel(null)
                    {
                        Fields = fields,
                        Comparisons = comparison,
                        SelectedField = fields.FirstOrDefault(),
                        SelectedComparison = comparison.FirstOrDefault(),
                        SpecificValuesEx = specificValues,
                        IsValid = true
                    });
                }
            }

            // A new rule starts with no field or condition, so `CheckComparisons` marks it invalid
            // and `HasError` stays true until the user completes it.
            AddComparisonRule = new RelayCommand(async () =>
            {

                if (!_initializedComparisonRules)
                {
                    return;
                }

                var fields = await GetComparisonFields();
                // Without a layer connection there are no fields, so no rule is added.
                if (fields.Length == 0)
                {
                    return;
                }

                ComparisonRules.Add(new ComparisonRuleViewModel(this)
                {
                    Fields = fields,
                    Comparisons = new ObservableCollection<ComparisonRowViewModel>(new[]
                    {
                        SelectedCompareOperatorKey == "is equal to" ?
                        new ComparisonRowViewModel(COMPARISON_RULE_SPECIFICVALUES, ReviewerRulesRes.ValencyComparisonRuleSpecify) :
                        null,
                        new ComparisonRowViewModel(COMPARISON_RULE_SAME, ReviewerRulesRes.ValencyComparisonRuleAreSame),
                        new ComparisonRowViewModel(COMPARISON_RULE_NOTSAME, ReviewerRulesRes.ValencyComparisonRuleAreNotSame)
                    }.Where(x => x != null))
                }
                );

            }, () => { return true; });

            // After initialization, each add, remove or clear refreshes `HasComparisonRules` and
            // the error state, and re-saves all parameters.
            ComparisonRules.CollectionChanged += (o, args) =>
            {
                if (!_initializedComparisonRules)
                {
                    return;
                }
                NotifyPropertyChanged(nameof(HasComparisonRules));
                NotifyErrorChanged();
                SetCheckParameters();
            };

            // Started without awaiting, so the constructor returns before fields and secondary
            // layers are loaded.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

            this.NotifyPropertyChanged(nameof(SelectedCompareOperatorKey));
            NotifyErrorChanged();
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            // Read before anything else because `PopulateSecondaryLayers` resets the selected
            // secondary layer, whose setter overwrites "featurestocompare" through
            // `SetCheckParameters`.
            var layerURI = CheckParameters.GetValueOrDefault("featurestocompare");

            await base.InitializeAsync(rule);
            await SetIsLineAsync();

            // Polyline primaries get no secondary layers. `SetIsLineAsync` records them as their
            // own comparison layer.
            if (SelectedMapLayer != null && !IsLine)
            {
                await PopulateSecondaryLayers();

                SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == layerURI);
            }

            // Subscribed only after the initial load, so restoring the saved layer does not
            // trigger the reset below. The handler is async void, so exceptions are caught and
            // traced here.
            PropertyChanged += async (sender, e) =>
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        // A new primary layer makes the old secondary layer and both filter
                        // expressions meaningless, so all three are cleared.
                        case nameof(SelectedMapLayer):
                            await SetIsLineAsync();

                            if (!IsLine)
                            {
                                await PopulateSecondaryLayers();
                            }

                            SelectedSecondaryLayer = null;
                            SecondaryFilterText = null;
                            AttributeFilterText = null;
                            NotifyErrorChanged();
                            break;

                        // The in and out cardinalities are re-read because their validity depends
                        // on the direction and the limit.
                        case nameof(IsUseDigitizedDirectionSpecifyValues):
                        case nameof(ValueLimit):
                            NotifyPropertyChanged(nameof(InSpecifyValues));
                            NotifyPropertyChanged(nameof(OutSpecifyValues));
                            NotifyErrorChanged();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Utilities.Utilities.TraceException(ex, "SelectedMapLayerUpdated");
                }
            };

            // Replaces each placeholder with a rule bound to this view model and using the real
            // fields. A saved field name that is not found, ignoring case, leaves the field null
            // and the rule invalid.
            var comparisonRules = ComparisonRules.ToArray();
            if (comparisonRules?.Length > 0)
            {
                var fields = await GetComparisonFields();

                var rules = new List<ComparisonRuleViewModel>(comparisonRules.Length);
                foreach (var compRule in comparisonRules)
                {
                    rules.Add(new ComparisonRuleViewModel(this)
                    {
                        Fields = fields,
                        SelectedField = fields.FirstOrDefault(x => x.Name.Equals(compRule.SelectedField?.Name, StringComparison.CurrentCultureIgnoreCase)),
                        Comparisons = new ObservableCollection<ComparisonRowViewModel>(new[]
                        {
                            SelectedCompareOperatorKey == "is equal to" ?
                            new ComparisonRowViewModel(COMPARISON_RULE_SPECIFICVALUES, ReviewerRulesRes.ValencyComparisonRuleSpecify) :
                            null,
                            new ComparisonRowViewModel(COMPARISON_RULE_SAME, ReviewerRulesRes.ValencyComparisonRuleAreSame),
                            new ComparisonRowViewModel(COMPARISON_RULE_NOTSAME, ReviewerRulesRes.ValencyComparisonRuleAreNotSame)
                        }.Where(x => x != null)),
                    });
                    // The condition is set after the initializer and before the values, because
                    // setting the condition clears the values. A saved specific-values condition
                    // finds no row unless the goal is "is equal to".
                    rules[^1].SelectedComparison = rules[^1].Comparisons.FirstOrDefault(x => x.Key == compRule.SelectedComparison?.Key);
                    rules[^1].SpecificValuesEx = compRule.SpecificValuesEx;
                    // Provisional. `CheckComparisons` below, and the save at the end, recompute
                    // every rule's validity.
                    rules[^1].IsValid = true;
                }

                // The collection handler still skips saving here, because the initialized flag is
                // not yet set.
                ComparisonRules.Clear();

                ComparisonRules.AddRange(rules);
                if (!CheckComparisons())
                {
                    NotifyErrorChanged();
                }
            }

            // The flag must be set before saving, or `SaveComparisonRules` would write an empty
            // rule list.
            _initializedComparisonRules = true;

            SaveComparisonRules();

            SetInitialized();
        }

        /// <summary>
        /// Uses the primary layer's fields for polyline primaries and the secondary layer's fields
        /// otherwise, reading the data connection on the queued task. Numeric and string fields are
        /// kept, system fields are dropped by case-insensitive name, and an empty alias falls back
        /// to the name. An empty result is not cached, so a later call tries again.
        /// </summary>
        private async Task<Field[]> GetComparisonFields()
        {
            if (_currentFields is not null)
            {
                return _currentFields;
            }

            CIMDataConnection layerConnection = null;
            if (IsLine)
            {
                await QueuedTask.Run(() =>
                {
                    layerConnection = SelectedMapLayer?.GetDataConnection();
                });
            }

            else
            {
                await QueuedTask.Run(() =>
                {
                    layerConnection = SelectedSecondaryLayer?.GetDataConnection();
                });
            }

            if (layerConnection is not null)
            {
                var table = (DETable)await ItemInfoHelper.GetTableFromDataConnectionAsync(XmlUtil.ToXml(layerConnection));
                var excludedFields = ReviewerRulesUtilities.GetSystemFields(table);
                return _currentFields ??= table.Fields.FieldArray?.Where(x =>
                (x.Type
                is ArcGIS.Core.CIM.esriFieldType.Integer
                or ArcGIS.Core.CIM.esriFieldType.SmallInteger
                or ArcGIS.Core.CIM.esriFieldType.Single
                or ArcGIS.Core.CIM.esriFieldType.Double
                or ArcGIS.Core.CIM.esriFieldType.String) &&
                !excludedFields.Any(y => y.Equals(x.Name, StringComparison.CurrentCultureIgnoreCase))).Select(x =>
                new ArcGIS.Core.Internal.CIM.Field
                {
                    Name = x.Name,
                    AliasName = string.IsNullOrEmpty(x.AliasName) ? x.Name : x.AliasName,
                    Type = x.Type
                }).ToArray();
            }

            return Array.Empty<ArcGIS.Core.Internal.CIM.Field>();

        }

        /// <summary>
        /// A feature count is needed when the secondary layer has a definition query, or time or
        /// range filtering. The count runs through an idle action that shows a placeholder message
        /// until it finishes. Otherwise the message shows the selection count, preferring
        /// highlighted over selected.
        /// </summary>
        public override async Task MapViewChanged()
        {
            await base.MapViewChanged();

            bool isSupported = !string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery) ||
                               !string.IsNullOrEmpty((SelectedSecondaryLayer as ArcGIS.Desktop.Mapping.StandaloneTable)?.DefinitionQuery);
            if (!isSupported)
            {
                isSupported = await QueuedTask.Run(() => ValenceyCheckIsMapViewChangedSupported());
            }

            if (isSupported)
            {
                // Only the caller that moves the flag from 0 to 1 queues the count. Calls made
                // while a count is queued do nothing.
                if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) == 0)
                {
                    if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
                    {
                        SecondaryLayerSelectionMsg = string.Format(ReviewerRulesRes.Filtered_FilteredCount, "•••");
                    }
                    ShowSecondarySelectionInfo = true;

                    ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(SecondaryLayer_StartSelectionCount);
                }
            }
            else
            {
                if (SelectedSecondaryLayer is not null)
                {
                    var (Selected, Highlighted) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
                    if (Selected > 0)
                    {
                        ShowSecondarySelectionInfo = true;
                        SecondaryLayerSelectionMsg = Highlighted > 0 ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, Highlighted) : string.Format(ReviewerRulesRes.Filtered_SelectedCount, Selected);
                    }
                    else
                    {
                        ShowSecondarySelectionInfo = false;
                    }
                }
                else
                {
                    ShowSecondarySelectionInfo = false;
                }
            }
        }

        /// <summary>
        /// Runs on the queued task. `&amp;&amp;` binds tighter than `||`, so time counts only when
        /// the active view has a time extent and the layer is time-enabled, while range filtering
        /// counts on its own.
        /// </summary>
        private bool ValenceyCheckIsMapViewChangedSupported()
        {
            return MapView.Active?.Time is not null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer) ||
                   MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer);
        }

        /// <summary>
        /// Async void because it runs as an idle action. Any exception, including one from a
        /// missing layer, hides the selection info.
        /// </summary>
        private async void SecondaryLayer_StartSelectionCount()
        {
            try
            {
                // The flag is cleared before the tool runs, so a view change during the count can
                // queue another one.
                Volatile.Write(ref _getcount_in_progress, 0);
                var result = await Geoprocessing.ExecuteToolAsync("management.GetCount", [SelectedSecondaryLayer.URI]);
                if (!result.IsFailed)
                {
                    var (Selected, Highlighted) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
                    if (Highlighted > 0 || Selected > 0)
                    {
                        SecondaryLayerSelectionMsg = Highlighted > 0 ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, Highlighted) : string.Format(ReviewerRulesRes.Filtered_SelectedCount, Selected);
                    }
                    else
                    {
                        // With nothing selected, the tool's return value is parsed as the filtered
                        // count and formatted with group separators. For example, 12345 shows as
                        // "12,345" in an English culture.
                        SecondaryLayerSelectionMsg = string.Format(ReviewerRulesRes.Filtered_FilteredCount, int.Parse(result.ReturnValue).ToString("N0"));
                    }
                    ShowSecondarySelectionInfo = true;
                }
                else
                {
                    ShowSecondarySelectionInfo = false;
                }
            }
            catch
            {
                ShowSecondarySelectionInfo = false;
            }
        }

        #region General

        /// <summary>
        /// True only for a polyline primary layer. The result is also written to
        /// "primaryissecondary" as lowercase "true" or "false".
        /// </summary>
        private async Task SetIsLineAsync()
        {
            IsLine = SelectedMapLayer is null ? false
            : await QueuedTask.Run(() => ReviewerUtils.GetShapeTypeFromObject(SelectedMapLayer))
                == ArcGIS.Core.Geometry.GeometryType.Polyline;
            CheckParameters["primaryissecondary"] = IsLine.ToString().ToLower();
        }

        /// <summary>
        /// Candidates come from the source map and must pass a workspace filter that wraps a
        /// spatial reference filter, which in turn wraps a line filter. The primary layer's datum
        /// name is passed along with them.
        /// </summary>
        private async Task PopulateSecondaryLayers()
        {
            if (SelectedMapLayer is not Layer || IsLine)
            {
                // Setting an empty list leaves the current secondary selection untouched, because
                // the setter only reselects for a non-empty list.
                SecondaryMapLayers = [];
                return;
            }

            var secondarySpatialRefFilters = new RunDataCheckBasicFilter() { new LineFilter() };
            var secondaryWorkspaceFilter = new SecondaryWorkspaceFilter((Layer)SelectedMapLayer)
            {
                new SecondarySpatialReferenceFilter((Layer)SelectedMapLayer)
                {
                    secondarySpatialRefFilters
                }
            };
            SecondaryMapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, secondaryWorkspaceFilter, await ReviewerRulesUtilities.GetDatumName((Layer)SelectedMapLayer));
        }

        public override async Task SourceMapChanged()
        {
            await base.SourceMapChanged();
            await PopulateSecondaryLayers();
        }

        #endregion General

        #region SecondaryLayer

        public IEnumerable<MapMember> SecondaryMapLayers {
            get => _secondaryMapLayers;
            set {
                // The old URI is captured first so the same layer can be reselected in the new
                // list by URI. If it is absent, the selection becomes null.
                var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;

                SetProperty(ref _secondaryMapLayers, value);

                if (value is not null && value.Any())
                {
                    SelectedSecondaryLayer = value.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
                }
            }
        }

        /// <summary>
        /// A one-element list, or an empty one when nothing is chosen, for bindings that take a
        /// list of layers.
        /// </summary>
        public IReadOnlyList<MapMember> SelectedSecondaryMapLayers {
            get;
            private set;
        }

        public MapMember SelectedSecondaryLayer {
            get => _selectedSecondaryLayer;
            set {
                // The old URI is taken before the assignment, so the comparison below can tell a
                // different layer from the same one set again.
                var oldSecondaryLayerUri = _selectedSecondaryLayer?.URI;
                SetProperty(ref _selectedSecondaryLayer, value);

                if (value != null)
                {
                    SelectedSecondaryMapLayers = new MapMember[] { value };
                }
                else
                {
                    SelectedSecondaryMapLayers = Array.Empty<MapMember>();
                }

                // Field choices depend on the compared layer, so cached fields and existing rules
                // are dropped when it changes, but only after initialization so restored rules
                // survive the first load.
                if (_initializedComparisonRules && !StringComparer.InvariantCulture.Equals(oldSecondaryLayerUri, value?.URI))
                {
                    _currentFields = null;
                    ComparisonRules.Clear();
                }

                if (value != null)
                {
                    // Both query builders are re-initialized against the new layer with the
                    // current texts. The attribute filter compares the primary layer against the
                    // secondary one.
                    _secondaryFilter?.InitializeAsync([SelectedSecondaryLayer], SecondaryFilterText, Progressor.None, false).SafeNotAwait();
                    _secondaryFilter.Mode = QueryBuilderMode.QueryBuilder;

                    _attributeFilter?.InitializeAsync([SelectedMapLayer], SelectedSecondaryLayer, Progressor.None, false, AttributeFilterText).SafeNotAwait();
                    _attributeFilter.Mode = QueryBuilderMode.QueryBuilder;
                }

                // Refreshes the count or selection message for the new layer. `SetCheckParameters`
                // persists its URI.
                Utilities.Utilities.SafeNotAwait(MapViewChanged(), nameof(SelectedSecondaryLayer));
                SetCheckParameters();
                NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
                NotifyPropertyChanged(nameof(SelectedSecondaryMapLayers));

                NotifyErrorChanged();
            }
        }
        /// <summary>
        /// A one-element list, so that selection is used only when it is both chosen and currently
        /// shown.
        /// </summary>
        public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => new[] { SecondaryIsUseSelection && ShowSecondarySelectionInfo };

        public bool ShowSecondarySelectionInfo {
            get => _showSecondarySelectionInfo;
            set => SetProperty(ref _showSecondarySelectionInfo, value, nameof(ShowSecondarySelectionInfo));
        }

        public bool SecondaryIsUseSelection {
            get {
                // With no layer, the value is true and the setter ignores writes, because there is
                // no URI to store it under.
                return string.IsNullOrEmpty(SelectedSecondaryLayer?.URI) ? true : _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);
            }
            set {
                if (SecondaryIsUseSelection != value)
                {
                    if (!string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
                    {
                        _useSelectionMapping[SelectedSecondaryLayer.URI] = value;
                        NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
                    }
                }
            }
        }

        public string SecondaryLayerSelectionMsg {
            get => _secondaryLayerMsg;
            set => SetProperty(ref _secondaryLayerMsg, value, nameof(SecondaryLayerSelectionMsg));
        }

        /// <summary>
        /// Created lazily and subscribed to its error list. If a secondary layer exists, it is
        /// initialized without waiting with the stored text.
        /// </summary>
        public QueryBuilderExpression SecondaryFilter {
            get {
                if (_secondaryFilter == null)
                {
                    _secondaryFilter = new QueryBuilderExpression();
                    _secondaryFilter.Errors.CollectionChanged += _handler_SecondaryFilterErrors_CollectionChanged;

                    if (SelectedSecondaryLayer != null)
                    {
                        ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(async () =>
                        {
                            await _secondaryFilter.InitializeAsync([SelectedSecondaryLayer], SecondaryFilterText, Progressor.None, false);
                        });
                    }
                }

                return _secondaryFilter;
            }

            set {
                // The handler moves from the old expression to the new one, so errors from a
                // discarded expression no longer raise notifications.
                if (value != _secondaryFilter)
                {
                    if (_secondaryFilter != null)
                    {
                        _secondaryFilter.Errors.CollectionChanged -= _handler_SecondaryFilterErrors_CollectionChanged;
                    }

                    if (value != null)
                    {
                        value.Errors.CollectionChanged += _handler_SecondaryFilterErrors_CollectionChanged;
                    }

                    SetProperty(ref _secondaryFilter, value);

                    SecondaryFilterText = _secondaryFilter?.Text;

                    NotifyErrorChanged();
                }
            }
        }

        /// <summary>
        /// Holds the last applied expression text. `HasError` and the indexer compare it to
        /// `SecondaryFilter.Text` to detect an edit that has not been applied yet.
        /// </summary>
        private string SecondaryFilterText {
            get => _secondaryFilterText;
            set {
                _secondaryFilterText = value;
                SetCheckParameters();
                NotifyErrorChanged();
            }
        }

        public RelayCommand SecondaryFilterActionCommand {
            get;
        }

        public QueryBuilderControlInternalOptions SecondaryFilterOptions {
            get;
        }
        #endregion SecondaryLayer

        #region Digitized Direction

        public EvaluateCheckParameterViewModel SelectedDigitizedDirection {
            get => _selectedDigitizedDirection;
            set {
                // A new direction invalidates any cardinalities, so both are cleared. The
                // parameters are rewritten even when the value is unchanged.
                if (SetProperty(ref _selectedDigitizedDirection, value))
                {
                    InSpecifyValues = null;
                    OutSpecifyValues = null;

                    NotifyPropertyChanged(nameof(IsUseDigitizedDirectionSpecifyValues));
                }

                SetCheckParameters();
            }
        }

        /// <summary>
        /// The specify-cardinality direction appears only while the goal is "is equal to". It is
        /// filtered out for every other goal.
        /// </summary>
        public IEnumerable<EvaluateCheckParameterViewModel> DigitizedDirections => _digitizedDirections.Where(x => SelectedCompareOperatorKey == "is equal to" || x.IsSingleValue);

        private static readonly IReadOnlyList<EvaluateCheckParameterViewModel> _digitizedDirections;

        public bool IsUseDigitizedDirectionSpecifyValues {
            // True only for the specify-cardinality direction. This decides whether the in and out
            // values are checked.
            get => SelectedDigitizedDirection?.Key == DIRECTION_SPECIFY_CARDINALITY;
        }
        #endregion Digitized Direction

        #region Evaluate Goal

        public string SelectedCompareOperatorKey {
            get => _selectedCompareOperatorKey;
            set {
                // Switching to "is equal to" puts the specific-values row first in each rule, and
                // switching away removes it. Rows are never added twice, because `SetProperty`
                // returns false when the value is unchanged.
                if (SetProperty(ref _selectedCompareOperatorKey, value))
                {
                    SetCheckParameters();

                    if (value == "is equal to")
                    {
                        foreach (var rule in ComparisonRules)
                        {
                            rule.Comparisons.Insert(0, new ComparisonRowViewModel(COMPARISON_RULE_SPECIFICVALUES, ReviewerRulesRes.ValencyComparisonRuleSpecify));
                        }

                    }
                    else
                    {
                        foreach (var rule in ComparisonRules)
                        {
                            rule.Comparisons.RemoveAll(x => x.Key == COMPARISON_RULE_SPECIFICVALUES);
                        }
                    }
                }

                // Always raised, because the zero-limit rule and the offered directions both
                // depend on the goal.
                NotifyPropertyChanged(nameof(ValueLimit));
                NotifyPropertyChanged(nameof(DigitizedDirections));

                NotifyErrorChanged();
            }
        }

        public static readonly ReadOnlyCollection<EvaluateCheckParameterViewModel> CompareOperators;

        #region Evaluate Goal Search for a limit
        /// <summary>
        /// With a specified cardinality, an in or out value above the new limit is clamped. For
        /// example, with in 3 and out 2, lowering the limit to 2 sets in to 2, and its setter sets
        /// out to 0. Lowering it to 4 instead clamps nothing, and the sum 5 is reported as an
        /// error.
        /// </summary>
        public int ValueLimit {
            get => _valueLimit;
            set {
                if (SetProperty(ref _valueLimit, value))
                {
                    SetCheckParameters();

                    if (IsUseDigitizedDirectionSpecifyValues)
                    {
                        if (InSpecifyValues.HasValue && InSpecifyValues.Value > ValueLimit)
                        {
                            InSpecifyValues = ValueLimit;
                            NotifyPropertyChanged(nameof(OutSpecifyValues));
                        }
                        if (OutSpecifyValues.HasValue && OutSpecifyValues.Value > ValueLimit)
                        {
                            OutSpecifyValues = ValueLimit;
                            NotifyPropertyChanged(nameof(InSpecifyValues));
                        }

                        // Rules using specific values must list exactly `ValueLimit` values, so
                        // they are revalidated.
                        CheckComparisons();
                        NotifyErrorChanged();
                    }
                }
            }
        }

        /// <summary>
        /// A value sets out to the limit minus in. Out's setter then sets in again to the same
        /// number, so `SetProperty` returns false and the loop stops. With limit 4, in 1 gives out
        /// 3. There is no clamping here, so in 6 gives out -2, and null clears only this side.
        /// </summary>
        public int? InSpecifyValues {
            get => _inSpecifyValues;
            set {
                if (SetProperty(ref _inSpecifyValues, value) && value.HasValue)
                {
                    OutSpecifyValues = ValueLimit - value.Value;
                }

                NotifyPropertyChanged(nameof(OutSpecifyValues));
                SetCheckParameters();
            }
        }

        /// <summary>
        /// Mirrors `InSpecifyValues`: a value sets in to the limit minus out.
        /// </summary>
        public int? OutSpecifyValues {
            get => _outSpecifyValues;
            set {
                if (SetProperty(ref _outSpecifyValues, value) && value.HasValue)
                {
                    InSpecifyValues = ValueLimit - value.Value;
                }

                NotifyPropertyChanged(nameof(InSpecifyValues));
                SetCheckParameters();
            }
        }

        #endregion Evaluate Goal Search for a limit

        #region  Evaluate Goal Filter

        /// <summary>
        /// Created lazily as a field-comparison expression. It is initialized only when both a
        /// primary and a secondary layer exist.
        /// </summary>
        public QueryBuilderExpression AttributeFilter {
            get {
                if (_attributeFilter == null)
                {
                    _attributeFilter = new QueryBuilderExpression
                    {
                        IsFieldComparisonExpression = true
                    };
                    _attributeFilter.Errors.CollectionChanged += _handler_AttributeFilterErrors_CollectionChanged;

                    if (SelectedSecondaryLayer is not null && SelectedMapLayer is not null)
                    {
                        _attributeFilter.InitializeAsync([SelectedMapLayer], SelectedSecondaryLayer, Progressor.None, false, AttributeFilterText).SafeNotAwait();
                    }
                }

                return _attributeFilter;
            }

            set {
                if (_attributeFilter != value)
                {
                    if (_attributeFilter != null)
                    {
                        _attributeFilter.Errors.CollectionChanged -= _handler_AttributeFilterErrors_CollectionChanged;
                    }

                    if (value != null)
                    {
                        value.Errors.CollectionChanged += _handler_AttributeFilterErrors_CollectionChanged;
                    }

                    SetProperty(ref _attributeFilter, value);

                    AttributeFilterText = _attributeFilter?.Text;

                    NotifyErrorChanged();
                }
            }
        }

        /// <summary>
        /// Holds the last applied comparison text, compared with `AttributeFilter.Text` to detect
        /// an unapplied edit.
        /// </summary>
        private string AttributeFilterText {
            get => _attributeFilterText;
            set {
                _attributeFilterText = value;
                SetCheckParameters();
                NotifyErrorChanged();
            }
        }

        public RelayCommand AttributeFilterActionCommand {
            get;
        }

        public QueryBuilderControlInternalOptions AttributeFilterOptions {
            get;
        }
        #endregion Filter

        /// <summary>
        /// The flag is persisted on every assignment, whether or not it changed.
        /// </summary>
        public bool SeachOnlyForMissingPoint {
            get => _seachOnlyForMissingPoint;
            set {
                SetProperty(ref _seachOnlyForMissingPoint, value);
                SetCheckParameters();
            }
        }

        public ObservableCollection<ComparisonRuleViewModel> ComparisonRules { get; set; } = new();

        /// <summary>
        /// Raised from the collection handler only after initialization.
        /// </summary>
        public bool HasComparisonRules => ComparisonRules?.Count > 0;

        /// <summary>
        /// Writes every setting back as a string. Booleans are lowercase, matching what the
        /// constructor parses. "usedigitizeddirection" is true only for a non-blank direction key,
        /// and a missing cardinality is written as "-1".
        /// </summary>
        private void SetCheckParameters()
        {
            CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
            CheckParameters["comparefilters"] = SecondaryFilterText;
            CheckParameters["evaluationgoal"] = _selectedCompareOperatorKey ?? "";
            CheckParameters["valencyvaluelimit"] = _valueLimit.ToString(CultureInfo.InvariantCulture);
            CheckParameters["onlymissingpoints"] = _seachOnlyForMissingPoint.ToString().ToLower();
            CheckParameters["attributecomparison"] = _attributeFilterText;

            CheckParameters["usedigitizeddirection"] = (!string.IsNullOrEmpty(SelectedDigitizedDirection?.Key as string)).ToString().ToLower();
            CheckParameters["digitizeddirection"] = SelectedDigitizedDirection?.Key as string ?? "";
            CheckParameters["incardinality"] = _inSpecifyValues?.ToString(CultureInfo.InvariantCulture) ?? "-1";
            CheckParameters["outcardinality"] = _outSpecifyValues?.ToString(CultureInfo.InvariantCulture) ?? "-1";

            SaveComparisonRules();
        }

        public ICommand AddComparisonRule { get; private set; }
        /// <summary>
        /// With no rules, or before initialization, rule comparison is switched off. If any rule is
        /// invalid, the JSON is left as it was, so the stored parameters keep the last valid rule
        /// set.
        /// </summary>
        private void SaveComparisonRules()
        {
            if (ComparisonRules.Count == 0 || !_initializedComparisonRules)
            {
                CheckParameters["uselinecomparisonrules"] = "false";
                CheckParameters["linecomparisonrules"] = "";
                return;
            }
            if (!CheckComparisons())
            {
                NotifyErrorChanged();
                return;
            }
            NotifyErrorChanged();

            CheckParameters["uselinecomparisonrules"] = "true";

            JsonArray comparisonRules = new();

            foreach (var rule in ComparisonRules)
            {
                JsonObject comparison = new()
                {
                    [COMPARISON_JSON_FIELDNAME] = rule.SelectedField?.Name,
                    [COMPARISON_JSON_CONDITION] = rule.SelectedComparison?.Key
                };

                // Only the specific-values condition writes a "values" array. The other conditions
                // store just the field and the condition.
                if (rule.SelectedComparison?.Key == COMPARISON_RULE_SPECIFICVALUES)
                {
                    comparison[COMPARISON_JSON_VALUES] = new JsonArray([.. rule.SpecificValuesEx.Select(x => JsonValue.Create(x))]);
                }

                comparisonRules.Add(comparison);
            }

            CheckParameters["linecomparisonrules"] = JsonSerializer.Serialize(comparisonRules, options: null);
        }

        /// <summary>
        /// Clears and then recomputes each rule's `IsValid`, so a rule may flip and raise
        /// `PropertyChanged`, which the rule's own handler ignores. A rule needs a field, a
        /// condition, and a field that is still in its field list. For specific values, the count
        /// must equal `ValueLimit` and each value must parse for the field type. For example, with
        /// limit 2 on an Integer field, "3,4" passes, while "3,x" and "3" fail.
        /// </summary>
        private bool CheckComparisons()
        {
            HashSet<string> fields = new();
            var valid = true;

            foreach (var item in ComparisonRules)
            {
                fields.Add(item.SelectedField?.Name ?? "");
                if (!item.IsValid)
                {
                    item.IsValid = true;
                }
                if (string.IsNullOrEmpty(item.SelectedField?.Name) ||
                    string.IsNullOrEmpty(item.SelectedComparison?.Key) ||
                    (!item.Fields.Any(x => item.SelectedField.Name.Equals(x.Name, StringComparison.CurrentCultureIgnoreCase))))
                {
                    item.IsValid = false;
                    valid = false;
                }
                else if (item.SelectedComparison.Key == COMPARISON_RULE_SPECIFICVALUES)
                {
                    var values = item.SpecificValuesEx;
                    if (values.Length != ValueLimit)
                    {
                        item.IsValid = false;
                        valid = false;
                    }
                    else
                    {
                        foreach (var val in values)
                        {
                            // String values always pass. Field types not listed, such as the
                            // placeholder types left from an unmatched field, fail.
                            bool big = item.SelectedField.Type switch
                            {
                                ArcGIS.Core.CIM.esriFieldType.SmallInteger or ArcGIS.Core.CIM.esriFieldType.Integer or ArcGIS.Core.CIM.esriFieldType.BigInteger =>
                                    long.TryParse(val, CultureInfo.InvariantCulture, out _),
                                ArcGIS.Core.CIM.esriFieldType.Double or ArcGIS.Core.CIM.esriFieldType.Single =>
                                    double.TryParse(val.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out _),
                                ArcGIS.Core.CIM.esriFieldType.String => true,
                                ArcGIS.Core.CIM.esriFieldType.Date => DateTime.TryParse(val, out _),
                                ArcGIS.Core.CIM.esriFieldType.GUID => Guid.TryParse(val, out _),
                                _ => false,
                            };
                            if (!big)
                            {
                                item.IsValid = false;
                                valid = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Rules with no field chosen add an empty name, which is removed here so it cannot
            // block a field.
            fields.Remove("");
            // Rules built from the same cached array share their `Field` objects. A field chosen
            // by any rule is therefore marked not editable in every rule's list, including the
            // rule that chose it.
            foreach (var item in ComparisonRules.SelectMany(x => x.Fields))
            {
                item.Editable = !fields.Contains(item.Name);
            }

            return valid;
        }

        #endregion Evaluate Goal

        public bool IsLine {
            get => _isLine;
            // The notification is raised on every assignment, even when the value is unchanged.
            private set {
                _isLine = value;
                NotifyPropertyChanged(nameof(IsLine));
            }
        }

        #region IReviewerDependentCheckViewModel

        public bool HasValidationErrors {
            get => _hasValidationErrors;
            set {
                if (SetProperty(ref _hasValidationErrors, value))
                {
                    NotifyErrorChanged();
                }
            }
        }

        #endregion IReviewerDependentCheckViewModel

        /// <summary>
        /// Invalid field types in either filter take precedence over the base error text.
        /// </summary>
        public override string Error {
            get {
                if (_secondaryFilter.InputFilterHasInvalidFieldType(out var invalidFieldName) ||
                    _attributeFilter.InputFilterHasInvalidFieldType(out invalidFieldName))
                {
                    return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidFieldName;
                }
                return base.Error;
            }
        }

        #region IDataErrorInfo

        /// <summary>
        /// Checks, in order: a goal is set; a line primary or a secondary layer exists; a specified
        /// cardinality sums to the limit under "is equal to"; the limit is non-zero unless the goal
        /// is "is greater than" or "is not equal to"; every rule is valid; for non-line primaries,
        /// both filters are applied and error-free; no invalid field types; and no dependent
        /// validation errors. For example, "is less than" with limit 0 is an error.
        /// </summary>
        public override bool HasError => base.HasError ||
            !(!string.IsNullOrWhiteSpace(SelectedCompareOperatorKey) &&
            (IsLine || SelectedSecondaryLayer is not null) &&
            (SelectedCompareOperatorKey != "is equal to" ||
                ((SelectedDigitizedDirection?.Key as string) != DIRECTION_SPECIFY_CARDINALITY ||
                InSpecifyValues.GetValueOrDefault() + OutSpecifyValues.GetValueOrDefault() == ValueLimit)) &&
            (ValueLimit != 0 || SelectedCompareOperatorKey == "is greater than" || SelectedCompareOperatorKey == "is not equal to") &&
            ComparisonRules.All(x => x.IsValid) &&
            (IsLine || (SecondaryFilter?.Text ?? string.Empty) == (SecondaryFilterText ?? string.Empty)) &&
            (IsLine || !(_secondaryFilter?.Errors.Count > 0)) &&
            (IsLine || (AttributeFilter?.Text ?? string.Empty) == (AttributeFilterText ?? string.Empty)) &&
            (IsLine || !(_attributeFilter?.Errors.Count > 0)) &&
            !AttributeFilter.InputFilterHasInvalidFieldType(false) &&
            !SecondaryFilter.InputFilterHasInvalidFieldType(false) &&
            !HasValidationErrors);

        /// <summary>
        /// Returns a message for a single bound property, or the base result when that property has
        /// no specific problem. The filter checks go in this order: expression errors first, then
        /// unapplied text, then invalid field types.
        /// </summary>
        public override string this[string columnName] {
            get {

                if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedCompareOperatorKey))
                {
                    return string.IsNullOrWhiteSpace(SelectedCompareOperatorKey) ? "Required" : base[columnName];
                }

                if (columnName == nameof(ValueLimit))
                {
                    return (ValueLimit != 0 || SelectedCompareOperatorKey == "is greater than" || SelectedCompareOperatorKey == "is not equal to") ? base[columnName] : ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip;
                }

                if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SecondaryFilter))
                {
                    if (_secondaryFilter?.Errors.Count > 0)
                    {
                        return _secondaryFilter?.Errors[0]?.Text ?? ReviewerRulesRes.AttributeFilterHasError;
                    }

                    if ((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty))
                    {
                        return ReviewerRulesRes.AttributeFilterNotApplied;
                    }

                    if (SecondaryFilter.InputFilterHasInvalidFieldType(out var invalidFieldName))
                    {
                        return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidFieldName;
                    }

                    return base[columnName];
                }

                if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => AttributeFilter))
                {
                    if (_attributeFilter?.Errors.Count > 0)
                    {
                        return _attributeFilter?.Errors[0]?.Text ?? ReviewerRulesRes.AttributeFilterHasError;
                    }

                    if ((AttributeFilterText ?? string.Empty) != (_attributeFilter?.Text ?? string.Empty))
                    {
                        return ReviewerRulesRes.AttributeFilterNotApplied;
                    }

                    if (AttributeFilter.InputFilterHasInvalidFieldType(out var invalidFieldName))
                    {
                        return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidFieldName;
                    }

                    return base[columnName];
                }

                if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedSecondaryLayer))
                {
                    return (SelectedSecondaryLayer != null) ? base[columnName] : "Required";
                }

                // The in and out values are checked only for a specified cardinality. A missing
                // side, or a sum that differs from the limit, gives the same message. For example,
                // with limit 3, in 1 and out 1 sum to 2, so both report it.
                if (IsUseDigitizedDirectionSpecifyValues)
                {
                    bool needsCheck = false;

                    if (columnName == nameof(InSpecifyValues))
                    {
                        if (!InSpecifyValues.HasValue)
                        {
                            return ReviewerRulesRes.ValencySumSpecifyValuesMustEqualSearchGoalValErrorText;
                        }
                        else
                        {
                            needsCheck = true;
                        }
                    }
                    else if (columnName == nameof(OutSpecifyValues))
                    {
                        if (!OutSpecifyValues.HasValue)
                        {
                            return ReviewerRulesRes.ValencySumSpecifyValuesMustEqualSearchGoalValErrorText;
                        }
                        else
                        {
                            needsCheck = true;
                        }
                    }

                    if (needsCheck)
                    {
                        if (InSpecifyValues.GetValueOrDefault() + OutSpecifyValues.GetValueOrDefault() != ValueLimit)
                        {
                            return ReviewerRulesRes.ValencySumSpecifyValuesMustEqualSearchGoalValErrorText;
                        }
                    }
                }

                return base[columnName];
            }
        }
        #endregion IDataErrorInfo

        /// <summary>
        /// Every instance returns the same static filter built by `StaticInitResourceFilter`.
        /// </summary>
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
