/*
 * Holds an ordered list of named values and renders them as brace-wrapped "key: value" lines,
 * separated by commas. Repeated names are kept as separate entries. The display path and the text
 * path share the same layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_Object : QueryResultValue, IQueryResultValue_DisplayList
  {
    public QueryResultValue_Object()
    {
    }

    List<KeyValuePair<string, QueryResultValue>> _propList = new List<KeyValuePair<string, QueryResultValue>>();
    public void Add(string name, QueryResultValue value)
    {
      _propList.Add(new KeyValuePair<string, QueryResultValue>(name, value));
    }

    /// <summary>
    /// Children append to the same StringBuilder. A named-object child first flushes the pending
    /// text into dispList and then adds itself, so the text is split around it. For example, {a:
    /// "x", n: &lt;node&gt;} yields the entry "{\na: \"x\",\nn: ", then the node, while "\n}" stays
    /// in sb for the caller.
    /// </summary>
    internal override void AddDisplayValue(List<QueryResultValue> dispList, StringBuilder sb)
    {
      sb.Append("{\n");
      bool first = true;
      foreach (var p in _propList)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          sb.Append(",\n");
        }
        sb.Append(p.Key);
        sb.Append(": ");
        p.Value.AddDisplayValue(dispList, sb);
      }
      sb.Append("\n}");
    }

    /// <summary>
    /// Visits this object first, then each property value in insertion order, recursing into nested
    /// values.
    /// </summary>
    internal override void Visit(Action<QueryResultValue> action)
    {
      base.Visit(action);
      //
      // Visit all of our list items
      //
      foreach (var p in _propList)
      {
        p.Value.Visit(action);
      }
    }

    public override string ToString()
    {
      return ToString(null);
    }
    /// <summary>
    /// The format string is passed down to every child. An object with no properties renders as
    /// "{\n\n}".
    /// </summary>
    public override string ToString(string formatString)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append("{\n");
      bool first = true;
      foreach (var p in _propList)
      {
        if (first)
        {
          first = false;
        }
        else
        {
          sb.Append(",\n");
        }
        sb.Append(p.Key);
        sb.Append(": ");
        sb.Append(p.Value.ToString(formatString));
      }
      sb.Append("\n}");

      return sb.ToString();
    }
  }
}
