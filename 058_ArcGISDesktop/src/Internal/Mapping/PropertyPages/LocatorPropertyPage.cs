using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// The base of the locator properties pages. A page reads one section of a locator's definition (XML
  /// whose section elements hold a name, a sectionid and property elements by ref, with their value and
  /// bounds as attributes, their choices in a domain element and their fields in a fields element) and
  /// writes the section back through the locator properties manager, which the sheet is opened with.
  /// </summary>
  public abstract class LocatorPropertyPage : Page, IControlParent
  {
    private string _propertiesXml;
    private XmlDocument _document;
    private XmlElement _section;
    private bool _locatorDefinitionModified;

    /// <summary>The manager of the locators whose definitions the pages edit.</summary>
    internal LocatorPropertyManager LocatorPropertiesManager { get; set; }

    /// <summary>The definition the page reads from.</summary>
    protected string PropertiesXml
    {
      get { return _propertiesXml; }
      set
      {
        _propertiesXml = value;
        _section = null;
        _document = null;
        if (string.IsNullOrEmpty(value))
          return;
        var document = new XmlDocument();
        try
        {
          document.LoadXml(value);
          _document = document;
        }
        catch (XmlException)
        {
        }
      }
    }

    /// <summary>Set once a page has written its section to the manager; the manager then writes the changed definitions to the locators.</summary>
    internal bool LocatorDefinitionModified
    {
      get { return _locatorDefinitionModified; }
      set
      {
        _locatorDefinitionModified = value;
        if (value)
          _ = LocatorPropertiesManager?.ApplyAsync();
      }
    }

    /// <summary>Takes the manager the sheet was opened with; the page stays disabled until it has loaded.</summary>
    protected override Task InitializeAsync()
    {
      if (LocatorPropertiesManager == null)
        LocatorPropertiesManager = Data?.OfType<LocatorPropertyManager>().FirstOrDefault();
      IsEnabled = false;
      return Task.CompletedTask;
    }

    /// <summary>The error text of a property of the page; null or empty when it is valid.</summary>
    protected virtual Task<string> ValidatePropertyAsync(string propertyName) => Task.FromResult<string>(null);

    bool IControlParent.Initialized() => IsEnabled;

    /// <summary>A property of the page changed (in one of its text boxes): it is validated, and the page counts as modified when asked.</summary>
    public async void NotifyChanged(string propName, bool setModified = false)
    {
      NotifyPropertyChanged(propName);
      if (setModified)
        IsModified = true;
      string error = await ValidatePropertyAsync(propName);
      IsValid = string.IsNullOrEmpty(error);
      HasError = !IsValid;
    }

    private readonly HashSet<string> _compositeErrors = new HashSet<string>();

    /// <summary>
    /// Records whether the part of a composite locator under the key is valid; when that changes, the page is valid while
    /// none is invalid.
    /// </summary>
    protected void IsCompositeValid(bool isValid, string key)
    {
      if (!(isValid ? _compositeErrors.Remove(key) : _compositeErrors.Add(key)))
        return;
      IsValid = _compositeErrors.Count == 0;
      HasError = !IsValid;
    }

    /// <summary>Sets the section the next reads look in; null has them find it again by its id.</summary>
    protected void SetSection(XmlElement section)
    {
      _section = section;
    }

    private XmlElement GetSection(int sectionID)
    {
      if (_section != null && GetSectionID(_section) == sectionID)
        return _section;
      if (_document == null)
        return null;
      _section = _document.GetElementsByTagName("section").OfType<XmlElement>().FirstOrDefault(s => GetSectionID(s) == sectionID);
      return _section;
    }

    private static int? GetSectionID(XmlElement section)
    {
      string id = section["sectionid"]?.InnerText?.Trim();
      return int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : (int?)null;
    }

    private XmlElement GetPropertyElement(int sectionID, string propertyName) =>
      GetSection(sectionID)?.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == "property" && e.GetAttribute("ref") == propertyName);

    /// <summary>The section's name; empty when the definition has no such section.</summary>
    protected string GetSectionName(int sectionID) => GetSection(sectionID)?["name"]?.InnerText ?? string.Empty;

    /// <summary>An attribute of a property (its value, path or a bound); empty when it has none.</summary>
    protected string GetPropertyValue(int sectionID, string propertyName, string attributeName)
    {
      var property = GetPropertyElement(sectionID, propertyName);
      return property != null && property.HasAttribute(attributeName) ? property.GetAttribute(attributeName) : string.Empty;
    }

    /// <summary>A number attribute of a property; null when it has none or it is no number.</summary>
    protected double? GetPropertyDoubleValue(int sectionID, string propertyName, string attributeName)
    {
      string text = GetPropertyValue(sectionID, propertyName, attributeName);
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;
    }

    /// <summary>The choices of a property, in their order; empty when it has none.</summary>
    protected List<DomainValue> GetPropertyDomain(int sectionID, string propertyName) => ReadDomain(GetPropertyElement(sectionID, propertyName));

    private static List<DomainValue> ReadDomain(XmlElement owner)
    {
      var domain = new List<DomainValue>();
      var domainElement = owner?["domain"];
      if (domainElement == null)
        return domain;
      foreach (XmlElement choice in domainElement.ChildNodes.OfType<XmlElement>())
      {
        string value = choice.HasAttribute("value") ? choice.GetAttribute("value") : choice.InnerText;
        domain.Add(new DomainValue(value, choice.GetAttribute("label")));
      }
      return domain;
    }

    /// <summary>The fields of a property (name, value, whether required, their own choices); empty when it has none.</summary>
    protected ObservableCollection<LocatorField> GetPropertyFields(int sectionID, string propertyName)
    {
      var fields = new ObservableCollection<LocatorField>();
      var fieldsElement = GetPropertyElement(sectionID, propertyName)?["fields"];
      if (fieldsElement == null)
        return fields;
      foreach (XmlElement element in fieldsElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "field"))
      {
        bool required = string.Equals(element.GetAttribute("required"), "true", StringComparison.OrdinalIgnoreCase);
        var field = new LocatorField(element.GetAttribute("name"), element.GetAttribute("value"), required);
        var domain = ReadDomain(element);
        if (domain.Count > 0)
          field.SetRawDomain(new ObservableCollection<DomainValue>(domain));
        fields.Add(field);
      }
      return fields;
    }

    /// <summary>
    /// "GetValue" gives the value of the choice labelled by the text, "GetLabel" the label of the choice of that
    /// value; a text that is no choice's comes back as it is.
    /// </summary>
    protected static string GetLabelOrValue(string mode, string text, IEnumerable<DomainValue> domain)
    {
      if (domain == null)
        return text;
      if (mode == "GetValue")
        return domain.FirstOrDefault(d => d.Label == text)?.Value ?? text;
      if (mode == "GetLabel")
        return domain.FirstOrDefault(d => d.Value == text)?.Label ?? text;
      return text;
    }
  }
}
