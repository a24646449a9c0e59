/*
 * Turns Python source text into a WPF Paragraph of coloured Runs. string_and_comment.matches first
 * scans the text with a small state machine to find string literals and comments. formatText tags
 * those characters and blanks them in a working copy, then runs the LanguageTags regexes in order
 * over that copy, where the first pattern to claim a span keeps it, and finally run-length encodes
 * the per-character tags. FormatText cuts the text into Runs by those lengths and styles each one
 * from tables that the static constructor fills once. matching_brackets and normalize are separate
 * helpers for pairing brackets and for blanking strings and comments without moving offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal static class PythonHighlighter
    {
        /// <summary>
        /// formatText produces Code, Decorator, String, Comment, IncompleteString, Number, Keyword,
        /// KeywordAsBuiltin, Builtin, Operand and Identifier; the two paren tags appear here only
        /// as keys of BackgroundColors.
        /// </summary>
        public enum eTagName
        {
            Nothing,
            Code,
            Decorator,
            String,
            Comment,
            IncompleteString,
            Number,
            Keyword,
            KeywordAsBuiltin,
            Builtin,
            Operand,
            Identifier,
            MatchingParen,
            NonMatchingParen
        }

        /// <summary>
        /// Each entry is a pattern, the tag it assigns and the group whose span receives the tag;
        /// group 1 is used where the pattern also consumes a neighbouring boundary character that
        /// must stay untagged.
        /// </summary>
        private static readonly List<Tuple<Regex, eTagName, int>> LanguageTags;
        /// <summary>
        /// Code has no entry, so FormatText leaves plain code with the paragraph's inherited
        /// foreground.
        /// </summary>
        private static readonly Dictionary<eTagName, Brush> Colors;
        private static readonly Dictionary<eTagName, Brush> BackgroundColors;
        private static readonly HashSet<eTagName> BoldTags;
        private static readonly HashSet<eTagName> ItalicTags;

        /// <summary>
        /// Multiline makes ^ match at every line start, and because group 0 is used, any leading
        /// spaces before the @ are tagged Decorator too.
        /// </summary>
        private static readonly Regex ReDecorat = new Regex(@"^ *@[a-z.]+", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        /// <summary>
        /// Group 1 holds optional prefix letters and group 2 the literal; each lazy body stops at
        /// the first closing quote not directly preceded by a backslash, and Singleline lets the
        /// bodies cross line breaks.
        /// </summary>
        internal static readonly Lazy<Regex> ReSnQtStr = new Lazy<Regex>(() =>
        {
            return new Regex(@"([burf]*)("""""".*?(?<!\\)""""""|'''.*?(?<!\\)'''|"".*?(?<!\\)""|'.*?(?<!\\)')", RegexOptions.Singleline);
        });
        /// <summary>
        /// Covers hex, binary, octal and underscore-grouped integers; it runs before ReNumbers2 so
        /// that 0x1F is claimed whole before the decimal pattern could take only its 0.
        /// </summary>
        private static readonly Regex ReNumbers1 = new Regex(@"\b(0[xX][A-Fa-f0-9_]+)|(0[bB][0-1_]+)|(0[oO][0-7_]+)|(\d+(_+\d+)+)\b");
        /// <summary>
        /// Covers decimal integers, floats, exponents and the j suffix; the required ^ or non-word
        /// character in front keeps the digit in a name such as x1 from being tagged, and group 1
        /// excludes that character.
        /// </summary>
        private static readonly Regex ReNumbers2 = new Regex(@"(?:^|\W)((\d+(\.[\d_]*)?|\.\d+)([eE][+-]?\d+)?[jJ]?)");
        /// <summary>
        /// Case-sensitive; longer multi-word forms such as is not in are listed ahead of their
        /// shorter prefixes so the longer alternative is tried first.
        /// </summary>
        private static readonly Regex ReKeyword = new Regex(@"(?:^|\W)(and|as|assert|async +def|await|break|class|continue|def|del|elif|else|except|finally|for|from|global|if|import|in|not +in|is +not +in|is +not|is|lambda|nonlocal|not +in|not|or|pass|raise|return|try|while|with|yield +from|yield)(?:\W|$)");
        /// <summary>
        /// Runs before ReBuiltin, which also lists False, None and True, so those three end up
        /// tagged KeywordAsBuiltin instead.
        /// </summary>
        private static readonly Regex ReKWBuilt = new Regex(@"(?:^|\W)(False|None|True)(?:\W|$)");
        private static readonly Regex ReBuiltin = new Regex(@"(?:^|\W)(ArithmeticError|AssertionError|AttributeError|BaseException|BlockingIOError|BrokenPipeError|BufferError|BytesWarning|ChildProcessError|ConnectionAbortedError|ConnectionError|ConnectionRefusedError|ConnectionResetError|DeprecationWarning|EOFError|Ellipsis|EnvironmentError|Exception|False|FileExistsError|FileNotFoundError|FloatingPointError|FutureWarning|GeneratorExit|IOError|ImportError|ImportWarning|IndentationError|IndexError|InterruptedError|IsADirectoryError|KeyError|KeyboardInterrupt|LookupError|MemoryError|NameError|None|NotADirectoryError|NotImplemented|NotImplementedError|OSError|OverflowError|PendingDeprecationWarning|PermissionError|ProcessLookupError|RecursionError|ReferenceError|ResourceWarning|RuntimeError|RuntimeWarning|StopIteration|SyntaxError|SyntaxWarning|SystemError|SystemExit|TabError|TimeoutError|True|TypeError|UnboundLocalError|UnicodeDecodeError|UnicodeEncodeError|UnicodeError|UnicodeTranslateError|UnicodeWarning|UserWarning|ValueError|Warning|WindowsError|ZeroDivisionError|abs|all|any|ascii|bin|bool|bytearray|bytes|callable|chr|classmethod|compile|complex|copyright|credits|delattr|dict|dir|divmod|enumerate|eval|exec|exit|filter|float|format|frozenset|getattr|globals|hasattr|hash|help|hex|id|input|int|isinstance|issubclass|iter|len|license|list|locals|map|max|memoryview|min|next|object|oct|open|ord|pow|print|property|quit|range|repr|reversed|round|set|setattr|slice|sorted|staticmethod|str|sum|super|tuple|type|vars|zip)(?:\W|$)");
        /// <summary>
        /// Matches a comparison ending in =, a single % + or -, or one or two of * &lt; &gt; such
        /// as ** or &lt;&lt;; a lone = is matched by none of the patterns and stays Code.
        /// </summary>
        private static readonly Regex ReOperand = new Regex(@"([><!=]=|[%+-]|[*><]{1,2})");
        /// <summary>
        /// Runs before ReOperand so that += becomes one Operand span instead of a tagged + followed
        /// by a plain =.
        /// </summary>
        private static readonly Regex ReAssigns = new Regex(@"[+/*%-]{1}=");
        /// <summary>
        /// Runs last, so it only takes names that no earlier pass claimed; a dotted chain such as
        /// os.path.join forms a single span.
        /// </summary>
        private static readonly Regex ReIdentrs = new Regex(@"[a-z_][a-z0-9_]*(?:[.][a-z_][a-z0-9_]*)*", RegexOptions.IgnoreCase);

        /// <summary>
        /// The order of the Add calls sets the tagging priority used by formatText. Several brushes
        /// are read from Application.Current.MainWindow, so the class must first be touched once
        /// the main window exists. Freezing lets one brush instance be shared by every Run.
        /// </summary>
        static PythonHighlighter()
        {
            LanguageTags = new List<Tuple<Regex, eTagName, int>>();
            LanguageTags.Add(Tuple.Create(ReDecorat, eTagName.Decorator, 0));
            LanguageTags.Add(Tuple.Create(ReKeyword, eTagName.Keyword, 1));
            LanguageTags.Add(Tuple.Create(ReKWBuilt, eTagName.KeywordAsBuiltin, 1));
            LanguageTags.Add(Tuple.Create(ReBuiltin, eTagName.Builtin, 1));
            LanguageTags.Add(Tuple.Create(ReNumbers1, eTagName.Number, 0));
            LanguageTags.Add(Tuple.Create(ReNumbers2, eTagName.Number, 1));
            LanguageTags.Add(Tuple.Create(ReAssigns, eTagName.Operand, 0));
            LanguageTags.Add(Tuple.Create(ReOperand, eTagName.Operand, 0));
            LanguageTags.Add(Tuple.Create(ReIdentrs, eTagName.Identifier, 0));

            Colors = new Dictionary<eTagName, Brush>();
            var brush = new SolidColorBrush(Color.FromRgb(0x7b, 0x6c, 0xa7));
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Decorator, brush);
            brush = System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Brown3") as SolidColorBrush;
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.String, brush);
            brush = System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Green5") as SolidColorBrush;
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Comment, brush);
            brush = System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Gray140") as SolidColorBrush;
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Number, brush);
            brush = new SolidColorBrush(Color.FromRgb(153, 76, 0));
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Keyword, brush);
            brush = new SolidColorBrush(Color.FromRgb(0, 85, 171));
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Builtin, brush);
            if (brush.CanFreeze) brush.Freeze();
            // KeywordAsBuiltin reuses the exact brush instance of Builtin, so both render in the
            // same colour.
            Colors.Add(eTagName.KeywordAsBuiltin, brush);
            brush = System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Gray155") as SolidColorBrush;
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Operand, brush);
            brush = new SolidColorBrush(Color.FromRgb(36, 147, 242));
            if (brush.CanFreeze) brush.Freeze();
            Colors.Add(eTagName.Identifier, brush);

            BackgroundColors = new Dictionary<eTagName, Brush>();
            BackgroundColors.Add(eTagName.MatchingParen, System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Gray120") as Brush);
            BackgroundColors.Add(eTagName.NonMatchingParen, System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Red6") as Brush);
            BackgroundColors.Add(eTagName.IncompleteString, System.Windows.Application.Current.MainWindow.TryFindResource("Esri_Orange2") as Brush);

            BoldTags = new HashSet<eTagName>();
            // Only comments render in italics; BoldTags stays empty, so no tag is drawn bold.
            ItalicTags = new HashSet<eTagName>() { eTagName.Comment };
        }

        /// <summary>
        /// Returns the table brush for the tag, or a new default brush created on every call for
        /// tags without one.
        /// </summary>
        public static Brush fg_color(eTagName e)
        {
            if (Colors.TryGetValue(e, out Brush val))
            {
                return val;
            }
            return new SolidColorBrush();
        }

        /// <summary>
        /// Same lookup as fg_color, over the background table that holds the paren and
        /// incomplete-string highlights.
        /// </summary>
        public static Brush bg_color(eTagName e)
        {
            if (BackgroundColors.TryGetValue(e, out Brush val))
            {
                return val;
            }
            return new SolidColorBrush();
        }

        /// <summary>
        /// Returns (openIndex, length) for each properly nested pair, ordered by closing position.
        /// The stack holds the expected closer with the opener's index. For "f(a[1])" the ']' at 5
        /// yields (3,3) and the ')' at 6 yields (1,6). Quotes and comments are not skipped, so
        /// callers wanting those ignored can pass the text through normalize first.
        /// </summary>
        internal static List<Tuple<int, int>> matching_brackets(string txt)
        {
            var stk = new Stack<Tuple<char, int>>();
            var ans = new List<Tuple<int,int>>();
            for (int i = 0, n = txt.Length; i < n; i++)
            {
                char ch = txt[i];
                switch (ch)
                {
                    case '(':
                        stk.Push(Tuple.Create(')', i));
                        break;
                    case '[':
                        stk.Push(Tuple.Create(']', i));
                        break;
                    case '{':
                        stk.Push(Tuple.Create('}', i));
                        break;
                    case ')':
                    case ']':
                    case '}':
                        // A closer that does not match the top is ignored and leaves the stack
                        // unchanged, so "(]" records nothing; openers still on the stack at the
                        // end are dropped.
                        if (stk.Count > 0 && stk.Peek().Item1 == ch)
                        {
                            var p = stk.Pop();
                            ans.Add(Tuple.Create(p.Item2, i - p.Item2 + 1));
                        }
                        break;
                }
            }
            return ans;
        }

        /// <summary>
        /// Null or empty text gives an empty Paragraph. Every Run gets its tag name as a tooltip,
        /// and with add_names that name also becomes Run.Name.
        /// </summary>
        public static Paragraph FormatText(string text, bool add_names = false)
        {
            var arrs = formatText(text);
            var par = new Paragraph();

            {
                int pos = 0;
                // pos is shared by the lambda and advanced per row, which relies on AddRange
                // enumerating the Select once in order; the row lengths sum to the text length, so
                // each Substring stays in bounds.
                par.Inlines.AddRange(arrs.Select(it =>
                {
                    var tag = (eTagName)it[0];
                    var run = new Run(text.Substring(pos, it[1]));
                    if (add_names) run.Name = tag.ToString();
                    run.ToolTip = tag.ToString();
                    if (Colors.TryGetValue(tag, out Brush val))
                    {
                        run.Foreground = val;
                    }
                    if (BackgroundColors.TryGetValue(tag, out val))
                    {
                        run.Background = val;
                    }
                    if (BoldTags.Contains(tag))
                    {
                        run.FontWeight = System.Windows.FontWeights.Bold;
                    }
                    if (ItalicTags.Contains(tag))
                    {
                        run.FontStyle = System.Windows.FontStyles.Italic;
                    }
                    pos += it[1];
                    return run;
                }));
            }
            return par;
        }

        /// <summary>
        /// Returns [tag, length] pairs that cover the text left to right with no gaps.
        /// </summary>
        private static List<int[]> formatText(string text)
        {
            if (string.IsNullOrEmpty(text)) return new List<int[]>();
            // Every character starts as Code, and only Code characters can be claimed by a regex
            // pass below.
            var tags = Enumerable.Repeat(eTagName.Code, text.Length).ToArray();
            var strcomts = string_and_comment.matches(text).ToList();
            var sb = new StringBuilder(text);
            if (strcomts.Count > 0)
            {
                // Replacing strings and comments with spaces stops later regexes from matching
                // inside them while keeping indexes aligned with text; the spaces also count as
                // non-word characters, so boundary checks beside a literal still work.
                foreach (var it in string_and_comment.matches(text).ToList())
                {
                    for (int i = it.Item1, e = it.Item1 + it.Item2; i < e; i++)
                    {
                        tags[i] = it.Item3;
                        sb[i] = ' ';
                    }
                }
            }

            // Each regex scans a snapshot taken before its own pass, so its blanking only affects
            // later patterns; a match touching any already-tagged character is skipped whole,
            // which makes earlier patterns win.
            foreach (var (f, e, i) in PythonHighlighter.LanguageTags)
            {
                foreach (Match mo in f.Matches(sb.ToString()))
                {
                    var m = mo.Groups[i];
                    int a = m.Index, b = a + m.Length;
                    bool ok = false;
                    for (int idx = a; idx < b; idx++)
                    {
                        if (tags[idx] != eTagName.Code)
                        {
                            ok = true;
                            break;
                        }
                    }
                    if (ok) continue;
                    for (int idx = a; idx < b; idx++)
                    {
                        sb[idx] = ' ';
                        char c = text[idx];
                        // Line breaks keep the Code tag even inside a claimed span.
                        if (c != '\r' && c != '\n') tags[idx] = e;
                    }
                }
            }
            {
                // Run-length encodes the tags; tags[0] exists because empty text returned early.
                // For "x = 1" the tags Identifier, Code, Code, Code, Number become [Identifier,1],
                // [Code,3], [Number,1].
                var rows = new List<int[]> { new int[2] { (int)tags[0], 1 } };
                for (int i = 1, n = tags.Length; i < n; i++)
                {
                    int[] it = rows.Last();
                    if (it[0] == (int)tags[i]) it[1]++;
                    else rows.Add(new int[2] { (int)tags[i], 1 });
                }
                return rows;
            }
        }
        public static class string_and_comment
        {
            /// <summary>
            /// Moves a literal's start back over up to two prefix letters from b, r, u and f in
            /// either case; for rb'x' the quote at 2 moves to 1 for b, then to 0 because rb is an
            /// accepted pair.
            /// </summary>
            private static int adjust_prefix_pos(int begin, string txt)
            {
                if (begin == 0) return begin;
                char ch = txt[begin - 1];
                switch(ch)
                {
                    case 'B':
                    case 'R':
                    case 'U':
                    case 'F':
                    case 'b':
                    case 'r':
                    case 'u':
                    case 'f':
                        break;
                    default:
                        return begin;
                }
                begin--;
                if (begin == 0) return begin;
                ch = char.ToLower(ch);
                char ch2 = char.ToLower(txt[begin - 1]);
                // A repeated letter such as bb stops after one letter; only br, rb, fr and rf
                // extend to two.
                if (ch2 == ch) return begin;
                switch (ch2)
                {
                    case 'b':
                        if (ch == 'r') begin--;
                        break;
                    case 'r':
                        if (ch == 'b' || ch == 'f') begin--;
                        break;
                    case 'f':
                        if (ch == 'r') begin--;
                        break;
                }
                return begin;
            }
            /// <summary>
            /// True when the quote character at begin is repeated at the next two positions; the
            /// bound check returns false when fewer than three characters remain.
            /// </summary>
            private static bool is_tripple(int begin, string txt)
            {
                if (begin + 2 >= txt.Length) return false;
                char ch = txt[begin];
                return txt[begin + 1] == ch && txt[begin + 2] == ch;
            }
            /// <summary>
            /// sc is the state: 0 outside, 1 and 2 single-line ' and " strings, 3 and 4 their
            /// triple forms, 5 a comment; e is the start of the open span. Spans are yielded as
            /// (start, length, tag) in text order.
            /// </summary>
            public static IEnumerable<Tuple<int, int, eTagName>> matches(string text)
            {
                if (string.IsNullOrEmpty(text)) yield break;
                int i = 0, n = text.Length;
                int sc = 0, e = -1;
                while (i < n)
                {
                    char c = text[i];
                    switch (c)
                    {
                        // # opens a comment only outside strings; inside a comment further # signs
                        // change nothing.
                        case '#':
                            if (sc == 0)
                            {
                                sc = 5;
                                e = i;
                            }
                            break;
                        case '\'':
                        case '"':
                            bool tripple = is_tripple(i, text);
                            int sc2 = c == '\'' ? 1 : 2;
                            if (tripple)
                            {
                                sc2 += 2;
                            }
                            // Inside a string or comment, a quote of a different kind leaves the
                            // state alone because its sc2 differs from sc.
                            if (sc == 0)
                            {
                                sc = sc2;
                                e = adjust_prefix_pos(i, text);
                                if (tripple) i += 2;
                            }
                            else if (sc == sc2)
                            {
                                if (tripple) i += 2;
                                // The length includes the closing quotes; for 'ab' at 0, e is 0
                                // and the close is at 3, giving length 4.
                                yield return Tuple.Create(e, 1 + i - e, eTagName.String);
                                sc = 0;
                                e = -1;
                            }
                            break;
                        // Only in single-line strings does a backslash consume the next character,
                        // so an escaped quote does not close the literal and an escaped line break
                        // does not end it; triple strings and comments ignore backslashes.
                        case '\\':
                            if (sc > 0 && sc < 3)
                            {
                                if (++i < n && text[i] == '\r') i++;
                                if (i < n && text[i] == '\n') i++;
                            }
                            break;
                        // A line break ends an open single-line string as IncompleteString and a
                        // comment as Comment, with the span stopping before \r\n; "a # hi\r\n"
                        // yields (2,4,Comment).
                        case '\n':
                            if (sc >= 1 && sc <= 2 || sc == 5)
                            {
                                int z = i > 0 && text[i - 1] == '\r' ? i - 1 : i;
                                yield return Tuple.Create(e, z - e, sc == 5 ? eTagName.Comment : eTagName.IncompleteString);
                                sc = 0;
                                e = -1;
                            }
                            break;
                    }
                    i++;
                }
                // Handles a span still open at the end of the text: "x = 'ab" yields
                // (4,3,IncompleteString), and an open triple string runs to the end as
                // IncompleteString.
                if (sc != 0)
                {
                    int z = n;
                    if (sc >= 1 && sc <= 2 || sc == 5)
                    {
                        z = text[z - 1] == '\n' ? z - 1 : z;
                        z = text[z - 1] == '\r' ? z - 1 : z;
                    }
                    yield return Tuple.Create(e, z - e, sc == 5 ? eTagName.Comment : eTagName.IncompleteString);
                }
            }
            /// <summary>
            /// Replaces each span with the same number of spaces, so offsets into the result match
            /// the input; comments_only keeps strings. "f('(')" becomes "f(   )". Null input
            /// returns null, and on any exception the input is returned unchanged because text is
            /// reassigned only after the new string is built.
            /// </summary>
            public static string normalize(string text, bool comments_only = false)
            {
                try
                {
                    var ms = PythonHighlighter.string_and_comment.matches(text).Where(it => (comments_only && it.Item3 == eTagName.Comment) || !comments_only).ToList();
                    if (ms.Count == 0) return text;
                    var sb = new StringBuilder();
                    int point = 0;
                    foreach(var (b, n, _) in ms)
                    {
                        sb.Append(text.Substring(point, b - point));
                        sb.Append(' ', n);
                        point = b + n;
                    }
                    if(point < text.Length)
                    {
                        sb.Append(text.Substring(point));
                    }
                    text = sb.ToString();
                }
                catch
                {
                }
                return text;
            }
        }
    }
}
