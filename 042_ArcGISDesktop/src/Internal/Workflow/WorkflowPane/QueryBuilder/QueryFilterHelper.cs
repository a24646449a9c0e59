/*
 * Converts between an SQL where clause and a list of filter rows for the jobs query builder. The
 * constructor stores the DBMS connection type, where a negative value means no DBMS, and sets up a
 * schema walker limited to query fields. InitializeSQL has to run first: LoadFieldSchema fills the
 * field lookups that ConvertSQLToGrid, ConvertGridToSQL and GetFieldDomain all read.
 * ConvertSQLToGrid splits the clause into tokens with ParseSQLString and turns each group of
 * tokens into a QueryFilterArgs row. ConvertGridToSQL works the other way, from row view models,
 * and formats dates through JTXUtilities. A failure in either direction gives an empty result.
 */
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Workflow;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    internal class QueryFilterHelper
    {
        /// <summary>
        /// Source of the enumerated fields for LoadFieldSchema and of the coded domains for
        /// GetFieldDomain.
        /// </summary>
        protected SchemaXMLWalker m_schemaWalker;
        /// <summary>
        /// A negative value makes JTXUtilities skip DBMS-specific wrapping, so dates are passed
        /// through as plain text or parsed with DateTime.Parse.
        /// </summary>
        private int dbConnectionType = -1;    // In this class, -1 will signify esriDBMSUnknown which is used as "no db connection present"

        /// <summary>
        /// Keyed by ParentTableAlias plus "." plus FieldAlias, or FieldShortName when the alias is
        /// empty.
        /// </summary>
        private Dictionary<string, SchemaField> m_schemaFieldLookup;
        /// <summary>
        /// Keyed by ParentTable.FieldShortName, e.g. JTX_JOBS.IS_PAPER_JOB. Every field resolution
        /// in this class goes through this lookup.
        /// </summary>
        private Dictionary<string, SchemaField> m_schemaFieldLookupByFieldName;

        public QueryFilterHelper(int dbType)
        {
            // Both lookups start empty. Until LoadFieldSchema runs, every field lookup fails, so
            // ConvertGridToSQL emits nothing and GetFieldDomain returns an empty list.
            m_schemaFieldLookup = new Dictionary<string, SchemaField>();
            m_schemaFieldLookupByFieldName = new Dictionary<string, SchemaField>();

			m_schemaWalker = new SchemaXMLWalker();
			m_schemaWalker.QueryFilter = QueryTypeFilter.Query;	// only show Query fields

            dbConnectionType = dbType;


        }

        /// <summary>
        /// Fills both field lookups first, which the parse and later ConvertGridToSQL and
        /// GetFieldDomain read, then parses.
        /// </summary>
        internal List<QueryFilterArgs> InitializeSQL(string sql)
        {
            LoadFieldSchema();
            List<QueryFilterArgs> argsList = ConvertSQLToGrid(sql);
            return argsList;
        }

        #region public methods
        /// <summary>
        /// For each row whose selected field is known, appends an optional AND/OR keyword, an
        /// optional NOT, the TABLE.FIELD name, the operator and a formatted value. Rows with a null
        /// or unknown field are skipped. For example, a first row with no keyword, numeric field
        /// JTX_JOBS.X, operator "=" and value 5 gives "JTX_JOBS.X = 5".
        /// </summary>
        internal String ConvertGridToSQL(System.Collections.Generic.List<QueryFilterViewModel> rowCollection)
        {
            string sql = "";

            try
            {
                // Go through each row
                foreach(QueryFilterViewModel row in rowCollection)
                {
                    // Check selected field name is exist in the schema walker
                    string selectedFieldName = row.SelectedFilterField;
                    SchemaField sf = null;
                    // The row carries TABLE.FIELD text, which matches this lookup's key format.
                    if (selectedFieldName != null && m_schemaFieldLookupByFieldName.TryGetValue(selectedFieldName + "", out sf))
                    {
                        // The name written to the SQL is rebuilt from the schema rather than taken
                        // from the row text.
                        string fieldName = sf.ParentTable + "." + sf.FieldShortName;
                        string keyword = row.SelectedQueryKeyword;
                        string logicOp = row.SelectedLogicOperator;
                        string val = row.getSelectedValue();
                        // Negated operators are written as NOT before the field. "!=" becomes "NOT
                        // field = value" and "DOES NOT CONTAIN" becomes "NOT field LIKE '%v%'".
                        bool bNegation = (logicOp == "!=" || logicOp == "DOES NOT CONTAIN") ? true : false;

                        // The text is split on parentheses and commas, so "(1, 2)" gives the
                        // entries "1" and " 2". Only datetime fields rebuild listValue. For other
                        // types listValue stays empty and val keeps the typed text, which is only
                        // completed with any missing brackets, so "1,2" becomes "(1,2)".
                        if (!string.IsNullOrEmpty(val) && logicOp == "IN")    // Process multiple entry html string list
                        {
                            string listValue = "";
                            string[] values = val.Split(new Char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            int nValueSize = values.Length;
                            foreach (string subValue in values)
                            {
                                string embeddedVal = subValue.Trim();
                                if (sf.FieldType == "datetime")
                                {
                                    try
                                    {
                                        DateTime tempDt;

                                        // The date is parsed in the current culture and
                                        // reformatted per DBMS. For Oracle the result is
                                        // TO_DATE('MM-dd-yyyy HH:mm:ss', ...), which
                                        // ParseSQLString later strips.
                                        if (DateTime.TryParse(embeddedVal, out tempDt))
                                        {
                                            embeddedVal = JTXUtilities.GenerateDBMSDate(dbConnectionType, tempDt);

                                            if (string.IsNullOrEmpty(embeddedVal))
                                                embeddedVal = string.Format("'{0}'", tempDt.ToString());
                                        }
                                        else
                                            embeddedVal = JTXUtilities.GenerateDBMSDate(dbConnectionType, embeddedVal);

                                        // Each entry ends with ", ". The last delimiter is cut
                                        // once the loop finishes.
                                        listValue += string.Format("{0}, ", embeddedVal);   // I'm doing this because of ','
                                    }
                                    catch (Exception)
                                    {
                                        listValue += string.Format("{0}, ", embeddedVal);   // I'm doing this because of ','
                                    }
                                }
                            }

                            //  Remove the last delimiter ',' from the last parameter
                            if (listValue.Length > 2)
                                val = "(" + listValue.Remove(listValue.Length - 2) + ")";

                            // Parenthesize values
                            if (val[0] != '(')
                                val = val.Insert(0, "(");

                            // Each end is checked on its own, so "(a,b" and "a,b)" are both
                            // completed. val is non-empty here because of the check that chose
                            // this branch.
                            if (val[val.Length - 1] != ')')
                                val = val.Insert(val.Length, ")");

                        }
                        else if (sf.FieldType == "string")
                        {
                            // Embedded quotes are doubled and the value is wrapped in quotes, so
                            // O'Neil becomes 'O''Neil' and a null value becomes ''.
                            val = (true) ? "'" + (val ?? "").Replace("'", "''") + "'" : val;
                            // CONTAINS turns 'abc' into '%abc%' under LIKE. The checks at index 1
                            // and at Length-2 look just inside the quotes, so a % the user already
                            // typed is not doubled. An empty value '' becomes '%', because the
                            // single inserted % satisfies both checks.
                            if (!string.IsNullOrEmpty(val) && (logicOp == "CONTAINS" || logicOp == "DOES NOT CONTAIN"))
                            {
                                logicOp = "LIKE";
                                if (val[1] != '%')
                                    val = val.Insert(1, "%");
                                if (val[val.Length - 2] != '%')
                                    val = val.Insert(val.Length - 1, "%");
                            }
                        }
                        else if (sf.FieldType == "datetime")
                        {
                         
                            try
                            {
                                DateTime tempDt;

                                // Same date handling as for IN entries. When the text does not
                                // parse as a date, it is handed to GenerateDBMSDate as it stands.
                                if (DateTime.TryParse(val, out tempDt))
                                {
                                    val = JTXUtilities.GenerateDBMSDate(dbConnectionType, tempDt);

                                    if (string.IsNullOrEmpty(val))
                                        val = string.Format("'{0}'", tempDt.ToString());
                                }
                                else
                                    val = JTXUtilities.GenerateDBMSDate(dbConnectionType, val);
                            }
                            catch (Exception)
                            {
                                // If formatting throws, the raw value is only quoted.
                                val = "'" + val + "'";
                            }
                             
                        }

                        //  Now everything starts to put together
                        if (!string.IsNullOrEmpty(keyword))
                            sql = sql + " " + keyword + " ";
                        // For example, keyword AND, operator "!=" on numeric field JTX_JOBS.X with
                        // value 5 appends " AND NOT JTX_JOBS.X = 5".
                        sql = sql + ((bNegation) ? "NOT " : "") + fieldName + " " + ((bNegation && (logicOp == "!=")) ? "=" : logicOp) + " " + val;

                    }
                }
            }
            catch (Exception)
            {
                // Any exception discards every row's clause, not just the failing one.
                sql = "";
            }

            return sql;
        }
        #endregion

        #region private methods

        /// <summary>
        /// ParesSQLString
        ///		Procedure for parsing the SQL input string into a queue so
        ///		we parse each section
        /// </summary>
        private Queue<string> ParseSQLString(string sql)
        {
            // Splits the SQL into tokens at spaces that are outside quotes and parentheses. For
            // example, "JTX_JOBS.X = 'a b' AND JTX_JOBS.Y IN (1, 2)" gives JTX_JOBS.X, =, 'a b',
            // AND, JTX_JOBS.Y, IN and (1, 2). Consecutive spaces, or a leading space, produce
            // empty tokens.
            Queue<string> parsedString = new Queue<string>();
            StringBuilder buffer = new StringBuilder();
            bool bSingleQuote = false;
            int nParenCount = 0;


            // Kept so that a regex failure falls back to the unmodified text.
            string sql_backup = (string)sql.Clone();

            //
            //	This conversion needs some major work. Limited to Oracle and Postgress for now
            //	We don't have DBMS type conversion available. Needs help.
            //
            try{
                // These replacements turn TO_DATE('02-01-2020 13:05:00', 'MM-DD-YYYY HH24:MI:SS')
                // and date('02-01-2020 13:05:00') both into '02-01-2020 13:05:00'. That leaves
                // date values as bare quoted strings for ConvertSQLToGrid. The matches are
                // case-sensitive.
                sql = Regex.Replace(sql, @"TO_DATE\(", "");
                sql = Regex.Replace(sql, @", 'MM-DD-YYYY HH24:MI:SS'\)", "");
                sql = Regex.Replace(sql, @"date\((.*?)\)", "$1");
            }catch (Exception ex)
            {
                string str = ex.Message;
                sql = sql_backup;
            }

            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                // Parentheses are counted even inside quotes.
                if (ch == '(')
                    nParenCount++;
                if (ch == ')')
                    nParenCount--;
                // A doubled quote toggles twice, so 'O''Neil' stays one token.
                if (ch == '\'')
                    bSingleQuote = !bSingleQuote;

                // The separating space itself is dropped. Spaces inside quotes or parentheses stay
                // in the token.
                if (!bSingleQuote && (nParenCount == 0) && (ch == ' '))
                {
                    parsedString.Enqueue(buffer.ToString());
                    buffer.Remove(0, buffer.Length);
                }
                else
                    buffer.Append(ch);
            }

            // Flushes the last token, which has no trailing space.
            if (buffer.Length > 0)
            {
                parsedString.Enqueue(buffer.ToString());
                buffer.Remove(0, buffer.Length);
            }

            return parsedString;
        }


        /// <summary>
        /// ConvertSQLToGrid
        /// </summary>
        protected List<QueryFilterArgs> ConvertSQLToGrid(string strSQL)
        {
            // Reads tokens in groups: a connector (skipped for the first row), an optional NOT,
            // TABLE.FIELD, an operator and a value. A malformed group throws, for example when
            // tokens run out or a field has no dot. The catch then returns an empty list, which
            // drops rows parsed earlier too.
            List<QueryFilterArgs> argsList = new List<QueryFilterArgs>();

            try
            {
                // Populate the grid
                if (!string.IsNullOrEmpty(strSQL))
                {
                    bool first = true;
                    string whereCondn = "";
                    bool negation = false;
                    bool like = false;
                    SchemaField sf;
                    Queue<string> parsedString = ParseSQLString(strSQL);

                    while (parsedString.Count > 0)
                    {
                        like = false;
                        // The first row gets an empty AndOr; later rows take the next token as
                        // their connector.
                        QueryFilterArgs queryArgs = new QueryFilterArgs()
                        {
                            ID = Guid.NewGuid(),
                            AndOr = first ? "" : parsedString.Dequeue()                            
                        };

                        // Process a NOT condition
                        whereCondn = parsedString.Peek();
                        // NOT is matched case-insensitively; operator tokens below are matched
                        // case-sensitively.
                        if (string.Compare(whereCondn, "NOT",true) == 0)
                        {
                            negation = true;
                            parsedString.Dequeue();
                        }
                        else
                            negation = false;

                        // Process a query field
                        string[] tableFieldName = parsedString.Dequeue().Split('.');
                        // Only the first two parts are used, so "A.B.C" gives "A.B". A name with
                        // no dot throws and empties the result.
                        queryArgs.Field = string.Format("{0}.{1}", tableFieldName[0], tableFieldName[1]);

                        // Process an operator
                        whereCondn = parsedString.Dequeue();
                        // This mirrors ConvertGridToSQL: NOT with LIKE reads back as "DOES NOT
                        // CONTAIN", and NOT with any other operator reads back as "!=".
                        if (negation)
                        {
                            if (whereCondn == "LIKE")
                            {
                                queryArgs.Operator = "DOES NOT CONTAIN";
                                like = true;
                            }
                            else
                                queryArgs.Operator = "!=";
                        }
                        else
                        {
                            if (whereCondn == "LIKE")
                            {
                                queryArgs.Operator = "CONTAINS";
                                like = true;
                            }
                            else
                                queryArgs.Operator = whereCondn;
                        }

                        // Process a value field
                        string value = parsedString.Dequeue();

                        // Time zone attributes occur with odd syntax between square
                        // brackets '[ -05:00:00 ]' 
                        int brktPos = value.IndexOf('[');
                        // A value containing "[ ... ]" skips date reformatting and gets the plain
                        // quote trimming instead.
                        bool bDisplayLocalTime = (brktPos >= 0
                            && (value.IndexOf(']', brktPos + 1) > 0)); 

                        // Apply special processing to the SQL string
                        if (m_schemaFieldLookupByFieldName.TryGetValue(queryArgs.Field, out sf) && sf.FieldType == "datetime" && !bDisplayLocalTime)
                        {
                            if (whereCondn != "IN")
                            {
                                // Single dates are stored back as DateTime.ToString text in the
                                // current culture. ParseSQLString has already stripped any DBMS
                                // wrapper, so only the quotes are cut, as for IN entries.
                                DateTime dt = JTXUtilities.GenerateDateString(dbConnectionType, value, false);
                                // DateTime.ToString uses the current culture. GenerateDateString
                                // returns DateTime.Now when the text does not parse. A value
                                // shorter than 20 characters throws in its Substring, which
                                // empties the list.
                                value = dt.ToString();
                            }
                            else
                            {
                                //  Process multiple entry html string list
                                value = value.Substring(1, value.Length - 2);
                                // After the outer parentheses are stripped, text with no comma (or
                                // a comma first) is treated as one date. For example,
                                // "('02-01-2020 13:05:00')" becomes "'02-01-2020 13:05:00'".
                                if (value.IndexOf(',') <= 0)
                                {
                                    DateTime tempDt = JTXUtilities.GenerateDateString(dbConnectionType, value.Trim(), false);
                                    value = tempDt.ToString();
                                }
                                else
                                {
                                    string listValue = "";
                                    // Each entry is trimmed and converted on its own. An entry
                                    // that throws is kept as raw text, so the list still has one
                                    // item per entry.
                                    string[] values = value.Split(new Char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    int nValueSize = values.Length;
                                    foreach (string subValue in values)
                                    {
                                        string embeddedVal = subValue.Trim();
                                        try
                                        {
                                            embeddedVal = JTXUtilities.GenerateDateString(dbConnectionType, embeddedVal, false).ToString();
                                            listValue += string.Format("{0}, ", embeddedVal);
                                        }
                                        catch (Exception)
                                        {
                                            listValue += string.Format("{0}, ", embeddedVal);
                                        }
                                    }

                                    // Remove the last delimiter ',' from the last parameter
                                    if (listValue.Length > 2)
                                        value = listValue.Remove(listValue.Length - 2);
                                }
                            }
                        }
                        else
                        {
                            // Cut off any single quotes and wild cards characters.
                            value = value.TrimStart('\'');
                            // For example, with LIKE the value '%ab''c%' goes to %ab''c%, then
                            // ab''c, and finally ab'c.
                            value = value.TrimEnd('\'');
                            if (like)
                            {
                                value = value.TrimStart('%');
                                value = value.TrimEnd('%');
                            }
                            value = value.Replace("''", "'");
                        }

                        // Value holds the stored comparison value, or the culture-formatted date
                        // text for datetime fields.
                        queryArgs.Value = value;

                        // After the first row, every group has to start with a connector token.
                        if (first)
                        {
                            first = false;
                        }

                        // Add it to the grid
                        argsList.Add(queryArgs);
                    }
                }
            }
            catch (Exception)
            {
                // A partial list is never returned; callers get either every row or none.
                argsList.Clear();
            }


            return argsList;
        }

        // Get the cached domain from the search window if there is one
        public List<KeyValuePair<String, int>> GetFieldDomain(string domainName)
        {
            // Looks the field up by TABLE.FIELD and copies the walker's coded pairs in order. An
            // unknown name gives an empty list. A boolean field with no coded values gets True =
            // -1 and False = 0, which LoadFieldValues shows with the values "-1" and "0".
            List<KeyValuePair<String, int>> domainPairs = new List<KeyValuePair<string, int>>();

            SchemaField sf = null;
            // Sometimes the input could be fully qualified name such as JTX_JOBS.IS_PAPER_JOB. Need to check against the schema.
            if (m_schemaFieldLookupByFieldName.TryGetValue(domainName, out sf))
            {

                SchemaFieldDomain dName = m_schemaWalker.GetFieldDomain(sf);

                List<KeyValuePair<string, int>>.Enumerator domainEnumerator = dName.DomainEnumerator;
                while (domainEnumerator.MoveNext())
                {
                    domainPairs.Add(domainEnumerator.Current);
                }

                // We really don't have the DBMS that support boolean fields - so fake the domain.
                if (domainPairs.Count == 0 && sf.FieldType == "boolean")
                {
                    domainPairs.Add(new KeyValuePair<string, int>("True", -1));
                    domainPairs.Add(new KeyValuePair<string, int>("False", 0));
                }
            }

            return domainPairs;
        }

        /// <summary>
        /// Both lookups are cleared first, so repeated InitializeSQL calls rebuild them instead of
        /// re-adding existing keys.
        /// </summary>
        private void LoadFieldSchema()
        {
            m_schemaFieldLookup.Clear();
            m_schemaFieldLookupByFieldName.Clear();

            SchemaFieldEnumerator SchemaFieldEnum = m_schemaWalker.GetFieldEnumerator();

            SchemaField sf = null;
            while (SchemaFieldEnum.MoveNext())
            {
                sf = SchemaFieldEnum.Current;
                // Maintain all fields except for blob type for now.
                // Only fields of the JTX_JOBS parent table are kept - these are the ones we care about
                if (sf.FieldType != "blob" && sf.ParentTable == "JTX_JOBS")
                {
                    // The alias-based key falls back to the short name when FieldAlias is null or
                    // empty.
                    string key = !string.IsNullOrEmpty(sf.FieldAlias) ? sf.FieldAlias : sf.FieldShortName;
                    m_schemaFieldLookup.Add(sf.ParentTableAlias + "." + key, sf);
                    // Dictionary.Add throws on a repeated key, and nothing here catches it. Two
                    // JTX_JOBS fields with the same table and short name would make InitializeSQL
                    // throw.
                    m_schemaFieldLookupByFieldName.Add(sf.ParentTable + "." + sf.FieldShortName, sf);
                }
            }
            
        }
        #endregion
    }
}
