/*
 * Shared model for element and field script evaluators. The script's Language, Expression and
 * PreLogic strings are stored as keyed values in the evaluator's data property set and are
 * accessed through GetDataValue and SetDataValue. Language names convert both ways with the
 * language enum: a missing name reads as the implicit language VBScript, while new and reset data
 * are written with the default language Python. The class also defines data version 2, lifecycle
 * support per language, an equivalence test that treats blank strings as equal, and normalization
 * and reset of the script entries.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public abstract class ScriptEvaluatorBase : EvaluatorBase
    {
        /// <summary>
        /// The evaluator type is mapped to its schema guid before it reaches the base constructor.
        /// </summary>
        protected ScriptEvaluatorBase(EvaluatorType evaluatorType) : base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(evaluatorType))
        { }

        internal static short DefaultVersion
        {
            // Evaluates to 2; it is both the reported CurrentVersion and the version stamped into
            // new data by CreateDefaultData.
            get { return (short)1 + 1; }
        }

        protected override short CurrentVersion
        {
            get { return DefaultVersion; }
        }

        /// <summary>
        /// The value round-trips through the serialized Language string, so an unrecognized string
        /// reads as the sentinel (ScriptingLanguageType)(-1).
        /// </summary>
        public ScriptingLanguageType LanguageType
        {
            get { return ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(Language); }
            set { Language = ScriptEvaluatorBase.ScriptingLanguageTypeToSerializeName(value); }
        }

        public static bool IsScriptEvaluatorType(EvaluatorType evaluatorType)
        {
            bool isTypeIDScriptEvaluator = ((evaluatorType == PropertyPages.NetworkDataset.EvaluatorType.ElementScript) || (evaluatorType == PropertyPages.NetworkDataset.EvaluatorType.FieldScript));
            return isTypeIDScriptEvaluator;
        }

        public static string PythonLanguageSerializeName => "Python";
        public static string VBScriptLanguageSerializeName => "VBScript";

        public static ScriptingLanguageType ScriptingLanguageSerializeNameToType(string name)
        {
            // A missing name falls back to ImplicitLanguage, so data without a Language entry
            // reads as VBScript. Matching is exact, so "python" in lower case gives -1.
            if (string.IsNullOrEmpty(name)) {
                if (string.IsNullOrEmpty(ImplicitLanguage)) { return (ScriptingLanguageType)(-1); }
                else { return ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(ImplicitLanguage); }
            }

            if (name == PythonLanguageSerializeName) { return ScriptingLanguageType.Python; }
            else if (name == VBScriptLanguageSerializeName) { return ScriptingLanguageType.VBScript; }
            else { return (ScriptingLanguageType)(-1); }
        }

        public static string ScriptingLanguageTypeToSerializeName(ScriptingLanguageType languageType)
        {
            // A value with no case below, such as -1, gives an empty string, and
            // ScriptingLanguageSerializeNameToType reads that back as the implicit language.
            var name = string.Empty;
            switch (languageType)
            {
                case ScriptingLanguageType.Python:
                    {
                        name = PythonLanguageSerializeName;
                    }
                    break;
                case ScriptingLanguageType.VBScript:
                    {
                        name = VBScriptLanguageSerializeName;
                    }
                    break;
            }
            return name;
        }

        /// <remarks>
        /// The general practical mechanism with which "lifecycle support status" is to be understood is;
        /// If <paramref name="languageType"/> evaluates to a value other than <c>ScriptingLanguageLifeCycleSupportStatus.Full</c>,
        /// some <c>ScriptingLanguageType</c> member, which also evaluates to a value other than <c>ScriptingLanguageLifeCycleSupportStatus.Full</c>,
        /// must be mapped to that support status value in its own implementation.
        /// Such contextual <c>ScriptingLanguageType</c> member may be written in the script evaluator theme as the "implicit" scripting language setting,
        /// as is done with the <c>ScriptEvaluatorBase.ImplicitLanguage</c> property.<para/>
        /// We thus expect a localizing service to check whether the language in the "implicit" scripting language setting is supported,
        /// if no language type is found in the subject script evaluator model state.
        /// </remarks>
        public static ScriptingLanguageLifeCycleSupportStatus QueryScriptingLanguageLifeCycleSupportStatus(ScriptingLanguageType languageType)
        {
            // Only Python reports Full; VBScript and any other value report None.
            switch (languageType)
            {
                case ScriptingLanguageType.Python:
                    {
                        return ScriptingLanguageLifeCycleSupportStatus.Full;
                    }
                case ScriptingLanguageType.VBScript:
                    {
                        return ScriptingLanguageLifeCycleSupportStatus.None;
                    }
                default:
                    {
                        return ScriptingLanguageLifeCycleSupportStatus.None;
                    }
            }
        }

        public static HashSet<ScriptingLanguageType> QueryUnsupportedScriptingLanguageTypes()
        {
            // With the mapping above, this set holds every defined enum member except Python.
            return System.Enum.GetValues<ScriptingLanguageType>().Where(lang => ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(lang) == ScriptingLanguageLifeCycleSupportStatus.None).ToHashSet();
        }

        internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
        {
            // Starts from the common data at version 2 and adds only Language, set to Python;
            // Expression and PreLogic stay absent until they are set or reset.
            var data = EvaluatorBase.CreateCommonData(DefaultVersion);
            data["Language"] = DefaultLanguage;
            return data;
        }

        public override bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
        {
            // The base check runs first, so script fields are compared only when the common data
            // already agrees.
            if (!base.IsEquivalent(dataType, other)) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            // An evaluator that is not a script evaluator is never equivalent to this one.
            var others = (other as ScriptEvaluatorBase);
            if (others == null) { return false; }

            var expr0 = Language;
            var expr1 = others.Language;
            var eq0 = false;
            // Language, Expression and PreLogic are each compared the same way: two blank values
            // (null, empty or whitespace-only) are equal, a blank and a non-blank value differ,
            // and two non-blank values must match ordinally, case included. Example: null and "  "
            // are equal, but "x" and "x " are not.
            if (string.IsNullOrWhiteSpace(expr0) && string.IsNullOrWhiteSpace(expr1)) { eq0 = true; }
            else if (string.IsNullOrWhiteSpace(expr0) == string.IsNullOrWhiteSpace(expr1)) { eq0 = (string.CompareOrdinal(expr0, expr1) == 0); }
            if (!eq0) { return false; }

            var subexp0 = Expression;
            var subexp1 = others.Expression;
            var eq1 = false;
            if (string.IsNullOrWhiteSpace(subexp0) && string.IsNullOrWhiteSpace(subexp1)) { eq1 = true; }
            else if (string.IsNullOrWhiteSpace(subexp0) == string.IsNullOrWhiteSpace(subexp1)) { eq1 = (string.CompareOrdinal(subexp0, subexp1) == 0); }
            if (!eq1) { return false; }

            var subPreLog0 = PreLogic;
            var subPreLog1 = others.PreLogic;
            var eq2 = false;
            if (string.IsNullOrWhiteSpace(subPreLog0) && string.IsNullOrWhiteSpace(subPreLog1)) { eq2 = true; }
            else if (string.IsNullOrWhiteSpace(subPreLog0) == string.IsNullOrWhiteSpace(subPreLog1)) { eq2 = (string.CompareOrdinal(subPreLog0, subPreLog1) == 0); }
            if (!eq2) { return false; }

            return true;
        }

        public override void NormalizeData(esriNetworkAttributeDataType dataType)
        {
            // Collapses a null or whitespace-only script to the empty string, so stored data holds
            // one blank form; Language is left as it is.
            if (string.IsNullOrWhiteSpace(Expression)) { SetDataValue("Expression", string.Empty, false); }
            if (string.IsNullOrWhiteSpace(PreLogic)) { SetDataValue("PreLogic", string.Empty, false); }
        }

        public override void ResetData(esriNetworkAttributeDataType dataType)
        {
            base.ResetData(dataType);

            // Keeps whatever properties the base reset left and appends new Expression and
            // PreLogic entries, both empty, and a Language entry set to Python after them.
            List<PropertySetProperty> properties = new List<PropertySetProperty>();

            if (EvaluatorDataPropertySet.PropertyArray != null && EvaluatorDataPropertySet.PropertyArray.Any())
            {
                properties.AddRange(EvaluatorDataPropertySet.PropertyArray);
            }

            PropertySetProperty[] properties1 = new PropertySetProperty[] {
                new PropertySetProperty() { Key = "Expression", Value = string.Empty },
                new PropertySetProperty() { Key = "PreLogic", Value = string.Empty },
                new PropertySetProperty() { Key = "Language", Value = DefaultLanguage }
            };

            if (properties1.Any())
            {
                properties.AddRange(properties1);
                EvaluatorDataPropertySet.PropertyArray = properties.ToArray();
            }
        }

        public string Expression
        {
            // A missing or non-string value reads as null.
            get { return GetDataValue("Expression") as string; }
            set { SetDataValue("Expression", value); }
        }

        public string PreLogic
        {
            get { return GetDataValue("PreLogic") as string; }
            set { SetDataValue("PreLogic", value); }
        }

        /// <summary>
        /// DefaultLanguage is written into new and reset data; ImplicitLanguage is assumed whenever
        /// the stored Language is empty.
        /// </summary>
        public static string DefaultLanguage => PythonLanguageSerializeName;
        public static string ImplicitLanguage => VBScriptLanguageSerializeName;
    }
}
