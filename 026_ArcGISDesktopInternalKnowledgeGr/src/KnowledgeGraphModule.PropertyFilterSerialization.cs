/*
 * Converts property filters between PropertyFilterInfoModel objects and openCypher WHERE-clause
 * text, and wraps several link chart commands that act on the active knowledge graph layer.
 * SerializePropertyFilter writes one condition at a time, and its caller joins the pieces.
 * DeserializePropertyFilters splits a whole clause at top-level AND/OR keywords and hands each
 * piece to DeserializePropertyFilter, which rebuilds a model from it. The link chart methods each
 * build an EditOperation or a cancelable progress dialog and pass it to the module instance
 * Current. The details view method collects the object IDs selected in the active knowledge graph
 * view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {

    #region serialize/deserialize a property filter to string

    /// <summary>
    /// Builds the text for one condition by appending, in order, the connector, an optional NOT,
    /// the placeholder-qualified property name, the operator and, except for null tests, the
    /// literal. For example, a Greater filter on Age with the value 30 that is not first becomes "
    /// AND &lt;placeholder&gt;.`Age` &gt; 30". Pass isFirst as true only for the first filter, so
    /// the clause does not begin with a connector.
    /// </summary>
    internal static string SerializePropertyFilter(PropertyFilterInfoModel propertyFilter, bool isFirst)
    {
      string sFilterExpression = "";
      if (!isFirst)
      {
        // The connector has spaces on both sides, which lets the splitter in
        // DeserializePropertyFilters find it as " AND " or " OR " and cut there.
        sFilterExpression += (propertyFilter.Condition == PropertyFilterConditionType.And) ? " AND " : " OR ";
      }

      // A missing property name, a missing value on a comparison, or a value given to
      // IsNull/IsNotNull each throws a plain Exception before any text is built.
      if (string.IsNullOrEmpty(propertyFilter.PropertyName))
      {
        throw new Exception("A Property filter has a null or empty property name");
      }

      if (propertyFilter.Filter != PropertyFilterCompareType.IsNull && propertyFilter.Filter != PropertyFilterCompareType.IsNotNull)
      {
        if (propertyFilter.Value == null)
        {
          throw new Exception("A property filter has a null value.");
        }
      }

      if ((propertyFilter.Filter == PropertyFilterCompareType.IsNull || propertyFilter.Filter == PropertyFilterCompareType.IsNotNull) && propertyFilter.Value != null)
      {
        throw new Exception("A property filter has a value, although compared with 'isNull' or 'isNotNull'");
      }

      // openCypher has no NOT CONTAINS, NOT STARTS WITH or NOT ENDS WITH operator, so the three
      // negated text operators become a NOT prefix on the whole predicate, with the positive
      // operator written further on.
      string sNOT = (propertyFilter.Filter == PropertyFilterCompareType.NotContains || propertyFilter.Filter == PropertyFilterCompareType.NotStartsWith || propertyFilter.Filter == PropertyFilterCompareType.NotEndsWith) ? "NOT " : string.Empty;
      // The property name is wrapped in backticks so that names with spaces or reserved words stay
      // one identifier; the deserializer trims these backticks again.
      sFilterExpression += sNOT + $"ph_75d2a9b05d3e4b578582399c34243074.`{propertyFilter.PropertyName}` ";

      switch (propertyFilter.Filter)
      {
        case PropertyFilterCompareType.Equal: sFilterExpression += "="; break;
        case PropertyFilterCompareType.NotEqual: sFilterExpression += "<>"; break;
        case PropertyFilterCompareType.GreaterOrEqual: sFilterExpression += ">="; break;
        case PropertyFilterCompareType.Greater: sFilterExpression += ">"; break;
        case PropertyFilterCompareType.LessOrEqual: sFilterExpression += "<="; break;
        case PropertyFilterCompareType.Less: sFilterExpression += "<"; break;
        case PropertyFilterCompareType.Contains: sFilterExpression += "CONTAINS"; break;
        case PropertyFilterCompareType.NotContains: sFilterExpression += "CONTAINS"; break;
        case PropertyFilterCompareType.StartsWith: sFilterExpression += "STARTS WITH"; break;
        case PropertyFilterCompareType.NotStartsWith: sFilterExpression += "STARTS WITH"; break;
        case PropertyFilterCompareType.EndsWith: sFilterExpression += "ENDS WITH"; break;
        case PropertyFilterCompareType.NotEndsWith: sFilterExpression += "ENDS WITH"; break;
        case PropertyFilterCompareType.IsNull: sFilterExpression += "IS NULL"; break;
        case PropertyFilterCompareType.IsNotNull: sFilterExpression += "IS NOT NULL"; break;
        // Any compare type not listed here throws, so adding a new enum member needs a new case
        // both here and in DeserializePropertyFilter.
        default: throw new Exception("unhandled PropertyFilterCompareType enum value");
      }

      // IsNull and IsNotNull end after the operator; every other operator gets a space and a
      // literal formatted according to DataType.
      if (propertyFilter.Filter != PropertyFilterCompareType.IsNull && propertyFilter.Filter != PropertyFilterCompareType.IsNotNull)
      {
        sFilterExpression += " ";
        // Geometry, Blob, Raster and XML properties cannot be filtered and throw
        // NotSupportedException before any value is formatted.
        switch (propertyFilter.DataType)
        {
          case esriFieldType.Geometry: throw new NotSupportedException("esriFieldTypeGeometry in property filter");
          case esriFieldType.Blob: throw new NotSupportedException("esriFieldTypeBlob in property filter");
          case esriFieldType.Raster: throw new NotSupportedException("esriFieldTypeRaster in property filter");
          case esriFieldType.XML: throw new NotSupportedException("esriFieldTypeXML in property filter");
        }
        switch (propertyFilter.DataType)
        {
          case esriFieldType.Single:
          case esriFieldType.Double:
          {
            // The invariant culture keeps '.' as the decimal separator, and the exponent is
            // rewritten in lower case without '+', so 1.5E+20 becomes 1.5e20 while 2.5E-05 becomes
            // 2.5e-05.
            string s = ((double)propertyFilter.Value).ToString(CultureInfo.InvariantCulture);
            sFilterExpression += s.Replace("E", "e").Replace("+", "");
            break;
          }
          case esriFieldType.String:
          {
            // Backslashes are doubled before quotes are escaped; in the other order, the backslash
            // added for each quote would be doubled too. For example, O'Neil is written as
            // 'O\'Neil'.
            sFilterExpression += $"'{propertyFilter.Value.ToString().Replace("\\", "\\\\").Replace("'", "\\'")}'";
            break;
          }
          case esriFieldType.GUID:
          case esriFieldType.GlobalID:
          {
            // The GUID value may be held as a string or as a Guid. Either way it is written in
            // braced upper-case form, and a string that does not parse throws.
            if (propertyFilter.Value is string guidStr)
            {
              if (Guid.TryParse(guidStr, out Guid guid))
              {
                sFilterExpression += $"'{guid.ToString("B").ToUpperInvariant()}'";
              }
              else
              {
                throw new Exception("unable to serialize guid value");
              }
            }
            else if (propertyFilter.Value is Guid guid)
            {
              sFilterExpression += $"'{guid.ToString("B").ToUpperInvariant()}'";
            }
            else
            {
              throw new Exception("unable to serialize guid value");
            }

            break;
          }
          case esriFieldType.Date:
          {
            DateTime dateTime = (DateTime)propertyFilter.Value;
            // The round-trip "o" format keeps the full fractional seconds, and the text is wrapped
            // in localdatetime(...), which the Date branch of the deserializer strips off again.
            string dateTimeString = dateTime.ToString("o", CultureInfo.InvariantCulture);
            sFilterExpression += $"localdatetime('{dateTimeString}')";
            break;
          }
          case esriFieldType.DateOnly:
          {
            DateTime dateOnly = (DateTime)propertyFilter.Value;
            // Only the calendar date is written for DateOnly; TimeOnly below writes only the time
            // of day with seven fractional digits, so the other part of the DateTime is dropped in
            // each case.
            string dateOnlyString = dateOnly.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            sFilterExpression += $"date('{dateOnlyString}')";
            break;
          }
          case esriFieldType.TimeOnly:
          {
            DateTime timeOnly = (DateTime)propertyFilter.Value;
            string timeOnlyString = timeOnly.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            sFilterExpression += $"localtime('{timeOnlyString}')";
            break;
          }
          case esriFieldType.TimestampOffset:
          {
            DateTimeOffset timestampOffset = (DateTimeOffset)propertyFilter.Value;
            string timestampOffsetString = timestampOffset.ToString("o", CultureInfo.InvariantCulture);
            sFilterExpression += $"datetime('{timestampOffsetString}')";
            break;
          }
          // Integer, OID and any other type fall back to the value's default string conversion,
          // unquoted.
          default: sFilterExpression += propertyFilter.Value; break;
        }
      }

      return sFilterExpression;
    }

    /// <summary>
    /// Splits a whole clause into single conditions and parses each one. A character scan tracks
    /// whether it is inside a single-quoted literal, so AND or OR inside a string value is never a
    /// split point. An empty clause yields an empty list. Each piece after the first keeps its
    /// leading keyword, which tells DeserializePropertyFilter the condition type.
    /// </summary>
    internal static IEnumerable<PropertyFilterInfoModel> DeserializePropertyFilters(string cypherClause, List<Tuple<string, esriFieldType>> availableProperties)
    {
      bool SameCharNoCase(char c1, char c2)
      {
        return (Char.ToUpperInvariant(c1).CompareTo(Char.ToUpperInvariant(c2)) == 0);
      }

      List<PropertyFilterInfoModel> propertyFilters = new List<PropertyFilterInfoModel>();
      List<string> expressions = new List<string>();

      // iStart is where the current piece begins; inString and iNumBackslashes track the quote and
      // escape state for the character being scanned.
      int iStart = 0;

      bool inString = false;
      int iNumBackslashes = 0;

      for (int i = 0; i < cypherClause.Length; ++i)
      {
        // A quote counts as escaped only when an odd run of backslashes comes just before it. The
        // count is read before the current character updates it, so in 'a\\' the pair resets the
        // count to zero and the final quote still closes the literal.
        bool escaped = iNumBackslashes == 1;

        if (!inString)
        {
          if (cypherClause[i] == '\'')
          {
            inString = true;
          }
        }
        else
        {
          if (cypherClause[i] == '\'' && !escaped)
          {
            inString = false;
          }
        }

        // A backslash outside a literal is not valid in this grammar and throws. Inside a literal
        // the count flips between one and zero, which gives the odd/even rule.
        if (cypherClause[i] == '\\')
        {
          if (!inString)
          {
            throw new Exception("Unhandled openCypher property filter clause");
          }
          ++iNumBackslashes;
          if (iNumBackslashes == 2)
          {
            iNumBackslashes = 0;
          }
        }
        else
        {
          iNumBackslashes = 0;
        }

        // Keywords are matched case-insensitively, with a space on each side, only outside
        // literals, so a name such as ORDER is not taken for OR.
        if (!inString)
        {
          if (i >= 3 && SameCharNoCase(cypherClause[i - 3], ' ') && SameCharNoCase(cypherClause[i - 2], 'O') && SameCharNoCase(cypherClause[i - 1], 'R') && SameCharNoCase(cypherClause[i], ' '))
          {
            // The cut is made at the keyword's first letter. For "a = 1 OR b = 2" the first piece
            // is "a = 1 " and the next starts with "OR b = 2"; the trailing space is trimmed
            // later.
            int iTmp = i - 2;
            expressions.Add(cypherClause.Substring(iStart, iTmp - iStart));
            iStart = iTmp;
            continue;
          }
          else if (i >= 4 && SameCharNoCase(cypherClause[i - 4], ' ') && SameCharNoCase(cypherClause[i - 3], 'A') && SameCharNoCase(cypherClause[i - 2], 'N') && SameCharNoCase(cypherClause[i - 1], 'D') && SameCharNoCase(cypherClause[i], ' '))
          {
            int iTmp = i - 3;
            expressions.Add(cypherClause.Substring(iStart, iTmp - iStart));
            iStart = iTmp;
            continue;
          }
        }

        // On the last character the rest of the text becomes the final piece, and a literal that
        // is still open throws instead.
        if (i == cypherClause.Length - 1)
        {
          if (inString)
          {
            throw new Exception("Unhandled openCypher property filter clause");
          }
          expressions.Add(cypherClause.Substring(iStart, cypherClause.Length - iStart));
        }
      }

      foreach (string cypherExpression in expressions)
      {
        // Each piece is trimmed before parsing, and any exception from DeserializePropertyFilter
        // passes up to the caller.
        propertyFilters.Add(DeserializePropertyFilter(cypherExpression.Trim(), availableProperties));
      }

      return propertyFilters;
    }

    /// <summary>
    /// Parses one condition in the form produced by SerializePropertyFilter. It removes the
    /// connector, the enclosing parentheses, the NOT prefix, the placeholder qualifier and the
    /// operator one after another, then parses the literal using the type found in
    /// availableProperties. Structural errors throw. A value that fails to parse is kept as text in
    /// InvalidPropertyValueText, with Value left null.
    /// </summary>
    internal static PropertyFilterInfoModel DeserializePropertyFilter(string cypherExpression, List<Tuple<string, esriFieldType>> availableProperties)
    {
      // With no AND or OR prefix the piece is taken to be the first condition. Its condition stays
      // And and cannot be edited.
      bool isFirst = false;
      string s = cypherExpression.Trim();

      PropertyFilterConditionType condition = PropertyFilterConditionType.And;

      if (s.StartsWith("AND ", StringComparison.InvariantCultureIgnoreCase))
      {
        s = s[4..];
      }
      else if (s.StartsWith("OR ", StringComparison.InvariantCultureIgnoreCase))
      {
        s = s[3..];
        condition = PropertyFilterConditionType.Or;
      }
      else
      {
        isFirst = true;
      }

      // RemoveParentheses runs before the NOT check, so "(NOT x.`p` CONTAINS 'a')" is handled as
      // well.
      s = RemoveParentheses(s);

      // The placeholder variable is looked up in both its quoted and unquoted forms, because the
      // text before the operator may start with either one.
      string placeholderVariable = Utilities.FindPropertyFilterPlaceholderVariable(s);
      string unquotedPlaceholderVariable = Utilities.UnquoteOpenCypherName(placeholderVariable);

      // isNOT only changes the result for CONTAINS, STARTS WITH and ENDS WITH; the other operators
      // ignore it.
      bool isNOT = s.StartsWith("NOT ", StringComparison.InvariantCultureIgnoreCase);
      if (isNOT)
      {
        s = s[4..];
      }

      // Everything up to the first space must be the qualified property name. This requires that
      // the name has no unescaped space inside it.
      int iOpIndex = s.IndexOf(' ');
      if (iOpIndex < 0)
      {
        throw new Exception("Unhandled openCypher property filter clause");
      }

      string beforeOp = s[..iOpIndex];
      int iStartIndex = 0;
      if (beforeOp.StartsWith(placeholderVariable))
      {
        // The extra character skips the '.' between the variable and the property name.
        iStartIndex = placeholderVariable.Length + 1;
      }
      else if (beforeOp.StartsWith(unquotedPlaceholderVariable))
      {
        iStartIndex = unquotedPlaceholderVariable.Length + 1;
      }
      else
      {
        throw new Exception("Unhandled openCypher property filter clause");
      }

      string propertyName = beforeOp[iStartIndex..].Trim('`');
      if (Utilities.IsEmpty(propertyName.AsSpan()))
      {
        throw new Exception("Unhandled openCypher property filter clause");
      }

      // Property names are matched exactly, with case sensitivity. An unknown property gets type
      // Integer, which is enough for IsNull/IsNotNull but makes any valued comparison fall into
      // the invalid-value path further on.
      Tuple<string, esriFieldType> foundProp = availableProperties.FirstOrDefault(prop => prop.Item1 == propertyName);
      esriFieldType datatype = foundProp?.Item2 ?? esriFieldType.Integer;

      // Requires text of at least two characters wrapped in single quotes and returns the inside.
      // Anything else throws, and inside the value parsing that throw is caught and recorded as an
      // invalid value.
      string RemoveMandatoryEnclosingSingleQuotes(string str)
      {
        if (str.Length < 2 || str.First() != '\'' || str.Last() != '\'')
        {
          throw new Exception("Unhandled openCypher property filter clause");
        }
        return str[1..(str.Length - 1)];
      }

      // Trims and removes matching outer parenthesis characters again and again, so "((x))"
      // becomes "x"; it only checks the first and last characters.
      string RemoveParentheses(string str)
      {
        while (true)
        {
          str = str.Trim();
          if (str.Length >= 2 && str.First() == '(' && str.Last() == ')')
          {
            str = str[1..(str.Length - 1)];
            continue;
          }

          return str;
        }
      }

      // From here on, s starts at the operator. Each symbolic operator must be followed by a
      // space, and each match cuts off the operator and its space.
      s = s[(iOpIndex + 1)..].Trim();

      PropertyFilterCompareType compareType = PropertyFilterCompareType.Equal;
      if (s.StartsWith("= "))
      {
        compareType = PropertyFilterCompareType.Equal;
        s = s[2..];
      }
      else if (s.StartsWith("<> "))
      {
        compareType = PropertyFilterCompareType.NotEqual;
        s = s[3..];
      }
      else if (s.StartsWith(">= "))
      {
        compareType = PropertyFilterCompareType.GreaterOrEqual;
        s = s[3..];
      }
      else if (s.StartsWith("> "))
      {
        compareType = PropertyFilterCompareType.Greater;
        s = s[2..];
      }
      else if (s.StartsWith("<= "))
      {
        compareType = PropertyFilterCompareType.LessOrEqual;
        s = s[3..];
      }
      else if (s.StartsWith("< "))
      {
        compareType = PropertyFilterCompareType.Less;
        s = s[2..];
      }
      else if (s.StartsWith("CONTAINS ", StringComparison.InvariantCultureIgnoreCase))
      {
        if (isNOT)
        {
          compareType = PropertyFilterCompareType.NotContains;
        }
        else
        {
          compareType = PropertyFilterCompareType.Contains;
        }
        s = s[9..];
      }
      else if (s.StartsWith("STARTS WITH ", StringComparison.InvariantCultureIgnoreCase))
      {
        if (isNOT)
        {
          compareType = PropertyFilterCompareType.NotStartsWith;
        }
        else
        {
          compareType = PropertyFilterCompareType.StartsWith;
        }
        s = s[12..];
      }
      else if (s.StartsWith("ENDS WITH ", StringComparison.InvariantCultureIgnoreCase))
      {
        if (isNOT)
        {
          compareType = PropertyFilterCompareType.NotEndsWith;
        }
        else
        {
          compareType = PropertyFilterCompareType.EndsWith;
        }
        s = s[10..];
      }
      else if (s.StartsWith("IS NULL", StringComparison.InvariantCultureIgnoreCase))
      {
        compareType = PropertyFilterCompareType.IsNull;
        s = s[7..];
      }
      else if (s.StartsWith("IS NOT NULL", StringComparison.InvariantCultureIgnoreCase))
      {
        compareType = PropertyFilterCompareType.IsNotNull;
        s = s[11..];
      }
      else
      {
        throw new Exception("Unhandled openCypher property filter clause");
      }

      s = s.Trim();

      object value = null;
      string invalidPropertyValue = string.Empty;
      // Null tests must have nothing after the operator, or the clause is rejected outright
      // instead of being recorded as an invalid value.
      if (compareType == PropertyFilterCompareType.IsNull || compareType == PropertyFilterCompareType.IsNotNull)
      {
        if (!Utilities.IsEmpty(s.AsSpan()))
        {
          throw new Exception("Unhandled openCypher property filter clause");
        }
      }
      else
      {
        // Every failure in this block, whether an unknown property, an unsupported type, a missing
        // quote or a failed parse, ends in the catch. There the raw literal text is kept so it can
        // be shown for correction.
        try
        {
          if(foundProp == null)
            throw new Exception("Unhandled openCypher property filter clause");

          switch (datatype)
          {
            case esriFieldType.SmallInteger: if (short.TryParse(s, out short i)) value = i; break;
            case esriFieldType.Integer: if (int.TryParse(s, out int j)) value = j; break;
            case esriFieldType.BigInteger: if (long.TryParse(s, out long k)) value = k; break;
            case esriFieldType.Single:
            // Invariant culture with NumberStyles.Any accepts the '.' and lower-case exponent
            // produced by the serializer, such as 1.5e20.
            case esriFieldType.Double: if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out double d)) value = d; break;
            case esriFieldType.OID: if (long.TryParse(s, out long l)) value = l; break;
            case esriFieldType.GUID:
            case esriFieldType.GlobalID:
            {
              s = RemoveMandatoryEnclosingSingleQuotes(s);
              if (Guid.TryParse(s, out Guid guid)) value = guid;
              break;
            }
            // Removes the outer quotes and then undoes the escaping, turning \' back into ' and \\
            // into \.
            case esriFieldType.String: value = RemoveMandatoryEnclosingSingleQuotes(s).Replace("\\'", "'").Replace("\\\\", "\\"); break;
            case esriFieldType.Date:
            {
              // The wrapper function text is stripped by plain replacement before parsing. The
              // date, time and offset branches below follow the same pattern with their own
              // function names.
              if(DateTime.TryParse(s.Replace("localdatetime('", "").Replace("')", ""), out DateTime foundValue)) value = foundValue;
              break;
            }
            case esriFieldType.DateOnly:
            {
              if(DateTime.TryParse(s.Replace("date('", "").Replace("')", ""), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime foundValue)) value = foundValue;
              break;
            }
            case esriFieldType.TimeOnly:
            {
              if(DateTime.TryParse(s.Replace("localtime('", "").Replace("')", ""), out DateTime foundValue)) value = foundValue;
              break;
            }
            case esriFieldType.TimestampOffset:
            {
              if(DateTimeOffset.TryParse(s.Replace("datetime('", "").Replace("')", ""), out DateTimeOffset foundValue)) value = foundValue;
              break;
            }
            // Types that have no parser here, including the ones the serializer rejects, get a
            // null value and so go down the invalid-value path.
            default: value = null; break;
          }
          if (value == null)
          {
            throw new Exception("Unhandled openCypher property filter clause");
          }
        }
        catch
        {
          value = null;
          invalidPropertyValue = s;
        }
      }

      // The original piece text is kept in OpenCypherClause, and only conditions after the first
      // have an editable condition.
      return new PropertyFilterInfoModel(availableProperties)
      {
        Condition = condition,
        DataType = datatype,
        Filter = compareType,
        PropertyName = propertyName,
        Value = value,
        IsFirst = isFirst,
        OpenCypherClause = cypherExpression,
        InvalidPropertyValueText = invalidPropertyValue,
        IsConditionEditable = !isFirst
      };
    }

    #endregion

    #region link chart query

    /// <summary>
    /// Trims the active knowledge graph layer's link chart through Current as one named edit
    /// operation. The operation leaves the selection unchanged.
    /// </summary>
    internal static async Task TrimFeaturesLinkChartMapAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.TrimLinkChartTitle,
        ProgressMessage = LinkChartRes.ProgressTrimingLinkChart,
        CancelMessage = LinkChartRes.CancelTrimLinkChart,
        ErrorMessage = LinkChartRes.ErrorTrimLinkChart,        
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
      };
      // The remaining link chart commands follow the same pattern and differ only in their
      // resource strings, their selection flags and the topology operation passed here.
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.trimFeatures);
    }

    internal static async Task CollapseRelationshipsAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.CollapseRelationshipsTitle,
        ProgressMessage = LinkChartRes.ProgressCollapsingRelationships,
        CancelMessage = LinkChartRes.CancelCollapseRelationships,
        ErrorMessage = LinkChartRes.ErrorCollapseRelationships,        
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
      };
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.collapseRelationships);
    }

    internal static async Task UncollapseRelationshipsAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.UncollapseRelationshipsTitle,
        ProgressMessage = LinkChartRes.ProgressUncollapsingRelationships,
        CancelMessage = LinkChartRes.CancelUncollapseRelationships,
        ErrorMessage = LinkChartRes.ErrorUncollapseRelationships,        
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
      };
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.uncollapseRelationships);
    }

    internal static async Task RemoveFeaturesLinkChartMapAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.RemoveFeatureTitle,
        ProgressMessage = LinkChartRes.ProgressRemovingFeature,
        CancelMessage = LinkChartRes.CancelRemoveFeature,
        ErrorMessage = LinkChartRes.ErrorRemoveFeature,        
        SelectModifiedFeatures = false,
        SelectNewFeatures = false,
      };
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.removeFeatures);
    }

    /// <summary>
    /// Collapsing entities passes a default label for the collapsed result and turns on
    /// SelectNewFeatures, so the new feature is selected afterward.
    /// </summary>
    internal static async Task CollapseEntitiesAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      string collapsedLabel = LinkChartRes.CollapseEntitiesDefaultLabel;
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.CollapseEntitiesTitle,
        ProgressMessage = LinkChartRes.ProgressCollapsingEntities,
        CancelMessage = LinkChartRes.CancelCollapseEntities,
        ErrorMessage = LinkChartRes.ErrorCollapseEntities,        
        SelectModifiedFeatures = false,
        SelectNewFeatures = true,
      };
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.collapseEntities, collapsedLabel);
    }

    /// <summary>
    /// The reverse of collapsing entities; it sets SelectModifiedFeatures instead of
    /// SelectNewFeatures.
    /// </summary>
    internal static async Task UncollapseEntitiesAsync()
    {
      KnowledgeGraphLayer active = GetActiveKnowledgeGraphLayer();
      EditOperation editOp = new EditOperation()
      {
        Name = LinkChartRes.UncollapseEntitiesTitle,
        ProgressMessage = LinkChartRes.ProgressUncollapsingEntities,
        CancelMessage = LinkChartRes.CancelUncollapseEntities,
        ErrorMessage = LinkChartRes.ErrorUncollapseEntities,        
        SelectModifiedFeatures = true,
        SelectNewFeatures = false,
      };
      await Current.ApplyTopologyOperation(active, editOp, LinkChartTopologyOperation.uncollapseEntities);
    }

    /// <summary>
    /// A case-insensitive prefix test on the map URI; a null URI gives false.
    /// </summary>
    internal static bool IsLinkChartURI(string mapURI)
    {
      if (mapURI == null) return false;
      return mapURI.StartsWith("CIMPATH=link_chart", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Shows a cancelable progress dialog while Current selects the items connected to the current
    /// selection in the active layer's link chart, and the dialog's progressor carries
    /// cancellation.
    /// </summary>
    internal static async Task SelectConnectedInLinkChartMapAsync()
    {
      KnowledgeGraphLayer activeLayer = GetActiveKnowledgeGraphLayer();
      using (ProgressDialog progressDlg = new ProgressDialog(LinkChartRes.SelectingConnectedLinkChart, LinkChartRes.CancelSelectConnectedLinkChart, true))
      using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
        await Current?.SelectConnectedInLinkChartAsync(activeLayer, cps.Progressor);
    }

    /// <summary>
    /// Adds the active layer's link chart to a new map with the given viewing mode and map type,
    /// under a cancelable progress dialog.
    /// </summary>
    internal static async Task AddLinkChartToNewKGMapAsync(MapViewingMode newMapViewingMode, MapType newMapType)
    {
      KnowledgeGraphLayer activeLayer = GetActiveKnowledgeGraphLayer();
      
      using (ProgressDialog progressDlg = new ProgressDialog(LinkChartRes.ProgressAddingLinkChartToMap, LinkChartRes.CancelAddLinkChartToMap, true))
      using (CancelableProgressorSource cps = new CancelableProgressorSource(progressDlg))
        await Current.AddLinkChartToMapAsync(activeLayer, null, cps.Progressor,
          newMapViewingMode, newMapType);
    }

    #endregion

    #region details view plugin

    /// <summary>
    /// Returns null when the active window is not a knowledge graph view. Otherwise it returns the
    /// view's data connection and a map from each type name to the selected object IDs, widened to
    /// long.
    /// </summary>
    internal static NamedObjectSelection GetNamedObjectSelectionDetailsView()
    {
      KnowledgeGraphViewVM knowledgeGraphViewVM = FrameworkApplication.ActiveWindow as KnowledgeGraphViewVM;
      if (knowledgeGraphViewVM == null)
      {
        return null;
      }

      NamedObjectSelection res = new NamedObjectSelection();
      res.DataConnection = knowledgeGraphViewVM.DataConnection;
      res.SelectionByType = new Dictionary<string, List<long>>();
      foreach (var x in knowledgeGraphViewVM.DetailsContent.GetEntitiesSelected())
      {
        res.SelectionByType[x.Key] = new List<long>(x.Value.Select(p => (long)p.ObjectID));
      }

      // Relationships are added after entities into the same dictionary, so a relationship type
      // whose name matches an entity type's name replaces that entity entry.
      foreach (var x in knowledgeGraphViewVM.DetailsContent.GetRelationshipsSelected())
      {
        res.SelectionByType[x.Key] = new List<long>(x.Value.Select(p => (long)p.ObjectID));
      }

      return res;
    }

  
    #endregion
  }
}
