/*
 * Splits the document's text into numbers, words, quoted strings, delimiters and operators, and
 * yields one tag per token, with the classification type taken from the provider. Each call scans
 * from the start of the text rather than from the range's start. It returns only tokens that end
 * after the range's start, and it stops at the first token that starts at or past the range's end.
 * Words found in the keyword set are tagged as keywords, other words as identifiers. Characters
 * that fit no class, such as '@', are skipped without a tag. ReadNumber finds where a number ends.
 */
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Tagging;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Languages.RFxXprsn
{
    /// <summary>
    /// Tags the tokens of a raster function expression (numbers, strings, identifiers, keywords,
    /// operators and delimiters) with the classification types of the language's provider.
    /// </summary>
    public class RFxXprsnTokenTagger : ITagger<ITokenTag>
    {
        // The language's keywords: no file gives its definition; the expressions' logical words and constants.
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.Ordinal) { "and", "or", "not", "True", "False" };

        private const string Delimiters = "()[]{},;";
        private const string Operators = "+-*/%^&|~<>=!.:";

        private readonly ICodeDocument _document;
        private readonly IRFxXprsnClassificationTypeProvider _classificationTypeProvider;

        public RFxXprsnTokenTagger(ICodeDocument document, IRFxXprsnClassificationTypeProvider classificationTypeProvider)
        {
            _document = document;
            _classificationTypeProvider = classificationTypeProvider;
        }

        public IEnumerable<ITokenTag> GetTags(TextRange range)
        {
            // A null text is read as empty, so no tags are returned.
            string text = _document.Text ?? string.Empty;
            int i = 0;
            // Scanning starts at 0 so that a token beginning before the range, such as a quoted
            // string running into it, is still read whole. A token that starts before EndOffset
            // may end past it.
            while (i < text.Length && i < range.EndOffset)
            {
                char c = text[i];
                int start = i;
                IClassificationType type;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                // A dot starts a number only when a digit follows it: ".5" is a number, while the
                // dot in "a.b" goes to the operator branch.
                if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    i = ReadNumber(text, i);
                    type = _classificationTypeProvider.Number;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                        i++;
                    type = Keywords.Contains(text.Substring(start, i - start)) ? _classificationTypeProvider.Keyword : _classificationTypeProvider.Identifier;
                }
                else if (c == '"' || c == '\'')
                {
                    // The string ends at the next quote of the same kind. With no closing quote,
                    // the rest of the text becomes one string token.
                    int end = text.IndexOf(c, i + 1);
                    i = end < 0 ? text.Length : end + 1;
                    type = _classificationTypeProvider.String;
                }
                else if (Delimiters.IndexOf(c) >= 0)
                {
                    i++;
                    type = _classificationTypeProvider.Delimiter;
                }
                else if (Operators.IndexOf(c) >= 0)
                {
                    i++;
                    // two-character operators: ==, !=, <=, >=, **, //
                    if (i < text.Length && (text[i] == '=' && "=!<>".IndexOf(c) >= 0 || text[i] == c && (c == '*' || c == '/')))
                        i++;
                    type = _classificationTypeProvider.Operator;
                }
                else
                {
                    i++;
                    continue;
                }
                // Tokens that end at or before StartOffset are only scanned to keep the position.
                // For "abc+d" with a start of 3, "abc" ends at 3 and is skipped, and "+" (3 to 4)
                // is returned.
                if (i > range.StartOffset)
                    yield return new TokenTag(new TextRange(start, i), type);
            }
        }

        /// <summary>
        /// Returns the index just past the number: digits, an optional fraction, then an exponent
        /// only when a digit follows 'e' and its optional sign. "1.5e+3x" from 0 gives 6. "2e"
        /// gives 1, which leaves "e" to be read as an identifier.
        /// </summary>
        private static int ReadNumber(string text, int i)
        {
            while (i < text.Length && char.IsDigit(text[i]))
                i++;
            if (i < text.Length && text[i] == '.')
            {
                i++;
                while (i < text.Length && char.IsDigit(text[i]))
                    i++;
            }
            if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
            {
                int j = i + 1;
                if (j < text.Length && (text[j] == '+' || text[j] == '-'))
                    j++;
                if (j < text.Length && char.IsDigit(text[j]))
                {
                    i = j;
                    while (i < text.Length && char.IsDigit(text[i]))
                        i++;
                }
            }
            return i;
        }

        /// <summary>
        /// The immutable range and type pair that GetTags yields for each token.
        /// </summary>
        private sealed class TokenTag : ITokenTag
        {
            public TokenTag(TextRange range, IClassificationType classificationType)
            {
                Range = range;
                ClassificationType = classificationType;
            }

            public TextRange Range { get; }
            public IClassificationType ClassificationType { get; }
        }
    }
}
