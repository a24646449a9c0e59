/*
 * Holds the editable state of a network dataset script evaluator: its language, return statement
 * code and code block. The state starts from an existing script evaluator view model, or from
 * Python with empty code when none is given. Setters normalize the code, recompute CanApply and
 * raise EvaluatorInfoChanged. VerifyScriptCode packs the current values into a native property set
 * and checks them on the QueuedTask thread through the evaluator builder service. The remaining
 * methods feed a script builder: queryable items chosen by profile, and per-language code
 * inserters and completers limited to fully supported languages.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Reads _isReadOnly, Profile, EvaluatorBuilderServiceSync, QueryContextInfo and the network
    /// field, attribute and parameter info fields from BasicEvaluator, since this class declares
    /// none of them.
    /// </summary>
    public class ScriptEvaluatorDefinition: BasicEvaluator
    {
        private ScriptingLanguageType _languageType;
        private string _returnStatementCode = "";
        private string _codeBlock = "";
        /// <summary>
        /// Assigned once in the constructor and never reassigned, so it keeps the starting language
        /// and code while the setters change the live fields.
        /// </summary>
        private ScriptCodeInfo _originalScriptCodeInfo;
        /// <summary>
        /// Fixed at construction; later changes to LanguageType do not add or remove entries.
        /// </summary>
        private ScriptingLanguageType[] _candidateLanguageTypes = [];
        /// <summary>
        /// Keyed by language, holding inserters that copy a related evaluator's script; it stays
        /// empty when the definition is read-only.
        /// </summary>
        private Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeInserter[]> _relativeContextualCodeInserters = [];

        /// <summary>
        /// Keys under which VerifyScriptCode stores each value in the native property set handed to
        /// the verifier.
        /// </summary>
        protected const string nativePSDefPropKeyLanguage = "LANGUAGE";
        protected const string nativePSDefPropKeyProfile = "PROFILE";
        protected const string nativePSDefPropKeyReturnStatementCode = "RETURN_STATEMENT_CODE";
        protected const string nativePSDefPropKeyCodeBlock = "CODE_BLOCK";

        public ScriptEvaluatorDefinition(ScriptEvaluatorViewModelBase evalVM, bool isEditable) : base(evalVM, isEditable) 
        {
            // True only when a view model was passed; it decides whether the current language is
            // offered even when it is not fully supported.
            var fromEvaluator = evalVM != null;
            _languageType = evalVM?.LanguageType ?? ScriptingLanguageType.Python;
            _returnStatementCode = evalVM?.Expression ?? string.Empty;
            _codeBlock = evalVM?.PreLogic ?? string.Empty;
            // The snapshot stores the raw view model text, not passed through NormalizeCode as
            // setter values are.
            _originalScriptCodeInfo = new(_languageType, _returnStatementCode, _codeBlock);

            List<ScriptingLanguageType> candidateLanguageTypes = [];
            // Example: a view model using a deprecated language keeps that language in the list
            // next to every fully supported one, but with no view model only fully supported
            // languages remain; the enum's value order is kept.
            foreach (var candidateLanguageType in System.Enum.GetValues<ScriptingLanguageType>())
            {
                if ((ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(candidateLanguageType) == ScriptingLanguageLifeCycleSupportStatus.Full) ||    // to accomodate conservatively supported candidate languages
                    (fromEvaluator && (candidateLanguageType == _languageType)))                                                               // but in a from-evaluator case, also include the current language type even if it is deprecated
                {
                    candidateLanguageTypes.Add(candidateLanguageType);
                }
            }
            _candidateLanguageTypes = [.. candidateLanguageTypes];

            // Read-only definitions never offer inserters, so the sibling assignments are not
            // inspected for them.
            if (!_isReadOnly)
            {
                _relativeContextualCodeInserters = QueryRelativeContextualCodeInserters(evalVM);
            }
            // Computes CanApply once for the starting values; afterwards only the LanguageType and
            // ReturnStatementCode setters refresh it.
            UpdateCanApply();
        }

        private void UpdateCanApply()
        {
            // All three conditions must hold. Example: non-empty code in a deprecated language
            // gives false, and so does a fully supported language with an empty return statement.
            // The code block plays no part.
            CanApply = !_isReadOnly && (!string.IsNullOrEmpty(_returnStatementCode)) && ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(_languageType) == ScriptingLanguageLifeCycleSupportStatus.Full;
        }

        public ScriptingLanguageType LanguageType
        {
            get => _languageType;
            set
            {
                // SetProperty reports whether the value changed, so assigning the same language
                // leaves CanApply and EvaluatorInfoChanged untouched.
                if (SetProperty(ref _languageType, value, () => LanguageType))
                {
                    UpdateCanApply();
                    this.EvaluatorInfoChanged = true;
                }
            }
        }
        public string ReturnStatementCode
        {
            get => _returnStatementCode;
            set
            {
                // The normalized text is what gets compared and stored, so the getter returns
                // normalized code, not the caller's input.
                if (SetProperty(ref _returnStatementCode, ScriptEvaluatorBuilderUtility.NormalizeCode(value), () => ReturnStatementCode))
                {
                    UpdateCanApply();
                    this.EvaluatorInfoChanged = true;
                }
            }
        }
        public string CodeBlock
        {
            get => _codeBlock;
            set
            {
                // No UpdateCanApply call here because CanApply does not depend on the code block.
                if (SetProperty(ref _codeBlock, ScriptEvaluatorBuilderUtility.NormalizeCode(value), () => CodeBlock))
                {
                    this.EvaluatorInfoChanged = true;
                }
            }
        }

        internal ScriptCodeInfo OriginalScriptCodeInfo => _originalScriptCodeInfo;

        public ScriptingLanguageType[] CandidateLanguageTypes
        {
            // Returns a fresh copy each time, so callers cannot alter the stored candidate list.
            get => [.. _candidateLanguageTypes];
        }

        /// <summary>
        /// Returns false when there is no builder service, when the language has no support, when
        /// no property set can be created or when verification throws. A deprecated language
        /// returns true without running the verifier.
        /// </summary>
        internal System.Threading.Tasks.Task<bool> VerifyScriptCode(INetworkEvaluatorBuilderServiceSync sync = null)
        {
            if (EvaluatorBuilderServiceSync == null)
            {
                return System.Threading.Tasks.Task.FromResult(false);
            }

            var lifeCycleStatus = ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(this.LanguageType);    //-check before queuing the task
            switch (lifeCycleStatus)
            {
                case ScriptingLanguageLifeCycleSupportStatus.Deprecated:
                    return System.Threading.Tasks.Task.FromResult(true);    // bypass evaluation on the deprecated script language type
                case ScriptingLanguageLifeCycleSupportStatus.None:
                    return System.Threading.Tasks.Task.FromResult(false);
            }

            // The lambda reads LanguageType, Profile and the code fields when it runs, so it
            // verifies the values as they stand at that moment, not as they stood when the call
            // was made.
            return QueuedTask.Run(() =>
            {
                var isVerified = false;

                try
                {
                    var nativePS = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();
                    if (nativePS == null)
                    {
                        return false;
                    }

                    // The "B" format writes the GUID in braces with hyphens, which is the text
                    // form stored under the profile key.
                    var profile = NetworkDatasetSchemaProps.QuerySupportedGuidValue(this.Profile);
                    nativePS.AddKeyValue(nativePSDefPropKeyLanguage, ScriptEvaluatorBase.ScriptingLanguageTypeToSerializeName(this.LanguageType));
                    nativePS.AddKeyValue(nativePSDefPropKeyProfile, $"{profile:B}");
                    nativePS.AddKeyValue(nativePSDefPropKeyReturnStatementCode, this._returnStatementCode);
                    nativePS.AddKeyValue(nativePSDefPropKeyCodeBlock, this._codeBlock);

                    isVerified = NetworkEvaluatorBuilderModule.VerifyScriptEvaluator(EvaluatorBuilderServiceSync, nativePS);
                }
                catch
                {
                    // The exception is swallowed after tracing, so isVerified keeps false and the
                    // task completes normally rather than faulting.
                    Trace.WriteLine("-----> ScriptEvaluatorDefinition : Failed to verify script code");
                }

                return isVerified;
            });
        }

        /// <summary>
        /// Any profile other than the two script profiles yields no categories, which makes
        /// GetQueryableItems return an empty array.
        /// </summary>
        internal QueryableItemType[] GetQueryableItemTypes() => Profile switch
        {
            EvaluatorType.FieldScript => [QueryableItemType.Field],
            EvaluatorType.ElementScript => [QueryableItemType.Attribute, QueryableItemType.Parameter],
            _ => [],
        };

        /// <summary>
        /// Items follow the category order from GetQueryableItemTypes. For ElementScript all
        /// attribute items come first, then all parameter items.
        /// </summary>
        internal ScriptEvaluatorQueryableItem[] GetQueryableItems()
        {
            var items = new List<ScriptEvaluatorQueryableItem>();
            foreach (var queryableItemType in this.GetQueryableItemTypes())
            {
                switch (queryableItemType)
                {
                    case QueryableItemType.Field:
                        {
                            var fieldItems = ScriptEvaluatorQueryableItem.QueryFieldCategoryQueryableItems(_netSourceFieldInfos);
                            items.AddRange(fieldItems);
                            break;
                        }
                    case QueryableItemType.Attribute:
                        {
                            // The attribute being edited and the auxiliary time zone and hierarchy
                            // attributes are left out, compared without regard to case; blank
                            // names are dropped first.
                            // A collection expression has no type of its own to call Where on (CS9176): the
                            // same names are given as an array.
                            var excludedNames = new HashSet<string>(new[] { _netAttributeName, _auxAttributeTimeZoneName, _auxAttributeHierarchyName }.Where(s => !string.IsNullOrWhiteSpace(s)), StringComparer.OrdinalIgnoreCase);
                            // Excluding the edited attribute keeps it out of its own list of
                            // queryable attributes.
                            var attributeItems = ScriptEvaluatorQueryableItem.QueryAttributeCategoryQueryableItems(_netAttributeInfos, excludedNames);
                            items.AddRange(attributeItems);
                            break;
                        }
                    case QueryableItemType.Parameter:
                        {
                            var parameterItems = ScriptEvaluatorQueryableItem.QueryParameterCategoryQueryableItems(_netParameterInfos);
                            items.AddRange(parameterItems);
                            break;
                        }
                }
            }
            return [.. items];
        }

        /// <summary>
        /// For each fully supported language, the core inserters come first and any relative
        /// inserters for that language are appended. A language that ends up with no inserters is
        /// left out of the result rather than mapped to an empty array.
        /// </summary>
        internal Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeInserter[]> QueryCodeInserters()
        {
            var context = this.QueryContextInfo();
            var results = new Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeInserter[]>();
            // Null-checked below, so a null field adds no relative inserters instead of failing.
            var relativeCodeInserters = _relativeContextualCodeInserters;
            foreach (var languageType in System.Enum.GetValues<ScriptingLanguageType>())
            {
                if (ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(languageType) == ScriptingLanguageLifeCycleSupportStatus.Full)    // support only full-live supported script language type
                {
                    ScriptEvaluatorCodeInserter[] languageTypeCodeInserters = null;
                    var coreCodeInserters = ScriptEvaluatorCodeInserter.QueryCoreCodeInserters(languageType, context);
                    if ((relativeCodeInserters != null) && relativeCodeInserters.TryGetValue(languageType, out var languageTypeRelativeCodeInserters))
                    {
                        languageTypeCodeInserters = [.. coreCodeInserters, .. languageTypeRelativeCodeInserters];
                    }
                    else
                    {
                        languageTypeCodeInserters = coreCodeInserters;
                    }

                    if (languageTypeCodeInserters.Length > 0)
                    {
                        results[languageType] = languageTypeCodeInserters;
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Each fully supported language gets its core completers followed by one completer per
        /// queryable item. Languages whose merged list is empty are omitted.
        /// </summary>
        internal Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeCompleter[]> QueryCodeCompleters()
        {
            var context = this.QueryContextInfo();
            var results = new Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeCompleter[]>();
            foreach (var languageType in System.Enum.GetValues<ScriptingLanguageType>())
            {
                if (ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(languageType) == ScriptingLanguageLifeCycleSupportStatus.Full)    // support only full-live supported script language type
                {
                    // query core completers, which are independent from per profile context
                    var coreCodeCompleters = ScriptEvaluatorCodeCompleter.QueryCoreCodeCompleters(languageType, context);

                    // query profile specific queryable items' completers
                    var profileItems = this.GetQueryableItems();
                    var profileCodeCompleters = new List<ScriptEvaluatorCodeCompleter>();
                    foreach (var profileItem in profileItems)
                    {
                        profileCodeCompleters.Add(new ScriptEvaluatorCodeCompleter(languageType, profileItem));
                    }

                    // merge both core completers and profile specific queryable items' completers
                    ScriptEvaluatorCodeCompleter[] languageTypeCodeCompleters = [.. coreCodeCompleters, .. profileCodeCompleters];

                    if (languageTypeCodeCompleters.Length > 0)
                    {
                        results[languageType] = languageTypeCodeCompleters;
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Returns a copy of the stored inserters for one language, or an empty array when the map
        /// is null or has no entry for it.
        /// </summary>
        private ScriptEvaluatorCodeInserter[] GetRelativeContextualCodeInserters(ScriptingLanguageType languageType)
        {
            if (_relativeContextualCodeInserters == null)
            {
                return [];
            }

            if (_relativeContextualCodeInserters.TryGetValue(languageType, out var results))
            {
                return [.. results];
            }
            return [];
        }

        /// <summary>
        /// Builds at most one "SameAsDefault" and one "SameAsOpposite" inserter, each using
        /// ReplaceBoth to copy the related evaluator's expression and pre-logic. Both are filed
        /// under the related evaluator's own language, which may differ from this definition's
        /// language.
        /// </summary>
        private Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeInserter[]> QueryRelativeContextualCodeInserters(ScriptEvaluatorViewModelBase evalVM)
        {
            // An evaluator that is itself the element type's default has no default to copy from,
            // so no relative inserters are built.
            if (IsDefaultOfElementType == true)
            {
                return [];
            }

            var context = QueryContextInfo();

            var currentAssignment = evalVM.Parent;
            var currentAttributeVM = currentAssignment.Attribute;

            var inserters = new Dictionary<ScriptingLanguageType, List<ScriptEvaluatorCodeInserter>>();
            // Falls back to an empty array when the attribute or its assignment list is null, so
            // GetAssociatedDefault always receives an array.
            var siblingAssignments = currentAttributeVM?.EvaluatorAssignments?.ToArray() ?? [];
            if (currentAssignment.GetAssociatedDefault(siblingAssignments) is EvaluatorAssignmentViewModel defaultAssignment)
            {
                // Only a script evaluator with the same profile qualifies. Example: a field script
                // default offers nothing to an element script being edited.
                if ((defaultAssignment.CategoryDescriptor.EvaluatorType == context.profile) &&
                    (defaultAssignment.Evaluator is ScriptEvaluatorViewModelBase defaultEvaluatorVM))
                {
                    // The language comes from the related evaluator's serialized name, and only
                    // fully supported results go on.
                    var languageType = ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(defaultEvaluatorVM.Language);
                    if (ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(languageType) == ScriptingLanguageLifeCycleSupportStatus.Full)
                    {
                        var inserter = new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution,
                                                                       "SameAsDefault",
                                                                       TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default,
                                                                       TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default_Description,
                                                                       defaultEvaluatorVM.Expression,
                                                                       defaultEvaluatorVM.PreLogic,
                                                                       languageType,
                                                                       ScriptUpdateAction.ReplaceBoth);
                        // Both inserters share one list when the default and the opposite
                        // evaluator use the same language.
                        if (inserters.TryGetValue(languageType, out var languageTypeInserters))
                        {
                            languageTypeInserters.Add(inserter);
                        }
                        else
                        {
                            inserters[languageType] = [inserter];
                        }
                    }
                }
            }

            // inserters for edge element type only
            if (context.eltType == esriNetworkElementType.esriNETEdge)
            {
                // Opposite-direction copying only applies to edges, because only they carry
                // separate from-to and to-from assignments here.
                if (currentAssignment.GetOppositeDirectionAssignment() is EvaluatorAssignmentViewModel oppositeAssignment)
                {
                    if ((oppositeAssignment.CategoryDescriptor.EvaluatorType == context.profile) &&
                        (oppositeAssignment.Evaluator is ScriptEvaluatorViewModelBase oppositeEvaluatorVM))
                    {
                        var languageType = ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(oppositeEvaluatorVM.Language);
                        if (ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(languageType) == ScriptingLanguageLifeCycleSupportStatus.Full)
                        {
                            var preLogic = oppositeEvaluatorVM.PreLogic;
                            var returnStatementCode = oppositeEvaluatorVM.Expression;
                            var inserter = new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution,
                                                                           "SameAsOpposite",
                                                                           TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite,
                                                                           TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite_Description,
                                                                           returnStatementCode,
                                                                           preLogic,
                                                                           languageType,
                                                                           ScriptUpdateAction.ReplaceBoth);
                            // When the default already added an inserter for this language, the
                            // opposite inserter is appended after it, so "SameAsDefault" is listed
                            // first.
                            if (inserters.TryGetValue(languageType, out var languageTypeInserters))
                            {
                                languageTypeInserters.Add(inserter);
                            }
                            else
                            {
                                inserters[languageType] = [inserter];
                            }
                        }
                    }
                }
            }

            // Converts each per-language list to an array to match the stored field type; a null
            // list would become an empty array.
            return inserters.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.ToArray() ?? []);
        }
    }
}
