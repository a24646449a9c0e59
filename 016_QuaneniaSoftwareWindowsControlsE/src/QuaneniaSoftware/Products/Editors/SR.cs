/*
 * Maps each SRName value to a fixed English message held in a static dictionary. GetString returns
 * the member's own name when the dictionary has no entry, so a member added to SRName without a
 * matching string still yields readable text instead of throwing. CharClass passes two of these
 * messages to the exceptions it throws: one for a reversed range and one for an unknown category
 * name.
 */
using System.Collections.Generic;

namespace QuaneniaSoftware.Products.Editors
{
	/// <summary>The names of the editors library's string resources.</summary>
	public enum SRName
	{
		/// <summary>
		/// Four messages hold a {0} placeholder, one in each ExInvalid member; GetString returns
		/// the stored text as it is and fills in nothing.
		/// </summary>
		ExIntervalsDoNotIntersect,
		ExInvalidEncodedCharacter,
		ExInvalidRegexNodeType,
		ExInvalidRegexOpCode,
		ExInvalidUnicodeCategoryName,
		ExRegexParserInvalidRangeCharacter,
		ExRegexParserInvalidSubstitutionGroupNumber,
		ExRegexParserNoLeftExpressionForBarOperand,
		ExRegexParserNoRangeMinimum,
		ExRegexParserNoRegularExpression,
		ExRegexParserOpenCurlyBraceExpected,
		ExRegexParserUnexpectedCharClassEnd,
		ExRegexParserUnexpectedGroupingConstructEnd,
		ExRegexParserUnexpectedLookBehindConstructEnd,
		ExRegexParserUnexpectedQuotedStringEnd,
		ExRegexParserUnknownGroupingConstruct,
		/// <summary>
		/// This is the only entry whose text is a display label rather than an error message.
		/// </summary>
		UIGradientBrushText,
	}

	/// <summary>The editors library's string resources.</summary>
	internal static class SR
	{
		/// <summary>
		/// The dictionary is built once, when SR is first used. A member with no key here is not an
		/// error: GetString then returns its enum name, such as "ExIntervalsDoNotIntersect" if that
		/// entry were removed.
		/// </summary>
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string>
		{
			[SRName.ExIntervalsDoNotIntersect] = "The intervals do not intersect.",
			[SRName.ExInvalidEncodedCharacter] = "The encoded character '{0}' is not valid.",
			[SRName.ExInvalidRegexNodeType] = "The regular expression node type '{0}' is not valid.",
			[SRName.ExInvalidRegexOpCode] = "The regular expression operation code '{0}' is not valid.",
			[SRName.ExInvalidUnicodeCategoryName] = "The Unicode category name '{0}' is not valid.",
			[SRName.ExRegexParserInvalidRangeCharacter] = "The range character is not valid.",
			[SRName.ExRegexParserInvalidSubstitutionGroupNumber] = "The substitution group number is not valid.",
			[SRName.ExRegexParserNoLeftExpressionForBarOperand] = "There is no expression to the left of the '|' operand.",
			[SRName.ExRegexParserNoRangeMinimum] = "The range has no minimum.",
			[SRName.ExRegexParserNoRegularExpression] = "No regular expression was given.",
			[SRName.ExRegexParserOpenCurlyBraceExpected] = "An opening curly brace was expected.",
			[SRName.ExRegexParserUnexpectedCharClassEnd] = "The character class ends unexpectedly.",
			[SRName.ExRegexParserUnexpectedGroupingConstructEnd] = "The grouping construct ends unexpectedly.",
			[SRName.ExRegexParserUnexpectedLookBehindConstructEnd] = "The look-behind construct ends unexpectedly.",
			[SRName.ExRegexParserUnexpectedQuotedStringEnd] = "The quoted string ends unexpectedly.",
			[SRName.ExRegexParserUnknownGroupingConstruct] = "The grouping construct is not known.",
			[SRName.UIGradientBrushText] = "Gradient",
		};

		/// <summary>Returns the string of the named resource.</summary>
		public static string GetString(SRName name) => Strings.TryGetValue(name, out var text) ? text : name.ToString();
	}
}
