/*
 * Checks that the PostgreSQL lexer and parser accept table, select and view statements, and that
 * their trees can be read back through a listener, a visitor and the typed context accessors. Each
 * test builds its parser through Parse, which sends diagnostics to writers the test then inspects.
 * Source text is cut out of contexts with Text, so spacing and quoting stay as written. The
 * malformed-input theory checks the other side: bad input must leave text in the lexer writer or
 * the parser writer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using PostgreSqlParser;
using Xunit;

namespace Tests.PostgreSqlParser
{
    public class PostgreSqlParserTests
    {
        // Lexer and parser are set up the way the database layer does it: every message goes to
        // an error writer, and any text there counts as a failure.
        private static PostgreSQLParser Parse(string sql, StringWriter lexerErrors, StringWriter parserErrors)
        {
            // The second writer takes ordinary output and is thrown away; only the error writer is
            // one the caller keeps and reads.
            var lexer = new PostgreSQLLexer(new AntlrInputStream(sql), new StringWriter(), lexerErrors);
            return new PostgreSQLParser(new CommonTokenStream(lexer), new StringWriter(), parserErrors);
        }

        /// <summary>
        /// Cuts the source from the first character of the start token to the last character of the
        /// stop token, so whitespace survives. GetText joins tokens without it, which is why a
        /// column reads geometry(LineString,4326) while Text gives "a, b".
        /// </summary>
        private static string Text(string sql, ParserRuleContext context) =>
            sql.Substring(context.Start.StartIndex, context.Stop.StopIndex - context.Start.StartIndex + 1);

        /// <summary>
        /// Keeps the create-table context and, in walk order, each column definition and table
        /// constraint, so Seen follows source order.
        /// </summary>
        private class TableListener : PostgreSQLParserBaseListener
        {
            public readonly List<string> Seen = new List<string>();
            public PostgreSQLParser.Create_table_stmtContext Table;

            public override void EnterCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context) => Table = context;
            public override void EnterColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context) =>
                Seen.Add("column " + context.column_name().GetText() + " " + context.data_type().GetText());
            public override void EnterTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context) =>
                Seen.Add("constraint " + context.identifier().GetText());
        }

        private class SelectVisitor : PostgreSQLParserBaseVisitor<PostgreSQLParser.StmtContext>
        {
            public PostgreSQLParser.Select_stmtContext TopSelect;
            public int Selects;

            public override PostgreSQLParser.StmtContext VisitSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context)
            {
                Selects++;
                // Every select is counted, but only one whose parent rule has index 1 becomes
                // TopSelect; the test expects the outer query here, not the select nested in the
                // IN list.
                if (context.Parent.RuleIndex == 1)
                {
                    TopSelect = context;
                }
                // Going on into the children is what reaches the subquery; returning without it
                // would leave Selects at 1.
                return VisitChildren(context);
            }
        }

        [Fact]
        public void CreateTableIsWalkedByTheListener()
        {
            var sql = "CREATE TABLE public.roads (id serial PRIMARY KEY, \"Name\" varchar(100) NOT NULL, " +
                      "shape geometry(LineString, 4326), data text, CONSTRAINT roads_uq UNIQUE (\"Name\"));";
            var lexerErrors = new StringWriter();
            var parserErrors = new StringWriter();
            var parser = Parse(sql, lexerErrors, parserErrors);
            var listener = new TableListener();

            // root() parses the whole input, and the walker fires the Enter methods before the
            // assertions read the listener.
            ParseTreeWalker.Default.Walk(listener, parser.root());

            Assert.Equal("", lexerErrors.ToString() + parserErrors.ToString());
            Assert.Equal(new[] { "public", "roads" }, listener.Table.name_().identifier().identifier().Select(p => Text(sql, p)));
            Assert.Equal(new[]
            {
                "column id serial", "column \"Name\" varchar(100)", "column shape geometry(LineString,4326)",
                "column data text", "constraint roads_uq",
            }, listener.Seen);
        }

        [Fact]
        public void SelectWithWhereIsFoundByTheVisitor()
        {
            var sql = "select a, b as c from s.t where a = 1 and b in (select x from u where y > 2) order by a";
            var lexerErrors = new StringWriter();
            var parserErrors = new StringWriter();
            var visitor = new SelectVisitor();

            var tree = Parse(sql, lexerErrors, parserErrors).stmt();
            visitor.Visit(tree);

            Assert.Equal("", lexerErrors.ToString() + parserErrors.ToString());
            // Two selects are counted: the outer query and the subquery inside IN (...).
            Assert.Equal(2, visitor.Selects);
            Assert.Equal(sql, Text(sql, visitor.TopSelect));
            Assert.Equal("where a = 1 and b in (select x from u where y > 2)", Text(sql, visitor.TopSelect.where_clause()));
        }

        [Fact]
        public void ViewStatementsGiveTheirNamesAndOptions()
        {
            var view = "CREATE OR REPLACE TEMP RECURSIVE VIEW \"My Schema\".v_roads (a, b) WITH (security_barrier=true) " +
                       "AS SELECT id, name FROM roads WHERE id > 10 WITH CASCADED CHECK OPTION";
            // The error writers are thrown away here, so this test reads the tree without checking
            // diagnostics; the cast needs the first child of create_stmt to be the view context
            // and throws otherwise.
            var view1 = (PostgreSQLParser.Create_view_stmtContext)Parse(view, new StringWriter(), new StringWriter())
                .stmt().create_stmt().GetChild(0);

            Assert.NotNull(view1.TEMP());
            // TEMP and TEMPORARY are separate tokens, so only the spelling that was written is
            // present.
            Assert.Null(view1.TEMPORARY());
            Assert.NotNull(view1.RECURSIVE());
            Assert.Equal("CASCADED", view1.CASCADED().GetText());
            Assert.Equal(new[] { "\"My Schema\"", "v_roads" }, view1.name_().identifier().identifier().Select(p => Text(view, p)));
            Assert.Equal("a, b", Text(view, view1.name_list()));
            Assert.Equal("security_barrier=true", Text(view, view1.option_list()));
            Assert.Equal("WHERE id > 10", Text(view, view1.select_stmt().where_clause()));

            var matview = "CREATE MATERIALIZED VIEW mv (x, y) TABLESPACE fast AS SELECT count(*), max(id) FROM roads WITH NO DATA";
            var matview1 = (PostgreSQLParser.Create_materialized_view_stmtContext)Parse(matview, new StringWriter(), new StringWriter())
                .stmt().create_stmt().GetChild(0);

            // The materialized-view rule exposes labeled fields (tableName, columns,
            // tablespace_name) instead of plain accessors.
            Assert.Equal(new[] { "mv" }, matview1.tableName.identifier().Select(p => Text(matview, p)));
            Assert.Equal("x, y", Text(matview, matview1.columns));
            Assert.Equal("fast", Text(matview, matview1.tablespace_name));
            Assert.NotNull(matview1.NO());
            Assert.NotNull(matview1.DATA());
        }

        [Theory]
        [InlineData("SELECT a FROM WHERE x = 1", false)]
        [InlineData("CREATE VIEW AS SELECT 1", false)]
        [InlineData("SELECT a FROM select", false)]
        [InlineData("SELECT 'unterminated", true)]
        public void MalformedStatementsWriteErrors(string sql, bool lexerError)
        {
            var lexerErrors = new StringWriter();
            var parserErrors = new StringWriter();

            Parse(sql, lexerErrors, parserErrors).stmt();

            // The lexer writer must have text exactly when the case expects a lexing error, as for
            // the unterminated string; in the other cases the parser writer must have text.
            Assert.Equal(lexerError, lexerErrors.ToString().Length > 0);
            Assert.True(lexerError || parserErrors.ToString().Length > 0);
        }
    }
}
