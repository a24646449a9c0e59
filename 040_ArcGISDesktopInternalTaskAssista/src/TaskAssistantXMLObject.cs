using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  #region TaskAssistantXMLObject
  /// <summary>
  /// base class for all TaskAssistant XML classes - defaults to get the properties of the class (TaskAssistantStep, TaskAssistant Parameter
  /// </summary>
  internal class TaskAssistantXMLObject : PropertyChangedBase, ICloneable
  {
    #region Constants
    /// <summary>
    /// Parsed by exact member name, so the text must be "SQL" or "Arcade" in this case.
    /// </summary>
    internal enum ExpressionType
    {
      SQL,
      Arcade
    }

    /// <summary>
    /// These spellings are what GetXElementText writes, and they are matched without regard to case
    /// when read.
    /// </summary>
    private const string Python = "PYTHON";

    private const string Arcade = "Arcade";
    #endregion

    #region methods

    /// <summary>
    ///  utility class for child classes to find the System.Reflection.PropertyInfo that enumerated by the ItemProerty enum
    /// </summary>
    /// <remarks>currently only implemented by TaskAssistantStep,TaskAssistantParameter, TaskAssistantTask</remarks>
    /// <param name="prop"></param>
    internal virtual PropertyInfo GetProperty(ItemProperty prop)
    {
      return null;
    }

    #region ICloneable Members

    /// <summary>
    /// default - not implemented in this class
    /// </summary>
    /// <returns>object</returns>
    public virtual object Clone()
    {
      return null;
    }
    #endregion
    #region XElement Methods
    /// <summary>
    /// the readStrings attempt to read the information from the value stored in an XML key
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>a string if found else an empty string</returns>
    protected string ReadString(XElement p, XNamespace ns, string key)
    {
      // An attribute wins over a child element of the same key. The namespace applies only to the
      // element lookup, not to the attribute.
      XAttribute att = p.Attribute(key); //try to read in as an attribute, then if that fails  use element definition
      if (att != null)
        return att.Value.ToString();
      XElement el = p.Element(ns + key);
      if (el != null)
        return el.Value.ToString();
      return "";
    }

    /// <summary>
    /// the readStrings attempt to read the information from the value stored in an XML key
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>a string if found else an empty string</returns>
    protected string ReadString(XElement p, string key)
    {
      // A missing key and an empty value both give "", so callers cannot tell them apart.
      XAttribute att = p.Attribute(key); //try to read in as an attribute, then if that fails  use element definition
      if (att != null)
        return att.Value.ToString();
      XElement el = p.Element(key);
      if (el != null)
        return el.Value.ToString();


      return "";
    }

    protected ExpressionType? ReadExpressionType(XElement p, string key)
    {
      ExpressionType expressionType;
      XAttribute att = p.Attribute(key); //try to read in as an attribute, then if that fails  use element definition
      // An attribute that fails to parse falls through to the child element before giving null.
      if (att != null && Enum.TryParse<ExpressionType>(att.Value.ToString(), out expressionType))
        return expressionType;

      XElement el = p.Element(key);
      if (el != null && Enum.TryParse<ExpressionType>(el.Value.ToString(), out expressionType))
        return expressionType;

      return null;
    }

    protected CIM.LabelExpressionEngine? ReadLabelExpressionEngine(XElement p, string key)
    {
      XAttribute att = p.Attribute(key); //try to read in as an attribute, then if that fails  use element definition
      // Unlike ReadExpressionType, an attribute present with unrecognised text gives null without
      // checking the child element.
      if (att != null)
      {
        return GetLabelExpressionEngine( att.Value.ToString());
      }

      XElement el = p.Element(key);
      if (el != null)
      {
        return GetLabelExpressionEngine(el.Value.ToString());
      }

      return null;
    }

    private CIM.LabelExpressionEngine? GetLabelExpressionEngine(string value)
    {
      if (String.Equals(value, Arcade, StringComparison.OrdinalIgnoreCase))
        return CIM.LabelExpressionEngine.Arcade;
      if (String.Equals(value, Python, StringComparison.OrdinalIgnoreCase))
        return CIM.LabelExpressionEngine.Python;

      return null;   
    }

    protected string GetXElementText(CIM.LabelExpressionEngine? labelExpressionEngine)
    {
      // Null and every non-Arcade value are written as Python text, so an unset engine reads back
      // as Python.
      if (labelExpressionEngine == CIM.LabelExpressionEngine.Arcade)
        return Arcade; 

      return Python;
    }

    /// <summary>
    /// the readStrings attempt to read the values of all child elements with the given XML key 
    /// and append them to the list<string>
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>the list of values found, empty if none</returns>
    protected List<string> ReadStringList(XElement p, string key)
    {
      List<string> list = new List<string>();
      // The values are kept in document order. Only direct children named key are read.
      IEnumerable<XElement> els = p.Elements(key);
      foreach (XElement x in els)
        list.Add(x.Value.ToString());

      return list;
    }

    /// <summary>
    /// the readInt attempt to read the integer information from the value  stored in an XML key
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>an integer or 0 if not found</returns>
    protected int ReadInt(XElement p, string key)
    {
      try
      {
        // An empty value gives 0. The text must fit a 16-bit integer, -32768 to 32767. Anything
        // else throws an overflow or format exception to the caller.
        XAttribute att = p.Attribute(key); // read the readInt as a string, then convert to a int
        if (att != null)
        {
          String strValue = att.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return 0;
          return Convert.ToInt16(strValue);
        }
        XElement el = p.Element(key);
        if (el != null)
        {
          String strValue = el.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return 0;
          return Convert.ToInt16(strValue);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return 0;
    }
    /// <summary>
    /// the readDouble attempt to read the floating point information from the value  stored in an XML key
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>a double or 0 if not found</returns>
    protected double ReadDouble(XElement p, string key)
    {
      try
      {
        // An empty value gives 0. The text is parsed with the current culture, so the decimal
        // separator depends on the user's settings.
        XAttribute att = p.Attribute(key); // read the readDouble as a string, then convert to a double
        if (att != null)
        {
          String strValue = att.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return 0;
          return Convert.ToDouble(strValue);
        }
        XElement el = p.Element(key);
        if (el != null)
        {
          String strValue = el.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return 0;
          return Convert.ToDouble(strValue);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return 0.0;
    }

    protected Boolean ReadNonNullBoolean(XElement p, string key, Boolean defaultValue = false)
    {
      // Only a missing or empty value gets the default. Text that is not a boolean still throws.
      Boolean? temp = ReadBoolean(p, key);
      return temp == null ? defaultValue : temp.Value;
    }
    /// <summary>
    /// the readBoolean attempt to read the boolean information from the value  stored in an XML key
    /// </summary>
    /// <param name="p">the XElement to query</param>
    /// <param name="key">the string key to search for</param>
    /// <returns>a bool or null if not found or empty</returns>
    protected Boolean? ReadBoolean(XElement p, string key)
    {
      try
      {
        // An empty value gives null. Only true or false text in any case is accepted, and other
        // text throws a format exception.
        XAttribute att = p.Attribute(key);// read the readBoolean as a string, then convert to a boolean
        if (att != null)
        {
          String strValue = att.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return null;
          return Convert.ToBoolean(strValue);
        }

        XElement el = p.Element(key);
        if (el != null)
        {
          String strValue = el.Value.ToString();
          if (String.IsNullOrEmpty(strValue))
            return null;
          return Convert.ToBoolean(strValue);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return null;
    }
    #endregion

    #endregion
  }
  #endregion
}
