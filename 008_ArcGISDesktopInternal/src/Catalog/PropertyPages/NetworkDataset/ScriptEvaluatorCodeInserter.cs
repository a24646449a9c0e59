/*
 * Builds the list of code-insertion entries offered when editing evaluator scripts, each holding a
 * category, a lookup key, a display name, an optional description, a single-line insert text
 * and/or a code-block insert text, the language, and how the editor applies it.
 * QueryCoreCodeInserters is the entry point: it concatenates standard-library entries, solution
 * entries for the current context, and element-script entries, in that order and unsorted.
 * Standard-library entries come only for Python and VBScript, and solution entries only for
 * Python. Element-script entries depend on the profile alone and carry whatever language is passed
 * in. Sorting, when wanted, goes through CompareTo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ArcGIS.Core.Internal.CIM;
using ResString = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Immutable entry. Instances sort first by the underlying value of InserterCategory, then by
	/// Name.
	/// </summary>
	public class ScriptEvaluatorCodeInserter : IComparable<ScriptEvaluatorCodeInserter>
	{
		/// <summary>
		/// Stores every argument as given, with no checks. In this file, snippets set only
		/// advancedInsertTextBlock; entries such as Reclassify set both texts, and the rest set
		/// only basicInsertText.
		/// </summary>
		public ScriptEvaluatorCodeInserter(CodeInserterCategory cat, string key, string name, string? description, string? basicInsertText, string? advancedInsertTextBlock, ScriptingLanguageType languageType, ScriptUpdateAction updateAction)
		{
			InserterCategory = cat;
			Key = key;
			Name = name;
			Description = description;
			BasicInsertText = basicInsertText;
			AdvancedInsertTextBlock = advancedInsertTextBlock;
			LanguageType = languageType;
			UpdateAction = updateAction;
		}

		public CodeInserterCategory InserterCategory { get; }
		public string Key { get; }
		public string Name { get; }
		public string? Description { get; }
		public string? BasicInsertText { get; }
		public string? AdvancedInsertTextBlock { get; }
		public ScriptingLanguageType LanguageType { get; }
		public ScriptUpdateAction UpdateAction { get; }

		/// <summary>
		/// Category decides first. string.CompareTo is culture-sensitive and uses the current
		/// culture, so the order of names within a category can change with the UI culture. other
		/// is dereferenced directly, so the method expects a non-null argument.
		/// </summary>
		public int CompareTo(ScriptEvaluatorCodeInserter? other)
		{
			var ciatCmp = InserterCategory.CompareTo(other!.InserterCategory);
			if (ciatCmp != 0)
				return ciatCmp;
			return Name.CompareTo(other.Name);
		}

		/// <summary>
		/// Result order is fixed: standard library, then solutions, then element-script members.
		/// Duplicates across the three sets are kept.
		/// </summary>
		internal static ScriptEvaluatorCodeInserter[] QueryCoreCodeInserters(ScriptingLanguageType languageType, EvaluatorAssignmentContextInfo ctxtInfo)
		{
			var results1 = QueryStdLibCodeInserters(languageType);
			var results2 = QueryFunctionCategoryCodeInserters(languageType, ctxtInfo);
			var results3 = QueryElementCategoryCodeInserters(languageType, ctxtInfo);

			// Combine all result set arrays into one array
			var results = new ScriptEvaluatorCodeInserter[results1.Length + results2.Length + results3.Length];
			// Each copy starts where the previous set ends; with 5 and 3 entries in the first two
			// sets, the third set starts at index 8.
			Array.Copy(results1, 0, results, 0, results1.Length);
			Array.Copy(results2, 0, results, results1.Length, results2.Length);
			Array.Copy(results3, 0, results, results1.Length + results2.Length, results3.Length);
			return results;
		}

		/// <summary>
		/// VBScript reaches a method that currently yields no entries, so only Python contributes
		/// solutions; other languages get an empty array.
		/// </summary>
		private static ScriptEvaluatorCodeInserter[] QueryFunctionCategoryCodeInserters(ScriptingLanguageType languageType, EvaluatorAssignmentContextInfo ctxtInfo)
		{
			if (languageType == ScriptingLanguageType.Python)
				return QueryPythonFunctionCategoryCodeInserters(ctxtInfo);
			else if (languageType == ScriptingLanguageType.VBScript)
				return QueryVBScriptFunctionCategoryCodeInserters(ctxtInfo);
			// Any language other than Python or VBScript ends here.
			return Array.Empty<ScriptEvaluatorCodeInserter>();
		}

		private static ScriptEvaluatorCodeInserter[] QueryElementCategoryCodeInserters(ScriptingLanguageType languageType, EvaluatorAssignmentContextInfo ctxtInfo)
		{
			// Element-script members exist only for the ElementScript profile; every other profile
			// adds nothing from this method.
			if (ctxtInfo.profile != EvaluatorType.ElementScript)
				return Array.Empty<ScriptEvaluatorCodeInserter>();

			var result = new List<ScriptEvaluatorCodeInserter>();
			// Each global object name is mapped to its element type and then to that type's
			// category. ToDictionary throws on duplicate names. Blank names are included in the
			// map even though the loop below skips them.
			var globalElementObjectNames = ScriptEvaluatorBuilderUtility.QueryGlobalElementObjectNames(ctxtInfo.eltType);
			var catFromElementObjName = globalElementObjectNames.ToDictionary(n => n, ScriptEvaluatorBuilderUtility.QueryElementTypeOfGlobalElementObjectName)
																.ToDictionary(kvp => kvp.Key, kvp => ScriptEvaluatorBuilderUtility.QueryCodeInserterCategoryOfElementType(kvp.Value));

			foreach (var globalElementObjectName in globalElementObjectNames)
			{
				if (string.IsNullOrWhiteSpace(globalElementObjectName))
					continue;

				var cat = catFromElementObjName[globalElementObjectName];
				// Entry for the global object itself: key, display name and insert text are all
				// the bare object name, with no description.
				result.Add(new ScriptEvaluatorCodeInserter(cat, globalElementObjectName, globalElementObjectName, null,
												globalElementObjectName, null, languageType, ScriptUpdateAction.InsertAtPosIntoEither));
				var globalElementType = ScriptEvaluatorBuilderUtility.QueryElementTypeOfGlobalElementObjectName(globalElementObjectName);
				var elementCat = ScriptEvaluatorBuilderUtility.QueryCodeInserterCategoryOfElementType(globalElementType);

				// One entry per scriptable member of the object's element type. For functions, the
				// label gets only the call operator, while the inserted code also gets the
				// member's arguments.
				foreach (var elementObjectMemberInfo in ScriptEvaluatorCodeUpdaterUtility.QueryScriptableElementObjectMemberInfos(globalElementType))
				{
					// Members are qualified with the global object name. The Python
					// standard-library path passes true for the last flag instead.
					var memberName = ScriptEvaluatorBuilderUtility.QueryQualifiedName(elementObjectMemberInfo.memberName, globalElementObjectName, false);
					var label = memberName;
					var code = label;
					if (elementObjectMemberInfo.isFn)
					{
						label = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperator(label);
						code = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperatorAndArgs(code, elementObjectMemberInfo.args);
					}
					result.Add(new ScriptEvaluatorCodeInserter(elementCat, memberName, label, null, code, null, languageType, ScriptUpdateAction.InsertAtPosIntoEither));
				}
			}

			// Global members are added once, independent of the element type, and always go under
			// GlobalFunction.
			foreach (var globalElementMemberInfo in ScriptEvaluatorCodeUpdaterUtility.QueryScriptableGlobalElementMemberInfos())
			{
				var scriptMemberName = globalElementMemberInfo.memberName;
				var label = scriptMemberName;
				var code = label;
				if (globalElementMemberInfo.isFn)
				{
					label = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperator(label);
					code = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperatorAndArgs(code, globalElementMemberInfo.args);
				}
				result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.GlobalFunction, scriptMemberName, label, null, code, null, languageType, ScriptUpdateAction.InsertAtPosIntoEither));
			}

			// Enum constants go under Enum. Each one inserts the bare constant name and uses
			// "TypeName.ConstName" as its description, so constants sharing a name in different
			// types differ only by description.
			foreach (var constTypeName in ScriptEvaluatorBuilderUtility.QueryGlobalElementEnumConstTypeNames())
			{
				foreach (var constName in ScriptEvaluatorBuilderUtility.QueryGlobalElementEnumConstValueNames(constTypeName))
				{
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Enum, constName, constName, constTypeName + "." + constName, constName, null, languageType, ScriptUpdateAction.InsertAtPosIntoEither));
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// The categories are queried in the order Snippet, Numeric, Text. VBScript has no Snippet
		/// list, so for that language the first pass adds nothing.
		/// </summary>
		private static ScriptEvaluatorCodeInserter[] QueryStdLibCodeInserters(ScriptingLanguageType languageType)
		{
			CodeInserterCategory[] stdlibCats = { CodeInserterCategory.Snippet, CodeInserterCategory.Numeric, CodeInserterCategory.Text };
			var result = new List<ScriptEvaluatorCodeInserter>();
			foreach (var cat in stdlibCats)
			{
				result.AddRange(QuerySubsetStdLibCodeInserters(languageType, cat));
			}

			return result.ToArray();
		}

		// catFilter should be Snippet or Numeric or Text here
		private static ScriptEvaluatorCodeInserter[] QuerySubsetStdLibCodeInserters(ScriptingLanguageType languageType, CodeInserterCategory catFilter)
		{
			// None is rejected here before the language dispatch, so neither language method sees
			// it.
			if (catFilter == CodeInserterCategory.None)
				return Array.Empty<ScriptEvaluatorCodeInserter>();
			if (languageType == ScriptingLanguageType.Python)
				return QuerySubsetPythonStdLibCodeInserters(catFilter);
			else if (languageType == ScriptingLanguageType.VBScript)
				return QuerySubsetVBScriptStdLibCodeInserters(catFilter);
			return Array.Empty<ScriptEvaluatorCodeInserter>();
		}

		/// <summary>
		/// Returns an empty string for blank code, even when a description exists. In single-line
		/// mode only the first description line is kept and is appended after the code as a
		/// trailing comment. For example, code "x" with description "Adds" gives "x # Adds".
		/// </summary>
		private static string AdornPythonFunctionCategoryCode(string? fnDescription, string code, bool isSingleLineMode)
		{
			var commentPrefix = "#";
			var newLine = ScriptEvaluatorBuilderUtility.ScriptNewLine;
			if (string.IsNullOrWhiteSpace(code))
				return string.Empty;

			string commentBlockText = string.Empty;
			if (!string.IsNullOrWhiteSpace(fnDescription))
			{
				var sb = new StringBuilder();
				// Passes -1 in single-line mode and 80 otherwise as the line-splitting argument.
				foreach (var line in ScriptEvaluatorBuilderUtility.SplitLines(fnDescription!, isSingleLineMode ? -1 : 80))
				{
					var commentLine = string.Create(CultureInfo.InvariantCulture, $"{commentPrefix} {line}");
					if (isSingleLineMode)
					{
						sb.Append(commentLine);
						break; // only a single-line comment is supported in this mode
					}
					// AppendLine ends each comment line with Environment.NewLine. The separator
					// before the code below uses ScriptNewLine instead.
					sb.AppendLine(commentLine);
				}
				commentBlockText = sb.ToString();
			}

			string result;
			// Multi-line mode always writes the description lines first (if any), then a "# " line
			// with the more-examples resource text, then ScriptNewLine, then the code. With no
			// description, the block starts directly with that resource line.
			if (isSingleLineMode)
			{
				if (!string.IsNullOrWhiteSpace(fnDescription))
					// only a single-line comment is supported in this mode
					result = string.Create(CultureInfo.InvariantCulture, $"{code} {commentBlockText}");
				else
					result = code;
			}
			else
				result = string.Create(CultureInfo.InvariantCulture, $"{commentBlockText}{commentPrefix} {ResString.Evaluator_ScriptBuilder_MoreExamples}{newLine}{code}");

			return result;
		}

		private static ScriptEvaluatorCodeInserter[] QuerySubsetPythonStdLibCodeInserters(CodeInserterCategory catFilter)
		{
			if (catFilter == CodeInserterCategory.None)
				return Array.Empty<ScriptEvaluatorCodeInserter>();

			// All lists start empty, and each case fills only the ones it needs. Unfilled lists
			// contribute no entries to the combined list below.
			List<string> pyBuiltinFnNames = [];
			List<string> pyMathModFnNames = [];
			List<string> pyMathModConstNames = [];
			List<string> pyOperatorNames = [];
			List<(string displayName, string insertText)> pySnippets = [];
			var newLine = ScriptEvaluatorBuilderUtility.ScriptNewLine;
			var indent = ScriptEvaluatorBuilderUtility.DefaultIndentToken;

			switch (catFilter)
			{
				case CodeInserterCategory.Snippet:
					// Each snippet is a display name paired with a multi-line block. Every body
					// line is indented with DefaultIndentToken and holds the statements
					// placeholder resource text.
					pySnippets =
					[
						("If", "if True:" + newLine + indent + ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder),
						("If-Else", $"if True:{newLine}{indent}{ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder}{newLine}else:{newLine}{indent}{ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder}"),
						("If-Elif-Else", $"if True:{newLine}{indent}{ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder}{newLine}elif True:{newLine}{indent}{ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder}{newLine}else:{newLine}{indent}{ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder}"),
						("For", "for item in iterable:" + newLine + indent + ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder),
						("While", "while False:" + newLine + indent + ResString.Evaluator_ScriptBuilder_Snippet_Statements_Placeholder)
					];
					break;
				case CodeInserterCategory.Numeric:
					// The Numeric category yields 9 built-in entries, 35 math functions and 2 math
					// constants, 46 entries in all.
					pyBuiltinFnNames =
					[
						"conjugate",
						"denominator",
						"imag",
						"numerator",
						"real",
						"as_integer_ratio",
						"fromhex",
						"hex",
						"is_integer"
					];
					pyMathModFnNames =
					[
						"acos",
						"acosh",
						"asin",
						"asinh",
						"atan",
						"atan2",
						"atanh",
						"ceil",
						"copysign",
						"cos",
						"cosh",
						"degrees",
						"exp",
						"fabs",
						"factorial",
						"floor",
						"fmod",
						"frexp",
						"fsum",
						"hypot",
						"isinf",
						"isnan",
						"ldexp",
						"log",
						"log10",
						"log1p",
						"modf",
						"pow",
						"radians",
						"sin",
						"sinh",
						"sqrt",
						"tan",
						"tanh",
						"trunc"
					];
					// Constants are created with isFn false, so they get no call operator.
					pyMathModConstNames =
					[
						"e",
						"pi"
					];
					break;
				case CodeInserterCategory.Text:
					pyBuiltinFnNames =
					[
						"capitalize",
						"center",
						"count",
						"decode",
						"encode",
						"endswith",
						"expandtabs",
						"find",
						"format",
						"index",
						"isalnum",
						"isalpha",
						"isdigit",
						"islower",
						"isspace",
						"istitle",
						"isupper",
						"join",
						"len",
						"ljust",
						"lower",
						"lstrip",
						"partition",
						"replace",
						"repr",
						"rfind",
						"rindex",
						"rjust",
						"rpartition",
						"rsplit",
						"rstrip",
						"split",
						"splitlines",
						"startswith",
						"str",
						"strip",
						"swapcase",
						"title",
						"translate",
						"upper",
						"zfill"
					];
					// The slice operator has a null module name and is not a function, so its text
					// is whatever QueryQualifiedName returns for it.
					pyOperatorNames =
					[
						"[:]"
					];
					break;
				default:
					// Categories other than the three above return before any entry is built.
					return Array.Empty<ScriptEvaluatorCodeInserter>();
			}

			var inserters = new List<ScriptEvaluatorCodeInserter>();
			// Snippets set only the code-block text, with InsertAtPosIntoCodeBlock, unlike member
			// entries, which set only the single-line text.
			foreach (var (displayName, insertText) in pySnippets)
				inserters.Add(new ScriptEvaluatorCodeInserter(catFilter, displayName, displayName, null, null, insertText, ScriptingLanguageType.Python, ScriptUpdateAction.InsertAtPosIntoCodeBlock));

			// Built-in names get an empty module name and operators a null one. QueryQualifiedName
			// decides how each is shown. Built-ins, math members and operators are all turned
			// into entries here.
			var allFns = pyBuiltinFnNames.Select(n => new PyMemberInfo(string.Empty, n, true)).ToList();
			var allMathFns = pyMathModFnNames.Select(n => new PyMemberInfo("math", n, true)).ToList();
			var allConsts = pyMathModConstNames.Select(n => new PyMemberInfo("math", n, false)).ToList();
			var allOperators = pyOperatorNames.Select(n => new PyMemberInfo(null, n, false)).ToList();
			List<PyMemberInfo> memberInfos = [.. allFns, .. allMathFns, .. allConsts, .. allOperators];

			foreach (var inserterInfo in memberInfos)
			{
				var memberName = ScriptEvaluatorBuilderUtility.QueryQualifiedName(inserterInfo.memberName, inserterInfo.moduleName, true);
				var text = memberName;
				if (inserterInfo.isFn)
					text = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperatorAndArgs(text, inserterInfo.args);
				// Key is the qualified name. Display name and single-line text are the same
				// string, which includes the call operator and arguments for functions.
				inserters.Add(new ScriptEvaluatorCodeInserter(catFilter, memberName, text, null, text, null, ScriptingLanguageType.Python, ScriptUpdateAction.InsertAtPosIntoEither));
			}

			return inserters.ToArray();

		}

		/// <summary>
		/// Solution entries depend on the profile, the result data type, the element type, the edge
		/// direction and whether the attribute is the element type's default. Every entry added
		/// here uses ReplaceBoth.
		/// </summary>
		private static ScriptEvaluatorCodeInserter[] QueryPythonFunctionCategoryCodeInserters(EvaluatorAssignmentContextInfo ctxtInfo)
		{
			var indent = ScriptEvaluatorBuilderUtility.DefaultIndentToken;
			var indent2 = indent + indent;
			var newLine = ScriptEvaluatorBuilderUtility.ScriptNewLine;
			// All gating below compares this primitive type, so a result type that is neither
			// Numeric nor Boolean gets no solution entries.
			var dataType = ScriptEvaluatorQueryableItem.QueryPrimitiveDataType(ctxtInfo.resultDataType);

			var result = new List<ScriptEvaluatorCodeInserter>();

			if (ctxtInfo.profile == EvaluatorType.FieldScript)
			{
				var displayName1 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Oneway;
				var description1 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Oneway_Description;
				var isDirectionTowardsEdgeVector = "!Field! in ('N', 'TF', 'T')";
				var notisDirectionTowardsEdgeVector = "!Field! in ('N', 'FT', 'F')";
				// Picks the first tuple only for esriNEDAlongDigitized. Any other direction picks
				// the second, although None is filtered out before the entry is added.
				var code1 = (ctxtInfo.edgeDirType == esriNetworkEdgeDirection.esriNEDAlongDigitized) ? isDirectionTowardsEdgeVector : notisDirectionTowardsEdgeVector;
				// The adorned text is built unconditionally. The entry is added only for Boolean
				// results on edges with a direction other than None.
				var commentBlock1Adorned = AdornPythonFunctionCategoryCode(description1, code1, true);
				if (dataType == QueryableItemDataType.Boolean && ctxtInfo.eltType == esriNetworkElementType.esriNETEdge && ctxtInfo.edgeDirType != esriNetworkEdgeDirection.esriNEDNone)
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "Oneway", displayName1, description1, commentBlock1Adorned, null, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));

				var displayName2 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Reclassify;
				var description2 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Reclassify_Description;
				if (dataType == QueryableItemDataType.Numeric)
				{
					var code2 = "Reclass(!Field!)";
					// Line breaks here are literal CRLF rather than ScriptNewLine. Numeric inputs
					// reach the final "return arg" unless they are None, 0, or in [0, 10), so 5
					// returns 3 and 12 returns 12.
					var commentBlock2 = $"def Reclass(arg):\r\n{indent}if arg is None:\r\n{indent2}return 1\r\n{indent}elif arg == 0:\r\n{indent2}return 2\r\n{indent}elif (arg >= 0 and arg < 10):\r\n{indent2}return 3\r\n{indent}return arg";
					var commentBlock2Adorned = AdornPythonFunctionCategoryCode(description2, commentBlock2, false);
					// The single-line text calls the function, and the code block holds its
					// definition with the description comment.
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "Reclassify", displayName2, description2, code2, commentBlock2Adorned, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));
				}
				else if (dataType == QueryableItemDataType.Boolean)
				{
					// For Boolean results, Reclassify becomes a one-line membership test with no
					// helper function, so only the single-line text is set.
					var code2 = "!Field! not in (None, 0)";
					var commentBlock2Adorned = AdornPythonFunctionCategoryCode(description2, code2, true);
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "Reclassify", displayName2, description2, commentBlock2Adorned, null, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));
				}

				var displayName3 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_SafeSum;
				var description3 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_SafeSum_Description;
				var code3 = "safeSum(!FIELD1!, !FIELD2!)";
				// filter(None, args) drops falsy arguments such as None and 0 before summing, so
				// safeSum(None, 4) gives 4.
				var commentBlock3 = "def safeSum(*args):" + newLine + indent + "return sum(filter(None, args))";
				var commentBlock3Adorned = AdornPythonFunctionCategoryCode(description3, commentBlock3, false);
				if (dataType == QueryableItemDataType.Numeric)
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "SafeSum", displayName3, description3, code3, commentBlock3Adorned, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));
			}
			else if (ctxtInfo.profile == EvaluatorType.ElementScript)
			{
				// Element types other than the three listed map to an empty name, which then
				// prefixes the generated expressions.
				var eltTypeName = ctxtInfo.eltType switch // elt type name but not with scripting enum name but strictly just name of elt type
				{
					esriNetworkElementType.esriNETJunction => "Junction",
					esriNetworkElementType.esriNETEdge => "Edge",
					esriNetworkElementType.esriNETTurn => "Turn",
					_ => string.Empty
				};
				var displayName1 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Valence;
				var description1 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_Valence_Description;
				var commentBlock1 = eltTypeName + ".EdgeCount";
				var commentBlock1Adorned = AdornPythonFunctionCategoryCode(description1, commentBlock1, true);
				// Valence is offered only for Numeric results on junctions.
				if (dataType == QueryableItemDataType.Numeric && ctxtInfo.eltType == esriNetworkElementType.esriNETJunction)
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "Valence", displayName1, description1, commentBlock1Adorned, null, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));

				var displayName2 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_IsInRange;
				var description2 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_IsInRange_Description;
				var code2 = @"isInRange('ATTRIBUTE1', 'PARAM1', 'PARAM2')";
				// The function names are interpolated before string.Format runs. A brace in either
				// name would be read as a format item, and {0} is replaced by eltTypeName.
				var commentBlock2 = string.Format(@"def isInRange(attribute_name, param1_name, param2_name):" + "\r\n" + indent + "compare_value = {0}." + $"{PythonElementScriptEvaluatorParser.GetAttrFnName}(attribute_name)" + "\r\n" + indent + $"low_value = {PythonElementScriptEvaluatorParser.GetParamFnName}(param1_name)" + "\r\n" + indent + $"high_value = {PythonElementScriptEvaluatorParser.GetParamFnName}(param2_name)" + "\r\n" + indent + "return ((low_value is None) or (compare_value >= low_value)) and ((high_value is None) or (compare_value <= high_value))", eltTypeName);
				var commentBlock2Adorned = AdornPythonFunctionCategoryCode(description2, commentBlock2, false);
				// IsInRange is gated only on a Boolean result, with no element-type check.
				if (dataType == QueryableItemDataType.Boolean)
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "IsInRange", displayName2, description2, code2, commentBlock2Adorned, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));

				var displayName3 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn;
				var description3 = ResString.Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn_Description;
				var commentBlock3 = eltTypeName + ".TurnType == esriNTTImplicit";
				var commentBlock3Adorned = AdornPythonFunctionCategoryCode(description3, commentBlock3, true);
				// IsGlobalTurn needs a Boolean result, the turn element type and the default
				// attribute of that type.
				if (dataType == QueryableItemDataType.Boolean && ctxtInfo.eltType == esriNetworkElementType.esriNETTurn && ctxtInfo.isDefaultOfElementType)
					result.Add(new ScriptEvaluatorCodeInserter(CodeInserterCategory.Solution, "IsGlobalTurn", displayName3, description3, commentBlock3Adorned, null, ScriptingLanguageType.Python, ScriptUpdateAction.ReplaceBoth));
			}

			return result.ToArray();
		}

		// catFilter should be Numeric or Text here
		private static ScriptEvaluatorCodeInserter[] QuerySubsetVBScriptStdLibCodeInserters(CodeInserterCategory catFilter)
		{
			if (catFilter == CodeInserterCategory.None)
				return Array.Empty<ScriptEvaluatorCodeInserter>();
			// Only Numeric and Text have lists. Snippet and every other category map to an empty
			// list and return early below.
			List<string> ciNames = catFilter switch
			{
				CodeInserterCategory.Numeric =>
				[
					"Abs",
					"Atn",
					"Cos",
					"Exp",
					"Fix",
					"Int",
					"Log",
					"Sin",
					"Sqr",
					"Tan"
				],
				CodeInserterCategory.Text =>
				[
					"Asc",
					"Chr",
					"InStr",
					"LCase",
					"Left",
					"Len",
					"LTrim",
					"Mid",
					"Replace",
					"Right",
					"RTrim",
					"Space",
					"String",
					"UCase"
				],
				_ => [],
			};

			var results = ciNames;

			if (results.Count == 0)
				return Array.Empty<ScriptEvaluatorCodeInserter>();

			var result = new List<ScriptEvaluatorCodeInserter>();
			foreach (var ciName in ciNames)
			{
				var displayName = ScriptEvaluatorBuilderUtility.AdornFunctionNameWithCallOperator(ciName);
				var assignmentTarget = displayName;
				// Key is the bare function name. Display name and insert text both carry the call
				// operator.
				result.Add(new ScriptEvaluatorCodeInserter(catFilter, ciName, assignmentTarget, null, displayName, null,
													ScriptingLanguageType.VBScript, ScriptUpdateAction.InsertAtPosIntoEither));
			}

			return result.ToArray();
		}

		private static ScriptEvaluatorCodeInserter[] QueryVBScriptFunctionCategoryCodeInserters(EvaluatorAssignmentContextInfo ctxtInfo)
		{
			// VBScript contributes no solution entries for any context.
			return [];
		}

		/// <summary>
		/// args defaults to null, and every standard-library entry built in this file leaves it
		/// null.
		/// </summary>
		internal readonly record struct PyMemberInfo(string? moduleName, string memberName, bool isFn, string? args = null);
	}
}
