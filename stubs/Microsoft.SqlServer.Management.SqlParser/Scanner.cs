// Stand-in for the Transact-SQL scanner of the SQL Server script parser library (not served by the
// package registry): splits a script into tokens — comments, strings, quoted and plain identifiers,
// variables, numbers and single-character operators — with the members that the program's files call.
using System;

namespace Microsoft.SqlServer.Management.SqlParser.Parser
{
    /// <summary>The kinds of token that the scanner gives; a single-character operator is given as its character code.</summary>
    public enum Tokens
    {
        EOF = 0,
        TOKEN_ID = 1000,
        TOKEN_VARIABLE = 1001,
        TOKEN_INTEGER = 1002,
        TOKEN_NUMERIC = 1003,
        LEX_END_OF_LINE_COMMENT = 1004,
        LEX_MULTILINE_COMMENT = 1005,
        TOKEN_STRING = 1006,
        TOKEN_QUOTED_ID = 1007,
        LEX_ERROR = 1008,
    }

    /// <summary>Options of the scanner.</summary>
    public class ParseOptions
    {
        /// <summary>Whether double quotes delimit identifiers (else strings).</summary>
        public bool IsQuotedIdentifierSet { get; set; } = true;
    }

    /// <summary>
    /// Scans a Transact-SQL text token by token. The state carried between calls is the depth of a block
    /// comment that the previous source left open (block comments nest), so a text given line by line
    /// scans like the whole.
    /// </summary>
    public class Scanner
    {
        private readonly ParseOptions _options;
        private string _source = string.Empty;
        private int _pos;

        public Scanner(ParseOptions options)
        {
            _options = options ?? new ParseOptions();
        }

        /// <summary>Sets the text to scan, from an offset.</summary>
        public void SetSource(string source, int offset)
        {
            _source = source ?? string.Empty;
            _pos = Math.Max(0, Math.Min(offset, _source.Length));
        }

        /// <summary>
        /// The next token: its kind, and the offsets of its first and last characters. Whitespace is skipped;
        /// at the end of the text the kind is <see cref="Tokens.EOF"/>.
        /// </summary>
        public int GetNext(ref int state, out int start, out int end, out bool isPairMatch, out bool isExecAutoParamHelp)
        {
            isPairMatch = false;
            isExecAutoParamHelp = false;
            if (state > 0 && _pos < _source.Length)
            {
                start = _pos;
                state = ScanBlockComment(state);
                end = _pos - 1;
                return (int)Tokens.LEX_MULTILINE_COMMENT;
            }
            while (_pos < _source.Length && (char.IsWhiteSpace(_source[_pos]) || _source[_pos] == '\0'))
                _pos++;
            start = _pos;
            if (_pos >= _source.Length)
            {
                end = _pos;
                return (int)Tokens.EOF;
            }

            char c = _source[_pos];
            char next = _pos + 1 < _source.Length ? _source[_pos + 1] : '\0';
            Tokens token;
            if (c == '-' && next == '-')
            {
                while (_pos < _source.Length && _source[_pos] != '\n' && _source[_pos] != '\r')
                    _pos++;
                token = Tokens.LEX_END_OF_LINE_COMMENT;
            }
            else if (c == '/' && next == '*')
            {
                _pos += 2;
                state = ScanBlockComment(1);
                token = Tokens.LEX_MULTILINE_COMMENT;
            }
            else if (c == '\'' || ((c == 'N' || c == 'n') && next == '\''))
            {
                if (c != '\'')
                    _pos++;
                token = ScanDelimited('\'', '\'') ? Tokens.TOKEN_STRING : Tokens.LEX_ERROR;
            }
            else if (c == '[')
            {
                token = ScanDelimited('[', ']') ? Tokens.TOKEN_QUOTED_ID : Tokens.LEX_ERROR;
            }
            else if (c == '"')
            {
                bool closed = ScanDelimited('"', '"');
                token = !closed ? Tokens.LEX_ERROR : _options.IsQuotedIdentifierSet ? Tokens.TOKEN_QUOTED_ID : Tokens.TOKEN_STRING;
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
            {
                bool numeric = false;
                while (_pos < _source.Length && (char.IsDigit(_source[_pos]) || _source[_pos] == '.'))
                    numeric |= _source[_pos++] == '.';
                if (_pos < _source.Length && (_source[_pos] == 'e' || _source[_pos] == 'E'))
                {
                    numeric = true;
                    _pos++;
                    if (_pos < _source.Length && (_source[_pos] == '+' || _source[_pos] == '-'))
                        _pos++;
                    while (_pos < _source.Length && char.IsDigit(_source[_pos]))
                        _pos++;
                }
                token = numeric ? Tokens.TOKEN_NUMERIC : Tokens.TOKEN_INTEGER;
            }
            else if (c == '@' || IsIdentifierStart(c))
            {
                _pos++;
                while (_pos < _source.Length && IsIdentifierPart(_source[_pos]))
                    _pos++;
                token = c == '@' ? Tokens.TOKEN_VARIABLE : Tokens.TOKEN_ID;
            }
            else
            {
                _pos++;
                end = start;
                isPairMatch = c == '(' || c == ')';
                return c;
            }
            end = _pos - 1;
            return (int)token;
        }

        /// <summary>Reads to the end of a block comment (or of the text); gives the depth still open.</summary>
        private int ScanBlockComment(int depth)
        {
            while (_pos < _source.Length && depth > 0)
            {
                if (_source[_pos] == '*' && _pos + 1 < _source.Length && _source[_pos + 1] == '/')
                {
                    depth--;
                    _pos += 2;
                }
                else if (_source[_pos] == '/' && _pos + 1 < _source.Length && _source[_pos + 1] == '*')
                {
                    depth++;
                    _pos += 2;
                }
                else
                    _pos++;
            }
            return depth;
        }

        /// <summary>Reads a delimited token whose closing delimiter is escaped by doubling; false when it is not closed.</summary>
        private bool ScanDelimited(char open, char close)
        {
            _pos++;
            while (_pos < _source.Length)
            {
                if (_source[_pos] == close)
                {
                    if (_pos + 1 < _source.Length && _source[_pos + 1] == close)
                    {
                        _pos += 2;
                        continue;
                    }
                    _pos++;
                    return true;
                }
                _pos++;
            }
            return false;
        }

        private static bool IsIdentifierStart(char c) => char.IsLetter(c) || c == '_' || c == '#';

        private static bool IsIdentifierPart(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '@' || c == '$';
    }
}
