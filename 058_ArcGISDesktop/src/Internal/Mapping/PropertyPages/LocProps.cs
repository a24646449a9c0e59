using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// The properties of the locator the sheet edits, shared by its pages; the page showing them is their parent.
  /// Read from the locator's definition, in the section form the pages read (see LocatorPropertyPage). A composite
  /// locator's definition holds its participating locators' definitions, each in that same form, as locator elements
  /// of a locators element, in their order; a participating locator's input fields give its field mappings, each
  /// field's value naming the composite's input field it is mapped to.
  /// </summary>
  public class LocProps : IControlParent
  {
    private const int AboutSection = 0;
    private const int InputAddressFieldsSection = 3;
    private const int GeocodingOptionsSection = 5;
    private const string NoneValue = "<None>";

    private XElement _definition;
    private ObservableCollection<LocProps> _children = new ObservableCollection<LocProps>();
    private ObservableCollection<LocatorField> _mappingFields = new ObservableCollection<LocatorField>();
    private ObservableCollection<LocatorField> _inputAddressFields = new ObservableCollection<LocatorField>();

    /// <summary>The page that shows the properties.</summary>
    public LocatorPropertyPage Parent { get; private set; }

    /// <summary>Takes the page that shows the properties, for these and the participating locators' ones.</summary>
    public void SetParent(LocatorPropertyPage parent)
    {
      Parent = parent;
      foreach (var child in _children)
        child.SetParent(parent);
    }

    /// <summary>An element of the tag with the pairs as its attributes, their values' XML special characters escaped.</summary>
    internal static string specialCharsReplace(string tag, System.Collections.Generic.Dictionary<string, string> nvps)
    {
      var xml = new System.Text.StringBuilder("<" + tag);
      foreach (var nvp in nvps)
        xml.Append(' ').Append(nvp.Key).Append("=\"").Append(System.Security.SecurityElement.Escape(nvp.Value ?? string.Empty)).Append('"');
      return xml.Append("/>").ToString();
    }

    public string Name { get; set; }
    public int Index { get; set; }
    public bool IsSelected { get; set; }
    public bool IsEnable { get; set; }

    /// <summary>True when the definition is a composite locator's (it has a locators element).</summary>
    public bool IsComposite { get; private set; }

    public string CLPath { get; set; }
    public string CLOrigPath { get; set; }
    public string CLOrigName { get; set; }
    public string CLSpatialRef { get; set; }
    public bool CLAliasNameReadOnly { get; set; }
    public PropertyTextVM<string> CLAliasName { get; set; }

    public PropertyTextVM<double?> MinimumMatchScore { get; private set; }
    public PropertyTextVM<double?> MinimumCandidateScore { get; private set; }
    public PropertyTextVM<double?> SideOffset { get; private set; }
    public PropertyTextVM<double?> EndOffset { get; private set; }

    /// <summary>The commands of a participating locator's row: remove it, move it up, move it down.</summary>
    public ICommand OnRmLoc { get; set; }
    public ICommand OnMvLocUp { get; set; }
    public ICommand OnMvLocDown { get; set; }

    /// <summary>A composite's participating locators, in their order.</summary>
    public ObservableCollection<LocProps> Children => _children;

    /// <summary>A participating locator's fields, each with the composite's input field it is mapped to.</summary>
    public ObservableCollection<LocatorField> MappingFields => _mappingFields;

    public ObservableCollection<LocatorField> InputAddressFields => _inputAddressFields;

    /// <summary>The names of a composite's participating locators in the order their results are given.</summary>
    public ObservableCollection<string> ResultOrders { get; } = new ObservableCollection<string>();

    /// <summary>A composite is valid with participating locators; a participating locator when its required fields are mapped.</summary>
    public bool IsValid => IsComposite ? _children.Count > 0 : _mappingFields.All(f => !f.InvalidFieldMapping);

    public void SetChildren(ObservableCollection<LocProps> children)
    {
      _children = children ?? new ObservableCollection<LocProps>();
    }

    public void SetMappingFields(ObservableCollection<LocatorField> mappingFields)
    {
      _mappingFields = mappingFields ?? new ObservableCollection<LocatorField>();
    }

    public void SetInputAddressFields(ObservableCollection<LocatorField> inputAddressFields)
    {
      _inputAddressFields = inputAddressFields ?? new ObservableCollection<LocatorField>();
    }

    /// <summary>Takes a locator out of the result order (removed) or puts it last (added).</summary>
    public Task UpdateResultOrders(LocProps locator, bool remove)
    {
      if (locator != null)
      {
        ResultOrders.Remove(locator.Name);
        if (!remove)
          ResultOrders.Add(locator.Name);
      }
      return Task.CompletedTask;
    }

    /// <summary>Tells the handler of changes to the field mappings (of the locator and its participating locators).</summary>
    public void InitializeFieldsNotification(PropertyChangedEventHandler handler)
    {
      foreach (var field in _mappingFields.Concat(_children.SelectMany(c => c.MappingFields)))
      {
        field.PropertyChanged -= handler;
        field.PropertyChanged += handler;
      }
    }

    public void UninitializeFieldsNotification(PropertyChangedEventHandler handler)
    {
      foreach (var field in _mappingFields.Concat(_children.SelectMany(c => c.MappingFields)))
        field.PropertyChanged -= handler;
    }

    /// <summary>
    /// Reads the locator's definition: its alias name, path and spatial reference, input fields and scores; a composite's
    /// participating locators too, numbered on from index, with their field mappings against the composite's input fields.
    /// </summary>
    public void Init(XElement definition, ref int index)
    {
      _definition = definition;
      _children = new ObservableCollection<LocProps>();
      _mappingFields = new ObservableCollection<LocatorField>();
      _inputAddressFields = new ObservableCollection<LocatorField>();
      ResultOrders.Clear();
      IsComposite = definition?.Element("locators") != null;

      var aliasName = GetProperty(this, AboutSection, "CL_AliasName");
      if (aliasName != null)
      {
        Name = aliasName.Name;
        bool isService = aliasName.Path.StartsWith("http://") || aliasName.Path.StartsWith("https://");
        CLPath = isService ? aliasName.Path : string.Format("{0}{1}{2}.loc", aliasName.Path, Path.DirectorySeparatorChar, aliasName.Value);
        CLAliasNameReadOnly = isService;
        CLSpatialRef = aliasName.Description;
      }
      CLOrigName = Name ?? string.Empty;
      CLOrigPath = CLPath;
      CLAliasName = new PropertyTextVM<string>(this, CLOrigName + "_AliasName") { Value = Name };
      MinimumMatchScore = ReadNumber(GeocodingOptionsSection, "MinimumMatchScore");
      MinimumCandidateScore = ReadNumber(GeocodingOptionsSection, "MinimumCandidateScore");
      SideOffset = ReadNumber(GeocodingOptionsSection, "SideOffset");
      EndOffset = ReadNumber(GeocodingOptionsSection, "EndOffset");

      foreach (var field in GetProperty(this, InputAddressFieldsSection, "IAF_InputFields")?.FieldValues.Values ?? Enumerable.Empty<LocatorFieldValue>())
        _inputAddressFields.Add(new LocatorField(field.Name, field.Value, field.Required == "true"));
      if (!IsComposite)
        return;

      var domain = new ObservableCollection<DomainValue> { new DomainValue(NoneValue, LocalResources.MapFindRes.NoneValue) };
      foreach (var field in _inputAddressFields)
        domain.Add(new DomainValue(field.Name, field.Name));
      foreach (var element in definition.Element("locators").Elements("locator"))
      {
        var child = new LocProps();
        child.Init(element, ref index);
        child.Index = index++;
        foreach (var field in GetProperty(child, InputAddressFieldsSection, "IAF_InputFields")?.FieldValues.Values ?? Enumerable.Empty<LocatorFieldValue>())
        {
          var mappingField = new LocatorField(field.AliasName, string.IsNullOrEmpty(field.Value) ? NoneValue : field.Value, field.Required == "true", field.Size, field.AliasName);
          mappingField.SetRawDomain(domain);
          child._mappingFields.Add(mappingField);
        }
        _children.Add(child);
        ResultOrders.Add(child.Name);
      }
    }

    /// <summary>A property of a section of the locator's definition; null when it has none.</summary>
    public LocatorProperty GetProperty(LocProps locator, int sectionID, string propertyRef)
    {
      var property = locator?.FindProperty(sectionID, propertyRef);
      return property == null ? null : new LocatorProperty(property);
    }

    private XElement FindProperty(int sectionID, string propertyRef) =>
      _definition?.Elements("section").FirstOrDefault(s => s.Element("sectionid")?.Value.Trim() == sectionID.ToString(CultureInfo.InvariantCulture))
        ?.Elements("property").FirstOrDefault(p => (string)p.Attribute("ref") == propertyRef);

    private PropertyTextVM<double?> ReadNumber(int sectionID, string propertyRef)
    {
      var property = FindProperty(sectionID, propertyRef);
      return new PropertyTextVM<double?>(this, propertyRef)
      {
        Value = Number(property, "value"),
        MaxInclusive = Number(property, "maxInclusive"),
        MinInclusive = Number(property, "minInclusive"),
        MaxExclusive = Number(property, "maxExclusive"),
        MinExclusive = Number(property, "minExclusive")
      };
    }

    private static double? Number(XElement property, string attributeName) =>
      double.TryParse((string)property?.Attribute(attributeName), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;

    bool IControlParent.Initialized() => (Parent as IControlParent)?.Initialized() ?? false;

    /// <summary>A change of one of the locator's text boxes goes to the page showing it.</summary>
    void IControlParent.NotifyChanged(string propName, bool setModified) => Parent?.NotifyChanged(propName, setModified);

    /// <summary>A property element of a locator's definition: its name, path, value and description, and its fields by name.</summary>
    public class LocatorProperty
    {
      internal LocatorProperty(XElement property)
      {
        Name = (string)property.Attribute("name") ?? string.Empty;
        Path = (string)property.Attribute("path") ?? string.Empty;
        Value = (string)property.Attribute("value") ?? string.Empty;
        Description = (string)property.Attribute("description") ?? string.Empty;
        foreach (var field in property.Element("fields")?.Elements("field") ?? Enumerable.Empty<XElement>())
        {
          var fieldValue = new LocatorFieldValue(field);
          FieldValues[fieldValue.Name] = fieldValue;
        }
      }

      public string Name { get; }
      public string Path { get; }
      public string Value { get; }
      public string Description { get; }
      public Dictionary<string, LocatorFieldValue> FieldValues { get; } = new Dictionary<string, LocatorFieldValue>();
    }

    /// <summary>A field element of a property: its name, alias name (its name when it has none), size, whether it is required, and value.</summary>
    public class LocatorFieldValue
    {
      internal LocatorFieldValue(XElement field)
      {
        Name = (string)field.Attribute("name") ?? string.Empty;
        AliasName = (string)field.Attribute("aliasname") ?? Name;
        Size = (string)field.Attribute("size") ?? string.Empty;
        Required = (string)field.Attribute("required") ?? string.Empty;
        Value = (string)field.Attribute("value") ?? string.Empty;
      }

      public string Name { get; }
      public string AliasName { get; }
      public string Size { get; }
      public string Required { get; }
      public string Value { get; }
    }
  }
}
