using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace PostgreSqlParser
{
    public partial class PostgreSQLParser
    {
        public partial class IdentifierContext
        {
            /// <summary>
            /// The parts of a qualified name, one context a part: "s.v" gives s and v, "v" gives v.
            /// Each part spans its own token, so its Start and Stop give the part's text.
            /// </summary>
            public IdentifierContext[] identifier()
            {
                var parts = new List<IdentifierContext>();
                foreach (var child in children ?? new List<IParseTree>())
                {
                    IToken start, stop;
                    if (child is ITerminalNode terminal)
                    {
                        if (terminal.Symbol.Type == PostgreSQLParser.DOT)
                        {
                            continue;
                        }
                        start = stop = terminal.Symbol;
                    }
                    else
                    {
                        var keyword = (ParserRuleContext)child;
                        start = keyword.Start;
                        stop = keyword.Stop;
                    }
                    var part = new IdentifierContext(this, invokingState) { Start = start, Stop = stop };
                    part.AddChild(new TerminalNodeImpl(start));
                    parts.Add(part);
                }
                return parts.ToArray();
            }
        }
    }
}
