/*
 * Describes one code completion entry for the script editor and turns it into an editor
 * CompletionItem. Each completer carries display text, an icon kind and, optionally, the receiver
 * object names it must follow and the texts inserted before and after it; function entries get
 * call brackets as their insert texts. The static query builds entries for element script contexts
 * only: global element object names, global members, members shared by all element objects,
 * members exclusive to one element type, and enum constants.
 * ScriptEvaluatorCodeCompletionItemsManager then files each item under every receiver name it may
 * follow, or under the empty string when it needs no receiver.
 */
using QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public class ScriptEvaluatorCodeCompleter
    {
        internal ScriptEvaluatorCodeCompleter(string text, CommonImageKind imgKind, bool requiresReceiverObject = false, string[] candidateExplicitReceiverObjectNames = default, string overrideAutoCompletePreText = null, string overrideAutoCompletePostText = null)
        {
            Text = text;
            ImageKind = imgKind;
            RequiresReceiverObject = requiresReceiverObject;
            CandidateExplicitReceiverObjectNames = candidateExplicitReceiverObjectNames;

            // IsFn reads ImageKind, so ImageKind must be assigned first. For a function the
            // override arguments are ignored: text Foo gets Foo plus the call start char as
            // pre-text and the call end char as post-text.
            if (IsFn)
            {
                OverrideAutoCompletePreText = $"{text}{ScriptEvaluatorBuilderUtility.FnCallStartOperatorChar}";
                OverrideAutoCompletePostText = $"{ScriptEvaluatorBuilderUtility.FnCallEndOperatorChar}";
            }
            else
            {
                OverrideAutoCompletePreText = overrideAutoCompletePreText;
                OverrideAutoCompletePostText = overrideAutoCompletePostText;
            }
        }

        /// <summary>
        /// Parameters get the variable icon and all other items the field icon. A null item yields
        /// an empty name treated as a field, and the pre-text is the name adorned for the given
        /// language.
        /// </summary>
        internal ScriptEvaluatorCodeCompleter(ScriptingLanguageType languageType, ScriptEvaluatorQueryableItem queryableItem)
            : this(queryableItem?.Name ?? string.Empty, queryableItem?.ItemType == QueryableItemType.Parameter ? CommonImageKind.VariableNative : CommonImageKind.FieldNative, overrideAutoCompletePreText: ScriptEvaluatorBuilderUtility.AdornQueryableItemLiteral(languageType, queryableItem?.Name ?? string.Empty, queryableItem?.ItemType ?? QueryableItemType.Field))
        { }

        public string Text { get; }
        public CommonImageKind ImageKind { get; }

        public bool RequiresReceiverObject { get; }
        public string[] CandidateExplicitReceiverObjectNames { get; }

        public string OverrideAutoCompletePreText { get; }
        public string OverrideAutoCompletePostText { get; }

        /// <summary>
        /// True for every CommonImageKind whose name starts with "Method", except MethodNative2,
        /// which is used for non-function members.
        /// </summary>
        public bool IsFn => ImageKind.ToString().StartsWith("Method") && ImageKind != CommonImageKind.MethodNative2;

        internal CompletionItem CompletionItemFactory()
        {
            var ci = new CompletionItem(Text, new CommonImageSourceProvider(ImageKind));
            // An empty override leaves the CompletionItem's own insert text in place.
            if (!string.IsNullOrEmpty(OverrideAutoCompletePreText)) { ci.AutoCompletePreText = OverrideAutoCompletePreText; }
            if (!string.IsNullOrEmpty(OverrideAutoCompletePostText)) { ci.AutoCompletePostText = OverrideAutoCompletePostText; }
            return ci;
        }

        /// <summary>
        /// The only entries produced here are those of the element category.
        /// </summary>
        internal static ScriptEvaluatorCodeCompleter[] QueryCoreCodeCompleters(ScriptingLanguageType languageType, EvaluatorAssignmentContextInfo ctxtInfo)
        {
            return ScriptEvaluatorCodeCompleter.QueryElementCategoryCodeCompleters(languageType, ctxtInfo).ToArray();
        }

        private static ScriptEvaluatorCodeCompleter[] QueryElementCategoryCodeCompleters(ScriptingLanguageType languageType, EvaluatorAssignmentContextInfo ctxtInfo)
        {
            // Field script and other profiles get no completers at all.
            bool isValidCtxt = ctxtInfo.profile == PropertyPages.NetworkDataset.EvaluatorType.ElementScript;
            if (!isValidCtxt) { return Array.Empty<ScriptEvaluatorCodeCompleter>(); }

            var codeCompleters = new System.Collections.Generic.List<ScriptEvaluatorCodeCompleter>();

            // These are the global element object names for the context's element type; when there
            // are none, the members that need a receiver are skipped.
            var globalElementObjectNames = ScriptEvaluatorBuilderUtility.QueryGlobalElementObjectNames(ctxtInfo.eltType);

            var hasElementObjectCtxt = globalElementObjectNames.Length > 0;

            // Has one entry for every element type value (alias names share it), so the indexer
            // below cannot throw for a known enum value.
            var elementTypeToGlobalElementObjectNamesMap = System.Enum.GetValues<esriNetworkElementType>().Distinct().ToDictionary(et => et, et => new System.Collections.Generic.List<string>());

            foreach (string objectName in globalElementObjectNames)
            {
                // Each non-blank name becomes a class entry and is filed under the element type it
                // stands for, which the per-type member pass below uses.
                if (string.IsNullOrWhiteSpace(objectName)) { continue; }

                codeCompleters.Add(new ScriptEvaluatorCodeCompleter(objectName, CommonImageKind.ClassNative));

                var eltType = ScriptEvaluatorBuilderUtility.QueryElementTypeOfGlobalElementObjectName(objectName);
                elementTypeToGlobalElementObjectNamesMap[eltType].Add(objectName);
            }

            // Global members need no receiver, so they are added whether or not element objects
            // exist; non-functions get MethodNative2, which keeps IsFn false for them.
            var globalElementObjectMemberInfos = ScriptEvaluatorCodeUpdaterUtility.QueryScriptableGlobalElementMemberInfos();
            foreach (var memberInfo in globalElementObjectMemberInfos)
            {
                codeCompleters.Add(new ScriptEvaluatorCodeCompleter(memberInfo.memberName, memberInfo.isFn ? CommonImageKind.MethodNative : CommonImageKind.MethodNative2));
            }

            if (hasElementObjectCtxt)
            {
                var commonEltObjMemberInfos = ScriptEvaluatorCodeUpdaterUtility.QueryScriptableCommonElementObjectMemberInfos();
                foreach (var memberInfo in commonEltObjMemberInfos)
                {
                    // Shared members may follow any of the global element object names.
                    codeCompleters.Add(new ScriptEvaluatorCodeCompleter(memberInfo.memberName, memberInfo.isFn ? CommonImageKind.MethodNative : CommonImageKind.MethodNative2, requiresReceiverObject: true, candidateExplicitReceiverObjectNames: globalElementObjectNames));
                }

                foreach ((var eltType, var goNames) in elementTypeToGlobalElementObjectNamesMap)
                {
                    // Element types with no object name in this context are skipped, so their
                    // exclusive members are not offered.
                    if (goNames == null || goNames.Count == 0) { continue; }

                    var eltObjMemberInfos = ScriptEvaluatorCodeUpdaterUtility.QueryScriptableExclusiveElementObjectMemberInfos(eltType);
                    foreach (var memberInfo in eltObjMemberInfos)
                    {
                        // Members with no element type, or tagged with another type, are left out;
                        // each member that is kept may follow only the object names of its own
                        // type.
                        if (memberInfo.eltType.HasValue)
                        {
                            if (memberInfo.eltType.Value == eltType)
                            {
                                codeCompleters.Add(new ScriptEvaluatorCodeCompleter(memberInfo.memberName, memberInfo.isFn ? CommonImageKind.MethodNative : CommonImageKind.MethodNative2, requiresReceiverObject: true, candidateExplicitReceiverObjectNames: goNames.ToArray()));
                            }
                        }
                    }
                }
            }

            // Enum constant values are added for every enum type, with no receiver and whether or
            // not an element context exists.
            var enumConstTypeNames = ScriptEvaluatorBuilderUtility.QueryGlobalElementEnumConstTypeNames();
            foreach (string enumConstTypeName in enumConstTypeNames)
            {
                var enumConstValueNames = ScriptEvaluatorBuilderUtility.QueryGlobalElementEnumConstValueNames(enumConstTypeName);

                foreach (string enumConstValueName in enumConstValueNames)
                {
                    codeCompleters.Add(new ScriptEvaluatorCodeCompleter(enumConstValueName, CommonImageKind.EnumerationNative));
                }
            }

            return codeCompleters.ToArray();
        }
    }
}
