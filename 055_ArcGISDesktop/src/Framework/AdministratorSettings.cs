using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The settings that an administrator sets for every user of the machine, read from the
  /// administrator's settings file. A setting is an element found by its path of element names
  /// (e.g. "Display/RenderingMode"); its text is its value, or, for a list, its CollItem children;
  /// isLocked="true" on it means the user may not change it.
  /// </summary>
  /// <remarks>
  /// <code>
  /// &lt;AdminSettings xmlns="urn:arcgis-desktop-admin-settings"&gt;
  ///   &lt;Display&gt;&lt;RenderingMode isLocked="true"&gt;DirectX&lt;/RenderingMode&gt;&lt;/Display&gt;
  ///   &lt;Authentication&gt;&lt;Connection&gt;https://login.example&lt;/Connection&gt;&lt;/Authentication&gt;
  ///   &lt;Assemblies&gt;
  ///     &lt;Assembly name="ArcGIS.Desktop.Mapping"&gt;&lt;Setting name="ShowTips" isLocked="true"&gt;false&lt;/Setting&gt;&lt;/Assembly&gt;
  ///   &lt;/Assemblies&gt;
  /// &lt;/AdminSettings&gt;
  /// </code>
  /// </remarks>
  public class AdministratorSettings
  {
    /// <summary>The XML namespace of the administrator's settings file.</summary>
    internal const string XmlNamespace = "urn:arcgis-desktop-admin-settings";

    private XElement _root;

    /// <summary>The text shown beside a setting that the administrator has locked.</summary>
    public static string AdminHelp => "This setting is managed by your administrator.";

    /// <summary>Reads the administrator's settings file; a missing or broken file means no settings.</summary>
    internal void Initialize(string path)
    {
      _root = null;
      try
      {
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
          _root = XDocument.Load(path).Root;
      }
      catch (System.Xml.XmlException)
      {
      }
    }

    internal void Initialize(XDocument document)
    {
      _root = document?.Root;
    }

    /// <summary>Qualifies each step of a path with the settings namespace, for <see cref="GetSetting{T}"/>.</summary>
    public static string AddXmlNamespace(string path)
    {
      return string.Join("/", path.Split('/').Select(step => XName.Get(step, XmlNamespace).ToString()));
    }

    /// <summary>The setting at a path of local element names, or null when the administrator did not set it.</summary>
    public AdministratorSetting<T> ReadSetting<T>(string path)
    {
      return Make<T>(Find(path.Split('/'), (e, step) => e.Name.LocalName == step), path);
    }

    /// <summary>The setting at a path of namespace-qualified names (see <see cref="AddXmlNamespace"/>), or null.</summary>
    public AdministratorSetting<T> GetSetting<T>(string path)
    {
      return Make<T>(Find(SplitQualified(path), (e, step) => e.Name == XName.Get(step)), path);
    }

    /// <summary>Each connection of the Authentication section.</summary>
    public List<AdministratorSetting<string>> GetAuthenticationSetting()
    {
      var section = Find(new[] { "Authentication" }, (e, step) => e.Name.LocalName == step);
      if (section == null)
        return new List<AdministratorSetting<string>>();
      return section.Elements().Select(e => Make<string>(e, e.Name.LocalName)).ToList();
    }

    /// <summary>The administrator's value of an assembly's user setting, converted to the setting's type; null if none.</summary>
    internal AssemblySetting GetAdminSetting(string assemblyName, string propertyName, Type settingType)
    {
      XElement element = FindAssemblySetting(assemblyName, propertyName);
      if (element == null)
        return null;
      object value;
      if (settingType == typeof(StringCollection))
        value = ReadStringCollection(element);
      else if (settingType == null || settingType == typeof(string))
        value = element.Value;
      else
        value = TypeDescriptor.GetConverter(settingType).ConvertFromInvariantString(element.Value);
      return new AssemblySetting { Name = propertyName, IsLocked = IsLocked(element), Value = value };
    }

    /// <summary>False when the administrator has locked the assembly's user setting.</summary>
    internal bool CanUpdateSetting(string assemblyName, string propertyName)
    {
      XElement element = FindAssemblySetting(assemblyName, propertyName);
      return element == null || !IsLocked(element);
    }

    /// <summary>The CollItem values of a list setting.</summary>
    internal static StringCollection ReadStringCollection(XElement element)
    {
      var collection = new StringCollection();
      foreach (XElement item in element.Descendants().Where(e => e.Name.LocalName == "CollItem"))
        collection.Add(item.Value);
      return collection;
    }

    private XElement FindAssemblySetting(string assemblyName, string propertyName)
    {
      XElement assembly = Find(new[] { "Assemblies" }, (e, step) => e.Name.LocalName == step)?
        .Elements().FirstOrDefault(e => e.Name.LocalName == "Assembly" && (string)e.Attribute("name") == assemblyName);
      return assembly?.Elements().FirstOrDefault(e => e.Name.LocalName == "Setting" && (string)e.Attribute("name") == propertyName);
    }

    private XElement Find(IEnumerable<string> steps, Func<XElement, string, bool> matches)
    {
      XElement current = _root;
      foreach (string step in steps)
      {
        if (current == null)
          return null;
        current = current.Elements().FirstOrDefault(e => matches(e, step));
      }
      return current == _root ? null : current;
    }

    /// <summary>Splits "{ns}A/{ns}B" into its steps; a namespace may itself contain '/'.</summary>
    private static IEnumerable<string> SplitQualified(string path)
    {
      var steps = new List<string>();
      int start = 0;
      bool inNamespace = false;
      for (int i = 0; i < path.Length; i++)
      {
        if (path[i] == '{') inNamespace = true;
        else if (path[i] == '}') inNamespace = false;
        else if (path[i] == '/' && !inNamespace)
        {
          steps.Add(path.Substring(start, i - start));
          start = i + 1;
        }
      }
      steps.Add(path.Substring(start));
      return steps;
    }

    private static bool IsLocked(XElement element) =>
      string.Equals((string)element.Attribute("isLocked"), "true", StringComparison.OrdinalIgnoreCase);

    private static AdministratorSetting<T> Make<T>(XElement element, string name)
    {
      if (element == null)
        return null;
      return new AdministratorSetting<T>(element) { Name = name, IsLocked = IsLocked(element) };
    }
  }
}
