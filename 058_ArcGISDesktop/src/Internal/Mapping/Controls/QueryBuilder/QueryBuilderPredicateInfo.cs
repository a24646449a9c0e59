/*
 * Wraps one query-builder predicate for a field type. It pairs the display text shown to the user
 * with the SQL operator written into the where clause; the constructor sets both once, through
 * Initialize, from the predicate and the field type. GetSqlStatement turns an expression clause
 * into operator-plus-value text: LIKE variants add wildcards and an ESCAPE suffix, IN lists are
 * split and each item formatted, and the TOP 10 and average predicates become subselects against
 * the syntax's table name. AdjustClause goes the other way, stripping formatting, wildcards and
 * escapes from a clause's typed value, and it may swap the clause's predicate for another info
 * taken from the field's type info. Both paths share the SQL syntax object for wildcard
 * characters, quoting, the average function name and the table name.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Predicate Info holder. 
  /// </summary>
  /// <remarks>Predicates do not hold field information. This class encapsulates the predicate 
  /// with its display text and for provider boxes, a valuetype. 
  /// </remarks>
  internal class QueryBuilderPredicateInfo
  {
    #region Members
    /// <summary>
    /// The SQL dialect object that supplies the table name, wildcard characters, quoting rules and
    /// function names used to build and parse values.
    /// </summary>
    private QueryBuilderSqlSyntax _sqlSyntax;
    /// <summary>
    /// The initial values of _predicate, _text and _sqlOperator are replaced by the constructor,
    /// which assigns _predicate and then lets Initialize set the other two.
    /// </summary>
    private ServiceContracts.QueryBuilderPredicates _predicate = ServiceContracts.QueryBuilderPredicates.esriSQL_EQ;
    private string _text = string.Empty;
    private string _sqlOperator = "=";
    /// <summary>
    /// Used only by Initialize, to pick date-specific display text for the comparison and TOP 10
    /// predicates.
    /// </summary>
    private esriFieldType _fieldType;
    /// <summary>
    /// Suffix appended to LIKE statements when EscapeSpecialCharacters changed the value; it names
    /// the same backslash that method inserts before each wildcard, so the two must change
    /// together.
    /// </summary>
    private string _escapeArg = @"ESCAPE '\'";

    #endregion
    #region Constructor.

    public QueryBuilderPredicateInfo(QueryBuilderSqlSyntax sqlSyntax, ServiceContracts.QueryBuilderPredicates predicate, esriFieldType fieldType)
    {
      _sqlSyntax = sqlSyntax;
      _predicate = predicate;
      _fieldType = fieldType;
      // Initialize reads _predicate and _fieldType, so it has to run after both are assigned.
      Initialize();
    }
    #endregion

    #region Public properties

    /// <summary>
    /// The predicate for this info object. 
    /// </summary>
    public ServiceContracts.QueryBuilderPredicates Predicate
    {
      get { return _predicate; }
      // Setting this does not rerun Initialize, so Text and SqlOperator keep the values chosen for
      // the predicate given at construction.
      set { _predicate = value; }
    }

    /// <summary>
    /// The predicate text representation displayed to the user. 
    /// </summary>
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    /// <summary>
    /// The sql operator representation sent to SQL. 
    /// </summary>
    public string SqlOperator
    {
      get { return _sqlOperator; }
      set { _sqlOperator = value; }
    }

    /// <summary>
    /// Does this type of predicate need the ability to specify a value?
    /// </summary>
    /// <remarks>Value dependant predicates like &gt; must specify something to compare the data to, 
    /// value dependant predicates like IS NULL do not.</remarks>
    public bool NeedsValue
    {
      get
      {
        // False for the two null tests and for the TOP 10 and average predicates, whose SQL
        // GetSqlStatement builds from the field and table alone; every other predicate, EXISTS
        // included, reports true.
        return ((_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NULL)
          && (_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NOT_NULL)
          && (_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10)
          && (_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10_PCT)
          && (_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_LT_AVG)
          && (_predicate != ServiceContracts.QueryBuilderPredicates.esriSQL_GT_AVG));
      }
    }

    /// <summary>
    /// Does this type of predicate need checkboxes to be able to select multiple items? 
    /// </summary>
    /// <remarks>Checkboxes are needed when you can compare multiple values, this is only true for the "IN" family of predicates.
    /// not.</remarks>
    public bool NeedsCheckboxes
    {
      get
      {
        // True only for IN and NOT IN; the TOP 10 predicates also use the IN operator but take
        // their list from a subselect, so they report false.
        return ((_predicate == ServiceContracts.QueryBuilderPredicates.esriSQL_IN)
          || (_predicate == ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_IN));
      }
    }

    #endregion

    /// <summary>
    /// Provides a string representation of the query cluase that this predicte represents.
    /// </summary>
    /// <param name="clause">clause to apply to this predicate</param>
    /// <returns>sql expression string of parameter values with this predicate.</returns>
    public string GetSqlStatement(QueryBuilderExpressionClause clause)
    {
      // A null clause yields an empty string rather than an exception, so callers get no operator
      // either.
      if (clause == null)
        return string.Empty;

      string statement = string.Empty;
      switch (_predicate)
      {
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NULL:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NOT_NULL:
          // The operator text already holds the whole test, e.g. "IS NOT NULL", so no value
          // follows.
          statement = _sqlOperator;
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10:
          // Builds a subselect on the same field; e.g. with field POP and table T the result is
          // "IN (SELECT TOP 10 POP FROM T)". The clause value is ignored.
          statement = string.Format(@"{0} (SELECT TOP 10 {1} FROM {2})",
           _sqlOperator, clause.Field.SqlFormattedName, _sqlSyntax.TableName);
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10_PCT:
          statement = string.Format(@"{0} (SELECT TOP 10 PERCENT {1} FROM {2})",
            _sqlOperator, clause.Field.SqlFormattedName, _sqlSyntax.TableName);
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_GT_AVG:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LT_AVG:
          // Example: GT_AVG gives "> (SELECT AVG(POP) FROM T)", with the function name taken from
          // the syntax.
          statement = string.Format("{0} {1}", _sqlOperator, GetAverageSubClause(clause));
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_BEGINS:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_BEGINS:
          {
            // Each LIKE branch follows the same steps: remove quotes from the typed value, escape
            // any wildcard characters the user typed so they match literally, add the many-match
            // wildcard on the side or sides this variant needs, quote again, and let the field
            // apply its own value formatting.
            string valueText = QueryBuilderUtils.UnQuotedText(_sqlSyntax, clause.Value);
            // Example with "%" as the many-match wildcard: "50%" becomes "50\%"; after the
            // trailing wildcard is added the statement is LIKE followed by the quoted "50\%%" and
            // ESCAPE '\', so only the final % acts as a wildcard.
            bool needEscapeArg = EscapeSpecialCharacters(ref valueText);
            valueText = QueryBuilderUtils.QuotedText(_sqlSyntax, string.Format("{0}{1}",
              valueText, _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch)), true);
            string value = clause.Field.FormatFieldValue(valueText);
            // The ESCAPE suffix is added only when escaping happened, so plain values produce the
            // shorter form.
            if (needEscapeArg)
              statement = string.Format("{0} {1} {2}", _sqlOperator, value, _escapeArg);
            else
              statement = string.Format("{0} {1}", _sqlOperator, value);
          }
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_ENDS:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_ENDS:
          {
            string valueText = QueryBuilderUtils.UnQuotedText(_sqlSyntax, clause.Value);
            bool needEscapeArg = EscapeSpecialCharacters(ref valueText);
            // Here the wildcard goes in front, so "abc" becomes a pattern matching values that end
            // in "abc".
            valueText = QueryBuilderUtils.QuotedText(_sqlSyntax, string.Format("{0}{1}",
              _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch), valueText), true);
            string value = clause.Field.FormatFieldValue(valueText);
            if (needEscapeArg)
              statement = string.Format("{0} {1} {2}", _sqlOperator, value, _escapeArg);
            else
              statement = string.Format("{0} {1}", _sqlOperator, value);
          }
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE:
          {
            string valueText = QueryBuilderUtils.UnQuotedText(_sqlSyntax, clause.Value);
            bool needEscapeArg = EscapeSpecialCharacters(ref valueText);
            // The {0} placeholder is used twice, putting the wildcard on both sides: "abc" becomes
            // "%abc%" before quoting.
            valueText = QueryBuilderUtils.QuotedText(_sqlSyntax, string.Format("{0}{1}{0}",
              _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch), valueText), true);
            string value = clause.Field.FormatFieldValue(valueText);
            if (needEscapeArg)
              statement = string.Format("{0} {1} {2}", _sqlOperator, value, _escapeArg);
            else
              statement = string.Format("{0} {1}", _sqlOperator, value);
          }
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN:
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_IN:
          // The value list is parsed and re-formatted item by item, then wrapped in parentheses,
          // e.g. "IN (1, 2, 3)".
          statement = string.Format("{0} ({1})", _sqlOperator, GetFormatedList(clause));
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_EXISTS:
        // EXISTS and NOT EXISTS produce an empty statement.
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_EXISTS:
          break;
        default:
          // All remaining predicates, including the comparisons and BETWEEN, write the operator
          // followed by the clause's own SQL-formatted value.
          statement = string.Format("{0} {1}", _sqlOperator, clause.GetSqlFormattedValue());
          break;
      }

      return statement;
    }

    /// <summary>
    /// Converts the string representation of our general clause using natural language into SQL syntax based on what choices are available on this predicate.
    /// </summary>
    /// <param name="clause">clause with natural language expression</param>
    public void AdjustClause(QueryBuilderExpressionClause clause)
    {
      // Works in reverse of GetSqlStatement: it rewrites clause.Value into the plain text the
      // editor shows and may replace clause.Predicate. The switch below uses this instance's
      // predicate, while the predicate written back starts as the clause's current one.
      if (clause == null)
        return;

      // We first need to see if this is a field.
      if (clause.Field.UniqueValues?.CompatibleFields != null)
      {
        // A value that matches, ignoring case, one of the field's compatible fields is kept as a
        // field reference and gets none of the unformatting below.
        QueryBuilderUniqueValue value = clause.Field.UniqueValues.CompatibleFields.Where(uniqueValue =>
        { return string.Equals(uniqueValue.Value, clause.Value, StringComparison.CurrentCultureIgnoreCase); }).FirstOrDefault();
        if (value!=null)
        {
          var newValue = clause.Value;
          clause.ValueIsField = true;
          clause.Value = newValue; 
          return; // Field names don't get any special formatting. 
        }
      }

      // Remove any formatting that may be on this in preparation for inserting it into the predicate's formatted value.
      string unformattedValue = string.Empty;
      // Numeric and object ID fields keep the typed value unchanged; every other type has the
      // field's value formatting removed and then its quotes stripped.
      if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeDouble)
      {
        unformattedValue = clause.Value;
      }
      else if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeSingle)
      {
        unformattedValue = clause.Value;
      }
      else if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeInteger)
      {
        unformattedValue = clause.Value;
      }
      else if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeBigInteger)
      {
        unformattedValue = clause.Value;
      }
      else if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeSmallInteger)
      {
        unformattedValue = clause.Value;
      }
      else if (clause.Field.TypeInfo.Type == esriFieldType.esriFieldTypeOID)
      {
        unformattedValue = clause.Value;
      }
      else
      {
        unformattedValue = QueryBuilderUtils.UnQuotedText(_sqlSyntax,
          clause.Field.RemoveFieldValueFormatting(clause.Value));
      }

      QueryBuilderPredicateInfo predicate = clause.Predicate;
      // An empty value skips the switch, so the clause ends with an empty value and its predicate
      // unchanged.
      if (!String.IsNullOrEmpty(unformattedValue))
      {
        switch (_predicate)
        {
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LE:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_GE:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_BETWEEN:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_BETWEEN:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NULL:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NOT_NULL:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_EXISTS:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_EXISTS:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_SIMILAR_TO:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_SIMILAR_TO:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10_PCT:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_GT_AVG:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LT_AVG:
            break; // No Operation
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE:
            {
              // Checks whether the last character is preceded by the clause's escape character, so
              // an escaped trailing wildcard is kept as a literal rather than removed.
              bool charEscaped = _sqlSyntax.IsCharEscaped(unformattedValue, clause.EscapeCharacter, (unformattedValue.Length - 1));
              string wildcard = _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch);
              bool startsWithWildcard = unformattedValue.StartsWith(wildcard);
              bool endsWithWildcard = unformattedValue.EndsWith(wildcard);
              bool NOT = (_predicate == ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE);
              // Example with "%": "%abc%" becomes "abc" and stays LIKE; "abc%" becomes "abc" under
              // LIKE_BEGINS; "%abc" becomes "abc" under LIKE_ENDS. A lone "%" fails the length
              // test, so it becomes an empty value under LIKE_BEGINS. NOT LIKE maps to the NOT
              // variants the same way.
              if (startsWithWildcard && endsWithWildcard && !charEscaped && unformattedValue.Length > 1)
                unformattedValue = unformattedValue.Substring(wildcard.Length, unformattedValue.Length - (2 * wildcard.Length));
              else if (endsWithWildcard && !charEscaped)
              {
                unformattedValue = unformattedValue.Substring(0, unformattedValue.Length - (wildcard.Length));
                predicate = clause.Field.TypeInfo.GetPredicateInfo(NOT ? ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_BEGINS :
                  ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_BEGINS);
              }
              else if (startsWithWildcard)
              {
                unformattedValue = unformattedValue.Substring(wildcard.Length);
                predicate = clause.Field.TypeInfo.GetPredicateInfo(NOT ? ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_ENDS :
                  ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_ENDS);
              }
              // After the wildcards are taken off, the escapes are removed so the user sees e.g.
              // "a%b" rather than "a\%b".
              unformattedValue = RemoveEscapeCharacters(unformattedValue, clause.EscapeCharacter);
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_BEGINS:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_BEGINS:
            {
              bool charEscaped = _sqlSyntax.IsCharEscaped(unformattedValue, clause.EscapeCharacter, (unformattedValue.Length - 1));
              string wildcard = _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch);
              // Only a trailing, unescaped wildcard is dropped, because the predicate already
              // implies it.
              if (unformattedValue.EndsWith(wildcard) && !charEscaped)
                unformattedValue = unformattedValue.Substring(0, unformattedValue.Length - (wildcard.Length));
              unformattedValue = RemoveEscapeCharacters(unformattedValue, clause.EscapeCharacter);
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_ENDS:
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_ENDS:
            {
              string wildcard = _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch);
              // The ENDS form implies a leading wildcard, so one is removed from the front; a
              // first character cannot be preceded by an escape, so no escape test is made.
              if (unformattedValue.StartsWith(wildcard))
                unformattedValue = unformattedValue.Substring(wildcard.Length);
              unformattedValue = RemoveEscapeCharacters(unformattedValue, clause.EscapeCharacter);
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_IN:
            {
              // The PERCENT prefix is tested first because "SELECT TOP 10" is also a prefix of it
              // and would otherwise claim the percent form.
              if (unformattedValue.StartsWith("SELECT TOP 10 PERCENT", StringComparison.InvariantCultureIgnoreCase))
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10_PCT);
              else if (unformattedValue.StartsWith("SELECT TOP 10", StringComparison.InvariantCultureIgnoreCase))
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10);

              // The list is rebuilt from clause.Value, not from unformattedValue, so each item goes through
              // the field's own unformatting instead of the unquoting above.
              unformattedValue = RemoveFormattingFromList(clause);
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_IN:
            {
              // Unlike IN, NOT IN has no subselect detection; only its list items are unformatted.
              unformattedValue = RemoveFormattingFromList(clause);
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_LT:
            {
              // A value shaped like "(SELECT AVG(..." turns LT into LT_AVG, and the value is then
              // rebuilt from the field and table rather than kept as typed.
              if (IsAverageSubClause(unformattedValue))
              {
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_LT_AVG);
                unformattedValue = GetAverageSubClause(clause);
              }
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_GT:
            {
              if (IsAverageSubClause(unformattedValue))
              {
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_GT_AVG);
                unformattedValue = GetAverageSubClause(clause);
              }
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_EQ:
            {
              // Typing null with = is rewritten, in any letter case, to IS NULL with an empty
              // value, since "= NULL" is not a null test in SQL.
              if (unformattedValue.ToLower() == "null")
              {
                // This needs to be IS NULL
                unformattedValue = string.Empty;
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NULL);
              }
              break;
            }
          case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_EQ:
            {
              // The same rewrite applies to <>: the value null becomes IS NOT NULL.
              if (unformattedValue.ToLower() == "null")
              {
                // This needs to be IS NOT NULL
                unformattedValue = string.Empty;
                predicate = clause.Field.TypeInfo.GetPredicateInfo(ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NOT_NULL);
              }
              break;
            }
          default:
            break;

        }
      }
      // The value is written before the predicate; the predicate may now be a different info
      // instance from the field's type info.
      clause.Value = unformattedValue;
      clause.Predicate = predicate;
    }

    #region Private methods.

    private void Initialize()
    {
      // Sets both the localized display text and the SQL operator; LT, GT, LE, GE and IN_TOP_10
      // choose different text for date fields while keeping the same operator.
      switch (_predicate)
      {
        case ServiceContracts.QueryBuilderPredicates.esriSQL_EQ:
          _text = QueryBuilderRes.esriSQL_EQ;
          _sqlOperator = "=";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_EQ:
          _text = QueryBuilderRes.esriSQL_NOT_EQ;
          _sqlOperator = "<>";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LT:
          _text = (_fieldType == esriFieldType.esriFieldTypeDate) ? QueryBuilderRes.esriSQL_LT_DATE : QueryBuilderRes.esriSQL_LT;
          _sqlOperator = "<";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_GT:
          _text = (_fieldType == esriFieldType.esriFieldTypeDate) ? QueryBuilderRes.esriSQL_GT_DATE : QueryBuilderRes.esriSQL_GT;
          _sqlOperator = ">";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LE:
          _text = (_fieldType == esriFieldType.esriFieldTypeDate) ? QueryBuilderRes.esriSQL_LE_DATE : QueryBuilderRes.esriSQL_LE;
          _sqlOperator = "<=";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_GE:
          _text = (_fieldType == esriFieldType.esriFieldTypeDate) ? QueryBuilderRes.esriSQL_GE_DATE : QueryBuilderRes.esriSQL_GE;
          _sqlOperator = ">=";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_BETWEEN:
          _text = QueryBuilderRes.esriSQL_BETWEEN;
          _sqlOperator = "BETWEEN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_BETWEEN:
          _text = QueryBuilderRes.esriSQL_NOT_BETWEEN;
          _sqlOperator = "NOT BETWEEN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN:
          _text = QueryBuilderRes.esriSQL_IN;
          _sqlOperator = "IN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_IN:
          _text = QueryBuilderRes.esriSQL_NOT_IN;
          _sqlOperator = "NOT IN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE:
          _text = QueryBuilderRes.esriSQL_LIKE;
          _sqlOperator = "LIKE";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE:
          _text = QueryBuilderRes.esriSQL_NOT_LIKE;
          _sqlOperator = "NOT LIKE";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NULL:
          _text = QueryBuilderRes.esriSQL_IS_NULL;
          _sqlOperator = "IS NULL";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IS_NOT_NULL:
          _text = QueryBuilderRes.esriSQL_IS_NOT_NULL;
          _sqlOperator = "IS NOT NULL";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_EXISTS:
          _text = QueryBuilderRes.esriSQL_EXISTS;
          _sqlOperator = "EXISTS";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_EXISTS:
          _text = QueryBuilderRes.esriSQL_NOT_EXISTS;
          _sqlOperator = "NOT EXISTS";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_SIMILAR_TO:
          _text = QueryBuilderRes.esriSQL_SIMILAR_TO;
          _sqlOperator = "SIMILAR";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_SIMILAR_TO:
          _text = QueryBuilderRes.esriSQL_NOT_SIMILAR_TO;
          _sqlOperator = "NOT SIMILAR";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10:
          _text = (_fieldType == esriFieldType.esriFieldTypeDate) ? QueryBuilderRes.esriSQL_IN_TOP_10_DATE : QueryBuilderRes.esriSQL_IN_TOP_10;
          // The TOP 10 and average predicates reuse the plain IN, > and < operators;
          // GetSqlStatement supplies the subselect that follows.
          _sqlOperator = "IN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_IN_TOP_10_PCT:
          _text = QueryBuilderRes.esriSQL_IN_TOP_10_PCT;
          _sqlOperator = "IN";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_GT_AVG:
          _text = QueryBuilderRes.esriSQL_GT_AVG;
          _sqlOperator = ">";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LT_AVG:
          _text = QueryBuilderRes.esriSQL_LT_AVG;
          _sqlOperator = "<";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_BEGINS:
          _text = QueryBuilderRes.esriSQL_LIKE_BEGINS;
          _sqlOperator = "LIKE";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_LIKE_ENDS:
          _text = QueryBuilderRes.esriSQL_LIKE_ENDS;
          _sqlOperator = "LIKE";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_BEGINS:
          _text = QueryBuilderRes.esriSQL_NOT_LIKE_BEGINS;
          _sqlOperator = "NOT LIKE";
          break;
        case ServiceContracts.QueryBuilderPredicates.esriSQL_NOT_LIKE_ENDS:
          _text = QueryBuilderRes.esriSQL_NOT_LIKE_ENDS;
          _sqlOperator = "NOT LIKE";
          break;
        default:
          // Any predicate not listed displays and writes as equals, although _predicate keeps its
          // own value.
          _text = QueryBuilderRes.esriSQL_EQ;
          _sqlOperator = "=";
          break;
      }
    }

    /// <summary>
    /// Calls the appropriate ToString method of the different values.
    /// </summary>
    /// <param name="clause"></param>
    /// <returns></returns>
    private string GetFormatedList(QueryBuilderExpressionClause clause)
    {
      // A null clause or an empty value gives an empty list, so the caller produces "IN ()".
      if ((clause == null) || string.IsNullOrEmpty(clause.Value))
        return string.Empty;

      string sql = clause.Value.Trim();
      // Matched outer parentheses are removed in pairs while more than two characters remain:
      // "((1,2))" becomes "1,2", while "()" is left as is.
      while (sql.Length > 2 &&
        (sql.StartsWith("(") && sql.EndsWith(")")))
      {
        sql = sql.Substring(1, sql.Length - 2);
      }

      // Items are split as CSV; with one item or none, the whole trimmed string is formatted as a
      // single item.
      string[] values = QueryBuilderUtils.SplitCSV(sql);
      if (values != null && values.Length > 1)
      {
        sql = GetFormatedListItem(clause, values[0].Trim());
        for (int ival = 1; ival < values.Length; ival++)
        {
          // Items are rejoined with ", " whatever separator spacing the input used.
          sql += ", ";
          sql += GetFormatedListItem(clause, values[ival].Trim());
        }
      }
      else
      {
        sql = GetFormatedListItem(clause, sql.Trim());
      }

      return sql;
    }

    /// <summary>
    /// Parse the value and fully format it to the SQL dialect.
    /// </summary>
    /// <param name="clause">clause containing field, value, predicate information.</param>
    /// <param name="itemValue">value frolm the dropdown for the field.</param>
    /// <returns>fully formatted value for insertion into an sql statement</returns>
    private string GetFormatedListItem(QueryBuilderExpressionClause clause, string itemValue)
    {
      if ((clause == null) || (string.IsNullOrEmpty(itemValue)))
        return string.Empty;

      // Field references are formatted as names, so they are not quoted the way values are.
      if (clause.ValueIsField)
      {
        return clause.Field.TypeInfo.FormatFieldName(itemValue);
      }
      // The item is first parsed into the field's value form, then formatted for SQL.
      string value = clause.Field.ParseValue(itemValue);
      return clause.Field.FormatFieldValue(value);
    }
    /// <summary>
    /// Removes the field value formatting from each item of the clause's value list.
    /// </summary>
    /// <param name="clause">clause containing field, value, predicate information.</param>
    /// <returns>comma separated list of the unformatted values</returns>
    private string RemoveFormattingFromList(QueryBuilderExpressionClause clause)
    {
      if ((clause == null) || string.IsNullOrEmpty(clause.Value))
        return string.Empty;

      string sql = clause.Value.Trim();
      // Every leading "(" and every trailing ")" is trimmed independently, not in matched pairs as
      // in GetFormatedList.
      sql = sql.TrimStart('(');
      sql = sql.TrimEnd(')');

      string[] values = QueryBuilderUtils.SplitCSV(sql);
      if (values != null && values.Length > 1)
      {
        // Uses the same split and ", " rejoin as GetFormatedList, but each item only has its field
        // formatting removed.
        sql = clause.Field.RemoveFieldValueFormatting(values[0].Trim());
        for (int ival = 1; ival < values.Length; ival++)
        {
          sql += ", ";
          sql += clause.Field.RemoveFieldValueFormatting(values[ival].Trim());
        }
      }
      else
      {
        sql = clause.Field.RemoveFieldValueFormatting(sql.Trim());
      }

      return sql;
    }

    private string GetAverageSubClause(QueryBuilderExpressionClause clause)
    {
      // Returns empty when there is no field to average.
      if (clause == null || (clause.Field == null))
        return string.Empty;

      string averageText = _sqlSyntax.GetFunctionNameText(esriSQLFunctionName.esriSQL_AVG);
      // Example: field POP, table T and function name AVG give "(SELECT AVG(POP) FROM T)", the
      // shape IsAverageSubClause recognizes.
      return string.Format("(SELECT {0}({1}) FROM {2})",
        averageText, clause.Field.SqlFormattedName, _sqlSyntax.TableName);
    }

    private bool IsAverageSubClause(string subClause)
    {
      if (string.IsNullOrEmpty(subClause))
        return false;

      // The comparison is done in lower case so typed SQL keywords match in any letter case.
      string clause = subClause.ToLower();
      string averageText = _sqlSyntax.GetFunctionNameText(esriSQLFunctionName.esriSQL_AVG);
      if (string.IsNullOrEmpty(averageText))
        return false;

      averageText = averageText.ToLower();
      if (!clause.Contains(averageText))
        return false;

      string checkForAverage = string.Format("(select {0}(", averageText);
      // Each Replace makes one pass: a double space becomes single (so four spaces become two),
      // and a space after "(" is dropped. Example: "( SELECT  AVG(POP) FROM T)" normalizes to
      // "(select avg(pop) from t)" and matches.
      clause = clause.Replace("  ", " ");
      clause = clause.Replace("( ", "(");
      // Only the start is checked; the text after the opening of the function call is not
      // examined.
      return clause.StartsWith(checkForAverage);
    }

    /// <summary>
    /// Scans the value string and escapes any wildcard (%_) characters it might find using the '\' character. 
    /// </summary>
    /// <param name="value">string to be scanne</param>
    /// <returns>true if characters were escaped</returns>
    private bool EscapeSpecialCharacters(ref string value)
    {
      string wildcardMulti = _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardManyMatch);
      string wildcardSingle = _sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_WildcardSingleMatch);
      // When neither wildcard appears, nothing changes and false is returned; backslashes in such
      // values are left alone.
      if (value.Contains(wildcardMulti) || value.Contains(wildcardSingle))
      {
        // Existing backslashes are doubled first, so under ESCAPE '\' they are read literally and
        // are not taken as escapes for the wildcards added next.
        value = value.Replace(@"\", @"\\");
        value = value.Replace(wildcardMulti, @"\" + wildcardMulti);
        value = value.Replace(wildcardSingle, @"\" + wildcardSingle);
        return true;
      }
      return false;

    }

    /// <summary>
    /// Remove all escape characters from the string
    /// </summary>
    /// <param name="value">string to be scalled</param>
    /// <param name="escapeCharacter">escane character to scan for</param>
    /// <returns>string value with escape characters removed.</returns>
    private string RemoveEscapeCharacters(string value, string escapeCharacter)
    {
      // With no escape character the value is returned unchanged; only the first character of
      // escapeCharacter is used.
      if (string.IsNullOrEmpty(escapeCharacter))
        return value;

      char container = escapeCharacter[0];
      string result = string.Empty;
      for (int i = 0, len = value.Length; i < len; i++)
      {
        // The escape character is dropped and the character after it is kept literally, so "a\%b"
        // gives "a%b" and "a\\b" gives "a\b". A lone escape character at the end is dropped, so
        // "ab\" gives "ab".
        if (value[i] == container)
        {
          // Skip next character
          i += 1;
          if (i == len)
            break;
        }

        result += value[i];
      }
      return result;

    }

    #endregion

    public override string ToString()
    {
      // Any string conversion of this object, such as in a list display, shows the localized
      // predicate text.
      return Text;
    }
  }

}
