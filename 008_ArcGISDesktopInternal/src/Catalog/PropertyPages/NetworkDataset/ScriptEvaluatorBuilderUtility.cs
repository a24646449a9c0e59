/*
 * String and caret helpers for an evaluator script builder. They adorn field names and string
 * literals per scripting language, filter queryable items and code inserters, map network element
 * types to global object and enum names, and check used names against candidates to build
 * localized error messages. The largest part is auto-indentation: InsertIndent or
 * QueryIndentToInsertByInsertPosition hands the text and position to
 * QueryIndentToInsertByCaretPosition. That method splits the text into lines, computes each line's
 * end caret position and leading indent, and passes them to QueryIndentToInsertInternal, which
 * rewrites one line and returns the new document and caret. Caret positions count a line break as
 * one character, while insert positions count "\r\n" as two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public static partial class ScriptEvaluatorBuilderUtility
	{
		internal static string ScriptNewLine = "\r\n";
		internal static readonly int MinSingleIndentSize = 2;
		internal static readonly int DefaultSingleIndentSize = 4;
		/// <summary>
		/// Static initializers run in textual order, so this must stay below
		/// DefaultSingleIndentSize; above it, GetIndent would receive 0 and the token would be
		/// empty. The value is four spaces.
		/// </summary>
		internal static readonly string DefaultIndentToken = GetIndent(DefaultSingleIndentSize);

		internal static readonly char MemberAccessOperatorChar = '.';
		internal static readonly char FnCallStartOperatorChar = '(';
		internal static readonly char FnCallEndOperatorChar = ')';

		/// <summary>
		/// String.Split tries separators in array order at each position, so "\r\n" is consumed as
		/// one break instead of leaving a stray '\r'. A lone '\r' is not a separator and stays in
		/// the text.
		/// </summary>
		private static readonly string[] NewLineStringVariants = new[] { "\r\n", "\n" };

		internal static string GetIndent(int indentSize)
		{
			// Zero or negative sizes yield an empty string, so callers can pass a computed indent
			// that went below zero.
			return indentSize <= 0 ? string.Empty : new string(' ', indentSize);
		}

		internal static string NormalizeCode(string code)
		{
			// A null input becomes empty text. Each tab becomes exactly four spaces with no column
			// alignment, so "\tx" becomes "    x" and "ab\tc" becomes "ab    c".
			if (code == null)
				code = string.Empty;
			else if ((code.Contains('\t')))
			{
				code = code.Replace("\t", DefaultIndentToken);
			}
			return code;
		}

		internal static string AdornQueryableItemLiteral(ScriptingLanguageType languageType, string name, QueryableItemType queryableItemType)
		{
			// Only fields get the language's field delimiters; every other item type, attributes
			// and parameters included, is quoted as a string literal.
			return queryableItemType == QueryableItemType.Field
				? AdornFieldQueryLiteral(languageType, name)
				: AdornStringLiteral(languageType, name);
		}

		internal static string AdornFunctionNameWithCallOperator(string functionName)
		{
			return AdornFunctionNameWithCallOperatorAndArgs(functionName, null);
		}

		internal static string AdornFunctionNameWithCallOperatorAndArgs(string functionName, string args)
		{
			// A blank function name yields an empty string. Blank or whitespace-only args give
			// "name()", and otherwise ("f", "a, b") gives "f(a, b)".
			if (string.IsNullOrWhiteSpace(functionName))
				return string.Empty;
			if (string.IsNullOrWhiteSpace(args))
				return functionName + "()";
			return functionName + "(" + args + ")";
		}

		internal static string QueryQualifiedName(string unqualifiedName, string qualifier, bool useEmptyQualifier)
		{
			// A null or empty name, or a null qualifier, returns the name unchanged. An empty
			// qualifier is prefixed only when useEmptyQualifier is true, which gives ".x"; ("x",
			// "Edge", false) gives "Edge.x".
			if (string.IsNullOrEmpty(unqualifiedName) || qualifier == null)
				return unqualifiedName;
			if (useEmptyQualifier == false && qualifier == string.Empty)
				return unqualifiedName;
			return qualifier + "." + unqualifiedName;
		}

		internal static bool HasAnySubsetQueryableItems(List<ScriptEvaluatorQueryableItem> sourceItems, QueryableItemDataType dataTypeFilter)
		{
			// A null source list gives an empty subset and so false. With the All filter, the
			// result is true for any non-empty list.
			var matchingItems = GetSubsetQueryableItems(sourceItems, dataTypeFilter).ToArray();
			return matchingItems.Length > 0;
		}
		internal static bool HasAnySubsetCodeInserters(List<ScriptEvaluatorCodeInserter> sourceItems, CodeInserterCategory catFilter)
		{
			var matchingItems = GetSubsetCodeInserters(sourceItems, catFilter).ToArray();
			return matchingItems.Length > 0;
		}

		internal static IEnumerable<ScriptEvaluatorQueryableItem> GetSubsetQueryableItems(IEnumerable<ScriptEvaluatorQueryableItem> sourceItems, QueryableItemDataType dataTypeFilter)
		{
			// A null source gives an empty array. All returns a new list holding the same item
			// references, so callers can add or remove entries without changing the source list.
			if (sourceItems == null)
				return Array.Empty<ScriptEvaluatorQueryableItem>();
			if (dataTypeFilter == QueryableItemDataType.All)
				return new List<ScriptEvaluatorQueryableItem>(sourceItems);
			return sourceItems.Where(qi => qi.ItemDataType == dataTypeFilter).ToList();
		}

		internal static IEnumerable<ScriptEvaluatorCodeInserter> GetSubsetCodeInserters(IEnumerable<ScriptEvaluatorCodeInserter> sourceItems, CodeInserterCategory catFilter)
		{
			if (sourceItems == null)
				return Array.Empty<ScriptEvaluatorCodeInserter>();
			if (catFilter == CodeInserterCategory.All)
				return new List<ScriptEvaluatorCodeInserter>(sourceItems);
			return sourceItems.Where(ci => ci.InserterCategory == catFilter).ToList();
		}

		/// <summary>
		/// Query the names of any global element objects for a given element type.
		/// </summary>
		internal static string[] QueryGlobalElementObjectNames(esriNetworkElementType eltTypeOfTarget)
		{
			// Turns expose four global objects, their own and the junction and two edges they
			// involve. Any other element type gets an empty array.
			string[] globalElementObjNames;
			switch (eltTypeOfTarget)
			{
				case esriNetworkElementType.esriNETEdge:
					globalElementObjNames = new[] { "Edge" };
					break;
				case esriNetworkElementType.esriNETJunction:
					globalElementObjNames = new[] { "Junction" };
					break;
				case esriNetworkElementType.esriNETTurn:
					globalElementObjNames = new[] { "Turn", "atJunction", "fromEdge", "toEdge" };
					break;
				default:
					globalElementObjNames = Array.Empty<string>();
					break;
			}
			return globalElementObjNames;
		}

		internal static esriNetworkElementType QueryElementTypeOfGlobalElementObjectName(string name)
		{
			// This is the inverse of QueryGlobalElementObjectNames: "atJunction" maps to a
			// junction, and "fromEdge" and "toEdge" map to an edge. Any name outside that list
			// throws, so callers should pass only names produced there.
			switch (name)
			{
				case "Junction":
				case "atJunction": return esriNetworkElementType.esriNETJunction;
				case "Edge":
				case "fromEdge":
				case "toEdge": return esriNetworkElementType.esriNETEdge;
				case "Turn": return esriNetworkElementType.esriNETTurn;
				default: throw new System.ArgumentOutOfRangeException("name");
			}
		}

		internal static CodeInserterCategory QueryCodeInserterCategoryOfElementType(esriNetworkElementType eltType)
		{
			switch (eltType)
			{
				case esriNetworkElementType.esriNETJunction: return CodeInserterCategory.Junction;
				case esriNetworkElementType.esriNETEdge: return CodeInserterCategory.Edge;
				case esriNetworkElementType.esriNETTurn: return CodeInserterCategory.Turn;
				// Unknown element types map to All, which makes GetSubsetCodeInserters return
				// every inserter.
				default: return CodeInserterCategory.All;
			}
		}

		/// <summary>
		/// Query the names of global enum types (e.g. number constants)
		/// </summary>
		internal static string[] QueryGlobalElementEnumConstTypeNames()
		{
			return new[] { "esriNetworkElementType", "esriNetworkEdgeDirection", "esriNetworkTurnType", "esriNetworkTurnParticipationType" };
		}

		internal static string[] QueryGlobalElementEnumConstValueNames(string enumTypeName)
		{
			// Keys must match the names from QueryGlobalElementEnumConstTypeNames exactly and
			// case-sensitively; any other name gives an empty array.
			switch (enumTypeName)
			{
				case "esriNetworkElementType": return new[] { "esriNETJunction", "esriNETEdge", "esriNETTurn" };
				case "esriNetworkEdgeDirection": return new[] { "esriNEDNone", "esriNEDAlongDigitized", "esriNEDAgainstDigitized" };
				case "esriNetworkTurnType": return new[] { "esriNTTImplicit", "esriNTTExplicit" };
				case "esriNetworkTurnParticipationType": return new[] { "esriNTPTNone", "esriNTPTInterior", "esriNTPTExterior" };
				default: return Array.Empty<string>();
			}
		}

		internal static string[] SplitLines(string inputMultiLine, int splitSize = -1)
		{
			// Null or empty input gives an empty array rather than one empty line, and callers
			// that index lines must allow for that. A trailing break yields a trailing empty
			// element because empty entries are kept.
			if (string.IsNullOrEmpty(inputMultiLine))
				return Array.Empty<string>();
			var inputMultiLineSplit = inputMultiLine.Split(NewLineStringVariants, StringSplitOptions.None);
			// Word-wrapping through SplitLine happens only for a positive splitSize and input with
			// no line breaks; multi-line input is returned split by lines only.
			return (splitSize > 0 && inputMultiLineSplit.Length == 1) ? SplitLine(inputMultiLineSplit.First(), splitSize) : inputMultiLineSplit;
		}

		internal static void InsertIndent(SyntaxEditor editor, bool isTabIndentType, ScriptingLanguageType languageType, string insertCode = null)
		{
			// A null editor is ignored.
			if (editor == null)
				return;

			var selection = editor.GetView(EditorViewPlacement.Active).Selection;

			// The editor's caret offset is used directly as a caret position, in which each line
			// break counts as one character.
			var originalCaretOffset = selection.CaretOffset;
			var indentSnippetInfo = QueryIndentToInsertByCaretPosition(editor.Text, originalCaretOffset, isTabIndentType, languageType, insertCode);

			// A null doc means the indent computation failed, and the editor text and caret are
			// then left untouched. Text is set before the caret so the new offset refers to the
			// new document.
			if (indentSnippetInfo.doc != null)
			{
				editor.Text = indentSnippetInfo.doc;
				selection.CaretOffset = indentSnippetInfo.caretPosToActivateFormatting;
			}
		}

		internal static (string doc, int insertPos) QueryIndentToInsertByInsertPosition(string originalScriptCode, int insertPos, bool isTabIndentType, ScriptingLanguageType languageType, string insertCode = null)
		{
			// The insert position is converted to caret units against the original text, and the
			// returned caret is converted back against the new text, since the two differ. For
			// example, insert position 4 in "a\r\nb" is caret position 3, the end of "b".
			var originalCaretPos = ConvertToCaretPosition(originalScriptCode, insertPos);
			var indentSnippetInfo = QueryIndentToInsertByCaretPosition(originalScriptCode, originalCaretPos, isTabIndentType, languageType, insertCode);
			var scriptCode = indentSnippetInfo.doc;
			var formattingCaretPos = indentSnippetInfo.caretPosToActivateFormatting;
			var formattingInsertPos = ConvertToInsertPosition(scriptCode, formattingCaretPos);
			return (doc: scriptCode, insertPos: formattingInsertPos);
		}

		internal static void NavigateKeyboardFocus(FocusNavigationDirection focusDirection = FocusNavigationDirection.Next)
		{
			// Focus moves from the currently focused element. Nothing happens when nothing has
			// focus or the focused element is not a UIElement.
			TraversalRequest tReq = new TraversalRequest(focusDirection);
			UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
			keyboardFocus?.MoveFocus(tReq);
		}

		internal static int GetNthIndex(string s, char c, int n)
		{
			// n counts occurrences from 1. Null input, n of zero or less, or fewer than n
			// occurrences give -1; ("a.b.c", '.', 2) gives 3.
			if (s == null)
				return -1;
			if (n <= 0)
				return -1;
			int count = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != c) continue;
				count++;
				if (count == n)
					return i;
			}
			return -1;
		}

		internal static char GetFieldQueryOpenLiteralToken(ScriptingLanguageType languageType)
		{
			// Python encloses a field between two '!' and VBScript between '[' and ']'. Any other
			// language gets '\0', meaning no token.
			switch (languageType)
			{
				case ScriptingLanguageType.Python:
					return '!';
				case ScriptingLanguageType.VBScript:
					return '[';
			}
			return '\0';
		}
		internal static char GetFieldQueryCloseLiteralToken(ScriptingLanguageType languageType)
		{
			switch (languageType)
			{
				case ScriptingLanguageType.Python:
					return '!';
				case ScriptingLanguageType.VBScript:
					return ']';
			}
			return '\0';
		}

		internal static char GetPrimaryStringLiteralToken(ScriptingLanguageType languageType)
		{
			// Python's primary quote is ' and its secondary is "; VBScript has only ". Other
			// languages get '\0'.
			switch (languageType)
			{
				case ScriptingLanguageType.Python:
					return '\'';
				case ScriptingLanguageType.VBScript:
					return '"';
			}
			return '\0';
		}
		internal static char GetSecondaryStringLiteralToken(ScriptingLanguageType languageType)
		{
			switch (languageType)
			{
				case ScriptingLanguageType.Python:
					return '"';
			}
			return '\0';
		}


		/// <summary>
		/// Safely find the length of a string, assuming e.g. that all new-lines have length 1 (rather than platform-sensitive new-line token lengths)
		/// NOTE: we use this method so that we don't have to consider platform specifics when dealing with caret offsets.
		/// </summary>
		internal static int SafeLength(string scriptCode, bool areNewLinesAlwaysCountedAsSizeOne = false)
		{
			// Null or empty input has length 0. With the flag set, every '\r' is subtracted,
			// including a lone one, so "a\r\nb" measures 3 instead of 4.
			// QueryIndentToInsertInternal relies on this to advance a caret position by inserted
			// text.
			if (string.IsNullOrEmpty(scriptCode))
				return 0;
			
			var extraLengthDueToNewLines = areNewLinesAlwaysCountedAsSizeOne
					? scriptCode.Count(c => c == '\r')
					: 0;
			return scriptCode.Length - extraLengthDueToNewLines;
		}
		internal static string VerifyUsedFields(string[] usedFieldNames, string[] candidateFieldNames, string[] candidateShapeFieldNames = null)
		{
			// The result is an empty string when either input array is null or every used name is
			// a candidate; otherwise it is a localized error message.
			if (usedFieldNames == null || candidateFieldNames == null)
				return string.Empty;
			// The set's comparer is case-insensitive, and ExceptWith uses it, so "SHAPE" matches
			// candidate "Shape". Duplicate used names collapse to one entry.
			var usedFNs = new HashSet<string>(usedFieldNames, StringComparer.InvariantCultureIgnoreCase);
			usedFNs.ExceptWith(candidateFieldNames);
			if (usedFNs.Count > 0)
			{
				var invalidFieldNamesString = string.Join(StringUtility.DefaultListDelimiter(true, true), usedFNs);
				var supplementalErrorMessage = string.Empty;
				// This test scans all used names, not only the invalid ones. If any of them starts
				// with a shape field name, the supplemental note is added; for example used
				// "Shape.Len" with shape field "Shape" triggers it.
				if (candidateShapeFieldNames != null && usedFieldNames.Where(ufn => candidateShapeFieldNames.Any(cfn => ufn.StartsWith(cfn, StringComparison.InvariantCultureIgnoreCase))).Any())
				{
					supplementalErrorMessage = Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_AdvancedShapeQuerySyntaxNotSupportedByFieldEvaluator;
				}
				return QueryVerifyUsedQueryableItemNamesErrorMessage(QueryableItemType.Field, invalidFieldNamesString, supplementalErrorMessage);
			}
			else
				return string.Empty;
		}
		internal static string VerifyUsedAttributesOrParameters(QueryableItemType itemType, string[] usedQueryableItemNames, string[] candidateQueryableItemNames)
		{
			// Only Attribute and Parameter are checked here; any other item type returns an empty
			// string without validation.
			if (usedQueryableItemNames == null || candidateQueryableItemNames == null || (itemType != QueryableItemType.Attribute && itemType != QueryableItemType.Parameter))
				return string.Empty;
			var usedQINs = new HashSet<string>(usedQueryableItemNames, StringComparer.InvariantCultureIgnoreCase);
			usedQINs.ExceptWith(candidateQueryableItemNames);
			if (usedQINs.Count > 0)
			{
				var invalidQueryableItemNamesString = string.Join(StringUtility.DefaultListDelimiter(true, true), usedQINs);
				return QueryVerifyUsedQueryableItemNamesErrorMessage(itemType, invalidQueryableItemNamesString);
			}
			else
				return string.Empty;
		}
		internal static string QueryVerifyUsedQueryableItemNamesErrorMessage(QueryableItemType itemType, string unexpectedNamesString, string supplementalNamesErrorMessage = null)
		{
			// With no unexpected names there is nothing to report, so the result is empty.
			if (string.IsNullOrEmpty(unexpectedNamesString))
				return string.Empty;
			// An unrecognized item type gets an empty type name in the formatted message.
			var itemTypename = itemType == QueryableItemType.Field
				? Res.TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Field
				: itemType == QueryableItemType.Attribute
					? Res.TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Attribute
					: itemType == QueryableItemType.Parameter
						? Res.TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemType_Parameter
						: string.Empty;
			var errMsg = string.Format(Res.TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_InvalidQueryableItemNamesUsedInCodeFormat2Arg, itemTypename, unexpectedNamesString);
			if (!string.IsNullOrWhiteSpace(supplementalNamesErrorMessage))
			{
				// The supplemental note is joined with Environment.NewLine, not ScriptNewLine,
				// because this text is a message and not script code.
				errMsg += Environment.NewLine + supplementalNamesErrorMessage;
			}
			return errMsg;
		}

		private static ScriptEvaluatorQueryableItem FindQueryableItem(List<ScriptEvaluatorQueryableItem> candidateQueryableItems, QueryableItemType searchType, string searchName)
		{
			// The result is the first item of the requested type whose name matches
			// case-insensitively. An empty name, a null list or no match gives null.
			if (string.IsNullOrEmpty(searchName) || candidateQueryableItems == null)
				return null;
			foreach (var item in candidateQueryableItems)
			{
				if (item.ItemType != searchType)
					continue;
				if (searchName.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase))
				{
					return item;
				}
			}
			return null;
		}

		private static string GetQueryableItemLiteralsInCode(ScriptingLanguageType languageType, string expression, string delimeter, QueryableItemType queryableItemType)
		{
			return string.Empty;
		}

		private static string AdornFieldQueryLiteral(ScriptingLanguageType languageType, string fieldName)
		{
			// A blank field name gives an empty string. For example, Python gives "!Speed!" and
			// VBScript gives "[Speed]", while other languages return the name bare.
			if (string.IsNullOrWhiteSpace(fieldName))
				return string.Empty;
			switch (languageType)
			{
				case ScriptingLanguageType.Python: return "!" + (fieldName ?? string.Empty) + "!";
				case ScriptingLanguageType.VBScript: return "[" + (fieldName ?? string.Empty) + "]";
				default: return fieldName;
			}
		}

		private static string AdornStringLiteral(ScriptingLanguageType languageType, string baseName)
		{
			// A null name is treated as empty, so Python yields two single quotes. Quote
			// characters inside the name are left as they are.
			if (baseName == null)
				baseName = string.Empty;
			switch (languageType)
			{
				case ScriptingLanguageType.Python: return "'" + (baseName ?? string.Empty) + "'";
				case ScriptingLanguageType.VBScript: return "\"" + (baseName ?? string.Empty) + "\"";
				default: return baseName;
			}
		}

		private static (string doc, int caretPosToActivateFormatting) QueryIndentToInsertByCaretPosition(string originalScriptCode, int insertCaretPos, bool isTabIndentType, ScriptingLanguageType languageType, string insertCode = null)
		{
			// SplitLines returns no lines for empty text, so a single empty line is substituted;
			// the caret-to-line mapping and the indexing below need at least one line.
			var codeLines = SplitLines(originalScriptCode, -1);
			if (codeLines.Length == 0)
				codeLines = new[] { string.Empty };
			var endCaretPositions = GetEndCaretPositions(codeLines);

			(var insertLineIndex, var insertLinePos) = ConvertCaretPositionToLineIndexAndPosition(insertCaretPos, endCaretPositions);
			var leadingIndentSizes = GetCodeLinesLeadingIndentSizes(codeLines);

			return QueryIndentToInsertInternal(codeLines, insertLineIndex, insertLinePos, 
				isTabIndentType, endCaretPositions, leadingIndentSizes, 
				languageType, insertCode);
		}

		/// <summary>
		/// The result is (null, -1) when the arrays are missing or differ in length, or when any
		/// step throws. codeLines is changed in place, so the caller must pass an array it owns.
		/// </summary>
		private static (string doc, int caretPos) QueryIndentToInsertInternal(string[] codeLines, 
			int insertLineIndex, int insertLinePos, 
			bool isTabIndentType, int[] endCaretPositions, int[] leadingIndentSizes, 
			ScriptingLanguageType languageType, string insertCode = null)
		{
			var indentCodeInfo = (doc: default(string), caretPos: -1);
			if (codeLines == null || endCaretPositions == null || leadingIndentSizes == null)
				return indentCodeInfo;
			int n = codeLines.Length;
			if (n == 0 || endCaretPositions.Length != n || leadingIndentSizes.Length != n)
				return indentCodeInfo;

			var lineIndex = insertLineIndex;
			var linePos = insertLinePos;
			// A negative caret arrives here as (-1, -1). This step and the next clamp it to the
			// start of the first line.
			if (linePos < 0)
			{
				linePos = 0;
				lineIndex -= 1;
			}
			if (lineIndex < 0)
			{
				lineIndex = 0;
				linePos = 0;
			}
			if (lineIndex >= n)
			{
				lineIndex = n - 1;
				linePos = endCaretPositions.Last();
			}
			var line = codeLines[lineIndex];

			// Tab indents and blank insert codes don't insert any code:
			if (isTabIndentType || string.IsNullOrWhiteSpace(insertCode))
				insertCode = null;
			// The line is split at the caret. The two flags record whether only whitespace lies
			// before the caret and whether only whitespace lies after it.
			var lineStartToCaretPos = line.Substring(0, linePos);
			var danglingLineStartWS = !lineStartToCaretPos.Any(c => !char.IsWhiteSpace(c));
			var lineCaretToEOL = line.Substring(linePos, line.Length - linePos);
			var danglingCaretToEOLWS = !lineCaretToEOL.Any(c => !char.IsWhiteSpace(c));

			if (isTabIndentType == false)
			{
				/// Move to the absolute beginning on the line (dropping the leading whitespace)
				if (danglingLineStartWS == true)
					linePos = 0;
				/// Move to the end of the line
				else if (danglingCaretToEOLWS || insertCode != null)
				{
					// When the rest of the line is blank or there is code to insert, work moves to
					// the end of the line, so inserted code goes after the line instead of
					// splitting it.
					linePos = FindLinePositionOfEOL(lineIndex, endCaretPositions);
				}
			}

			string doc = null;
			int caretPos = -1;
			var indentCode = string.Empty;

			try
			{
				// The document's indent unit is taken as the smallest leading indent of at least
				// MinSingleIndentSize columns, with a default of 4. For example, indents 0, 4 and
				// 8 give 4, and indents 3 and 6 give 3. Blank and comment lines are -1 and are
				// ignored.
				var activeIndentSizes = leadingIndentSizes.Where(sz => sz >= MinSingleIndentSize).ToArray();
				var minActiveSingleIndentSize = DefaultSingleIndentSize;
				if (activeIndentSizes.Length > 0)
					minActiveSingleIndentSize = activeIndentSizes.Min();
				var defaultSingleIndentString = GetIndent(minActiveSingleIndentSize);

				var lineCaretSuffix = lineCaretToEOL;

				if (isTabIndentType)
				{
					/// add a single indent at the caret
					indentCode = defaultSingleIndentString;
				}
				else // we assume it's one of the indent types based on indenting by SingleIndentSize
				{
					var prevCodeLineIndex = -1;
					// The reference line is the caret line when it holds code and the caret is
					// past column 0. Otherwise it is the nearest earlier line with code, skipping
					// blank and comment lines; with none, the indent stays 0.
					if (leadingIndentSizes[lineIndex] >= 0 && linePos > 0)
						prevCodeLineIndex = lineIndex;
					else
					{
						for (var testIndex = lineIndex - 1; testIndex >= 0; testIndex--)
						{
							if (leadingIndentSizes[testIndex] >= 0)
							{
								prevCodeLineIndex = testIndex;
								break;
							}
						}
					}

					var indentSize = 0;
					if (prevCodeLineIndex >= 0)
					{
						indentSize = leadingIndentSizes[prevCodeLineIndex];
						// An indent that is not a multiple of the unit is kept as is without
						// adjustment. For example, with unit 4 a reference "    if x:" at indent 4
						// gets +1 and becomes 8.
						if (indentSize >= 0 && indentSize % minActiveSingleIndentSize == 0)
						{
							var adjustment = GetRelativeSingleIndentCountAdjustment(codeLines[prevCodeLineIndex],
								prevCodeLineIndex == lineIndex,
								linePos,
								languageType
							);
							indentSize += adjustment * minActiveSingleIndentSize;
						}
					}
					// A return line at indent 0 would compute -4, so the indent is clamped to
					// zero.
					if (indentSize < 0)
						indentSize = 0;
					var leadingIndentString = GetIndent(indentSize);
					var caretPreIndentPostIndentString = string.Empty;

					if (insertCode != null)
						insertCode = AdjustMultiLineIndentation(insertCode, minActiveSingleIndentSize, leadingIndentString);

					var caretPreIndentPostIndentStringRequiresEOLBeforeIndent = false;
					var caretPreIndentPostIndentStringRequiresEOLAfterIndent = false;
					if (isTabIndentType == false)
					{
						// A break goes before the new text unless code is inserted at column 0. A
						// break goes after inserted code when it lands at column 0 of a non-blank
						// line, which pushes that line down. Without inserted code, the new line
						// gets only the computed indent.
						caretPreIndentPostIndentStringRequiresEOLBeforeIndent = (insertCode == null) || (linePos > 0);
						caretPreIndentPostIndentStringRequiresEOLAfterIndent = (insertCode != null) && (linePos == 0) && (string.IsNullOrEmpty(line.Substring(linePos, line.Length - linePos).Trim()) == false);

						if (caretPreIndentPostIndentStringRequiresEOLBeforeIndent)
							caretPreIndentPostIndentString = ScriptNewLine;

						if (insertCode != null)
						{
							caretPreIndentPostIndentString += insertCode;
							if (caretPreIndentPostIndentStringRequiresEOLAfterIndent)
								caretPreIndentPostIndentString += ScriptNewLine;
						}
						else
							caretPreIndentPostIndentString += leadingIndentString;
					}
					indentCode = caretPreIndentPostIndentString;

				}

				// For Enter-style indents the rest of the line is trimmed, so text carried to the
				// new line takes the computed indent instead of its old whitespace. For example,
				// "foo|bar" becomes "foo\r\n    bar".
				var lineCaretPrefix = line.Substring(0, linePos);
				lineCaretSuffix = line.Substring(linePos, line.Length - linePos);
				if (isTabIndentType == false)
					lineCaretSuffix = lineCaretSuffix.Trim();

				// The caret position is the line's original start plus linePos. Counting the
				// inserted text with one unit per break places the caret after the new indent. For
				// example, "if x:" with the caret at 5 becomes "if x:\r\n    " with caret 5 + 5 =
				// 10.
				linePos += SafeLength(indentCode, true);
				line = lineCaretPrefix + indentCode + lineCaretSuffix;
				codeLines[lineIndex] = line;
				// Rejoining with ScriptNewLine turns every "\n"-only break in the original text
				// into "\r\n".
				doc = string.Join(ScriptNewLine, codeLines);
				caretPos = ConvertLineIndexAndPositionToCaretPosition(lineIndex, linePos, endCaretPositions);
			}
			catch
			{
				// Any failure, such as an out-of-range Substring, yields the (null, -1) result,
				// which callers treat as no change.
				return indentCodeInfo;
			}
			return (doc: doc, caretPos: caretPos);
		}
		/// <summary>
		/// Each entry is the caret position just past a line's last character, with one unit per
		/// line break. For example, ["ab", "", "c"] gives [2, 3, 5]. Null or empty input gives
		/// null.
		/// </summary>
		private static int[] GetEndCaretPositions(string[] codeLines)
		{
			if (codeLines == null || codeLines.Length == 0)
				return null;
			var result = new int[codeLines.Length];
			int lineNum = -1;
			int curCursorOffset = -1;// pre-incremented for 1st codeLine
			foreach (var line in codeLines)
			{
				lineNum++;
				curCursorOffset++; // Skip over the end of the last line (and don't double-up content on the 1st line)
				curCursorOffset += line.Length;
				result[lineNum] = curCursorOffset;
			}
			return result;
		}

		private static int ConvertToCaretPosition(string scriptCode, int insertPos)
		{
			return ConvertCaretOrInsertPositionToOther(scriptCode, insertPos, false);
		}

		private static int ConvertToInsertPosition(string scriptCode, int caretPos)
		{
			return ConvertCaretOrInsertPositionToOther(scriptCode, caretPos, true);
		}

		private static int ConvertCaretOrInsertPositionToOther(string scriptCode, int fromValue, bool isFromValueCaretPos) // true: from caret to insert; false: from insert to caret
		{
			// Caret positions count "\r\n" as a single character, insert positions count both characters.
			if (string.IsNullOrEmpty(scriptCode))
				return 0;

			int curCaretPos = 0; // "\r" + "\n" counts as one character
			int curInsertPos = 0;   // "\r" + "\n" counts as two characters
			// The loop stops when the running count in the source units reaches the target, and a
			// target past the end yields the totals for the whole string. Every '\r' counts only
			// as an insert character. For example, caret 2 in "a\r\nb" becomes insert position 3.
			for (int i = 0; i < scriptCode.Length; i++)
			{
				if (isFromValueCaretPos && curCaretPos == fromValue ||
					(isFromValueCaretPos == false && curInsertPos == fromValue))
					break;

				curInsertPos++;
				if (scriptCode[i] != '\r')
					curCaretPos++;
			}
			if (isFromValueCaretPos == false)
				return curCaretPos;
			else
				return curInsertPos;
		}

		private static (int lineIndex, int linePos) ConvertCaretPositionToLineIndexAndPosition(int caretPos, int[] endCaretPositions)
		{
			var result = (lineIndex: -1, linePos: -1);
			// A negative caret or missing line ends gives (-1, -1).
			if (caretPos < 0 || endCaretPositions == null)
				return result;
			int lineIndex = -1;
			int linePos = -1;

			if (caretPos < 0)
				caretPos = 0;
			int n = (endCaretPositions != null ? endCaretPositions.Length : 0);
			for (int i = 0; i < n; i++)
			{
				if ((caretPos <= endCaretPositions[i]) ||
					(i == n - 1))
				{
					int prevLinePos = i > 0 ? endCaretPositions[i - 1] : -1;
					lineIndex = i;
					linePos = Math.Min(caretPos, endCaretPositions[i]) - (prevLinePos + 1);
					break;
				}
			}
			return (lineIndex: lineIndex, linePos: linePos);
		}

		private static int FindStartCaretPosition(int lineIndex, int[] endCaretPositions)
		{
			if (lineIndex < 0 || endCaretPositions == null || lineIndex >= endCaretPositions.Length)
				return -1;
			// A line starts one past the previous line's end, which skips that line's break; the
			// first line starts at 0.
			int prevLinePos = lineIndex > 0 ? endCaretPositions[lineIndex - 1] : -1;
			return prevLinePos + 1;
		}

		private static int ConvertLineIndexAndPositionToCaretPosition(int lineIndex, int linePos, int[] endCaretPositions)
		{
			if (lineIndex < 0 || linePos < 0 || endCaretPositions == null || lineIndex >= endCaretPositions.Length)
				return -1;
			return FindStartCaretPosition(lineIndex, endCaretPositions) + linePos;
		}

		private static int FindLinePositionOfEOL(int lineIndex, int[] endCaretPositions)
		{
			if (lineIndex < 0 || endCaretPositions == null || lineIndex >= endCaretPositions.Length)
				return -1;
			int prevLinePos = (lineIndex > 0) ? endCaretPositions[lineIndex - 1] : -1;
			return (endCaretPositions[lineIndex] - prevLinePos) - 1;
		}

		private static int[] GetCodeLinesLeadingIndentSizes(string[] codeLines)
		{
			var leadingIndentSizes = new int[codeLines.Length];
			int curIndex = -1;
			foreach (var line in codeLines)
			{
				// Leading whitespace is counted with each tab worth four columns, so "\t  x"
				// measures 3 + 3 = 6.
				var existingLeadingWSChars = line.TakeWhile(c => char.IsWhiteSpace(c)).Count();
				var existingWSPreCartCharsSoFar = line.Substring(0, existingLeadingWSChars);
				/// Count a '\t' char as 4 chars (itself plus 3 extra)
				var indentCharSize = (existingLeadingWSChars + (3 * existingWSPreCartCharsSoFar.Count(c => c == '\t')));
				// Empty lines, whitespace-only lines and lines whose first code character is '#'
				// get -1. This keeps them out of reference-line selection and indent-unit
				// inference.
				if (line.Length == 0
					|| existingLeadingWSChars == line.Length
					|| line[existingLeadingWSChars] == '#')
				{
					///Blank and comment lines have an indeterminate indent
					indentCharSize = -1;
				}

				leadingIndentSizes[++curIndex] = indentCharSize;
			}
			return leadingIndentSizes;
		}

		private static int GetRelativeSingleIndentCountAdjustment(string relativeCodeLine, bool isRelativeLineInsertCodeLine, int actualInsertLinePos, ScriptingLanguageType languageType)
		{
			// Only Python changes indent. The result is -1 after a return statement, +1 after a
			// line ending in ':', and 0 otherwise.
			if (languageType != ScriptingLanguageType.Python)
			{
				return 0;
			}
			var trimmedCodeLine = relativeCodeLine.Trim();
			var isReturnLine = trimmedCodeLine.StartsWith("return", StringComparison.InvariantCulture);
			// The colon is tested on the trimmed line, so a line ending in ':' followed by a
			// trailing comment does not count.
			var doesNeedIndentAdjustment = trimmedCodeLine.EndsWith(':'); // inside Python code, this is either a dictionary or an expression that defines new indent area

			if (isReturnLine)
			{
				var returnCharPos = relativeCodeLine.IndexOf("return", StringComparison.InvariantCulture);
				if (returnCharPos < 0)
					isReturnLine = false;
				else if (isRelativeLineInsertCodeLine)
				{
					var pastReturnCharPos = returnCharPos + "return".Length;
					var charPastReturn = '\0';
					if (pastReturnCharPos != relativeCodeLine.Length)
						charPastReturn = relativeCodeLine[pastReturnCharPos];
					var pastReturnIsWS = char.IsWhiteSpace(charPastReturn);
					var pastReturnIsComment = charPastReturn == '#';
					/// We need to make sure it's a proper return call:
					if ((pastReturnCharPos != relativeCodeLine.Length) && (pastReturnIsWS == false) && (pastReturnIsComment == false))
					{
						// it isn't a proper return call
						isReturnLine = false;
					}
					/// Make sure the return fully precedes the insert line position:
					else if (pastReturnCharPos > actualInsertLinePos)
						isReturnLine = false;
				}
			}
			if (doesNeedIndentAdjustment)
			{
				var lastColonCharPos = relativeCodeLine.LastIndexOf(':');
				if (lastColonCharPos < 0)
					doesNeedIndentAdjustment = false;
				else if (isRelativeLineInsertCodeLine)
				{
					var followingComponentCharPos = lastColonCharPos + 1;
					var charAfterComponent = '\0';
					if (followingComponentCharPos != relativeCodeLine.Length)
						charAfterComponent = relativeCodeLine[followingComponentCharPos];
					var afterComponentIsWS = char.IsWhiteSpace(charAfterComponent);
					var afterComponentIsComment = charAfterComponent == '#';
					/// We need to make sure it's a valid indent area call:
					if ((followingComponentCharPos != relativeCodeLine.Length) && (afterComponentIsWS == false) && (afterComponentIsComment == false))
					{
						doesNeedIndentAdjustment = false;
					}
					/// Make sure the colon fully precedes the insert line position:
					else if (followingComponentCharPos > actualInsertLinePos)
						doesNeedIndentAdjustment = false;
				}
			}

			// A line that both starts with return and ends with ':' cancels out and keeps its
			// level.
			if (isReturnLine && doesNeedIndentAdjustment)
			{
				isReturnLine = false;
				doesNeedIndentAdjustment = false;
			}
			if (isReturnLine)
			{
				/// Return lines pull back one indent:
				return -1;
			}
			else if (doesNeedIndentAdjustment)
			{
				// keys, methods, and function defs all should get an extra indent at every level:
				return 1;
			}
			else
			{
				// Otherwise, leave the line's indentation at the same level(not necessarily 0 or 1):
				return 0;
			}
		}

		private static string AdjustMultiLineIndentation(string inputMultiLine, int adjustedSingleIndentSize, string leadingIndentString)
		{
			///1st pass: change all '\t' to ' '.
			inputMultiLine = inputMultiLine.Replace("\t", GetIndent(adjustedSingleIndentSize));
			/// 2nd pass: make sure all indents are at least adjustedSingleIndentSize:
			var adjustedLines = SplitLines(inputMultiLine, -1);
			var leadingIndentSizes = GetCodeLinesLeadingIndentSizes(adjustedLines);

			var minActiveSingleIndentSize = adjustedSingleIndentSize;
			var activeIndentSizes = leadingIndentSizes.Where(sz => sz >= MinSingleIndentSize).ToArray();
			if (activeIndentSizes.Length > 0)
				minActiveSingleIndentSize = activeIndentSizes.Min();

			var adjustedLineStrings = new List<string>();

			for (var i = 0; i < adjustedLines.Length; i++)
			{
				var line = adjustedLines[i];
				var activeIndentSize = leadingIndentSizes[i];
				line = line.Trim();

				if (activeIndentSize > 0)
				{
					var adjustedIndentSize = activeIndentSize / minActiveSingleIndentSize * adjustedSingleIndentSize;
					line = GetIndent(Math.Max(adjustedIndentSize, adjustedSingleIndentSize)) + line;
				}
				line = leadingIndentString + line;
				adjustedLineStrings.Add(line);
			}
			return string.Join(ScriptNewLine, adjustedLineStrings);
		}

		private static string[] SplitLine(string inputSingleLine, int splitSize = 80)
		{
			if (string.IsNullOrEmpty(inputSingleLine))
				return Array.Empty<string>();
			if (splitSize <= 0) // here, 0 is code for just return the original string
				return new[] { inputSingleLine };
			// Input that contains breaks is returned whole, so word-wrapping applies only to a
			// single line.
			var inputSingleLinesplit = SplitLines(inputSingleLine, -1);
			if (inputSingleLinesplit.Length > 1) // more than 1 line found: return the original string
				return new[] { inputSingleLine };
			var splitLines = new List<string>();
			int curIndex = splitSize;
			// Each chunk is at least splitSize characters and is extended to the next space, and
			// that space is dropped. For example, "aaaa bbbb cc" with size 3 gives "aaaa", "bbbb"
			// and "cc". A size at or beyond the length returns the whole string as one chunk.
			while (curIndex >= splitSize)
			{
				string splitMatch;
				var nextSpaceIndex = curIndex < inputSingleLine.Length ? inputSingleLine.IndexOf(' ', curIndex) : -1;
				if (nextSpaceIndex >= 0)
				{
					splitMatch = inputSingleLine.Substring(curIndex - splitSize, (splitSize) + (nextSpaceIndex - curIndex));
					/// Continue right after the space:
					curIndex = nextSpaceIndex + 1 + splitSize;
				}
				else // return the rest of the string (not a string that contains space chars)
				{
					splitMatch = inputSingleLine.Substring(curIndex - splitSize, inputSingleLine.Length - (curIndex - splitSize));
					curIndex = -1;
				}
				splitLines.Add(splitMatch);
			}
			return splitLines.ToArray();
		}
	}
}
