/*
 * Pairs the element script evaluator model with a view model that tracks which network attributes
 * and parameters its script uses. The view model scans both the Expression and the PreLogic text
 * with two regexes for AttributeValueByName and ParameterValueByName calls. It reports the quoted
 * literal names those calls pass as dependencies and rewrites those literals when a name changes.
 * Detection and substitution use the same regex and capture group, so a call whose argument is not
 * a quoted literal is never reported and never rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Passes the ElementScript evaluator type to the script base, which maps it to the evaluator's
    /// schema guid.
    /// </summary>
    public sealed class ElementScriptEvaluator : ScriptEvaluatorBase
    {
        internal ElementScriptEvaluator() : base(PropertyPages.NetworkDataset.EvaluatorType.ElementScript)
        { }
    }

    public sealed class ElementScriptEvaluatorViewModel : ScriptEvaluatorViewModelBase
    {
        /// <summary>
        /// Group 1 is the quote character and group 2 the quoted name. A call without a quoted
        /// literal matches the lazy ".*?" branch, which stops at the first ")", and leaves group 2
        /// empty.
        /// </summary>
        static Regex static_RegExAttributeValueByNameUsage = new Regex(@"\.AttributeValueByName\(\s*(?:(['""])(.+?)\1|.*?)\s*\)");
        /// <summary>
        /// Has the same shape as the attribute regex, but no leading dot is required, so both bare
        /// and qualified calls match; any receiver text in front of the name stays outside the
        /// match.
        /// </summary>
        static Regex static_RegExParameterValueByNameUsage = new Regex(@"ParameterValueByName\(\s*(?:(['""])(.+?)\1|.*?)\s*\)");

        internal ElementScriptEvaluatorViewModel(ElementScriptEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent) : base(evaluatorModel, parent)
        {
            IsInitialized = true;
        }

        // The following properties are expected to be specialized by subclasses to return non-empty values ...
        public override string LocalizedTypeName
        {
            get { return TravelAttributesPropertyPageViewRes.Evaluator_ElementScript_TypeName; }
        }

        /// <summary>
        /// Example: for the text Edge.AttributeValueByName('Length') +
        /// Edge.AttributeValueByName("Length") both calls capture Length, and the result is the
        /// single name Length.
        /// </summary>
        internal static IEnumerable<string> GetSearchTextMatchDependentAttributeNames(string search)
        {
            var regEx = static_RegExAttributeValueByNameUsage;
            const int G = 2;
            return ElementScriptEvaluatorViewModel.GetSearchTextMatchNames(search, regEx, G);
        }

        internal static IEnumerable<string> GetSearchTextMatchDependentParameterNames(string search)
        {
            var regEx = static_RegExParameterValueByNameUsage;
            const int G = 2;
            return ElementScriptEvaluatorViewModel.GetSearchTextMatchNames(search, regEx, G);
        }

        private static IEnumerable<string> GetSearchTextMatchNames(string search, Regex regEx, int g)
        {
            List<string> names = new List<string>();

            // Blank text yields an empty list rather than null, so callers can concatenate results
            // without checks.
            if (string.IsNullOrWhiteSpace(search) || regEx == null || g <= 0) { return names; }

            // Matches without a quoted literal carry an empty group 2 and are dropped by the blank
            // filter; Distinct compares names ordinally and case-sensitively.
            names.AddRange(regEx.Matches(search).Cast<Match>().Select(m => m.Groups[g].Value).Where(matchName => !string.IsNullOrWhiteSpace(matchName)).Distinct());

            return names;
        }

        internal static string SubstituteAttributeNameUsage(string search, string fromName, string toName)
        {
            // The rebuilt call includes the leading dot because the regex match includes it; text
            // before the dot, such as the receiver name, is left in place.
            string formatReplaceString = @".AttributeValueByName({0})";
            return ElementScriptEvaluatorViewModel.SubstituteName(search, formatReplaceString, fromName, toName, ElementScriptEvaluatorViewModel.static_RegExAttributeValueByNameUsage, 2);
        }

        internal static string SubstituteParameterNameUsage(string search, string fromName, string toName)
        {
            string formatReplaceString = @"ParameterValueByName({0})";
            return ElementScriptEvaluatorViewModel.SubstituteName(search, formatReplaceString, fromName, toName, ElementScriptEvaluatorViewModel.static_RegExParameterValueByNameUsage, 2);
        }

        /// <remarks>
        /// Precondition : <c>formatReplaceString</c> must contain the string literal '{0}'.
        /// </remarks>
        private static string SubstituteName(string search, string formatReplaceString, string fromName, string toName, Regex regEx, int g)
        {
            // Blank input, blank names or identical names return the input untouched, so callers
            // may pass a null Expression or PreLogic.
            if (string.IsNullOrWhiteSpace(search) || string.IsNullOrWhiteSpace(formatReplaceString)) { return search; }

            if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName) || regEx == null || g <= 0) { return search; }

            if (fromName == toName) { return search; }

            var text = regEx.Replace(search, m => {

                // Only an exact, case-sensitive match of the captured name is rewritten; any other
                // call keeps its original text.
                if (m.Groups[g].Value == fromName)
                {
                    // $1 puts the original quote character back on both sides. Example:
                    // Edge.AttributeValueByName( "Length" ) with Length renamed to Miles becomes
                    // Edge.AttributeValueByName("Miles"), and the spaces inside the parentheses
                    // are not kept.
                    var repName = m.Result($"$1{toName}$1");
                    return string.Format(formatReplaceString, repName);
                }
                return m.Value;
            });

            return text;
        }

        public override IEnumerable<string> DependsOnAttributeNames
        {
            get
            {
                // Names from Expression and PreLogic are merged, so a name used in both scripts
                // appears once.
                var namesFromExpression = ElementScriptEvaluatorViewModel.GetSearchTextMatchDependentAttributeNames(Expression);
                var namesFromPreLogic = ElementScriptEvaluatorViewModel.GetSearchTextMatchDependentAttributeNames(PreLogic);
                var dependentNames = (namesFromExpression.Concat(namesFromPreLogic)).Distinct().ToArray();

                return dependentNames;
            }
        }

        public override void SubstituteDependsOnAttributeName(string fromName, string toName)
        {
            if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName)) { return; }

            if (fromName == toName) { return; }

            // Both scripts are rewritten and assigned back through their setters, which store the
            // text in the evaluator data.
            Expression = ElementScriptEvaluatorViewModel.SubstituteAttributeNameUsage(Expression, fromName, toName);
            PreLogic = ElementScriptEvaluatorViewModel.SubstituteAttributeNameUsage(PreLogic, fromName, toName);
        }

        public override IEnumerable<string> DependsOnGeneralParameterNames
        {
            get
            {
                var namesFromExpression = ElementScriptEvaluatorViewModel.GetSearchTextMatchDependentParameterNames(Expression);
                var namesFromPreLogic = ElementScriptEvaluatorViewModel.GetSearchTextMatchDependentParameterNames(PreLogic);
                var dependentNames = (namesFromExpression.Concat(namesFromPreLogic)).Distinct().ToArray();

                return dependentNames;
            }
        }

        public override void SubstituteDependsOnGeneralParameterName(string fromName, string toName)
        {
            if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName)) { return; }

            if (fromName == toName) { return; }

            Expression = ElementScriptEvaluatorViewModel.SubstituteParameterNameUsage(Expression, fromName, toName);
            PreLogic = ElementScriptEvaluatorViewModel.SubstituteParameterNameUsage(PreLogic, fromName, toName);
        }

        /// <summary>
        /// Element scripts accept parameters of every variant type.
        /// </summary>
        internal override bool SupportsUsageOfParameterOfVarType(VarEnum varType)
        {
            return true;
        }
    }
}
